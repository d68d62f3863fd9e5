// Stand-in for Plugin.LatestVersion (Plugin.LatestVersion, Plugin.LatestVersion.Abstractions):
// CrossLatestVersion.Current. The store's version is the device setting `store.version` (the file
// device.json in the data folder, else the environment variable QUALAVIO_STORE_VERSION), by default the
// installed version (the entry assembly's). OpenAppInStore prints `STORE <store address>` to standard
// output, which the device shows as the store app opening.
using System;
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;
using StandIn.Device;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        static readonly ILatestVersion current = new LatestVersionImplementation();

        public static ILatestVersion Current => current;
    }

    sealed class LatestVersionImplementation : ILatestVersion
    {
        static string LatestVersion
        {
            get
            {
                var store = DataFolder.DeviceSetting("store.version");
                if (string.IsNullOrWhiteSpace(store))
                    store = Environment.GetEnvironmentVariable("QUALAVIO_STORE_VERSION");
                return string.IsNullOrWhiteSpace(store) ? InstalledApp.Version : store.Trim();
            }
        }

        public Task<bool> IsUsingLatestVersion()
        {
            return Task.FromResult(Compare(InstalledApp.Version, LatestVersion) >= 0);
        }

        public Task OpenAppInStore()
        {
            Console.Out.WriteLine("STORE market://details?id=" + InstalledApp.Package);
            return Task.CompletedTask;
        }

        // Compares dotted version numbers part by part, missing parts counting as 0.
        static int Compare(string a, string b)
        {
            var x = a.Split('.');
            var y = b.Split('.');
            for (var i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int.TryParse(i < x.Length ? x[i] : "0", out var p);
                int.TryParse(i < y.Length ? y[i] : "0", out var q);
                if (p != q)
                    return p.CompareTo(q);
            }
            return 0;
        }
    }
}
