/*
 * Turns push notifications off and on through the Firebase instance ID. Disabling deletes the
 * instance ID on a new background thread, because that call must not run on the main thread, and
 * only logs a failure. Enabling reads the current token and stores it in settings as the device
 * token.
 */
using QualaVio.Interfaces;
using Firebase.Iid;
using Java.Lang;
using System;
using static Android.Gms.Common.Apis.GoogleApiClient;

namespace QualaVio.Droid.Dependency
{
    public class NotificationManageAndr : IEnableDisableNotification
    {
        public void disableNotification()
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                try
                {
                    FirebaseInstanceId.Instance.DeleteInstanceId();
                }
                catch (System.Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }))

            .Start();
        }

        public void enableNotification()
        {
            var id = Firebase.Iid.FirebaseInstanceId.Instance.Id;
            // The token read here is what later registration code finds in settings; no request is
            // sent from this method.
            var refreshedToken = Firebase.Iid.FirebaseInstanceId.Instance.Token;
            Android.Util.Log.Debug("Registered", "Refreshed token received");
            QualaVio.Utils.Settings.DeviceToken = refreshedToken;
        }
    }
}
