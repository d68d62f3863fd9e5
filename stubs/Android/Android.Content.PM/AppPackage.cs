// Stand-in for what Android reads from the installed APK: the head's manifest (package, versionName,
// versionCode) and its resource values (strings), which the head project embeds in its assembly as
// `AndroidManifest.xml` and `Resources/values/*.xml`. The package and versionName are
// StandIn.Device.InstalledApp's, which reads the same manifest (else the entry assembly's).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.PM
{
    internal static class AppPackage
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static Assembly Head() =>
            AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains("AndroidManifest.xml"));

        static XDocument Read(Assembly assembly, string name)
        {
            using (var stream = assembly?.GetManifestResourceStream(name))
                return stream == null ? null : XDocument.Load(stream);
        }

        static XElement manifest;

        static XElement Manifest => manifest ?? (manifest = Read(Head(), "AndroidManifest.xml")?.Root);

        public static string Package => StandIn.Device.InstalledApp.Package;

        public static string VersionName => StandIn.Device.InstalledApp.Version;

        public static long VersionCode => long.TryParse((string)Manifest?.Attribute(AndroidNs + "versionCode"), out var code) ? code : 0;

        /// <summary>True when the manifest declares a content provider with that authority (or the head is not built).</summary>
        public static bool HasProvider(string authority)
        {
            var m = Manifest;
            return m == null || m.Descendants("provider").Any(p =>
                ((string)p.Attribute(AndroidNs + "authorities") ?? "").Split(';').Contains(authority));
        }

        /// <summary>The value of the string resource of that name, or null when the head has none.</summary>
        public static string String(string name)
        {
            var head = Head();
            if (head == null)
                return null;
            foreach (var resource in head.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/", StringComparison.Ordinal)))
            {
                var value = Read(head, resource)?.Root?.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == name);
                if (value != null)
                    return value.Value;
            }
            return null;
        }
    }
}
