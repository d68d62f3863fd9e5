/*
 * Builds a bottom-tabbed page with three views of the client at the given index (Diagnosis, DME
 * and Treatment) after logging a screen view with Segment analytics. OnClick goes back to the
 * profile home by replacing the app's root page.
 */
using QualaVio.Models;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Information;
using Plugin.Multilingual;
using System;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using TabbedPage = Xamarin.Forms.TabbedPage;
using Xamarin.Forms.Xaml;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Treatments_HomePage : TabbedPage
    {
        private int clientIndex;
        /// <summary>
        /// Every child tab gets the same clientIndex, so all three tabs show the same client.
        /// </summary>
        public Treatments_HomePage(int clientIndex)
        {
            InitializeComponent();
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Treatment Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            // This is an Android-only setting, so other platforms keep their default tab bar
            // position.
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            this.Title = "Current Medical";

            this.clientIndex = clientIndex;
            this.Children.Add(new Diagnoses_Rec(clientIndex) { IconImageSource = "n_diagnosis.png", Padding = 0, Title = "Diagnosis"});

            this.Children.Add(new InitialInfo_Rec(clientIndex) { IconImageSource = "n_dme.png", Padding = 0, Title = "DME"});
            this.Children.Add(new Treatments_Treat(clientIndex) { IconImageSource = "n_treatment.png", Padding = 0, Title = "Treatment" });
        }

        void OnClick(object sender, EventArgs e)
        {
            // Replacing MainPage throws away this tabbed page and all its tabs, rather than
            // pushing the profile page on top.
            Application.Current.MainPage = new Home.profileHome();
        }

    }
}
