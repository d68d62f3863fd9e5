// Stand-in for the namespaces the head imports and uses nothing from (Android.Hardware,
// AndroidX.Core.Content.PM, Android.Provider.ContactsContract.CommonDataKinds for a `using static`):
// each only has to exist.
namespace Android.Hardware
{
    public static class SensorManager
    {
    }
}

namespace AndroidX.Core.Content.PM
{
    public static class PackageInfoCompat
    {
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class CommonDataKinds
        {
        }
    }
}
