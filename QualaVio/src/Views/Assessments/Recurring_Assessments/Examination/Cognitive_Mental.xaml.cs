/*
 * Groups three tab pages for one client's cognitive examination: Neurology, Speech and Mental,
 * each built with the same client index. The constructor loads the XAML, records a Segment screen
 * view and puts the tab bar at the bottom on Android.
 */
using QualaVio.Views.Assessments.Recurring_Assessments.Examination.CognitiveMental;
using Segment;
using System;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using TabbedPage = Xamarin.Forms.TabbedPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Utils;
using QualaVio.Views.Home;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cognitive_Mental : TabbedPage
    {
        /// <summary>
        /// Keeps the index given to the constructor; each tab gets its own copy of the int as a
        /// constructor argument.
        /// </summary>
        private int clientIndex;
        public Cognitive_Mental(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Cognitive Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            Title = "Cognitive";
            // Tabs appear in the order they are added, so Neurology is the first tab shown.
            Children.Add(new Neurological(clientIndex) { IconImageSource = "n_neurological.png", Padding = 0, Title = "Neurology" });
            Children.Add(new Speech(clientIndex) { IconImageSource = "n_speech.png", Padding = 0, Title = "Speech" });
            Children.Add(new Mental(clientIndex) { IconImageSource = "n_mental.png", Padding = 0, Title = "Mental" });

        }
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
