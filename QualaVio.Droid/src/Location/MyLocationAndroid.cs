using QualaVio.Droid.Location;
using QualaVio.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(MyLocationAndroid))]
namespace QualaVio.Droid.Location
{
    /// <summary>
    /// Clock-in location tracking for the shift pages: starts and stops the same fused location
    /// updates as FetchLocationAndroid (MainActivity's client, request and callback), which keep
    /// Settings.Latitute and Settings.Longitute current.
    /// </summary>
    public class MyLocationAndroid : IMyLocation
    {
        public void Start_ClockInLocation()
        {
            new FetchLocationAndroid().Start_ClockInLocation();
        }

        public void Stop_ClockInLocation()
        {
            new FetchLocationAndroid().StopUpdatingLocation();
        }
    }
}
