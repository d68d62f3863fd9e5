// Stand-in for Google Play Services location (Android.Gms.Location, Android.Gms.Common.Apis): the fused
// location client, location requests and the location-settings check. The device's `location <lat>
// <lng>` is LocationServices.DeliverFix, which hands the fix to every registered callback's
// OnLocationResult (on the UI thread; the main looper's, as the head passes none). A callback that
// registers after a fix gets the last fix at once. The settings check answers from the device setting
// `location` (`off` means the device's location is switched off: resolution required), on by default; the
// resolution is the system's "turn on device location" dialog, an alert the device answers (OK turns it on).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;

namespace Android.Gms.Location
{
    public static class LocationServices
    {
        public static readonly Api API = new Api("LocationServices.API");

        public static readonly ISettingsApi SettingsApi = new SettingsApiImpl();

        static readonly object gate = new object();
        static readonly List<LocationCallback> callbacks = new List<LocationCallback>();
        static Android.Locations.Location last;

        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new FusedLocationProviderClient();

        public static FusedLocationProviderClient GetFusedLocationProviderClient(Activity activity) => new FusedLocationProviderClient();

        /// <summary>The device's location fix: every registered callback gets it in OnLocationResult.</summary>
        public static void DeliverFix(double latitude, double longitude)
        {
            var fix = new Android.Locations.Location("fused") { Latitude = latitude, Longitude = longitude, Accuracy = 5 };
            LocationCallback[] registered;
            lock (gate)
            {
                last = fix;
                registered = callbacks.ToArray();
            }
            foreach (var callback in registered)
                Deliver(callback, fix);
        }

        /// <summary>The last fix the device set, or null.</summary>
        public static Android.Locations.Location LastFix
        {
            get { lock (gate) return last; }
        }

        /// <summary>True while some callback gets updates.</summary>
        public static bool Updating
        {
            get { lock (gate) return callbacks.Count > 0; }
        }

        static void Deliver(LocationCallback callback, Android.Locations.Location fix) =>
            Xamarin.Forms.Platform.Android.UiThread.Post(() => callback.OnLocationResult(new LocationResult(new[] { fix })));

        internal static void Register(LocationCallback callback)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));
            Android.Locations.Location fix;
            lock (gate)
            {
                if (!callbacks.Contains(callback))
                    callbacks.Add(callback);
                fix = last;
            }
            if (fix != null)
                Deliver(callback, fix);
        }

        internal static void Unregister(LocationCallback callback)
        {
            lock (gate)
                callbacks.Remove(callback);
        }

        internal static bool LocationOn
        {
            get
            {
                var setting = StandIn.Device.DataFolder.DeviceSetting("location");
                return !(setting != null && (setting.Trim().Equals("off", StringComparison.OrdinalIgnoreCase)
                    || setting.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)));
            }
        }

        sealed class SettingsApiImpl : ISettingsApi
        {
            public Task<LocationSettingsResult> CheckLocationSettingsAsync(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest) =>
                Task.FromResult(new LocationSettingsResult(new Statuses(LocationOn ? CommonStatusCodes.Success : LocationSettingsStatusCodes.ResolutionRequired)));
        }
    }

    public interface ISettingsApi
    {
        Task<LocationSettingsResult> CheckLocationSettingsAsync(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest);
    }

    public class FusedLocationProviderClient
    {
        public Task RequestLocationUpdatesAsync(LocationRequest request, LocationCallback callback, Android.OS.Looper looper)
        {
            // The request's priority and intervals are ignored here: callbacks get a location only
            // when the device delivers one, where Play Services sends updates on the requested
            // interval.
            LocationServices.Register(callback);
            return Task.CompletedTask;
        }

        public Task RemoveLocationUpdatesAsync(LocationCallback callback)
        {
            LocationServices.Unregister(callback);
            return Task.CompletedTask;
        }
    }

    public class LocationRequest
    {
        public const int PriorityHighAccuracy = 100;
        public const int PriorityBalancedPowerAccuracy = 102;
        public const int PriorityLowPower = 104;
        public const int PriorityNoPower = 105;

        public static LocationRequest Create() => new LocationRequest();

        public int Priority { get; private set; } = PriorityBalancedPowerAccuracy;

        public long Interval { get; private set; } = 3600000;

        public long FastestInterval { get; private set; } = 600000;

        public LocationRequest SetPriority(int priority)
        {
            Priority = priority;
            return this;
        }

        public LocationRequest SetInterval(long millis)
        {
            // Only the interval changes here; in Play Services, unless SetFastestInterval was
            // called, the fastest interval also becomes a sixth of it (3600000 gives 600000).
            Interval = millis;
            return this;
        }

        public LocationRequest SetFastestInterval(long millis)
        {
            FastestInterval = millis;
            return this;
        }
    }

    public class LocationSettingsRequest
    {
        LocationSettingsRequest(IList<LocationRequest> requests, bool alwaysShow)
        {
            Requests = requests;
            AlwaysShow = alwaysShow;
        }

        public IList<LocationRequest> Requests { get; }

        public bool AlwaysShow { get; }

        public class Builder
        {
            readonly List<LocationRequest> requests = new List<LocationRequest>();
            bool alwaysShow;

            public Builder AddLocationRequest(LocationRequest request)
            {
                requests.Add(request);
                return this;
            }

            public Builder SetAlwaysShow(bool show)
            {
                alwaysShow = show;
                return this;
            }

            public LocationSettingsRequest Build() => new LocationSettingsRequest(requests.ToList(), alwaysShow);
        }
    }

    public class LocationSettingsResult
    {
        public LocationSettingsResult(Statuses status)
        {
            Status = status;
        }

        public Statuses Status { get; }
    }

    public static class LocationSettingsStatusCodes
    {
        public const int ResolutionRequired = 6;
        public const int SettingsChangeUnavailable = 8502;
    }

    public abstract class LocationCallback : Java.Lang.Object
    {
        /// <summary>
        /// This stub never calls this method, where Play Services reports changes in availability
        /// to registered callbacks.
        /// </summary>
        public virtual void OnLocationAvailability(LocationAvailability locationAvailability)
        {
        }

        public virtual void OnLocationResult(LocationResult result)
        {
        }
    }

    public class LocationResult
    {
        public LocationResult(IList<Android.Locations.Location> locations)
        {
            Locations = locations;
        }

        public IList<Android.Locations.Location> Locations { get; }

        public Android.Locations.Location LastLocation => Locations.LastOrDefault();
    }

    public class LocationAvailability
    {
        public bool IsLocationAvailable { get; set; }
    }
}

