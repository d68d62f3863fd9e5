using QualaVio.Utils;
using Segment;

namespace QualaVio.Services
{
    public class MarkedPosts
    {
        /// <summary>
        /// Sends an error of the app to analytics with the place it happened.
        /// </summary>
        public static void PostAnalytics(string location, string message)
        {
            Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
            {
                { "User Email", Settings.Email }, { "Location", location }, { "Exception Message ", message }
            });
        }
    }
}
