using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// The home shell on the device: profile, agency, dashboard, side menu, sign-out and passcode.
    /// </summary>
    public class ShellTests : IDisposable
    {
        readonly string data = DeviceTest.NewData();
        Phone phone;

        public void Dispose()
        {
            phone?.Dispose();
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        Phone Home() => phone = DeviceTest.LoggedIn(data);

        /// <summary>The server stand-in's stored data (saved to the data folder after each write).</summary>
        JObject Stored() => (JObject)JObject.Parse(File.ReadAllText(Path.Combine(data, "server.json")))["collections"];

        static JObject Seed()
        {
            using (var s = typeof(QualaVio.Server.Store).Assembly.GetManifestResourceStream("QualaVio.Server.seed.json"))
            using (var r = new StreamReader(s))
                return JObject.Parse(r.ReadToEnd());
        }

        /// <summary>A 4x4 PNG in the data folder, for the device's `photo` command.</summary>
        string Png()
        {
            var path = Path.Combine(data, "shot.png");
            File.WriteAllBytes(path, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP438AARwzEcQB+ohfxXaFgBQAAAABJRU5ErkJggg=="));
            return path;
        }

        static string Counter(object value, string label) => "[Label] " + value + "\n[Label] " + label + "\n";

        // The counters are computed from the seed: the chosen (first) agency's active caregivers, clients and prospects,
        // the assessor's pending reminders, coming shifts and today's scheduled hours. A push puts a badge on the bell;
        // the tiles open their pages.
        [Fact]
        public void DashboardCountersMatchTheSeedAndTilesOpen()
        {
            var seed = Seed();
            var me = seed["employees"].First(e => (string)e["mobilePhone"] == DeviceTest.Number);
            string uuid = (string)me["uuid"];
            var location = (string)seed["agencies"].Where(a => me["agencies"].Any(l => (string)l["agencyUUID"] == (string)a["agencyUUID"]))
                .OrderBy(a => (string)a["CompanyName"]).First()["ClientLocationId"];
            int Active(string c) => seed[c].Count(r => (string)r["clientLocationId"] == location && (string)r["status"] != "Inactive");
            var shifts = seed["shifts"].Where(s => (string)s["loginUUID"] == uuid && (string)s["status"] != "Cancel").ToList();
            int coming = shifts.Count(s => (int)s["fromDateDays"] >= 0 && (string)s["status"] != "Complete");
            double hours = shifts.Where(s => (int)s["fromDateDays"] == 0)
                .Sum(s => (TimeSpan.Parse((string)s["endTime"]) - TimeSpan.Parse((string)s["startTime"])).TotalHours);
            int reminders = seed["reminders"].Count(t => (string)t["loginUUID"] == uuid && (string)t["Status"] == "Pending" && (int)t["CreatedOnDays"] <= 0);

            Home();
            var screen = phone.Screen();
            Assert.Contains(Counter(Active("caregivers"), "Active Caregivers"), screen);
            Assert.Contains(Counter(Active("clients"), "Active Clients"), screen);
            Assert.Contains(Counter(Active("prospects"), "Active Prospects"), screen);
            Assert.Contains(Counter(reminders, "Reminders"), screen);
            Assert.Contains(Counter(coming, "Shift Summary"), screen);
            Assert.Contains(Counter(hours.ToString("0.##", CultureInfo.InvariantCulture), "Scheduled Hours"), screen);

            phone.Run("push Message Visit Your visit is confirmed");
            phone.Expect("[ToolbarItem] (1)");

            phone.Run("tap Calendar");
            phone.Expect("== Calendar (Calendar_Page) ==");
            phone.Run("tap Home", "tap Contacts");
            phone.Expect("(Clients_Home) ==");
            phone.Run("tap Home", "tap ic_notifications");
            phone.Expect("(Notification_Form) ==");
        }

        // Home's counters are the chosen agency's, from its own records: the seeded assessor's two agencies
        // (the employee has its own uuid in each) show their own caregivers, clients, prospects and reminders.
        [Fact]
        public void HomeCountersAreTheChosenAgencys()
        {
            var seed = Seed();
            var me = seed["employees"].First(e => (string)e["mobilePhone"] == DeviceTest.Number);
            var agencies = me["agencies"].Select(l => (link: l, agency: seed["agencies"].First(a => (string)a["agencyUUID"] == (string)l["agencyUUID"])))
                .OrderBy(x => (string)x.agency["CompanyName"]).ToList();
            Assert.Equal(2, agencies.Count);
            Home();
            var shown = new System.Collections.Generic.List<string>();
            foreach (var (link, agency) in agencies)
            {
                string location = (string)agency["ClientLocationId"], uuid = (string)link["UUID"] ?? (string)me["uuid"];
                int Active(string c) => seed[c].Count(r => (string)r["clientLocationId"] == location && (string)r["status"] != "Inactive");
                int reminders = seed["reminders"].Count(t => (string)t["loginUUID"] == uuid && (string)t["Status"] == "Pending" && (int)t["CreatedOnDays"] <= 0);
                var counters = new[] { Counter(Active("caregivers"), "Active Caregivers"), Counter(Active("clients"), "Active Clients"),
                                       Counter(Active("prospects"), "Active Prospects"), Counter(reminders, "Reminders") };
                phone.Run("menu Switch Agency", "tap " + agency["CompanyName"]);
                var screen = phone.Screen();
                Assert.Contains("== Home (ContentPage) ==", screen);
                foreach (var c in counters)
                    Assert.Contains(c, screen);
                shown.Add(string.Concat(counters));
            }
            Assert.NotEqual(shown[0], shown[1]);
        }

        // Sign out clears the settings and returns to LOGIN; the next login starts over with the SMS code.
        [Fact]
        public void SignOutReturnsToLoginAndLogsInAgain()
        {
            Home().Run("menu Sign Out");
            phone.Expect("== (Mobile_Login) ==");
            phone.Expect("[Entry phoneEntry] \"\"");
            Assert.DoesNotContain(DeviceTest.Number, File.ReadAllText(Path.Combine(data, "settings.json")));
            phone.Dispose();

            phone = DeviceTest.Start(data);
            phone.Expect("== (Mobile_Login) ==");
            phone.Dispose();
            phone = DeviceTest.LoggedIn(data);
            phone.Expect("Active Clients");
        }

        // A wrong old passcode and a mismatched confirmation get the page's alerts; the new one is then asked.
        [Fact]
        public void ChangePasscode()
        {
            Home().Run("menu Settings", "tap Change Passcode",
                       "type Entry_OldPassword 9999", "type Entry_NewPassword 4321", "type Entry_ConfmPassword 4321", "tap Save");
            phone.Expect("ALERT Alert: Old passcode incorrect.");
            phone.Run("answer Ok", "type Entry_OldPassword " + DeviceTest.Pin, "type Entry_ConfmPassword 4322", "tap Save");
            phone.Expect("ALERT Alert: New passcode and confirm passcode does not match");
            phone.Run("answer Ok", "type Entry_ConfmPassword 4321", "tap Save");
            phone.Expect("ALERT Message: Your passcode is changed successfully.");
            phone.Run("answer Ok");
            phone.Expect("== Home (ContentPage) ==");
            phone.Dispose();

            phone = DeviceTest.Start(data);
            phone.Run("type Entry_Passcode " + DeviceTest.Pin, "tap btnUnlock");
            phone.Expect("[Label lbl_Error] Incorrect passcode. Please try again.");
            phone.Run("type Entry_Passcode 4321", "tap btnUnlock");
            phone.Expect("== Home (ContentPage) ==");
        }

        // A new passcode typed and then cleared is refused, not saved as an empty passcode.
        [Fact]
        public void AClearedNewPasscodeIsRefused()
        {
            Home().Run("menu Settings", "tap Change Passcode", "type Entry_OldPassword " + DeviceTest.Pin,
                       "type Entry_NewPassword \"\"", "type Entry_ConfmPassword \"\"", "tap Save");
            phone.Expect("ALERT Alert: Please enter your new passcode.");
            Assert.Contains("\"LockPassword\": \"" + DeviceTest.Pin + "\"", File.ReadAllText(Path.Combine(data, "settings.json")));
        }

        // A Messages notification tapped while the app runs opens the messages (Home over them), and the app still locks
        // in the background: the PIN, then back shows the inbox.
        [Fact]
        public void MessagesNotificationOpensTheInboxAndTheAppStillLocks()
        {
            Home().Run("push Messages New-message Hello from the agency", "notification tap", "idle 5");
            phone.Expect("== Enter Passcode (PinAuthPage) ==");
            phone.Run("type Entry_Passcode " + DeviceTest.Pin, "tap btnUnlock", "back");
            phone.Expect("== Inbox (SendMessages_Form) ==");
        }

        // The side menu's Switch Agency lists the assessor's agencies with a tick; a tile opens Home.
        [Fact]
        public void SwitchAgency()
        {
            Home().Run("menu Switch Agency");
            var screen = phone.Screen();
            Assert.Contains("== Select Agency (SwitchAgency) ==", screen);
            Assert.Contains("[Label] Sunrise Home Care (tap)", screen);
            Assert.Contains("[Image] checked.png", screen);
            phone.Run("tap Sunrise Home Care");
            phone.Expect("== Home (ContentPage) ==");
            phone.Run("tap Clock-In/Out");
            phone.Expect("(ClockInOut) ==");
        }

        // A new user (no email yet) completes the profile after the PIN: a bad email is refused, then the
        // name and email are saved; the email is not verified until the link of its mail (printed) is opened,
        // then the check passes and the agency step leads Home.
        [Fact]
        public void CompleteTheProfile()
        {
            phone = DeviceTest.Start(data);
            phone.Run("type phoneEntry 5557654321", "check checkBox on", "tap CONTINUE",
                      "type otp1 {otp1}", "type otp2 {otp2}", "type otp3 {otp3}",
                      "type otp4 {otp4}", "type otp5 {otp5}", "type otp6 {otp6}", "tap CONFIRM",
                      "type Entry_Passcode 1234", "type Entry_ConfmPasscode 1234", "tap btnSave");
            phone.Expect("== Profile Details (Profile_Complete) ==");
            phone.Run("type fName Liam", "type lName Carter", "type email_Entry liam.carter@", "tap SAVE");
            phone.Expect("ALERT Alert: Invalid Email");
            phone.Run("answer Ok", "type email_Entry liam.carter@mail.example", "tap SAVE");
            phone.Expect("ALERT Message: Your details are captured successfully. Please check your email for verification.");
            phone.Run("answer Ok");
            phone.Expect("ALERT Alert: Your email is not verified. Please check your email");
            phone.Run("answer Ok");
            phone.Expect("ALERT Alert: Your email is not verified. Please check your email");
            var mail = phone.Tee.History().Last(l => l.StartsWith("EMAIL to liam.carter@mail.example: verify at http://127.0.0.1:"));
            using (var http = new System.Net.Http.HttpClient())
                Assert.Contains("is verified", http.GetStringAsync(mail.Substring(mail.IndexOf("http"))).Result);
            phone.Run("answer Ok");
            phone.Expect("== Home (ContentPage) ==");
            Assert.Contains("-> Select Agency (SwitchAgency)", phone.Log());
            var me = Stored()["employees"].First(e => (string)e["mobilePhone"] == "5557654321");
            Assert.Equal("liam.carter@mail.example", (string)me["email"]);
            Assert.Equal("Liam", (string)me["firstName"]);
        }

        // Edit the profile with a photo from the device; a bad email is refused.
        [Fact]
        public void EditMyProfile()
        {
            Home().Run("menu Edit Profile", "type entryEmail nora@", "tap Update Profile");
            phone.Expect("ALERT Alert: Invalid Email");
            phone.Run("answer Ok", "type entryEmail nora.b@sunrise-care.example", "type entryFName Norah",
                      "tap +", "answer Choose Existing", "photo " + Png(), "tap Update Profile");
            phone.Expect("ALERT Message: Profile updated successfully");
            phone.Run("answer Ok");
            var me = Stored()["employees"].First(e => (string)e["mobilePhone"] == DeviceTest.Number);
            Assert.Equal("Norah", (string)me["firstName"]);
            Assert.Equal("nora.b@sunrise-care.example", (string)me["email"]);
            Assert.StartsWith("https://media.app.example/media/", (string)me["imgURL"]);
        }

        // An update without a new photo sends no image and keeps the saved photo on the phone.
        [Fact]
        public void AnUpdateWithoutANewPhotoKeepsTheSavedPhoto()
        {
            Home().Run("menu Edit Profile", "type entryFName Norah", "tap Update Profile", "answer Ok");
            Assert.Equal("", (string)Stored()["employees"].First(e => (string)e["mobilePhone"] == DeviceTest.Number)["imgURL"]);
            phone.Run("tap +", "answer Choose Existing", "photo " + Png(), "tap Update Profile", "answer Ok",
                      "tap Home", "menu Edit Profile", "type entryLName Benet", "tap Update Profile", "answer Ok",
                      "tap Home", "menu Edit Profile");
            phone.Expect("[Image UserProfile] https://media.app.example/media/");
        }

        // The notifications switch is kept and turning push back on registers the token; a language choice returns Home.
        [Fact]
        public void SettingsAndLanguage()
        {
            Home().Run("menu Settings", "check notificationSwitch on", "tap Home", "menu Settings");
            phone.Expect("[Switch notificationSwitch] on");
            phone.Run("check notificationSwitch off");
            // enabling again registers the device's push token
            Assert.Matches("\"DeviceToken\": *\"[^\"]+:APA91b", File.ReadAllText(Path.Combine(data, "settings.json")));
            phone.Run("tap Display Language", "pick pickersLang English");
            phone.Expect("== Home (ContentPage) ==");
            phone.Run("menu Settings");
            phone.Expect("[Switch notificationSwitch] off");
        }

        // The side menu in Swahili: Switch Agency lists both agencies, Sign Out clears the session.
        [Fact]
        public void SideMenuInSwahili()
        {
            // the chosen language lives in statics that outlive the phone in this process: they are put back after
            var culture = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            var resources = typeof(QualaVio.App).Assembly.GetType("QualaVio.AppResources").GetProperty("Culture", BindingFlags.NonPublic | BindingFlags.Static);
            var resourceCulture = resources.GetValue(null);
            try
            {
                Home().Run("menu Settings", "tap Display Language", "pick pickersLang Swahili", "menu Badilisha Wakala");
                var screen = phone.Screen();
                Assert.Contains("[Label] Sunrise Home Care (tap)", screen);
                Assert.Contains("[Label] Willow Creek Home Health (tap)", screen);
                phone.Run("menu Ondoka");
                phone.Expect("== (Mobile_Login) ==");
                phone.Dispose();
                phone = DeviceTest.Start(data);
                phone.Expect("== (Mobile_Login) ==");
            }
            finally
            {
                Xamarin.Forms.Platform.Android.UiThread.Invoke(() => Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo = culture);
                resources.SetValue(null, resourceCulture);
            }
        }

        // Empty feedback is refused; feedback with a screenshot is sent and listed in past feedback.
        [Fact]
        public void FeedbackWithAScreenshot()
        {
            Home().Run("menu Feedback", "tap Send Feedback");
            phone.Expect("ALERT Message: Please enter atleast one, issue or idea, for feedback");
            phone.Run("answer Ok", "type issues The clock-in button is slow", "tap Attach Images",
                      "answer Choose Existing", "photo " + Png());
            phone.Expect("[Button] Remove");
            phone.Run("tap Send Feedback");
            phone.Expect("ALERT Message: Thank you for your feedback.");
            phone.Run("answer Ok", "menu Feedback", "tap View Past Feedbacks");
            var screen = phone.Screen();
            Assert.Contains("== Past Feedbacks (PastFeedbacks) ==", screen);
            Assert.Contains("[Label] ACTIVE", screen);
            Assert.Contains("[Label] Issue - The clock-in button is slow", screen);
        }

        // The agency's number opens the dialer.
        [Fact]
        public void CallTheAgency()
        {
            Home().Run("menu Call Agency", "tap Sunrise Home Care", "tap 5550100200");
            phone.Expect("OPEN tel:5550100200");
        }

        // The training topics; a topic opens its video in the browser.
        [Fact]
        public void TrainingVideos()
        {
            Home().Run("menu App Training", "tap Getting Started");
            phone.Expect("OPEN https://web.training-portal.example/apps/view/video/dynamic-player?uuid=e1000000-0000-4000-8000-000000000001&videoId=v1");
        }

        // Invite friends opens the share sheet with the store link.
        [Fact]
        public void InviteFriends()
        {
            Home().Run("menu Invite Friends");
            phone.Expect("START android.intent.action.SEND");
            phone.Expect("Hey! Checkout QualaVio App.");
        }

        // Rate the app opens the store listing.
        [Fact]
        public void RateTheApp()
        {
            Home().Run("menu Give Ratings");
            phone.Expect("START android.intent.action.VIEW https://play.google.com/store/apps/details?id=ai.qualavio.app");
        }
    }
}
