// Stand-in for Syncfusion.Licensing: RegisterLicense keeps the key the app registers (it is not checked).
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static string RegisteredLicense { get; private set; }

        public static void RegisterLicense(string licenseKey) => RegisteredLicense = licenseKey;
    }
}
