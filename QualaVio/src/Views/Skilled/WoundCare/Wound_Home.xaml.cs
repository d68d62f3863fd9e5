/*
 * Builds a two-tab wound care screen for one client, logs a screen view to Segment analytics, and
 * puts the Android tab bar at the bottom. Both tabs get the same client index, and the page title
 * follows whichever tab is selected.
 */
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Segment;
using QualaVio.Models;
using Xamarin.Forms.Xaml;
using System;
using QualaVio.Utils;
using TabbedPage = Xamarin.Forms.TabbedPage;

namespace QualaVio.Views.Skilled.WoundCare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Wound_Home : TabbedPage
    {        
        /// <summary>
        /// Kept only to hand to each child tab.
        /// </summary>
        readonly int clientIndex;
        public Wound_Home(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();

            Analytics.Client.Screen(Settings.MobilePhone, "Skilled Wound Care Home Screen", new Segment.Model.Properties()
                   .Add("type", "QualaVio App")
                   );

            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

            // Subscribed before the tabs are added, so the handler keeps the page Title in step
            // with the selected tab.
            CurrentPageChanged += Tab_CurrentPageChanged;

            Children.Add(new Wound_Care(clientIndex) { IconImageSource = ("tab_wound1.png"), Padding = 0, Title = "Wound Care" });
            Children.Add(new Wound_Assessment(clientIndex) { IconImageSource = ("ta_wound2.png"), Padding = 0, Title = "Wound Assessment" });
        }

        private void Tab_CurrentPageChanged(object sender, EventArgs e)
        {
            // Matches on the exact tab Title text, so any other tab falls to the assessment title
            // and a renamed tab must be renamed here too.
            if (((TabbedPage)sender).CurrentPage.Title.Equals("Wound Care"))
            {
                Title = "Wound Care";
            }
            else
            {
                Title = "Wound Assessment";
            }
        }
    }
}
