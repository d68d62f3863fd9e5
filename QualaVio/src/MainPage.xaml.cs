using System.ComponentModel;
using Xamarin.Forms;

namespace QualaVio
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// App opens SplashPage at startup, so this page is not its root.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
