/*
 * Builds a two-tab page, Safety Measures then Services, both built from the same index, and
 * reports a screen view to analytics under the stored phone setting.
 */
using QualaVio.Utils;
using Segment;
using Segment.Model;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace QualaVio.Views.Skilled
{
    public partial class Measure_Home : Xamarin.Forms.TabbedPage
    {
        int index;
        public Measure_Home(int index)
        {
            this.index = index;
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Skilled Nursing Screen", new Properties() { { "type", "QualaVio App" } });

            // Moves the tab bar to the bottom on Android only; other platforms keep their default
            // placement.
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

            // Tabs appear in the order they are added.
            Children.Add(new Goals_Orders(index) { IconImageSource = "nu_safety_measure.png", Title = "Safety Measures" });

            Children.Add(new ServicesXL(index) { IconImageSource = "nu_service.png", Title = "Services" });
        }
    }
}
