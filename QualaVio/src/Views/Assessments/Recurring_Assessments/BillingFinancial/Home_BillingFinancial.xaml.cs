using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.BillingFinancial
{
    public partial class Home_BillingFinancial
    {
        // Initialize tabbed page component with neccessary property
        public Home_BillingFinancial(int index)
        {
            InitializeComponent();
            // Affects Android only; other platforms keep their default tab bar position.
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom); // set to bottom bar

            // add child windows under this tabbed page
            Children.Add(new Schedule_New(index) { Title = "Schedule", Padding = 0, IconImageSource = "schedule.png" });
            // Both tabs receive the same index; Schedule, added first, is the tab shown on open.
            Children.Add(new Payer(index) { Title = "Responsible Payer", Padding = 0, IconImageSource = "responsible_payer.png" });
        }
    }
}
