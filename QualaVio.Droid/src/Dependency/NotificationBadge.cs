/*
 * Handles the badge request from shared code by resetting the stored badge count in settings to 0,
 * whatever number is passed in.
 */
using QualaVio.Droid.Dependency;
using QualaVio.Interfaces;
using Xamarin.Forms;

namespace QualaVio.Droid.Dependency
{
    public class NotificationBadge : IBadge
    {
        void IBadge.GetNotificationBadge(int badgeNo)
        {
            badgeNo = 0;
            QualaVio.Utils.Settings.badgeCount = 0;
        }
    }
}
