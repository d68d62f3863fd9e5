/*
 * A settings page that sends the user to the language, passcode and notification screens and shows
 * the stored notification preference in a switch. When the switch changes, it updates that
 * preference and calls the platform notification service. Actions send Segment analytics events
 * keyed by the stored phone number and email. The back button and OnClick do not pop the stack:
 * they replace the whole main page with a new profileHome. Each platform sets the toolbar badge
 * from Settings.badgeCount at its own point in the page's life.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QualaVio.Models;
using QualaVio.Views.Notifications;
using QualaVio.Utils;
using QualaVio.Interfaces;
using QualaVio.Views.Home;
using Segment;
using Segment.Model;

namespace QualaVio.Views.LeftMenus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App_Settings : ContentPage
    {

        /// <summary>
        /// Kept as fields so each recognizer and its Tapped subscription live as long as the page;
        /// the constructor attaches them to their stacks.
        /// </summary>
        TapGestureRecognizer langStackTap = new TapGestureRecognizer();
        TapGestureRecognizer passStackTap = new TapGestureRecognizer();
        TapGestureRecognizer notificationStackTap = new TapGestureRecognizer();

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press is handled, so its default pop is
        /// skipped and the new profileHome root discards the current navigation stack.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            Application.Current.MainPage = new profileHome();
            return true;
        }

        /// <summary>
        /// On Android the badge is refreshed each time the page appears, so it follows later
        /// changes to Settings.badgeCount; the inner catch drops badge errors and the outer one
        /// logs the rest.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Device.OnPlatform(Android: (() =>
                {
                    try
                    {
                        // Without toolbar items there is nothing to badge, and indexing at 0 would
                        // throw.
                        if (this.ToolbarItems.Count > 0)
                        {
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, this.ToolbarItems[0],
                            Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        }
                    }
                    catch (Exception e) { }
                }));
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in OnAppear profileHome" + e.StackTrace);
            }
        }

        public App_Settings()
        {   

            // This must run first, because langStack, passStack and notificationSwitch are built
            // from the XAML and are null before it.
            InitializeComponent();



            langStackTap.Tapped += LangStackTap_Tapped;
            passStackTap.Tapped += PassStackTap_Tapped;
            langStack.GestureRecognizers.Add(langStackTap);
            passStack.GestureRecognizers.Add(passStackTap);

            // The switch starts from the saved preference, and the enable event is sent every time
            // the page is built while the preference is on.
            if (Settings.NotificationToggle) {
                notificationSwitch.IsToggled = true;
                Analytics.Client.Track(Settings.MobilePhone, "Notification Enable", new Segment.Model.Properties { { "User Email", Settings.Email } });
            }
            else {
                notificationSwitch.IsToggled = false;
            }

            // The screen view is recorded once per construction, not on each appearance.
            Analytics.Client.Screen(Settings.MobilePhone,"App Settings Screen", new Segment.Model.Properties{ { "type", "QualaVio App" }});

            // On iOS the badge is set only here, once per construction, rather than in
            // OnAppearing.
            Device.OnPlatform(iOS: (() =>
            {
                try
                {
                    if (this.ToolbarItems.Count > 0)
                    {
                        DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, this.ToolbarItems[1],
                        Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                    }
                }
                catch (Exception e) { }
            }));



        }



        private void Handle_Toggled(object sender, ToggledEventArgs e)
        {



            try
            {
                if (e.Value)
                {
                    Settings.NotificationToggle = true;
                    Analytics.Client.Track(Settings.MobilePhone, "Notification Disable", new Segment.Model.Properties { { "User Email", Settings.Email } });
                    DependencyService.Get<IEnableDisableNotification>().disableNotification();

                }
                else
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Notification Enable", new Segment.Model.Properties { { "User Email", Settings.Email } });

                    Settings.NotificationToggle = false;
                    DependencyService.Get<IEnableDisableNotification>().enableNotification();
                }
            }
            catch (Exception ex)
            {

            }
        }



        /// <summary>
        /// PushAsync is not awaited, and this page stays beneath ChangePasscode, so going back
        /// returns here.
        /// </summary>
        private void PassStackTap_Tapped(object sender, EventArgs e)
        {
            Analytics.Client.Track(Settings.MobilePhone, "Click on Change Passcode Button", new Segment.Model.Properties { { "User Email", Settings.Email } });
            Navigation.PushAsync(new ChangePasscode());
        }

        private void LangStackTap_Tapped(object sender, EventArgs e)
        {
            Analytics.Client.Track(Settings.MobilePhone, "Click on Change Language Button", new Segment.Model.Properties { { "User Email", Settings.Email } });

            Navigation.PushAsync(new Lang_Setting());
        }
        /// <summary>
        /// Like the back button, this resets the app root instead of popping.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {


            Application.Current.MainPage = new profileHome();
        }


        /// <summary>
        /// Pushes the notification form onto this page's navigation stack.
        /// </summary>
        void ClickNotifications(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Notification_Form());
        }


    }
}
