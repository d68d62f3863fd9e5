/*
 * Runs a two-step phone sign-in on one page. The user accepts the terms, enters a country code and
 * a number, and requests a one-time code. Then the user types six digits, which are checked by a
 * web service. RegisterBtn_Clicked posts the number and, on response code "102", switches the same
 * page from number entry to code entry; EditNumberTapped_Event switches it back.
 * ConfirmBtn_Clicked joins the six boxes into otpEntry and posts them with the device token. On
 * "102" or "113" it copies the returned profile and session into Settings and replaces the app's
 * main page. The checkbox and tap handlers gate the Register button, the per-box text handlers
 * move focus forward, and most steps also send an event to Segment analytics.
 */
using QualaVio.Utils;
using QualaVio.Views.LockScreen;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Models.Response;
using Segment.Model;

namespace QualaVio.Views.Registration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Mobile_Login : ContentPage
    {
        /// <summary>
        /// Buffer Entry created in code and never placed in the layout here; ConfirmBtn_Clicked
        /// builds the joined code in its Text and EditNumberTapped_Event resets it to null.
        /// </summary>
        Entry otpEntry = new Entry();
        /// <summary>
        /// Read only by EditNumberTapped_Event: when false, the terms block reappears as the user
        /// goes back to edit the number; when true it stays hidden.
        /// </summary>
        bool isLogin;
        /// <summary>
        /// Builds the controls only: no box spacing, no analytics calls, no prefill, and isLogin
        /// keeps its default false.
        /// </summary>
        public Mobile_Login()
        {
            InitializeComponent();
        }
        public Mobile_Login(bool isLogin)
        {
            this.isLogin = isLogin;
            InitializeComponent();

            // Gives a wider gap between the six code boxes on tablets (40) than on phones (10).
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                gridOTP.ColumnSpacing = 40;
            }
            else
            {
                gridOTP.ColumnSpacing = 10;
            }
            // No phone number is known yet, so the device is identified under a fixed placeholder
            // id with only the platform name; after verification, the identity is sent again under
            // the phone number.
            Segment.Analytics.Client.Identify("careLeader-randomUser",
                    new Segment.Model.Traits()
                    {
                        { "Platform", Device.RuntimePlatform},

                    });
            // Records a screen view for this page under the same placeholder id.
            Segment.Analytics.Client.Screen("careLeader-randomUser", "Mobile_Login", new Segment.Model.Properties() { { "type", "QualaVio App" } });
        }

        /// <summary>
        /// Does the same setup as the bool constructor, then fills the number field with the given
        /// value.
        /// </summary>
        public Mobile_Login(string oldMobileNo)
        {
            isLogin = this.isLogin;
            InitializeComponent();

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                gridOTP.ColumnSpacing = 40;
            }
            else
            {
                gridOTP.ColumnSpacing = 10;
            }
            Segment.Analytics.Client.Identify("careLeader-randomUser",
                    new Segment.Model.Traits()
                    {
                        { "Platform", Device.RuntimePlatform},

                    });
            Segment.Analytics.Client.Screen("careLeader-randomUser", "Mobile_Login", new Segment.Model.Properties() { { "type", "QualaVio App" } });

            // Must come after InitializeComponent, because the XAML-named phoneEntry is assigned
            // there.
            phoneEntry.Text = oldMobileNo;
        }

        /// <summary>
        /// Validates in order: blank number, then fewer than ten characters, then blank country
        /// code. Only when all three pass does it request a code.
        /// </summary>
        private async void RegisterBtn_Clicked(object sender, EventArgs e)
        {
            // Shows the overlay before any check. The catch below swallows exceptions, so the hide
            // at the end runs whether the request succeeds, is rejected or throws.
            overlay.IsVisible = true;
            loadingLabel.Text = "Please wait while we send you a one time password(OTP) to this phone number."; try
            {

                if (!string.IsNullOrWhiteSpace(phoneEntry.Text))
                {
                    // Sets only a lower bound: "123456789" (9 characters) is rejected, while 10 or
                    // more characters pass. The characters are not checked to be digits here.
                    if (phoneEntry.Text.Length < 10)
                    {
                        phone_Warn.Text = "Please enter a valid 10-digit number";
                        phone_Warn.IsVisible = true;
                    }
                    else if (string.IsNullOrWhiteSpace(countryCode.Text))
                    {
                        // Reached only with a valid-length number, so the country code is checked
                        // second.
                        phone_Warn.Text = "Please enter a valid country code to proceed";
                        phone_Warn.IsVisible = true;
                    }
                    else
                    {
                        phone_Warn.IsVisible = false;
                        Segment.Analytics.Client.Track("careLeader-randomUser", "Mobile Register Button Click",
                         new Segment.Model.Properties()
                         {
                             { "Mobile Number", phoneEntry.Text },
                             { "Country Code", "+" + countryCode.Text},
                         });
                        // Creates a new HttpClient for each tap and disposes it when the block
                        // ends.
                        using (HttpClient client = new HttpClient())
                        {
                            String ContentType = "application/json";
                            JObject ex = new JObject();
                            ex.Add("mobilePhone", phoneEntry.Text);
                            // Prefixes "+" to the typed code, so "44" is sent as "+44". The same
                            // prefix is applied in every analytics event.
                            ex.Add("countryCode", "+" + countryCode.Text);
                            var response = await client.PostAsync("https://api.sample-care.example/WebServices-0.0.1-SNAPSHOT/api/CgMobileVerification/addCgMobileVerification",
                                       new StringContent(ex.ToString(), Encoding.UTF8, ContentType));
                            // Throws HttpRequestException on a non-success status. Control then
                            // jumps to the catch, which only records the exception, so the user
                            // sees no alert.
                            response.EnsureSuccessStatusCode();
                            var json = await response.Content.ReadAsStringAsync();
                            var result = Newtonsoft.Json.JsonConvert
                            .DeserializeObject<Response_MobileOTP>(json);

                            // Sends the raw response body, along with its parsed message and code,
                            // to analytics.
                            Segment.Analytics.Client.Track("careLeader-randomUser", "Request for OTP",
                             new Segment.Model.Properties()
                             {
                                 { "Mobile Number", phoneEntry.Text },
                                 { "Country Code", "+" + countryCode.Text},
                                 { "WS", "/CgMobileVerification/addCgMobileVerification" },
                                 { "Response", json},
                                 { "Response Message", result.responseMessage },
                                 {"Response Code", result.responseCode},
                             });



                            // On "102" the page switches in place to code entry. If responseCode
                            // is null, Equals throws and the catch records it.
                            if (result.responseCode.Equals("102"))
                            {
                                //show hide control
                                phoneEntry.IsEnabled = false;
                                // Locks the number and country code while a code is pending; only
                                // EditNumberTapped_Event unlocks them.
                                countryCode.IsEnabled = false;
                                frame_OTP.IsVisible = true;
                                // Puts the cursor in the first box, so the TextChanged handlers
                                // below can walk focus through the rest.
                                otp1.Focus();
                                fmContinue.IsVisible = false;
                                Btn_Register.IsVisible = false;

                                Btn_Confirm.IsVisible = true;
                                fmConfirm.IsVisible = true;
                                editNumberImg.IsVisible = true;
                                termsConditionsLayout.IsVisible = false;
                                checkBox.IsEnabled = false;
                                // Removes every tap recognizer from span_1. EditNumberTapped_Event
                                // does not add them back, so the span stays inert for the rest of
                                // this page's life.
                                span_1.GestureRecognizers.Clear();

                            }
                            else if (result.responseCode.Equals("104"))
                            {
                                // "104" and any other code show the same text; only the title
                                // differs.
                                await DisplayAlert("Message", "There was an error while sending an OTP.Try Again.", "Ok");
                            }
                            else
                            {
                                await DisplayAlert("Error", "There was an error while sending an OTP.Try Again.", "Ok");
                            }
                        }
                    }
                }
                else
                {
                    // Shown when the number is blank or whitespace, before any length or
                    // country-code check.
                    phone_Warn.Text = "Please fill the above fields";
                    phone_Warn.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Uses the raw phone text as the analytics user id, which may be empty at this
                // point.
                Segment.Analytics.Client.Track(phoneEntry.Text, "Exception", new Segment.Model.Properties()
                {
                    { "Exception", ex.StackTrace},
                    { "Exception Message", ex.Message },
                    { "Exception Class", "Mobile_Login" },
                    {"Function", "RegisterBtn_Clicked" }
                });
            }
            overlay.IsVisible = false;
        }

        /// <summary>
        /// Joins the six boxes, posts the code, and on success stores the returned account data in
        /// Settings and leaves this page.
        /// </summary>
        private async void ConfirmBtn_Clicked(object sender, EventArgs e)
        {
            overlay.IsVisible = true;
            // The overlay is hidden again at the end, after the catch, just as in
            // RegisterBtn_Clicked.
            loadingLabel.Text = "We are verifying this OTP. There is one more thing to do now, think of an easy to remember 4 digit passcode.";
            try
            {

                // Joins the boxes with string concatenation, where a null box adds nothing. Boxes
                // "4","0","7","1","9","2" give "407192"; one empty box gives a five-character
                // string.
                otpEntry.Text = otp1.Text;
                otpEntry.Text = otpEntry.Text + otp2.Text;
                otpEntry.Text = otpEntry.Text + otp3.Text;
                otpEntry.Text = otpEntry.Text + otp4.Text;
                otpEntry.Text = otpEntry.Text + otp5.Text;
                otpEntry.Text = otpEntry.Text + otp6.Text;

                // When every box is blank, the alert at the end of the method is shown.
                if (!string.IsNullOrWhiteSpace(otpEntry.Text))
                {
                    // A code shorter than six characters, for example with one box left empty,
                    // skips the request and shows no alert. Only an all-blank code triggers the
                    // alert below.
                    if (otpEntry.Text.Length >= 6)
                    {
                        Segment.Analytics.Client.Track("careLeader-randomUser", "Verify OTP Button Click",
                     new Segment.Model.Properties()
                     {
                         { "Mobile Number", phoneEntry.Text },
                         { "Country Code", "+" + countryCode.Text},
                     });
                        using (HttpClient client = new HttpClient())
                        {
                            String ContentType = "application/json";
                            JObject ex = new JObject();
                            // Sends only the number without the country code; the code is used
                            // here for analytics alone.
                            ex.Add("mobilePhone", phoneEntry.Text);
                            ex.Add("oTP", otpEntry.Text);
                            // Sends the stored device token and the platform name (such as
                            // "Android" or "iOS") along with the code.
                            ex.Add("deviceRegistrationId", QualaVio.Utils.Settings.DeviceToken);
                            ex.Add("deviceType", Device.RuntimePlatform);
                            ex.Add("type", "Care Leader");
                            var response = await client.PostAsync("https://api.sample-care.example/WebServices-0.0.1-SNAPSHOT/api/CgMobileVerification/verifyOTPForCg",
                                       new StringContent(ex.ToString(), Encoding.UTF8, ContentType));
                            response.EnsureSuccessStatusCode();
                            var json = await response.Content.ReadAsStringAsync();
                            var result = Newtonsoft.Json.JsonConvert
                            .DeserializeObject<Response_MobileOTP>(json);

                            Segment.Analytics.Client.Track("careLeader-randomUser", "Verify OTP",
                            new Segment.Model.Properties()
                            {
                                { "Mobile Number", phoneEntry.Text },
                                { "Country Code", "+" + countryCode.Text},
                                { "WS", "/CgMobileVerification/verifyOTPForCg" },
                                { "Response Message", result.responseMessage },
                                {"Response Code", result.responseCode},
                            });
                            // Treats "102" and "113" as success, and both lead to UserCredentials.
                            // Only this branch sets IsFirstVisit.
                            if (result.responseCode.Equals("102"))
                            {
                                Settings.IsFirstVisit = true;

                                Settings.MobilePhone = phoneEntry.Text;
                                // Assigns the id and token even when they are blank. The guarded
                                // assignments further down write the same values, so in this
                                // branch they leave the result unchanged.
                                Settings.EmployeUUID = result.uuid;
                                Settings.SessionId = result.jwtToken;
                                // Falls back to the local image name "user.png" when no profile
                                // image URL is returned.
                                if (!string.IsNullOrWhiteSpace(result.imgURL))
                                    Settings.ProfileImage = result.imgURL;
                                else
                                    Settings.ProfileImage = "user.png";
                                // Overwrites names only when the response has a non-blank value,
                                // so previously stored names survive a blank field.
                                if (!string.IsNullOrWhiteSpace(result.firstName))
                                    Settings.FirstName = result.firstName;
                                if (!string.IsNullOrWhiteSpace(result.lastName))
                                    Settings.LastName = result.lastName;
                                if (!string.IsNullOrWhiteSpace(result.jwtToken))
                                    Settings.SessionId = result.jwtToken;
                                // Stores Email only when emailStatus is exactly "1".
                                // isEmailVerified becomes true only when isMailVerified is exactly
                                // "yes", so "Yes" gives false. When emailStatus is blank or not
                                // "1", Email is cleared to "".
                                if (!string.IsNullOrWhiteSpace(result.emailStatus) )
                                {
                                    if (result.emailStatus.Equals("1"))
                                    {
                                        Settings.Email = result.email;
                                        if (!string.IsNullOrWhiteSpace(result.isMailVerified))
                                        {
                                            if (result.isMailVerified.Equals("yes"))
                                            {
                                                Settings.isEmailVerified = true;
                                            }
                                            else
                                            {
                                                Settings.isEmailVerified = false;
                                            }
                                        }
                                        else
                                            Settings.isEmailVerified = false;
                                    }
                                    else
                                    {
                                        Settings.Email = "";
                                        Settings.isEmailVerified = false;
                                    }
                                }
                                else
                                {
                                    Settings.Email = "";
                                    Settings.isEmailVerified = false;
                                }
                                if (!string.IsNullOrWhiteSpace(result.uuid))
                                    Settings.EmployeUUID = result.uuid;
                                // The inner try keeps an analytics failure from skipping the page
                                // change below.
                                try
                                {
                                    // Switches the analytics identity from the placeholder to the
                                    // phone number, adding name, email and app version as traits,
                                    // plus device and app context.
                                    Segment.Analytics.Client.Identify(Settings.MobilePhone,
                        new Segment.Model.Traits()
                        {
                        { "name", Settings.FirstName},
                        { "email", Settings.Email},
                        { "mobile phone", Settings.MobilePhone},
                        { "App Version", VersionTracking.CurrentVersion},

                        },
                        new Segment.Model.Options().SetContext(new Segment.Model.Context() { { "device", new Segment.Model.Dict() { { "manufacturer", DeviceInfo.Manufacturer }, { "model", DeviceInfo.Model }, { "type", DeviceInfo.Platform }, { "token", Settings.DeviceToken }, { "devicetype", DeviceInfo.DeviceType } } }, { "app", new Segment.Model.Dict() { { "name", DeviceInfo.Name }, { "version", DeviceInfo.Version }, { "build", DeviceInfo.VersionString },{"namespace", "ai.qualavio.app"} } } }));

                                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Login Success OTP Verified", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Mobile Phone", Settings.MobilePhone }, { "Name", Settings.FirstName } });
                                }
                                catch (Exception ex1)
                                { }
                                // Replacing MainPage drops the whole navigation stack, so Back
                                // cannot return to this login page. The bar uses the same orange
                                // as the Register button.
                                Application.Current.MainPage = new NavigationPage(new UserCredentials("new")) { BarBackgroundColor = Color.FromHex("#FF5A09"), BarTextColor = Color.White, Tint = Color.White };
                            }
                            else if (result.responseCode.Equals("113"))
                            {
                                // Mirrors the "102" branch with two differences: IsFirstVisit is
                                // left unchanged, and the id and token are stored only when
                                // non-blank, so earlier values survive blank ones.
                                Settings.MobilePhone = phoneEntry.Text;
                                if (!string.IsNullOrWhiteSpace(result.imgURL))
                                    Settings.ProfileImage = result.imgURL;
                                else
                                    Settings.ProfileImage = "user.png";
                                if (!string.IsNullOrWhiteSpace(result.uuid))
                                    Settings.EmployeUUID = result.uuid;
                                if (!string.IsNullOrWhiteSpace(result.firstName))
                                    Settings.FirstName = result.firstName;
                                if (!string.IsNullOrWhiteSpace(result.lastName))
                                    Settings.LastName = result.lastName;
                                if (!string.IsNullOrWhiteSpace(result.jwtToken))
                                    Settings.SessionId = result.jwtToken;
                                if (!string.IsNullOrWhiteSpace(result.emailStatus))
                                {
                                    if (result.emailStatus.Equals("1"))
                                    {
                                        Settings.Email = result.email;
                                        if (!string.IsNullOrWhiteSpace(result.isMailVerified))
                                        {
                                            if (result.isMailVerified.Equals("yes"))
                                            {
                                                Settings.isEmailVerified = true;
                                            }
                                            else
                                            {
                                                Settings.isEmailVerified = false;
                                            }
                                        }
                                        else
                                            Settings.isEmailVerified = false;
                                    }
                                    else
                                    {
                                        Settings.Email = "";
                                        Settings.isEmailVerified = false;
                                    }
                                }
                                else
                                {
                                    Settings.Email = "";
                                    Settings.isEmailVerified = false;
                                }
                                try
                                {
                                    Segment.Analytics.Client.Identify(Settings.MobilePhone,
                        new Segment.Model.Traits()
                        {
                        { "name", Settings.FirstName},
                        { "email", Settings.Email},
                        { "mobile phone", Settings.MobilePhone},
                        { "App Version", VersionTracking.CurrentVersion},

                        },
                        new Segment.Model.Options().SetContext(new Segment.Model.Context() { { "device", new Segment.Model.Dict() { { "manufacturer", DeviceInfo.Manufacturer }, { "model", DeviceInfo.Model }, { "type", DeviceInfo.Platform }, { "token", Settings.DeviceToken }, { "devicetype", DeviceInfo.DeviceType } } }, { "app", new Segment.Model.Dict() { { "name", DeviceInfo.Name }, { "version", DeviceInfo.Version }, { "build", DeviceInfo.VersionString }, { "namespace", "ai.qualavio.app" } } } }));


                                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Login Success OTP Verified", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Mobile Phone", Settings.MobilePhone }, { "Name", Settings.FirstName } });
                                }
                                catch (Exception ex1)
                                { }
                                // Goes to the same destination as the "102" branch, after the same
                                // analytics calls.
                                Application.Current.MainPage = new NavigationPage(new UserCredentials("new")) { BarBackgroundColor = Color.FromHex("#FF5A09"), BarTextColor = Color.White, Tint = Color.White };
                            }
                            else if (result.responseCode.Equals("114"))
                            {
                                // The user stays on this page with the code still entered; no
                                // Settings values are written.
                                await DisplayAlert("Message", "Your account is temporarily disabled, please contact us at support@sample-care.example", "Ok");

                            }
                            else if (result.responseCode.Equals("104"))
                            {
                                await DisplayAlert("Message", "There was an error in verification.Try Again.", "Ok");
                            }
                            else
                            {
                                await DisplayAlert("Error", "There was an error in verification.Try Again.", "Ok");
                            }
                        }
                    }
                }
                else
                {
                    // Reached only when all six boxes are blank.
                    await DisplayAlert("Alert", "Please enter the valid 6 digit OTP", "Ok");
                }
            }
            catch (Exception ex)
            {

                // Records the exception under the phone text; no alert is shown, and the overlay
                // is hidden after this.
                Segment.Analytics.Client.Track(phoneEntry.Text, "Exception", new Segment.Model.Properties()
                {
                    { "Mobile Phone", phoneEntry.Text },
                    { "Exception ", ex.StackTrace},
                    { "Exception Message", ex.Message },
                    { "Exception Class", "Mobile_Login/ConfirmBtn_Clicked" },

                });
            }
            overlay.IsVisible = false;
        }

        private void Handle_Terms_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so the empty catch only sees exceptions thrown
                // before OpenAsync returns. The terms page opens in the system browser.
                Browser.OpenAsync("https://www.sample-care.example/terms-conditions/");
            }
            catch (Exception) { }
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reacts to the checkbox's own state: checked shows the orange Continue frame and enables
        /// Register, unchecked hides the frame and disables Register.
        /// </summary>
        private void Handle_CheckBoxTap(object sender, EventArgs e)
        {
            if (checkBox.IsChecked)
            {
                fmContinue.IsVisible = true;
                // Hides the Confirm frame only on the checked path; the unchecked path leaves
                // fmConfirm as it was.
                fmConfirm.IsVisible = false;
                Btn_Register.IsEnabled = true;
                fmContinue.BackgroundColor = Color.FromHex("#FF5A09");
                Btn_Register.BackgroundColor = Color.FromHex("#FF5A09");
            }
            else { fmContinue.IsVisible = false; fmContinue.BackgroundColor = Color.White; Btn_Register.IsEnabled = false; Btn_Register.BackgroundColor = Color.White; }
        }

        /// <summary>
        /// Reverses the view switch made on "102". It clears the six boxes and the otpEntry buffer,
        /// hides the code frame and Confirm, shows Register, and re-enables the number, country
        /// code and checkbox.
        /// </summary>
        private void EditNumberTapped_Event(object sender, EventArgs e)
        {
            try
            {
                otp1.Text = string.Empty;
                otp2.Text = string.Empty;
                otp3.Text = string.Empty;
                otp4.Text = string.Empty;
                otp5.Text = string.Empty;
                otp6.Text = string.Empty;
                Btn_Confirm.IsVisible = false;
                fmContinue.IsVisible = false;
                fmConfirm.IsVisible = true;
                // Makes Register visible again, but its enabled state and colour stay as the
                // checkbox handlers last set them.
                Btn_Register.IsVisible = true;
                otpEntry.Text = null;
                frame_OTP.IsVisible = false;
                phoneEntry.IsEnabled = true;
                countryCode.IsEnabled = true;
                editNumberImg.IsVisible = false;
                checkBox.IsEnabled = true;
                // The terms block comes back only on the non-login path, so a login flow keeps it
                // hidden after editing.
                if (!isLogin)
                {
                    termsConditionsLayout.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Records the exception under the phone text; the rest of the reset is skipped if
                // a step throws.
                Segment.Analytics.Client.Track(phoneEntry.Text, "Exception", new Segment.Model.Properties()
                {

                    { "Exception ", ex.StackTrace},
                    { "Exception Message ", ex.Message },
                    { "Exception Class ", "Mobile_Login" },
                });
            }
        }

        /// <summary>
        /// Tapping the label flips the checkbox itself and applies the same enable and colour
        /// change as Handle_CheckBoxTap. Unlike that handler, it never hides fmConfirm.
        /// </summary>
        private void Handle_Tapped(object sender, EventArgs e)
        {
            if (!checkBox.IsChecked)
            {
                checkBox.IsChecked = true;
                fmContinue.IsVisible = true;
                Btn_Register.IsEnabled = true;
                fmContinue.BackgroundColor = Color.FromHex("#FF5A09");
                Btn_Register.BackgroundColor = Color.FromHex("#FF5A09");
            }
            else { fmContinue.IsVisible = false; fmContinue.BackgroundColor = Color.White; checkBox.IsChecked = false; Btn_Register.IsEnabled = false; Btn_Register.BackgroundColor = Color.White; }
        }

        /// <summary>
        /// Each code box moves focus to the next box once it holds exactly one character. Deleting
        /// a character does not move focus back. A null NewTextValue throws on Length, and the
        /// empty catch absorbs it.
        /// </summary>
        private void otp1_Completed(object sender, TextChangedEventArgs e)
        {
            try
            {
                string second = e.NewTextValue;
                if (second.Length == 1) otp2.Focus();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same rule as above, moving focus from box two to box three.
        /// </summary>
        private void otp2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string second = e.NewTextValue;
                if (second.Length == 1) otp3.Focus();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same rule, moving focus from box three to box four.
        /// </summary>
        private void otp3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string second = e.NewTextValue;
                if (second.Length == 1) otp4.Focus();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same rule, moving focus from box four to box five.
        /// </summary>
        private void otp4_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string second = e.NewTextValue;
                if (second.Length == 1) otp5.Focus();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Last link in the chain: box six has no handler here, so focus stays there until Confirm
        /// is pressed.
        /// </summary>
        private void otp5_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string second = e.NewTextValue;
                if (second.Length == 1) otp6.Focus();
            }
            catch (Exception ex) { }
        }
    }
}
