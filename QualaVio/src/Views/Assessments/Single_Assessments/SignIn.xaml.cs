using QualaVio.Views.Home;
using QualaVio.Views.Registration;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Single_Assessments
{
    /// <summary>
    /// Shown when the service answers "205" (session expired). The stored session is dropped
    /// as on Sign Out, and the nurse signs in again by mobile number and OTP.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignIn : ContentPage
    {
        public SignIn()
        {
            InitializeComponent();
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Session Expired Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
        }

        private void SignIn_Clicked(object sender, EventArgs e)
        {
            QualaVio.Utils.Settings.ClearAllValues();
            Date_Shifts.careClientuuid = null;
            Date_Shifts.strAppointmentId = null;
            Xamarin.Forms.Application.Current.Properties.Clear();
            Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Mobile_Login())
            {
                BarBackgroundColor = Color.FromHex("#FF5A09"),
                BarTextColor = Color.White,
                Tint = Color.White
            };
        }

        /// <summary>
        /// Back does not return to the page whose session expired.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
