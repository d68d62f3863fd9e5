/*
 * Gets the device location through the fused location provider and stores it in settings.
 * FetchLocationAndroid starts and stops updates with the client, request and callback held as
 * static members of MainActivity, so those have to be set up before any call.
 * FetchLocationCallBack is a location callback that writes the first location of each result into
 * settings as strings. When fine location is missing, the start methods request it and retry only
 * if it is already granted. getLocationPermission checks the device location settings and, when
 * the user has to change them, shows the system dialog with code 701, whose result
 * OnActivityResult handles.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.OS;
using QualaVio.Interfaces;
using QualaVio.Utils;
using LocationRequest = Android.Gms.Location.LocationRequest;
using Xamarin.Forms;
using Android.Gms.Common.Apis;
using Android.Widget;
using AndroidX.Core.Content;
using Android;
using Plugin.CurrentActivity;
using AndroidX.Core.App;
using Android.Runtime;
using Android.Content.PM;
using Android.Locations;

namespace QualaVio.Droid.Location
{
    public class FetchLocationCallBack : Android.Gms.Location.LocationCallback
    {
        public readonly MainActivity activity;

        public FetchLocationCallBack(MainActivity activity)
        {
            this.activity = activity;
        }

        public override void OnLocationAvailability(LocationAvailability locationAvailability)
        {
        }
        public override void OnLocationResult(LocationResult result)
        {
            // An empty result changes nothing, so settings keep the last stored position.
            if (result.Locations.Any())
            {
                // Only the first location in the batch is stored; any later ones in the same
                // result are ignored.
                var location = result.Locations.First();

                // ToString follows the current culture, so a latitude of 48.1 may be stored as
                // "48,1" on some devices.
                Settings.Latitute = location.Latitude.ToString();
                Settings.Longitute = location.Longitude.ToString();
            }
        }
    }

    public class FetchLocationAndroid : Xamarin.Forms.Platform.Android.FormsAppCompatActivity, IFetchLocation, ICheck_LocationAccess
    {
        private const int RequestLocationId = 0;

        private const string permission = Manifest.Permission.AccessFineLocation;
        public FetchLocationAndroid()
        {
        }

        public readonly MainActivity activity;
        public FetchLocationAndroid(MainActivity activity)
        {
            this.activity = activity;
        }

        readonly string[] PermissionsLocation =
                {
          Manifest.Permission.AccessCoarseLocation,
          Manifest.Permission.AccessFineLocation
        };

        /// <summary>
        /// Starts updates when fine location is granted; otherwise it requests it with code 112.
        /// Any exception, including one from these calls, is swallowed.
        /// </summary>
        public void GetUpdatedLocation()
        {
            try
            {
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, permission) == Permission.Granted)
                {
                    MainActivity.fusedLocationProviderClient.RequestLocationUpdatesAsync(MainActivity.locationRequest, MainActivity.locationCallback, null);
                }
                else
                {
                    AndroidX.Core.App.ActivityCompat.RequestPermissions(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, new string[] { permission, }, 112);
                    // asked again only once the answer is a grant, else the retry never ends
                    if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, permission) == Permission.Granted) GetUpdatedLocation();
                }
            }
            catch (Exception e)
            {

            }
        }


        /// <summary>
        /// Removal matches on the same callback object that was passed when updates started.
        /// </summary>
        public void StopUpdatingLocation()
        {
            MainActivity.fusedLocationProviderClient.RemoveLocationUpdatesAsync(MainActivity.locationCallback);
        }


        /// <summary>
        /// Same flow as GetUpdatedLocation but with no try/catch and asking through
        /// MainActivity.ActivityContext, so errors reach the caller.
        /// </summary>
        public void Start_ClockInLocation()
        {
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, permission) == Permission.Granted)
            {
                MainActivity.fusedLocationProviderClient.RequestLocationUpdatesAsync(MainActivity.locationRequest, MainActivity.locationCallback, null);
            }
            else
            {
                AndroidX.Core.App.ActivityCompat.RequestPermissions(MainActivity.ActivityContext, new string[] { permission, }, 112);
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, permission) == Permission.Granted) Start_ClockInLocation();
            }
        }



        /// <summary>
        /// async void, so callers cannot await it, and all errors are swallowed. The request is
        /// built only to test the device settings against it (60 s interval, 50 s fastest, balanced
        /// power); it does not start updates.
        /// </summary>
        public async void getLocationPermission()
        {
            long UPDATE_INTERVAL = 60000 * 1;
            long FATEST_INTERVAL = 50000 * 1;
            try
            {
                var googleApiClient = new GoogleApiClient.Builder(MainActivity.ActivityContext).AddApi(LocationServices.API).Build();
                googleApiClient.Connect();
                var locationRequest = LocationRequest.Create()
                        .SetPriority(LocationRequest.PriorityBalancedPowerAccuracy)
                        .SetInterval(UPDATE_INTERVAL)
                        .SetFastestInterval(FATEST_INTERVAL);
                LocationSettingsRequest.Builder builder = new LocationSettingsRequest.Builder().AddLocationRequest(locationRequest);
                builder.SetAlwaysShow(false);

                LocationSettingsResult result = await LocationServices.SettingsApi.CheckLocationSettingsAsync(googleApiClient, builder.Build());

                // Only ResolutionRequired shows the dialog; satisfied settings or settings that
                // cannot be changed need nothing here.
                if (result.Status.StatusCode == LocationSettingsStatusCodes.ResolutionRequired)
                {
                    result.Status.StartResolutionForResult(CrossCurrentActivity.Current.Activity, 701);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Reacts only to code 701. A cancel shows a toast and re-runs the settings check, so the
        /// dialog comes back until the user accepts; OK needs no action.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 701)
                {
                    switch (resultCode)
                    {
                        case Result.Ok:
                            break;
                        case Result.Canceled:
                            Toast.MakeText(this, "Please turn on your device location.", ToastLength.Short).Show();

                            getLocationPermission();
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.GetBaseException());
            }
        }

        /// <summary>
        /// Returns false when fine location is already granted and true when it had to ask, so true
        /// means the permission is still pending. In that case it also requests it with code 112
        /// and runs the settings check.
        /// </summary>
        public bool GetLocationStatus()
        {
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, permission) == Permission.Granted)
            {
                return false;
            }
            else
            {
                AndroidX.Core.App.ActivityCompat.RequestPermissions(MainActivity.ActivityContext, new string[] { permission, }, 112);
                getLocationPermission();
                return true;
            }
        }
    }
}
