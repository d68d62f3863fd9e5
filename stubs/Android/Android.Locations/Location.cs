// Stand-in for Android.Locations.Location: one fix (latitude, longitude, time).
using System;

namespace Android.Locations
{
    public class Location
    {
        public Location(string provider)
        {
            Provider = provider;
            // Android starts the time at zero; here it is the creation time.
            Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public float Accuracy { get; set; }

        public long Time { get; set; }
    }
}
