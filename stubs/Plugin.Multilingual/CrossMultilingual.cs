// Stand-in for Plugin.Multilingual (Plugin.Multilingual, Plugin.Multilingual.Abstractions):
// CrossMultilingual.Current with the current culture (setting it sets the thread's culture and UI
// culture, as the plugin does) and GetString(key, fallback), which looks the key up in the app's
// AppResources for the current culture and returns the fallback when it is not there.
using System;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using Plugin.Multilingual.Abstractions;

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
        static readonly IMultilingual current = new MultilingualImplementation();

        public static IMultilingual Current => current;
    }

    sealed class MultilingualImplementation : IMultilingual
    {
        CultureInfo currentCultureInfo = CultureInfo.CurrentUICulture;

        public CultureInfo CurrentCultureInfo
        {
            get => currentCultureInfo;
            set
            {
                currentCultureInfo = value;
                Thread.CurrentThread.CurrentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
            }
        }

        public string GetString(string key, string fallback)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                string resource;
                try { resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(".AppResources.resources")); }
                catch (NotSupportedException) { continue; }
                if (resource == null)
                    continue;
                var value = new ResourceManager(resource.Substring(0, resource.Length - ".resources".Length), assembly)
                    .GetString(key, currentCultureInfo);
                if (value != null)
                    return value;
            }
            return fallback;
        }
    }
}
