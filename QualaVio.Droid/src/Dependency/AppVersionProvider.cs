/*
 * Supplies the app version to shared code: GetVersion reads the installed package's version name
 * from the package manager and falls back to an empty string, while GetBuild always returns 0.
 */
using Xamarin.Forms;
using QualaVio.Interfaces;
using QualaVio.Droid.Dependency;
using Android.Content;
using Android.App;
using Android.Content.PM;

namespace QualaVio.Droid.Dependency
{
    public class AppVersionProvider : IAppVersionAndroid
    {
        public int GetBuild()
        {
            return 0;
        }

        public string GetVersion()
        {
            var context = global::Android.App.Application.Context;
            PackageInfo info = context.PackageManager.GetPackageInfo(context.PackageName, 0);

            return info.VersionName ?? "";
        }
    }
}
