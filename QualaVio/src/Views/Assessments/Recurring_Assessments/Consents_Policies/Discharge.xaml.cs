/*
 * Builds a two-tab page for one client, with a discharge planning tab and a disaster tab, and
 * moves the tab bar to the bottom on Android.
 */
using QualaVio.Models;
using QualaVio.Utils;
using Newtonsoft.Json;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Discharge : Xamarin.Forms.TabbedPage
	{
       /// <summary>
       /// Passed to both child pages so that the two tabs work on the same client.
       /// </summary>
       private int clientIndex;
		public Discharge(int index)
		{
            this.clientIndex = index;

			// The tabs below are added after this call, so they come after any children the XAML
			// declares.
			InitializeComponent();
			// This only affects Android; other platforms ignore it.
			Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetToolbarPlacement(this.On<Xamarin.Forms.PlatformConfiguration.Android>(), ToolbarPlacement.Bottom);
            // The order of the Add calls sets the tab order, so Discharge appears first.
            Children.Add(new QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies.Discharge_Planning(clientIndex) { IconImageSource = "NU_discharge.png", Padding = 10, Title = "Discharge" });
            Children.Add(new QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies.Disaster_Level(clientIndex) { IconImageSource = "NU_disaster.png", Padding = 10, Title = "Disaster" });
        }




	}
}
