// Stand-in for Xam.Plugins.Settings (Plugin.Settings, Plugin.Settings.Abstractions): CrossSettings.Current,
// an ISettings whose values are kept in `settings.json` in the device's data folder (QUALAVIO_DATA,
// default `.device` under the current folder). Only the value types the app stores (string, int, bool).
using Plugin.Settings.Abstractions;
using StandIn.Device;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly ISettings current = new SettingsImplementation();

        public static ISettings Current => current;
    }

    sealed class SettingsImplementation : ISettings
    {
        readonly JsonFileStore store = new JsonFileStore("settings.json");

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => store.Get(key, defaultValue);
        public int GetValueOrDefault(string key, int defaultValue, string fileName = null) => store.Get(key, defaultValue);
        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => store.Get(key, defaultValue);

        // As the plugin does, a null string removes the key, so it reads as the default again.
        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            if (value == null)
                store.Remove(key);
            else
                store.Set(key, value);
            return true;
        }

        public bool AddOrUpdateValue(string key, int value, string fileName = null) { store.Set(key, value); return true; }
        public bool AddOrUpdateValue(string key, bool value, string fileName = null) { store.Set(key, value); return true; }

        public void Remove(string key, string fileName = null) => store.Remove(key);
        public void Clear(string fileName = null) => store.Clear();
        public bool Contains(string key, string fileName = null) => store.Contains(key);
    }
}
