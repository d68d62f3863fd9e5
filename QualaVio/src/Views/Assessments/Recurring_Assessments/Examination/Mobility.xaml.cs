/*
 * Sets up a client's mobility examination as three tabs, Limitations, Tasks and ADL, each page
 * built with the given client index. OnClick replaces the application's root page with a new
 * profileHome, so leaving resets the root page instead of popping a navigation stack.
 */
using Segment;
using System;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using TabbedPage = Xamarin.Forms.TabbedPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mouth_Condition = QualaVio.Views.Assessments.Recurring_Assessments.Examination.Digestion.Mouth_Condition;
using QualaVio.Utils;
using QualaVio.Views.Home;
using QualaVio.Views.Assessments.Recurring_Assessments.Examination.MobilityPages;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Mobility : TabbedPage
    {
        /// <summary>
        /// Stores the index passed to the constructor for the life of the page.
        /// </summary>
        private int clientIndex;
        public Mobility(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Title = "Mobility";
            // This platform-specific setting only affects Android. Android's bottom navigation
            // holds at most five items, so three tabs fit.
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            Children.Add(new M_Limitations(clientIndex) { IconImageSource = "n_limitations.png", Padding = 0, Title = "Limitations" });
            Children.Add(new M_Tasks(clientIndex) { IconImageSource = "n_mobility_task.png", Padding = 0, Title = "Tasks" });
            Children.Add(new M_ADLS(clientIndex) { IconImageSource = "n_mobility_adls.png", Padding = 0, Title = "ADL" });

        }
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
