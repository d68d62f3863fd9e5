/*
 * Builds a bottom-tabbed screen for one client with two tabs, Nutrition and Nutrition Assessment,
 * each given the same client index. It records a screen view with Segment analytics and keeps the
 * page title matching the selected tab.
 */
using System;
using Syncfusion.SfSchedule.XForms; 
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Nutritions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home_Nutritions : Xamarin.Forms.TabbedPage
    {
        private int clientIndex;
        public Home_Nutritions (int clientIndex)
		{
            this.clientIndex = clientIndex;

			InitializeComponent ();

            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Nutrition Home Screen", new Segment.Model.Properties().Add("type", "QualaVio App")); 
            
           // This platform-specific call only affects Android, where it moves the tabs to the
           // bottom.
           this.On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            this.CurrentPageChanged += Tab_CurrentPageChanged;

            this.Children.Add(new Nutrition(clientIndex) { IconImageSource = "n_pharmacy.png", Padding = 0, Title = "Nutrition" });
            this.Children.Add(new Nutrition_Assessment(clientIndex) { IconImageSource = "n_household_tasks.png", Padding = 0, Title ="Nutrition Assessment" });
        }

        void Tab_CurrentPageChanged(object sender, EventArgs e)
        {
           
            // The ordinal, case-sensitive match relies on the exact Title set when the first tab
            // is added, so any other tab falls through to "Nutrition Assessment".
            if (((Xamarin.Forms.TabbedPage)sender).CurrentPage.Title.Equals("Nutrition"))
            {
                this.Title = "Nutrition";
            }
            else
            {
                this.Title = "Nutrition Assessment";
            }
        }
    }
}
