// Stand-in for Android.OS.Environment: the shared storage folders. The device's storage is the folder
// `sdcard` of its data folder (QUALAVIO_DATA, default `.device`).
namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var path = System.IO.Path.Combine(StandIn.Device.DataFolder.Path, "sdcard");
                System.IO.Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        /// <summary>The phone's shared storage is emulated (internal flash), as on every current phone.</summary>
        public static bool IsExternalStorageEmulated => true;
    }
}
