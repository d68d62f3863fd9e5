/*
 * Profile completion page that collects a first name, last name and email, posts them to a
 * caregiver web service and then checks whether the email is verified. On appearing it identifies
 * the user to Segment analytics with device and app context, then starts a verification check if
 * Settings already holds an email. Saving validates the fields in order and sends the profile. A
 * "102" reply stores the names and email in Settings and rechecks verification, while a "109"
 * reply shows a masked phone number and switches to the mobile login page. flagClickOnSave links
 * the two flows: only after a successful save does an unverified result keep prompting.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Segment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile_Complete : ContentPage
    {
        /// <summary>
        /// Set after a save returns "102". CheckEmailStatus repeats its unverified prompt only
        /// while this is true, so a check started from OnAppearing shows the alert once.
        /// </summary>
        bool flagClickOnSave;
        /// <summary>
        /// Runs each time the page is shown. Failures in the analytics block are swallowed, so they
        /// never stop the verification check below.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                var appCenterVersion = DependencyService.Get<IAppVersionProvider>().AppVersion;

                // This context travels with the Identify call. The user is keyed by mobile phone
                // number, the same key every Track call in this page uses, which ties the events
                // together.
                var context = new Segment.Model.Context();
                context.Add("device", new Segment.Model.Dict()
                    .Add("manufacturer", DeviceInfo.Manufacturer)
                    .Add("model", DeviceInfo.Model)
                    .Add("type", DeviceInfo.Platform)
                    .Add("token", Settings.DeviceToken)
                    .Add("devicetype", DeviceInfo.DeviceType));
                context.Add("app", new Segment.Model.Dict()
                    .Add("name", DeviceInfo.Name)
                    .Add("version", DeviceInfo.Version)
                    .Add("build", DeviceInfo.VersionString)
                    .Add("namespace", "com.garsania.careworker"));

                Analytics.Client.Identify(Settings.MobilePhone, new Segment.Model.Traits()
                      .Add("name", Settings.FirstName)
                      .Add("email", Settings.Email)
                      .Add("mobile phone", Settings.MobilePhone)
                      .Add("App Version", VersionTracking.CurrentVersion),
                      new Segment.Model.Options().SetContext(context));

            }
            catch (Exception ex)
            {
            }

            try
            {
                loading.IsVisible = true;
                // With a stored email the check is started without being awaited; it shows and
                // hides the loading indicator itself and catches its own errors. Without an email
                // the indicator is hidden at once so the form can be filled in.
                if (!String.IsNullOrWhiteSpace(Settings.Email))
                {
                    CheckEmailStatus();
                }
                else
                {
                    loading.IsVisible =  false;
                }
                
            }
            catch (Exception ex)
            {
            }
        }
        public Profile_Complete()
        {

            InitializeComponent();
        }

        /// <summary>
        /// Checks run in order and stop at the first problem, so one click flags at most one empty
        /// field by turning its placeholder red. An email entry whose text color is red is treated
        /// as invalid and gets an alert instead of a request.
        /// </summary>
        public async void SaveBtn_Clicked(System.Object sender, EventArgs es)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(fName.Text))
                {
                    fName.Placeholder = "Please enter your first name";
                    fName.PlaceholderColor = Color.Red;
                }
                else if (string.IsNullOrWhiteSpace(lName.Text))
                {
                    lName.Placeholder = "Please enter your last name";
                    lName.PlaceholderColor = Color.Red;
                }
                else if (string.IsNullOrWhiteSpace(email_Entry.Text))
                {
                    email_Entry.Placeholder = "Please enter your email address";
                    email_Entry.PlaceholderColor = Color.Red;
                }
                else if (email_Entry.TextColor == Color.Red)
                {
                    await DisplayAlert("Alert", "Invalid Email", "Ok");
                }
                else
                {
                    await SaveUserInfo();
                }
            }
            catch (Exception e)
            {
            }
        }

        async Task SaveUserInfo()
        {
            loading.IsVisible = true;
            try
            {
                // Repeats the non-empty check because the request below is built straight from
                // these entry values.
                if (!String.IsNullOrWhiteSpace(fName.Text) && !String.IsNullOrWhiteSpace(lName.Text) && !String.IsNullOrWhiteSpace(email_Entry.Text))
                {
                    using (var client = new HttpClient())
                    {
                        

                        // Only the email, phone, names and session token carry data; the remaining
                        // address fields are sent empty and the country is fixed.
                        JObject requestObj = new JObject();
                        requestObj.Add("email", email_Entry.Text);
                        requestObj.Add("mobilePhone", Settings.MobilePhone);
                        requestObj.Add("img_url", "");
                        requestObj.Add("firstName", fName.Text);
                        requestObj.Add("lastName", lName.Text);
                        requestObj.Add("address", "");
                        requestObj.Add("addressLine", "");
                        requestObj.Add("city", "");
                        requestObj.Add("postalCode", "");
                        requestObj.Add("country", "USA");
                        requestObj.Add("profileAccess", "");
                        requestObj.Add("jwtToken", Settings.SessionId);
                        requestObj.Add("workFor", "");

                        var response = await client.PostAsync("https://api.caregiver.example/WebServices-0.0.1-SNAPSHOT/api//CaregiverContactInformation/addCgEmailIdFromApp", 
                            new StringContent(requestObj.ToString(),System.Text.Encoding.UTF8,"application/json"));

                        // A non-success HTTP status throws here, so control goes to the catch,
                        // which hides the indicator and tracks the exception. The response codes
                        // below are read only from a successful body.
                        response.EnsureSuccessStatusCode();

                        var result = await response.Content.ReadAsStringAsync();

                        var basicInfo = JsonConvert.DeserializeObject<JsonAddEmailAddress_Res>(result);
                        // Every successful reply is tracked with its HTTP status and message
                        // before its code is examined.
                        Analytics.Client.Track(Settings.MobilePhone, "WS Response", new Segment.Model.Properties()
                              .Add("Request Code", response.StatusCode)
                              .Add("Request WS", "https://api.caregiver.example/WebServices-0.0.1-SNAPSHOT/api//CaregiverContactInformation/addCgEmailIdFromApp")
                              .Add("WS Response Message",basicInfo.responseMessage));

                        // Settings are changed only on this code, so a failed or rejected save
                        // leaves the stored email and names as they were.
                        if (basicInfo.responseCode.Equals("102"))
                        {

                            Settings.Email = email_Entry.Text;

                            if(!string.IsNullOrWhiteSpace(fName.Text))
                            {
                                Settings.FirstName = fName.Text;
                            }

                            if (!string.IsNullOrWhiteSpace(lName.Text))
                            {
                                Settings.LastName = lName.Text;
                            }

                            flagClickOnSave = true;
                            // With a null accept button the alert shows only "Ok", and dismissing
                            // it returns false, so the verification check below runs whenever an
                            // email is stored.
                            var result1 = await DisplayAlert("Message", "Your details are captured successfully. Please check your email for verification.", null, "Ok");

                            Analytics.Client.Track(Settings.MobilePhone, "User has entered email address", new Segment.Model.Properties()
                              .Add("User Email", Settings.Email));

                            if (!string.IsNullOrWhiteSpace(Settings.Email) && !result1)
                            {
                                await CheckEmailStatus();
                            }
                        }
                        else if (basicInfo.responseCode.Equals("104"))
                        {

                            Analytics.Client.Track(Settings.MobilePhone, "Caregiver email address not saved.",new Segment.Model.Properties().Add("Response Code","104"));
                        }
                        else if (basicInfo.responseCode.Equals("109"))
                        {
                            // Keeps the last four characters and replaces the rest with stars. For
                            // example, "0123456789" becomes "******6789", and a number of four
                            // characters or fewer is shown unchanged.
                            var maskedString = "";
                            var bytes = basicInfo.oldMobileNo.ToCharArray();
                            for (int index = 0; index < bytes.Length; index++)
                            {
                                if (index == bytes.Length - 1 ||
                                    index == bytes.Length - 2 ||
                                    index == bytes.Length - 3 ||
                                    index == bytes.Length - 4)
                                {
                                    maskedString += bytes[index];
                                }
                                else
                                {
                                    maskedString += "*";
                                }
                            }

                             await DisplayAlert("This email is already connected to" + maskedString, "Please login with that number to continue", "Ok");

                            Analytics.Client.Track(Settings.MobilePhone, "This email is already connected", new Segment.Model.Properties()
                              .Add("Masked String", maskedString).Add("Email",email_Entry.Text));

                            loading.IsVisible = false;
                            // Replaces the main page, and with it this page's navigation stack,
                            // with the mobile login page, passing the number the server returned.
                            Application.Current.MainPage =
                                new NavigationPage(new Views.Registration.Mobile_Login(basicInfo.oldMobileNo))
                                { 
                                    BarBackgroundColor = Color.FromHex("#FF5A09") ,
                                    BarTextColor = Color.White,
                                Tint = Color.White};
                            maskedString = null;
                        }
                        else
                        {
                            // Any other code is tracked with the code, message and endpoint, and
                            // the form stays open for another try.
                            Analytics.Client.Track(Settings.MobilePhone, "Caregiver email address not saved.",
                               new Segment.Model.Properties().Add("Response Code", basicInfo.responseCode)
                                .Add("Response",basicInfo.responseMessage)
                              .Add("Request WS", "https://api.caregiver.example/WebServices-0.0.1-SNAPSHOT/api//CaregiverContactInformation/addCgEmailIdFromApp"));

                            loading.IsVisible =  false;

                        }
                    }


                    
                    // Reached after every branch that does not throw, so the indicator is hidden
                    // even on the "102" path once the verification check returns.
                    loading.IsVisible = false;

                    
                }
            }
            catch (Exception ex)
            {
                
                // Catches failures of the request, the status check, deserialization or
                // navigation, hides the indicator and records the message, stack trace and method
                // name.
                loading.IsVisible = false;

                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                              .Add("Exception Message ", ex.Message)
                              .Add("Exception",ex.StackTrace).Add("Exception Class", "Profile_Complete/SaveUserInfo"));
            }
        }

        /// <summary>
        /// Asks the service whether Settings.Email is verified for this phone number and session
        /// token, using the same response model as the save request.
        /// </summary>
        async Task CheckEmailStatus()
        {
            loading.IsVisible = true;
            try
            {
                using (var client = new HttpClient())
                {
                    JObject requestObj = new JObject();
                    requestObj.Add("email", Settings.Email);
                    requestObj.Add("mobilePhone", Settings.MobilePhone);
                    requestObj.Add("jwtToken", Settings.SessionId);

                    var response = await client.PostAsync("https://api.caregiver.example/WebServices-0.0.1-SNAPSHOT/api//CaregiverContactInformation/checkIsCgEmailVerified",
                           new StringContent(requestObj.ToString(), System.Text.Encoding.UTF8, "application/json"));
                    
                    response.EnsureSuccessStatusCode();

                    var result = await response.Content.ReadAsStringAsync();

                    var basicInfo = JsonConvert.DeserializeObject<JsonAddEmailAddress_Res>(result);
                    // On "102" the verified flag is stored and the main page becomes SwitchAgency,
                    // which leaves this page.
                    if (basicInfo.responseCode.Equals("102"))
                    {
                        Settings.isEmailVerified = true;
                        profileHome.firstTime = false;
                        Application.Current.MainPage = new SwitchAgency(false);
                    }
                    else
                    {
                        this.Title = "Profile Details";
                        Settings.isEmailVerified = false;
                        loading.IsVisible = false;
                        // Dismissing the "Ok"-only alert returns false, so after a save the method
                        // calls itself again. Alert and request repeat until the server returns
                        // "102" or a request fails.
                        var result1 = await DisplayAlert("Alert", "Your email is not verified. Please check your email", null, "Ok");

                        if (flagClickOnSave && !String.IsNullOrWhiteSpace(Settings.Email) && !result1)
                        {
                            await CheckEmailStatus();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the checking silently with the indicator hidden. If it happens
                // before the flag is set, Settings.isEmailVerified keeps its previous value.
                loading.IsVisible = false;
            }
        }
      
       
    }
}
