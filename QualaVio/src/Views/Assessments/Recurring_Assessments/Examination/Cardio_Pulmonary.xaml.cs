/*
 * Builds a two-tab page for one client's cardiovascular and pulmonary examination, where each tab
 * is a child page given the same client index so both tabs work on that client. A Segment
 * screen-view event is sent when the page is built. OnClick leaves by replacing the app's root
 * page with a new profileHome.
 */
using QualaVio.Views.Assessments.Recurring_Assessments.Examination.CardiovascularPulmanry;
using Segment;
using System;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using TabbedPage = Xamarin.Forms.TabbedPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Cardiovascular = QualaVio.Views.Assessments.Recurring_Assessments.Examination.CardiovascularPulmanry.Cardiovascular;
using QualaVio.Utils;
using QualaVio.Views.Home;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cardio_Pulmonary : TabbedPage
    {
        /// <summary>
        /// clientIndex is not checked here; it is passed unchanged to each child page.
        /// </summary>
        public Cardio_Pulmonary(int clientIndex)
        {
            InitializeComponent();
            Title = "Cardio & Pulmonary";
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            Analytics.Client.Screen(Settings.MobilePhone, "Cardio and Pulmonary Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            Children.Add(new Cardiovascular(clientIndex) { IconImageSource = "n_cardiovascular.png", Padding = 0, Title = "Cardiovascular" });
            Children.Add(new Pulmonary(clientIndex) { IconImageSource = "n_pulmonary.png", Padding = 0, Title = "Pulmonary" });

        }
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
