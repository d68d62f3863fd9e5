/*
 * Shows a client's home environment as three tabs: household, tasks and transportation. Each tab
 * page is built with the same client index, and the tab bar is placed at the bottom on Android. A
 * click handler replaces the app's root page with the profile home. A tap handler reads the
 * ClassId of a tapped frame and compares it against a fixed set of section names.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using QualaVio.Views.Home;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class Home_Environment : Xamarin.Forms.TabbedPage
    {
        int clientIndex;
        public Home_Environment(int clientIndex)
        {
            // The tabs take the constructor argument directly, so storing the field before
            // InitializeComponent does not affect them.
            this.clientIndex = clientIndex;
            InitializeComponent();

            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Environment Screen", new Segment.Model.Properties
            {
                { "type", "QualaVio App" }
            });

            // Android-only setting; other platforms keep their default tab placement.
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

            Children.Add(new HomeEnvironment.NewEnvironment(clientIndex)
            {
                IconImageSource = "house_hold.png",
                Padding = 0,
                Title = "Household"
            });

            Children.Add(new HomeEnvironment.Household_Tasks(clientIndex)
            {
                IconImageSource = "n_mobility_task.png",
                Padding = 0,
                Title = "Tasks"
            });

            Children.Add(new HomeEnvironment.Household_Mobility(clientIndex)
            {
                IconImageSource = "transport.png",
                Padding = 0,
                Title = "Transportation"
            });
        }

        void OnClick(object sender, EventArgs e)
        {
            // Replaces the root page instead of pushing one, so there is no back step to this
            // screen.
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }

        async void Tap_Tapped(object sender, System.EventArgs e)
        {
            // The cast uses as, so a sender that is not a Frame gives null here.
            var tapped = sender as Xamarin.Forms.Frame;

            // string.Equals is ordinal and case-sensitive, so a ClassId of "Vitals" would not
            // match "vitals".
            if (!(tapped.ClassId.Equals("info") || tapped.ClassId.Equals("contacts") || tapped.ClassId.Equals("history") || tapped.ClassId.Equals("treatments") || tapped.ClassId.Equals("vitals")
                || tapped.ClassId.Equals("examination") || tapped.ClassId.Equals("consents") || tapped.ClassId.Equals("review") || tapped.ClassId.Equals("homeE")))
            {

            }
        }
    }
}
