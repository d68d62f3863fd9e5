// Stand-in for Android.OS.Build: the device runs Android 13 (API 33).
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at Tiramisu in this stub, whereas Android reports the API level of the device
            /// the app runs on.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
    }
}
