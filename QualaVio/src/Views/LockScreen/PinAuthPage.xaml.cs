using System;
using QualaVio.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.LockScreen
{
    /// <summary>
    /// Unlocks the app with the passcode in Settings.LockPassword. It is the root page at
    /// start-up (SplashPage), or pushed over the current page by the Android inactivity handler,
    /// which sets isLocked so that only one lock page is stacked.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinAuthPage : ContentPage
    {
        /// <summary>
        /// True while a lock page pushed by the inactivity handler is showing; cleared on unlock.
        /// </summary>
        public static bool isLocked = false;

        public PinAuthPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }

        /// <summary>
        /// Back does not leave the lock page; only the right passcode does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void UnlockBtn_Clicked(object sender, EventArgs e)
        {
            if (Entry_Passcode.Text != null && Entry_Passcode.Text.Equals(Settings.LockPassword))
            {
                lbl_Error.IsVisible = false;
                if (isLocked && Navigation.NavigationStack.Count > 1)
                {
                    // Pushed over a page by the inactivity handler: going back shows that page.
                    isLocked = false;
                    await Navigation.PopAsync();
                }
                else
                {
                    // Start-up, or the root page of an app reopened while locked: on to the agencies and the home page.
                    isLocked = false;
                    UserCredentials.MoveNext();
                }
            }
            else
            {
                lbl_Error.IsVisible = true;
                Entry_Passcode.Text = string.Empty;
            }
        }
    }
}
