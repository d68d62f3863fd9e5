/*
 * Tabbed page for one client holding two tabs, Teaching Provided and Goals and Objectives, each
 * built with the same clientIndex.
 */
using QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using TabbedPage = Xamarin.Forms.TabbedPage;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Teaching_Goals : TabbedPage
    {
        int clientIndex = 0;
        public Teaching_Goals(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // On Android the tab bar is moved to the bottom of the screen.
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            // The tabs are created once in the constructor, each receiving the client index and
            // its own title and icon.
            Children.Add(new Teaching_Provided(clientIndex)
            {
                Title = "Teaching Provided",
                IconImageSource = "NU_discharge.png",
                Padding = 10
            });
            Children.Add(new Goals_Objectives(clientIndex)
            {
                Title = "Goals and Objectives",
                IconImageSource = "NU_disaster.png",
                Padding = 10
            });
        }
    }
}
