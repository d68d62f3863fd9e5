// Stand-in for Android.Util.Log (logcat): lines go to standard error as `D/<tag>: <message>`, out of
// the device's screen.
using System;

namespace Android.Util
{
    public static class Log
    {
        static int Write(string level, string tag, string message)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + message);
            return 0;
        }

        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, string.Format(format, args));

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        public static int Info(string tag, string format, params object[] args) => Write("I", tag, string.Format(format, args));
    }
}
