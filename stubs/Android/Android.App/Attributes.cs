// Stand-in for the manifest attributes of Android.App ([Activity], [Service], [IntentFilter]): they
// carry what the manifest would say; the device reads [Activity(MainLauncher = true)] to find the
// activity to start and [Service] + [IntentFilter] to find the messaging service.
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }

        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }
    }
}
