/*
 * Builds a tabbed container of client, prospect and caregiver pages and logs a screen view with
 * the analytics client on creation. Two handlers leave it: one replaces the app's root page with
 * the profile page, the other pushes a notification form.
 */
using QualaVio.Utils;
using QualaVio.Views.Notifications;
using Segment;
using Segment.Model;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace QualaVio.Views.Home
{
    public partial class Contacts_Home : Xamarin.Forms.TabbedPage
    {
        string clientId = "";

        public Contacts_Home()
        {
            InitializeComponent();
            // The phone number from settings is the user id for this screen event.
            Analytics.Client.Screen(Settings.MobilePhone, "Contacts Home Screen", new Properties()
            {
                { "type", "QualaVio App"}
            });
            // Only Android reads this setting; other platforms ignore it.
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            Children.Add(new Clients_Home {IconImageSource = "interaction_client.png", Padding = 0, Title = "Clients"});
            Children.Add(new Prospects_Home {IconImageSource = "prospect.png", Padding = 0, Title = "Prospects"});
            Children.Add(new Caregivers_Home {IconImageSource = "caregiver_tab.png", Padding = 0, Title = "Caregivers"});
        }

        void OnClick(object sender, EventArgs e)
        {
            // Replacing the root page discards the current navigation stack.
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }

        void ClickNotifications(object sender, System.EventArgs e)
        {
            // The push is not awaited, and it needs this page to sit inside a navigation page.
            Navigation.PushAsync(new Notification_Form());
        }
    }
}
