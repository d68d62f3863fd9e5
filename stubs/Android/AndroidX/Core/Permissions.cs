// Stand-in for AndroidX.Core.Content.ContextCompat and AndroidX.Core.App.ActivityCompat: permission
// checks answer from the device setting `permission.<name>` in device.json of the data folder
// (`granted` or `denied`; granted when not set; <name> is the full name, e.g.
// android.permission.CAMERA, or its last part, CAMERA). RequestPermissions calls the activity's
// OnRequestPermissionsResult with those answers on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            Android.DevicePermissions.Answer(permission);
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>Answers the request from the device's settings: OnRequestPermissionsResult follows on the UI thread.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var answers = permissions.Select(Android.DevicePermissions.Answer).ToArray();
            Android.DevicePermissions.Asked(permissions, answers);
            Xamarin.Forms.Platform.Android.UiThread.Post(() => activity.PerformRequestPermissionsResult(requestCode, permissions, answers));
        }

        /// <summary>The head passes MainActivity.ActivityContext, typed Context (the real binding takes an
        /// Activity only): the context must be an activity.</summary>
        public static void RequestPermissions(Context context, string[] permissions, int requestCode) =>
            RequestPermissions((Activity)context, permissions, requestCode);

        /// <summary>As on Android: true once the permission was asked for and denied.</summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) =>
            Android.DevicePermissions.WasDenied(permission);
    }
}

namespace Android
{
    /// <summary>The device's answers to permission checks.</summary>
    public static class DevicePermissions
    {
        static readonly object gate = new object();
        static readonly HashSet<string> denied = new HashSet<string>();

        /// <summary>Granted unless the device setting `permission.&lt;name&gt;` says `denied`.</summary>
        public static Permission Answer(string permission)
        {
            var setting = StandIn.Device.DataFolder.DeviceSetting("permission." + permission);
            if (setting == null && permission != null && permission.Contains('.'))
                setting = StandIn.Device.DataFolder.DeviceSetting("permission." + permission.Substring(permission.LastIndexOf('.') + 1));
            return setting != null && setting.Trim().Equals("denied", StringComparison.OrdinalIgnoreCase)
                ? Permission.Denied
                : Permission.Granted;
        }

        internal static void Asked(string[] permissions, Permission[] answers)
        {
            lock (gate)
                for (var i = 0; i < permissions.Length; i++)
                    if (answers[i] == Permission.Denied)
                        denied.Add(permissions[i]);
                    else
                        denied.Remove(permissions[i]);
        }

        internal static bool WasDenied(string permission)
        {
            lock (gate)
                return denied.Contains(permission) && Answer(permission) == Permission.Denied;
        }
    }
}
