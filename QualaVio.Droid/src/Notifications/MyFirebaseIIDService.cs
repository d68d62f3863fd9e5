/*
 * Listens for Firebase instance ID token refreshes; the attributes and intent filter declare it as
 * an Android service. Each new token is saved in settings as the device token and then posted to
 * the backend with the stored session id and email. SendRegistrationToServer is async void, so
 * OnTokenRefresh returns before the request ends. Failures are reported to Segment analytics, not
 * to the caller.
 */
using Android.App;
using QualaVio.LocalDB;
using Firebase.Iid;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

namespace QualaVio.Droid.Notifications
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";
        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Android.Util.Log.Debug(TAG, "Refreshed token received");
            QualaVio.Utils.Settings.DeviceToken = refreshedToken;
            try
            {
                SendRegistrationToServer(refreshedToken);
            }
            catch (Exception ex)
            {
               
            }
        }

        // Nothing is sent when no email is stored; the token is then only kept in settings.
        async void SendRegistrationToServer(string token)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(QualaVio.Utils.Settings.Email))
                {
                    using (var client = new HttpClient())
                    {
                        JObject json = new JObject();
                        json.Add("jwtToken", QualaVio.Utils.Settings.SessionId);
                        json.Add("email", QualaVio.Utils.Settings.Email);
                        // The token is read back from settings rather than the parameter; right
                        // after OnTokenRefresh both hold the same value.
                        json.Add("deviceRegistrationId", QualaVio.Utils.Settings.DeviceToken);

                        var response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/Employees/updateEmployeeDeviceRegistrationIdByEmail",
                       new StringContent(json.ToString(), Encoding.UTF8, "application/json"));
                        // A non-success status throws here and ends up in the analytics catch
                        // below.
                        response.EnsureSuccessStatusCode();
                        var content = await response.Content.ReadAsStringAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                // Tracked with the stored phone number as the user id and the stack trace and
                // message as properties.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception",
                                           new Dictionary<string, object> { { "Exception ", ex.StackTrace }
                                            ,{ "Exception Message ", ex.Message }
                                            ,{ "Exception Class ", "MyFirebaseIIDDervice" }
                                            ,{ "Line No ", "65" }
                                            ,});
            }
        }
    }
}
