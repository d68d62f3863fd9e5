/*
 * Drives the app on a test device through its login, with Run feeding scripted taps and typing and
 * Expect, Screen and Log checking what the device shows or the pages it moved through. The first
 * test covers a whole first login, including a rejected number and a wrong code, then starts the
 * phone again on the same data folder to check the PIN prompt. The second test edits the server's
 * employee record between two starts. The third closes and relaunches the app within one phone.
 * Each test deletes its data folder in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>The login job on the device: the number, the SMS code, the PIN set; at a later start the PIN asked.</summary>
    public class LoginTests
    {
        [Fact]
        public void FirstLoginWithTheSmsCodeSetsThePin()
        {
            // A fresh data folder for this test; both phone starts below are given it, so whatever
            // the first run stores is there for the second.
            var data = DeviceTest.NewData();
            try
            {
                using (var phone = DeviceTest.Start(data))
                {
                    // Log holds the navigation trail, so this checks that the app went from the
                    // splash straight to the login page with no page in between.
                    Assert.Contains("-> (SplashPage)\n-> (Mobile_Login)", phone.Log());
                    phone.Expect("== (Mobile_Login) ==");
                    phone.Expect("[Label titleLabel] LOGIN");

                    // With nothing filled in, CONTINUE only brings up the field warning.
                    phone.Run("tap CONTINUE");
                    phone.Expect("[Label phone_Warn] Please fill the above fields");

                    // A number other than DeviceTest.Number gets the send-error alert; answer Ok
                    // at the start of the next Run dismisses it.
                    phone.Run("type phoneEntry 5550000000", "check checkBox on", "tap CONTINUE");
                    phone.Expect("ALERT Message: There was an error while sending an OTP.Try Again.");

                    phone.Run("answer Ok", "type phoneEntry " + DeviceTest.Number, "tap CONTINUE",
                              "type otp1 {otp1}", "type otp2 {otp2}", "type otp3 {otp3}",
                              "type otp4 {otp4}", "type otp5 {otp5}", "type otp6 {otp6}");
                    var code = phone.Screen();
                    // Forces a wrong code by changing the sixth digit: if the entry shows "0" it
                    // types 1, otherwise 0. So a code ending in 0 is sent ending in 1, and any
                    // other code is sent ending in 0.
                    phone.Run("type otp6 " + (code.Contains("[Entry otp6] \"0\"") ? "1" : "0"), "tap CONFIRM");
                    phone.Expect("ALERT Message: There was an error in verification.Try Again.");

                    // Retyping the sixth placeholder puts the right digit back, so this CONFIRM
                    // passes and the passcode page follows.
                    phone.Run("answer Ok", "type otp6 {otp6}", "tap CONFIRM");
                    phone.Expect("== Set Passcode (UserCredentials) ==");

                    // The same PIN goes in both fields; on the way home the save passes through
                    // the agency selection page, which only the log shows.
                    phone.Run("type Entry_Passcode " + DeviceTest.Pin, "type Entry_ConfmPasscode " + DeviceTest.Pin, "tap btnSave");
                    Assert.Contains("-> Select Agency (SwitchAgency)", phone.Log());
                    phone.Expect("== Home (ContentPage) ==");
                    phone.Expect("Active Clients");
                }

                // started again with the same data folder: the PIN is asked
                using (var phone = DeviceTest.Start(data))
                {
                    phone.Expect("== Enter Passcode (PinAuthPage) ==");
                    // Before any attempt the page has no error label at all.
                    Assert.DoesNotContain("lbl_Error", phone.Screen());

                    // A wrong PIN leaves the user on the PIN page with the error shown.
                    phone.Run("type Entry_Passcode 9999", "tap btnUnlock");
                    phone.Expect("[Label lbl_Error] Incorrect passcode. Please try again.");
                    phone.Expect("== Enter Passcode (PinAuthPage) ==");

                    phone.Run("type Entry_Passcode " + DeviceTest.Pin, "tap btnUnlock");
                    phone.Expect("== Home (ContentPage) ==");
                }
            }
            finally
            {
                // Only IOException is swallowed, so a folder that cannot be removed does not
                // replace the test's own failure.
                try { Directory.Delete(data, true); } catch (IOException) { }
            }
        }

        [Fact]
        public async Task AStartAfterTheLoginRegistersTheDeviceWithTheSessionOnly()
        {
            var data = DeviceTest.NewData();
            try
            {
                // Kept from the first run, so the second can check that the same id came back.
                string device;
                using (var phone = DeviceTest.LoggedIn(data))
                {
                    // the registration the login made is gone from the server
                    var nora = phone.Server.Records("employees").OfType<JObject>().Single(e => (string)e["mobilePhone"] == DeviceTest.Number);
                    device = (string)nora["deviceRegistrationId"];
                    nora["deviceRegistrationId"] = "";
                    phone.Server.Store.Save();
                }

                // started again: the splash registers the device again
                using (var phone = DeviceTest.Start(data))
                using (var http = new HttpClient())
                {
                    phone.Expect("== Enter Passcode (PinAuthPage) ==");
                    var nora = phone.Server.Records("employees").OfType<JObject>().Single(e => (string)e["mobilePhone"] == DeviceTest.Number);
                    // The id put back during the start equals the one the login made.
                    Assert.Equal(device, (string)nora["deviceRegistrationId"]);

                    // a post without the employee's session rebinds nothing
                    var body = new JObject { ["jwtToken"] = "", ["email"] = (string)nora["email"], ["deviceRegistrationId"] = "another-phone" };
                    // Posted straight to the server with an empty jwtToken and a different id for
                    // the same email.
                    var reply = JObject.Parse(await (await http.PostAsync(new Uri(phone.ServerUri, "WebServices-0.0.1-SNAPSHOT/api/Employees/updateEmployeeDeviceRegistrationIdByEmail"),
                        new StringContent(body.ToString(), Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());
                    // The reply must not carry responseCode "102", and the record read above must
                    // still hold the original id.
                    Assert.NotEqual("102", (string)reply["responseCode"]);
                    Assert.Equal(device, (string)nora["deviceRegistrationId"]);
                }
            }
            finally
            {
                try { Directory.Delete(data, true); } catch (IOException) { }
            }
        }

        [Fact]
        public void PinAfterClosingAndReopeningOpensHome()
        {
            var data = DeviceTest.NewData();
            try
            {
                using (var phone = DeviceTest.LoggedIn(data))
                {
                    // back closes the app (locking it on the way out); reopened, the PIN page is the first page
                    phone.Run("back");
                    // Confirms that back closed the app rather than going to an earlier page.
                    phone.Expect("(home screen: the app is closed)");
                    phone.Run("launch");
                    phone.Expect("== Enter Passcode (PinAuthPage) ==");

                    phone.Run("type Entry_Passcode " + DeviceTest.Pin, "tap btnUnlock");
                    phone.Expect("== Home (ContentPage) ==");
                }
            }
            finally
            {
                try { Directory.Delete(data, true); } catch (IOException) { }
            }
        }
    }
}
