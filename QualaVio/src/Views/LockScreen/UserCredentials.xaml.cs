using System;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.LockScreen
{
    /// <summary>
    /// Sets the app's passcode after the OTP is verified, or at start-up when a phone number is
    /// saved but no passcode is. The passcode is kept in Settings.LockPassword, which SplashPage,
    /// PinAuthPage and ChangePasscode read.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserCredentials : ContentPage
    {
        /// <summary>
        /// The passcode length, as on ChangePasscode. Entries are clipped to it as the user types.
        /// </summary>
        private int _limit;

        public UserCredentials()
        {
            _limit = 4;
            InitializeComponent();
        }

        /// <summary>
        /// Mobile_Login passes "new" once the OTP is verified; the passcode is set the same way.
        /// </summary>
        public UserCredentials(string type) : this()
        {
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var code = Entry_Passcode.Text;
                var confmcode = Entry_ConfmPasscode.Text;
                if (code != null && code.Length > _limit)
                {
                    Entry_Passcode.Text = code.Remove(code.Length - 1);
                }
                if (confmcode != null && confmcode.Length > _limit)
                {
                    Entry_ConfmPasscode.Text = confmcode.Remove(confmcode.Length - 1);
                }
            }
            catch (Exception)
            {
            }
        }

        private async void SaveBtn_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Entry_Passcode.Text) || Entry_Passcode.Text.Length < _limit)
            {
                await DisplayAlert("Alert", "Please enter a 4 digit passcode.", "Ok");
                return;
            }
            if (string.IsNullOrWhiteSpace(Entry_ConfmPasscode.Text))
            {
                await DisplayAlert("Alert", "Please enter your confirm passcode.", "Ok");
                return;
            }
            if (Entry_Passcode.Text != Entry_ConfmPasscode.Text)
            {
                await DisplayAlert("Alert", "Passcode and confirm passcode does not match", "Ok");
                return;
            }

            Settings.LockPassword = Entry_Passcode.Text;
            MoveNext();
        }

        /// <summary>
        /// After the passcode: a user whose email is not verified yet completes the profile
        /// first; Profile_Complete then opens SwitchAgency, which loads the agencies and opens
        /// profileHome.
        /// </summary>
        internal static void MoveNext()
        {
            if (Settings.isEmailVerified)
            {
                Application.Current.MainPage = new SwitchAgency(false);
            }
            else
            {
                Application.Current.MainPage = new NavigationPage(new Profile_Complete())
                {
                    BarBackgroundColor = Color.FromHex("#FF5A09"),
                    BarTextColor = Color.White,
                    Tint = Color.White
                };
            }
        }
    }
}
