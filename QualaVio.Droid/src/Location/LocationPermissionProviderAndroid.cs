using Android;
using Android.Content.PM;
using QualaVio.Droid.Location;
using QualaVio.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(LocationPermissionProviderAndroid))]
namespace QualaVio.Droid.Location
{
    /// <summary>
    /// The fine location permission as text for the clock-in pages: "Granted" or "Denied".
    /// </summary>
    public class LocationPermissionProviderAndroid : ILocationPermissionProvider
    {
        public string status
        {
            get
            {
                return AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, Manifest.Permission.AccessFineLocation) == Permission.Granted
                    ? "Granted" : "Denied";
            }
        }
    }
}
