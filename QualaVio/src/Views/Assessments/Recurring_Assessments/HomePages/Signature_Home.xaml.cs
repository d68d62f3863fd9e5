/*
 * Shows a one-tab page with the signature view for the client at the given index. It logs a screen
 * view with Segment analytics under the phone setting and puts the Android tab bar at the bottom.
 * OnClick leaves the page by replacing the app's root page.
 */
using QualaVio.Views.Assessments.Recurring_Assessments.Signature;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using TabbedPage = Xamarin.Forms.TabbedPage;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Signature_Home : TabbedPage
    {
        public Signature_Home(int clientIndex)
        {
            InitializeComponent();
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Signature Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            this.Title = "Signature";
            try
            {
                this.Children.Add(new ClientSignature(clientIndex) { IconImageSource = "n_clientsign.png", Padding = 0, Title = "Signature" });
            }
            catch (Exception ex)
            {

            }
        }
        void OnClick(object sender, EventArgs e)
        {
            // Setting MainPage swaps out the whole root page instead of pushing, so this page is
            // not kept for back navigation.
            Application.Current.MainPage = new Home.profileHome();
        }
    }
}
