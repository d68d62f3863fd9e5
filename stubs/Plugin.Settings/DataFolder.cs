// Stand-in support (no library of its own): the device's data folder, shared by the stand-ins that keep
// or read files there (Plugin.Settings: settings.json; Xamarin.Essentials: preferences.json, device.json;
// Plugin.LatestVersion: device.json), and the installed app's version. The folder is the environment
// variable QUALAVIO_DATA, by default `.device` under the current folder. Linked as source into each of
// those stand-ins.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Device
{
    internal static class DataFolder
    {
        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("QUALAVIO_DATA");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Directory.GetCurrentDirectory(), ".device");
                path = System.IO.Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        static readonly JsonFileStore device = new JsonFileStore("device.json");

        /// <summary>A device setting (`device <key> <value>` on the device), or null when not set.</summary>
        public static string DeviceSetting(string key)
        {
            var token = device.Get(key);
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }
    }

    /// <summary>
    /// The installed app: the package and version of the head's manifest (the `AndroidManifest.xml` that the
    /// head embeds), else the entry assembly's name and version ("1.0" when there is none).
    /// </summary>
    internal static class InstalledApp
    {
        static readonly System.Xml.Linq.XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static System.Xml.Linq.XElement Manifest()
        {
            var head = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains("AndroidManifest.xml"));
            using (var stream = head?.GetManifestResourceStream("AndroidManifest.xml"))
                return stream == null ? null : System.Xml.Linq.XDocument.Load(stream).Root;
        }

        public static string Package => (string)Manifest()?.Attribute("package") ?? Assembly.GetEntryAssembly()?.GetName().Name ?? "QualaVio";

        public static string Version
        {
            get
            {
                var name = (string)Manifest()?.Attribute(AndroidNs + "versionName");
                if (name != null)
                    return name;
                var version = Assembly.GetEntryAssembly()?.GetName().Version;
                if (version == null)
                    return "1.0";
                var parts = new[] { version.Major, version.Minor, version.Build, version.Revision };
                var count = version.Revision > 0 ? 4 : version.Build > 0 ? 3 : 2;
                return string.Join(".", parts.Take(count));
            }
        }
    }

    /// <summary>
    /// A flat JSON object kept in one file of the data folder. Read again whenever the file changed
    /// (or the data folder moved), written through on every change; thread-safe.
    /// </summary>
    internal sealed class JsonFileStore
    {
        readonly string fileName;
        readonly object gate = new object();
        JObject values;
        string loadedPath;
        DateTime loadedStamp;

        public JsonFileStore(string fileName)
        {
            this.fileName = fileName;
        }

        JObject Load()
        {
            var path = System.IO.Path.Combine(DataFolder.Path, fileName);
            var stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
            if (values == null || path != loadedPath || stamp != loadedStamp)
            {
                JObject read = null;
                if (stamp != DateTime.MinValue)
                {
                    try { read = JObject.Parse(File.ReadAllText(path)); }
                    catch (JsonException) { read = null; }
                    catch (IOException) { read = values; }
                }
                values = read ?? new JObject();
                loadedPath = path;
                loadedStamp = stamp;
            }
            return values;
        }

        void Save()
        {
            var tmp = loadedPath + ".tmp";
            File.WriteAllText(tmp, values.ToString(Formatting.Indented));
            if (File.Exists(loadedPath))
                File.Replace(tmp, loadedPath, null);
            else
                File.Move(tmp, loadedPath);
            loadedStamp = File.GetLastWriteTimeUtc(loadedPath);
        }

        public JToken Get(string key)
        {
            lock (gate)
                return Load()[key]?.DeepClone();
        }

        public T Get<T>(string key, T defaultValue)
        {
            var token = Get(key);
            if (token == null || token.Type == JTokenType.Null)
                return defaultValue;
            try { return token.ToObject<T>(); }
            catch (Exception ex) when (ex is FormatException || ex is JsonException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                return defaultValue;
            }
        }

        public void Set(string key, object value)
        {
            lock (gate)
            {
                Load()[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Save();
            }
        }

        public bool Contains(string key)
        {
            lock (gate)
                return Load().ContainsKey(key);
        }

        public void Remove(string key)
        {
            lock (gate)
            {
                if (Load().Remove(key))
                    Save();
            }
        }

        public void Clear()
        {
            lock (gate)
            {
                Load().RemoveAll();
                Save();
            }
        }
    }
}