namespace Android.Gms.Common
{
    /// <summary>The result codes of Play Services connections.</summary>
    public static class ConnectionResult
    {
        public const int Success = 0;
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api
    {
        public Api(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class CommonStatusCodes
    {
        public const int Success = 0;
    }

    /// <summary>A Play Services status; a resolution is the system's "turn on location" dialog, whose
    /// answer comes back to the activity as an activity result with the request code.</summary>
    public class Statuses
    {
        public Statuses(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }

        public bool IsSuccess => StatusCode == CommonStatusCodes.Success;

        /// <summary>
        /// Any status shows the dialog here, even Success, where Play Services starts a resolution
        /// only when the status carries one.
        /// </summary>
        public void StartResolutionForResult(Activity activity, int requestCode)
        {
            activity.StartActivityForResult(new Intent("com.google.android.gms.location.settings.CHECK_SETTINGS"), requestCode);
            // the dialog on screen (answered with the device's `answer`, or `back`): OK turns the device's location on
            var page = Xamarin.Forms.Platform.Android.HeadlessPlatform.CurrentPage ?? Xamarin.Forms.Application.Current?.MainPage;
            if (page == null)
                return;
            var dialog = new Xamarin.Forms.Internals.AlertArguments(null,
                "For a better experience, turn on device location, which uses Google's location service.", "OK", "No thanks");
            dialog.Result.Task.ContinueWith(answer => Xamarin.Forms.Platform.Android.UiThread.Post(() =>
            {
                if (answer.Result)
                    new StandIn.Device.JsonFileStore("device.json").Set("location", "on");
                // The answer carries no data here, where the result intent from Play Services
                // holds the location settings states.
                activity.PerformActivityResult(requestCode, answer.Result ? Result.Ok : Result.Canceled, null);
            }));
            Xamarin.Forms.MessagingCenter.Send(page, Xamarin.Forms.Page.AlertSignalName, dialog);
        }
    }

    public class GoogleApiClient
    {
        readonly List<Api> apis;

        GoogleApiClient(List<Api> apis)
        {
            this.apis = apis;
        }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Connecting completes at once with no callbacks here, where Play Services connects
        /// asynchronously and reports through connection callbacks.
        /// </summary>
        public void Connect() => IsConnected = true;

        public void Disconnect() => IsConnected = false;

        public class Builder
        {
            readonly List<Api> apis = new List<Api>();

            public Builder(Context context)
            {
            }

            public Builder AddApi(Api api)
            {
                apis.Add(api);
                return this;
            }

            public GoogleApiClient Build() => new GoogleApiClient(apis.ToList());
        }
    }
}
