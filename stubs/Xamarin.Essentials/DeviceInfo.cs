// Stand-in for Xamarin.Essentials (its served netstandard build only throws): DeviceInfo, VersionTracking
// and Connectivity as the app reads them. The phone is the device program: an Android device, virtual.
// Connectivity answers Internet unless the device setting `network` (device.json in the data folder)
// names another NetworkAccess value.
using System;
using StandIn.Device;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model => "QualaVio device";

        public static string Manufacturer => "QualaVio";

        public static string Name => Environment.MachineName;

        public static string VersionString => Version.ToString();

        public static Version Version => Environment.OSVersion.Version;

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        DevicePlatform(string devicePlatform)
        {
            this.devicePlatform = devicePlatform;
        }

        public bool Equals(DevicePlatform other) => devicePlatform == other.devicePlatform;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => devicePlatform?.GetHashCode() ?? 0;

        public override string ToString() => devicePlatform ?? string.Empty;
    }

    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => InstalledApp.Version;
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess =>
            Enum.TryParse(DataFolder.DeviceSetting("network"), true, out NetworkAccess access) ? access : NetworkAccess.Internet;
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }
}
