/*
 * Builds a two-tab page for creating or editing a plan of care, with the tab bar at the bottom on
 * Android. Both tabs get the constructor's index and type.
 */
using QualaVio.Views.Home;
using QualaVio.Views.Assessments.CarePlan.CarePlanHome;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.CarePlan {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanOfCare : Xamarin.Forms.TabbedPage {
        int index;
        public PlanOfCare(int index, string type) {
            InitializeComponent();
            Title = "Edit/Create Plan of Care";
            this.index = index;
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            try {
                
                // Tab order follows insertion, so Tasks comes first and is selected on open.
                Children.Add(new CareTasks(index, type) { IconImageSource = "nu_caretasks.png", Padding = 0, Title = "Tasks" });
                Children.Add(new CareDetails(index, type) { IconImageSource = "nu_caredetails.png", Padding = 0, Title = "Details" });
            } catch (System.Exception) {

            }
        }
        void OnClick(object sender, System.EventArgs e) {
            // Replaces the app's whole main page rather than pushing a new one, so this tabbed
            // page is discarded.
            Application.Current.MainPage = new profileHome();
        }
    }
}
