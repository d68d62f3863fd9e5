/*
 * Builds a bottom-tabbed reminders screen with a "Current" tab and a "Future" tab. When the user
 * switches tabs, the page title changes to match the selected tab, and a Segment analytics event
 * is sent. That event is keyed by the stored mobile phone number and carries the stored email.
 */
using System;
using Segment;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Android = Xamarin.Forms.PlatformConfiguration.Android;

namespace QualaVio.Views.Home.Reminders
{
    public partial class Reminder_Home : Xamarin.Forms.TabbedPage
    {
        public Reminder_Home()
        {
            InitializeComponent();
            // Moves the tab bar to the bottom on Android; other platforms ignore this
            // platform-specific call.
            this.On<Android>().SetToolbarPlacement(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);
            CurrentPageChanged += Tab_CurrentPageChanged;
            Title = "Reminders";
            // These Title values are the keys the tab-change handler compares against, so renaming
            // them breaks title updates and tracking.
            Children.Add(new Task_Reminders { IconImageSource = "clock.png", Padding = 10, Title = "Current" });
            Children.Add(new Reminder_Future { IconImageSource = "future.png", Padding = 10, Title = "Future" });
        }

        public Reminder_Home(bool isNavigation)
        {
            InitializeComponent();
            // Hides the navigation back button; apart from this, it builds the page the same way
            // as the parameterless constructor.
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            this.On<Android>().SetToolbarPlacement(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);
            CurrentPageChanged += Tab_CurrentPageChanged;
            Title = "Reminders";
            Children.Add(new Task_Reminders { IconImageSource = "clock.png", Padding = 10, Title = "Current" });
            Children.Add(new Reminder_Future { IconImageSource = "future.png", Padding = 10, Title = "Future" });
        }

        void Tab_CurrentPageChanged(object sender, EventArgs e)
        {
            var tabs = (Xamarin.Forms.TabbedPage)sender;

            // Compares the exact, case-sensitive title strings assigned when the children were
            // added.
            if (tabs.CurrentPage.Title.Equals("Current"))
            {
                Title = "Current";
                //track analytics
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Current Reminders Tab", new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
            }
            else if (tabs.CurrentPage.Title.Equals("Future"))
            {
                Title = "Future";
                //track analytics
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Future Reminders Tab", new Segment.Model.Properties { { "User Email", Utils.Settings.Email } });
            }
            else
            {
                // Any tab whose title matches neither name resets the heading and sends no event.
                Title = "Reminders";
            }
        }
    }
}
