/*
 * Code-behind whose constructor only builds the view from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.BillingFinancial
{
    public partial class CostShare
    {
        public CostShare()
        {
            // Must run first; controls declared in XAML exist only after this.
            InitializeComponent();
        }
    }
}
