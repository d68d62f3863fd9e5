using QualaVio.Views;
using Microsoft.AppCenter;

using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using System.Net.Http;
using Microsoft.WindowsAzure.MobileServices;
using Xamarin.Forms.Internals;

namespace QualaVio
{
    public partial class App : Xamarin.Forms.Application
    {
        public App()
        {
            // Loads the App.xaml styles that every control created afterwards picks up.
            InitializeComponent();

            // Set before any page is built; CarouselView and IndicatorView need these flags when
            // created.
            Xamarin.Forms.Device.SetFlags(new[] { "CarouselView_Experimental", "IndicatorView_Experimental" });
            MainPage = new NavigationPage(new SplashPage()) { BarBackgroundColor = Color.FromHex("#FF5A09"), BarTextColor = Color.White };
        }
        public static string DefaultImageId = "default_image";
        public static string ImageIdToSave = null;
        public static int bagdgeNo = 0;

        /// <summary>
        /// Signs the user out when the server no longer accepts the session: clears the stored
        /// values and properties and starts again at the mobile login, as the menu's Sign Out does.
        /// </summary>
        public void ForceLogoutApp()
        {
            Utils.Settings.ClearAllValues();
            Properties.Clear();
            MainPage = new NavigationPage(new Views.Registration.Mobile_Login())
            {
                BarBackgroundColor = Color.FromHex("#FF5A09"),
                BarTextColor = Color.White,
                Tint = Color.White
            };
        }
        protected override void OnStart()
        {
            // Only the Analytics service is started, with one key per platform.
            AppCenter.Start("ios={ios-app-secret};android={android-app-secret}",
                   typeof(Analytics));
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
