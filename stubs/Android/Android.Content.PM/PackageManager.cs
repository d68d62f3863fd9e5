// Stand-in for Android.Content.PM: the package manager's version lookup (the installed app's version, from its manifest),
// the permission answer values, and the [Activity] attribute's enums.
using System;

namespace Android.Content.PM
{
    public class PackageManager
    {
        /// <summary>
        /// Any package name gives the app's own version here and the flags are ignored, where
        /// Android throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            new PackageInfo { PackageName = packageName, VersionName = AppPackage.VersionName, LongVersionCode = AppPackage.VersionCode };

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, (int)flags);
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public long LongVersionCode { get; set; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
        UiMode = 0x200,
        ScreenLayout = 0x100,
        SmallestScreenSize = 0x800,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }
}
