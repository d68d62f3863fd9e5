/*
 * Constructs a Xamarin.Forms content page whose layout is loaded from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Demographics_Rec : ContentPage
    {
        public Demographics_Rec()
        {
            // Builds the XAML-defined controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
