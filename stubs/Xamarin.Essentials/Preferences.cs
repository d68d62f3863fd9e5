// Stand-in for Xamarin.Essentials (its served netstandard build only throws): Preferences.Get, read from
// `preferences.json` in the device's data folder (QUALAVIO_DATA, default `.device` under the current folder).
using StandIn.Device;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly JsonFileStore store = new JsonFileStore("preferences.json");

        public static string Get(string key, string defaultValue) => store.Get(key, defaultValue);
    }
}
