/*
 * Code-behind for a Xamarin.Forms XAML page that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    public partial class TestCarouselView : ContentPage
    {
        public TestCarouselView()
        {
            // Without this call, the page's XAML-declared content is never built.
            InitializeComponent();
        }
    }
}
