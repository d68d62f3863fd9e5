/*
 * Builds a two-tab page, demographics then emergency contacts, and passes the caller's index to
 * both tabs.
 */
using QualaVio.Models.Responses;
using QualaVio.Views.Assessments.Recurring_Assessments.Contacts;
using QualaVio.Views.Assessments.Recurring_Assessments.Information;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using TabbedPage = Xamarin.Forms.TabbedPage;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    public partial class Contacts_History : TabbedPage
    {
        public Contacts_History(int index)
        {
            InitializeComponent();
            Title = "Information";


            // Only affects Android, where the tab bar is moved to the bottom of the screen instead
            // of the top.
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

            // Tabs appear in the order they are added, so this one is selected first when the page
            // opens.
            Children.Add(new Demographics_Rec(index)
            {
                IconImageSource = "send_message.png",
                Padding = 0
            });

            Children.Add(new EmergencyContacts(-1, null, index)
            {
                IconImageSource = "send_message.png",
                Padding = 0,
                Title = "Emergency"
            });
        }

    }
}
