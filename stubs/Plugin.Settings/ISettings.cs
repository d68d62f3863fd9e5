// Stand-in for Xam.Plugins.Settings (Plugin.Settings.Abstractions): the ISettings that
// CrossSettings.Current returns (implemented in CrossSettings.cs).
namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Unlike the plugin's ISettings, this stub has only string, int and bool overloads.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);

        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);

        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
        bool Contains(string key, string fileName = null);
    }
}
