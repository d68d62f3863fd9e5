/*
 * Builds a client's information screen as three tabs: contacts, social and appearance. It keeps
 * the visit type and indexes it is given, and places the tab bar at the bottom on Android.
 * Creating the tab pages is wrapped so that an exception is written to the console and the tabs
 * already added stay. A click handler returns to the profile home by replacing the root page.
 */
using System;
using QualaVio.Data;
using QualaVio.Models;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Information;
using QualaVio.Views.Home;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Information_Home : Xamarin.Forms.TabbedPage
    {
        /// <summary>
        /// Visit type from the caller, public for other code to read; no tab here receives it.
        /// </summary>
        public string kindVisit;
        int clientIndex, nurseIndex;
        /// <summary>
        /// index is the client index handed to every tab page.
        /// </summary>
        public Information_Home(string type, int index, int nurseIndex)
        {
            new TapGestureRecognizer();
            // Sets the text a NavigationPage shows on the back button of pages pushed on top of
            // this one.
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();

            kindVisit = type;
            clientIndex = index;
            this.nurseIndex = index;
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Demographics (Information) Screen", new Segment.Model.Properties
            {
                { "type", "QualaVio App" }
            });

            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);


            // If the Social page's constructor throws, only Contacts is present and the screen
            // still opens.
            try
            {
                Children.Add(new Information.Demographics_Rec(clientIndex)
                {
                    IconImageSource = "initial_information.png",
                    Padding = 0,
                    Title = "Contacts"
                });
                Children.Add(new Nationality(clientIndex)
                {
                    IconImageSource = "n_schedule.png",
                    Padding = 0,
                    Title = "Social"
                });

                Children.Add(new Information.Appearance_Rec(clientIndex)
                {
                    IconImageSource = "n_appearance.png",
                    Padding = 0,
                    Title = "Appearance"
                });
            }
            catch (Exception e)
            {
                // Only logged; the exception is not rethrown, so the constructor completes.
                Console.WriteLine("Exception" + e);
            }
        }

        void OnClick(object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }
    }
}
