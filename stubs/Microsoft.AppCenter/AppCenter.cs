// Stand-in for Microsoft's App Center SDK (Microsoft.AppCenter, Microsoft.AppCenter.Analytics,
// Microsoft.AppCenter.Crashes): AppCenter.Start and the service types passed to it. Start writes one
// line to standard error; nothing is sent anywhere.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine("appcenter Start " + string.Join(", ", (services ?? new Type[0]).Select(t => t.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
