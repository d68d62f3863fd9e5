/*
 * Shows a centred logo, waits three seconds after appearing, offers a store update when the
 * installed app is not the latest, then replaces the application's main page based on stored
 * settings. With a saved mobile phone, it first posts the session token, email and device token to
 * a server endpoint. It then opens credential setup if no lock password is stored, or PIN entry if
 * one is. Without a phone number it opens mobile login. Version-check errors are ignored, and
 * device-update errors are sent to Segment analytics; navigation goes ahead in both cases.
 */
using System;
using Xamarin.Forms;
using QualaVio.Utils; using Newtonsoft.Json; using System.Net.Http; using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.LatestVersion;



namespace QualaVio.Views
{
    public class SplashPage: ContentPage
    {
        Image splashImage; String strVersion = "";
        public SplashPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            StackLayout stl = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // A fixed 300 by 300 request keeps the logo the same size on every screen; the centred
            // StackLayout places it in the middle.
            splashImage = new Image
            {
                Source = "splash_logo.png",
                WidthRequest = 300,
                HeightRequest = 300,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            
            


            stl.Children.Add(splashImage);

            BackgroundColor = Color.FromHex("#f0efed");

            Content = stl;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The wait runs every time the page appears, so returning to this page starts the
            // navigation sequence again.
            await Task.Delay(3000);
            MoveNext();
        }

        /// <summary>
        /// This is async void and is not awaited by OnAppearing, so its exceptions cannot reach the
        /// caller; each network step catches its own.
        /// </summary>
        private async void MoveNext()
        {

            try
            {


                // Any exception here, such as having no network, is caught below so startup still
                // reaches the navigation step.
                var isLatest = await CrossLatestVersion.Current.IsUsingLatestVersion();
                if (isLatest == false)
                {
                    var answer = await DisplayAlert("Alert", "New version is available", "Update", "Cancel");
                    // Only the Update button returns true; Cancel falls through to normal
                    // navigation.
                    if (answer == true)
                    {
                        await CrossLatestVersion.Current.OpenAppInStore();
                    }
                }
            }
            catch (Exception)
            {

            }



            // A stored mobile phone is the only test of whether the user has already registered.
            if (!string.IsNullOrWhiteSpace(Settings.MobilePhone))
            {
                // Awaited so the device-token post finishes or fails before the main page is
                // replaced.
                await UpdateDeviceId();

                if (string.IsNullOrWhiteSpace(Settings.LockPassword))
                {
                    Application.Current.MainPage = new NavigationPage(new LockScreen.UserCredentials())
                    {
                        BarBackgroundColor = Color.FromHex("#FF5A09"),
                        BarTextColor = Color.White,
                        Tint = Color.White
                    };
                    NavigationPage.SetHasNavigationBar(this, false);
                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new LockScreen.PinAuthPage());
                    NavigationPage.SetHasNavigationBar(this, false);
                }

            }
            else
            {
                Application.Current.MainPage = new NavigationPage(new Registration.Mobile_Login())
                {
                    BarBackgroundColor = Color.FromHex("#FF5A09"),
                    BarTextColor = Color.White,
                    Tint = Color.White
                };
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
        async Task UpdateDeviceId()
        {
            try
            {
                // A new HttpClient is created and disposed for each call.
                using (var cl = new HttpClient())
                {
                    JObject j = new JObject();
                    // The session token from the login, which the server checks against the employee's.
                    j.Add("jwtToken", Settings.SessionId);
                    j.Add("email", Settings.Email);
                    j.Add("deviceRegistrationId", Settings.DeviceToken);
                    var response = await cl.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/Employees/updateEmployeeDeviceRegistrationIdByEmail", new StringContent(j.ToString(), Encoding.UTF8, "application/json"));

                    // Check the response status code
                    response.EnsureSuccessStatusCode();

                    // Read the response content
                    string responseContent = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {

                // The phone number is the analytics user id; "Line No" is a fixed string, not the
                // real location of the exception.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties(){
                            { "Exception ", ex.StackTrace },
                        { "Exception Message ", ex.Message },
                        { "Exception Class ", "SplashPage" },
                        { "Line No ", "130" }
                });
            }
        }

    }
}
