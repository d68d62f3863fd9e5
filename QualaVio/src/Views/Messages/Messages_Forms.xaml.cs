/*
 * Builds the Messages tabbed screen. Each constructor loads the XAML, sets Home.profileHome.TAG to
 * "Messages", reports a screen view to Segment under the stored mobile phone, moves Android tabs
 * to the bottom and adds three child pages. The constructor taking a bool also hides the
 * navigation back button. OnClick swaps the app's root page for a new profileHome.
 */
using System;
using Segment.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Messages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Messages_Forms : TabbedPage
    {
        public Messages_Forms()
        {
            // Runs first so the XAML-declared parts exist before anything else touches the page.
            InitializeComponent();

            Home.profileHome.TAG = "Messages";

            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Messages Screen", new Properties()
            {
                { "type", "QualaVio App" },
            });

            // The Android-specific setting only changes how the page looks on Android.
            var tt = On<Xamarin.Forms.PlatformConfiguration.Android>();
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetToolbarPlacement(tt, Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);
            Title = "Messages";

            // Tabs appear in the order they are added: Inbox, Outbox, Compose.
            Children.Add(new SendMessages_Form() { IconImageSource = "ic_inbox.png", Padding = 10, AutomationId = "Inbox", Title = "Inbox" });
            Children.Add(new SendMsg_Form() { IconImageSource = "ic_outbox.png", Padding = 10, AutomationId = "Outbox", Title = "Outbox" });
            Children.Add(new ComposeMsg_Form() { IconImageSource = "ic_compose.png", Padding = 10, AutomationId = "Compose", Title = "Compose" });

        }

        public Messages_Forms(bool isNavigation)
        {
            InitializeComponent();

            // Hides the back arrow when this page is pushed onto a NavigationPage.
            NavigationPage.SetHasBackButton(this, false);

            Home.profileHome.TAG = "Messages";

            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Messages Screen", new Properties()
            {
                { "type", "QualaVio App" },
            });

            var tt = On<Xamarin.Forms.PlatformConfiguration.Android>();
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetToolbarPlacement(tt, Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);
            Title = "Messages";

            Children.Add(new SendMessages_Form() { IconImageSource = "ic_inbox.png", Padding = 10, AutomationId = "Inbox", Title = "Inbox" });
            Children.Add(new SendMsg_Form() { IconImageSource = "ic_outbox.png", Padding = 10, AutomationId = "Outbox", Title = "Outbox" });
            Children.Add(new ComposeMsg_Form() { IconImageSource = "ic_compose.png", Padding = 10, AutomationId = "Compose", Title = "Compose" });

        }

        void OnClick(object sender, EventArgs e)
        {
            // Replacing MainPage, rather than pushing a page, drops the current navigation stack.
            App.Current.MainPage = new QualaVio.Views.Home.profileHome();
        }
    }
}
