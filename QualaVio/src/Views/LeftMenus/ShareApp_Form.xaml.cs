/*
 * Logs a Segment screen view keyed by the stored phone setting, then opens the native share sheet
 * as soon as the page is built. It chooses a store link by runtime platform and passes it, with a
 * file path from IFileStore, to IShare. The button click and the hardware back press both replace
 * the app's main page with profileHome.
 */
using System;
using QualaVio.Interfaces;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using Segment.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.LeftMenus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareApp_Form : ContentPage
    {
        public ShareApp_Form()
        {
            InitializeComponent();
            try
            {
                Analytics.Client.Screen(Settings.MobilePhone, "Invite Friends Screen", new Properties().Add("type", "QualaVio App"));
                string title = "Try QualaVio App";
                string message = "Hey! Checkout QualaVio App.";
                string url = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID";
                // Any platform other than Android, iOS included, takes the else branch.
                if (Device.RuntimePlatform.Equals("Android"))
                {
                    url = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID";
                }
                else
                {
                    url = "https://apps.apple.com/us/app/YOUR_APP_NAME/idYOUR_IOS_APP_ID";
                }
                string filePath = DependencyService.Get<IFileStore>().GetFilePath();
                DependencyService.Get<IShare>().Show(title, message, url, filePath);

            }
            catch (Exception ex)
            {
            }         
        }
        void OnClick(object sender, EventArgs e)
        {
            // Setting MainPage swaps the whole root page instead of popping, so no back stack is
            // kept.
            Application.Current.MainPage = new profileHome();
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                Application.Current.MainPage = new profileHome();
                // Returning true marks the press as handled, so the default back navigation does
                // not run.
                return true;
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                                          .Add("Exception ", ex.StackTrace)
                                          .Add("Exception Message ", ex.Message)
                                          .Add("Exception Class ", "ShareApp_Form/OnBackButtonPressed"));
            }
            // Reached only after the page swap threw; the press is still reported as handled.
            return true;
        }
    }
}
