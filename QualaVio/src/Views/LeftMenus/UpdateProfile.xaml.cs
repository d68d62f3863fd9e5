/*
 * A profile editing page fills its entries from the saved Settings, checks the email, then posts
 * the edited names, email and image URL as JSON to the employee profile service. On success it
 * writes the entries back into Settings. Photo changes run separately: an action sheet opens the
 * platform image picker, the picked bytes arrive as an "ImageSelected" message, and they are shown
 * and uploaded to blob storage. The resulting media URL is kept in profileURL and only takes
 * effect when the next update is sent. Both the request result and any exception are reported to
 * the analytics client.
 */
using QualaVio.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using QualaVio;
using System.IO;
using Xamarin.Essentials;
using static Xamarin.Forms.VisualElement;
using System.Threading.Tasks;

namespace QualaVio.Views.LeftMenus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateProfile : ContentPage
    {
        /// <summary>
        /// Stays empty until an upload on this page completes; the update always sends it as
        /// imgUrl, so an update made before any upload sends an empty string.
        /// </summary>
        string profileURL = "";
        /// <summary>
        /// Holds the bytes of the latest picked image for the upload; each new selection replaces
        /// it.
        /// </summary>
        Stream photoStream;

        public UpdateProfile()
        {
            InitializeComponent();
            entryFName.Text = Settings.FirstName;
            entryLName.Text = Settings.LastName;
            entryEmail.Text = Settings.Email;
            entryMobile.Text = Settings.MobilePhone;
            // The placeholder image set in XAML is replaced only when a saved URL exists.
            if (!string.IsNullOrWhiteSpace(Settings.ProfileImage))
            {
                UserProfile.Source = Settings.ProfileImage;
            }
        }

        void OnClick(object sender, EventArgs e)
        {
            // Replaces the whole main page instead of pushing, so the current navigation stack is
            // dropped.
            Application.Current.MainPage = new Home.profileHome();
        }
        void ClickNotifications(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Notifications.Notification_Form());
        }

        void updateClicked(object sender, EventArgs es)
        {
            try
            {
                // An empty email stops the update and shows the error through the placeholder;
                // UpdateProfileCall resets it on the next attempt.
                if (string.IsNullOrWhiteSpace(entryEmail.Text))
                {
                    entryEmail.Placeholder = "Can't be null or empty";
                    entryEmail.PlaceholderColor = Color.Red;
                    return;
                }

                // Invalid is read from the entry's text color: red text blocks the update with an
                // alert.
                if (entryEmail.TextColor == Color.Red)
                {
                    DisplayAlert("Alert", "Invalid Email", "Ok");
                    return;
                }

                // The returned task isn't awaited, so this handler returns at once and its catch
                // only sees errors thrown before the first await; UpdateProfileCall handles its
                // own failures.
                UpdateProfileCall();
            }
            catch (Exception ex)
            {
            }
        }

        private async Task UpdateProfileCall()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                entryEmail.Placeholder = "Email";
                entryEmail.PlaceholderColor = Color.Default;
                HttpClient httpClient = new HttpClient();
                try
                {
                    var contentType = "application/json";

                    JObject json = new JObject();
                    // Both loginUUID and uuid carry the same stored employee id.
                    json.Add("loginUUID", Settings.EmployeUUID);
                    json.Add("uuid", Settings.EmployeUUID);
                    json.Add("firstName", entryFName.Text);
                    json.Add("lastName", entryLName.Text);
                    json.Add("email", entryEmail.Text);
                    json.Add("imgUrl", profileURL);
                    var httpResponse = await httpClient.PostAsync("https://api.app.example/WebServices-0.0.1-SNAPSHOT/api/Employees/updateAssessorProfileByApp", new StringContent(json.ToString(), System.Text.Encoding.UTF8, contentType));

                    // This serialized copy is used only for the analytics event below.
                    var requestJson = JsonConvert.SerializeObject(json);
                    var res = await httpResponse.Content.ReadAsStringAsync();
                    // The body is parsed before the status is checked, so a body that isn't JSON
                    // throws into the outer catch, which hides the indicator and tracks the
                    // exception.
                    QualaVio.Models.Response.JsonResponseSummary jsonResponse = JsonConvert.DeserializeObject<Models.Response.JsonResponseSummary>(res);
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                    {
                        {"Request Status", httpResponse.StatusCode},
                        {"Response Json", jsonResponse},
                        {"Request Json", requestJson},
                        {"Response WS",   "Employees/updateAssessorProfileByApp"}
                    });
                    // Settings change only on success; the mobile number is saved from its entry
                    // even though the request doesn't carry it.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Message", "Profile updated successfully", "Ok");
                        Settings.Email = entryEmail.Text;
                        Settings.MobilePhone = entryMobile.Text;
                        Settings.FirstName = entryFName.Text;
                        Settings.LastName = entryLName.Text;

                        // profileURL is set only by an upload made on this page; without one the
                        // saved image is kept.
                        if (!string.IsNullOrEmpty(profileURL))
                            Settings.ProfileImage = profileURL;
                    }
                    else
                    {
                        // A 409 Conflict is reported as the email already belonging to another
                        // account.
                        if (httpResponse.StatusCode == System.Net.HttpStatusCode.Conflict)
                        {
                            await DisplayAlert("Alert", "This Email already registered with another mobile number", "Ok");
                        }
                        else
                        {
                            await DisplayAlert("Message", "Profile not updated, Please try again later", "Ok");
                        }
                    }
                    // This line hides the indicator only on the normal path; the catch below
                    // covers the failure path.
                    indicatorLayout.IsVisible = false;
                    json = null;
                    httpResponse = null;
                    requestJson = null;
                }
                finally
                {
                    // Runs whether or not the request throws, so the client is always released.
                    if (httpClient != null)
                        ((IDisposable)httpClient).Dispose();
                }
                httpClient = null;
            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    {
                        {"Exception ",ex.StackTrace},
                        {"Exception Message ",ex.Message},
                        {"Exception Class ", "UpdateProfile/UpdateProfileCall"},
                        {"Exception WS ",   "Employees/updateAssessorProfileByApp"}
                    });
            }
        }

        void EditImageTapped(object sender, EventArgs es)
        {
            try
            {
                // Removing any earlier subscription first keeps repeated taps from stacking
                // handlers that would each upload the same picture.
                MessagingCenter.Instance.Unsubscribe<byte[]>(this, "ImageSelected");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    string res = await DisplayActionSheet("Add Photo", "Cancel", null, "Choose Existing", "Take Photo");
                    // The choice is made by comparing the pressed button's text with resource
                    // strings; Cancel or any text that matches neither does nothing.
                    if (res == AppResources.imageupload_gallery)
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            // The Android picker needs a format and a file name, while the iOS
                            // calls take none.
                            var fileName = SaveImageName.SetImageFileName();
                            DependencyService.Get<Interfaces.ImagePicker>().LaunchGallery(FileFormat_Enum.JPEG, fileName);
                        }
                        else if (Device.RuntimePlatform == Device.iOS)
                        {
                            DependencyService.Get<Interfaces.ImagePicker>().BringUpPhotoGallery();
                        }
                    }
                    else if (res == AppResources.imageupload_camera)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                var fileName = SaveImageName.SetImageFileName();
                                DependencyService.Get<Interfaces.ImagePicker>().LaunchCamera(FileFormat_Enum.JPEG, fileName);
                            }
                            else if (Device.RuntimePlatform == Device.iOS)
                            {
                                DependencyService.Get<Interfaces.ImagePicker>().BringUpCamera();
                            }
                        });
                    }
                });
                // The picker result comes back through this message rather than as a return value,
                // so the handler is registered right after the sheet is scheduled.
                MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", (args) =>
                {
                    Device.BeginInvokeOnMainThread(async () => 
                    {
                        try
                        {
                            // Two streams are built: one is consumed by the upload, and the image
                            // source factory makes a fresh one each time it is called.
                            photoStream = new MemoryStream(args);
                            UserProfile.Source = ImageSource.FromStream(() => new MemoryStream(args));
                            indicatorLayout.IsVisible = true;
                            var uploadedImageUrl = await BlobTesting.Instance.UploadFileAsync(photoStream);
                            // The name returned by the upload is appended to the media base, so a
                            // returned "abc.jpg" becomes the base URL followed by "abc.jpg".
                            profileURL = "https://media.app.example/media/" + uploadedImageUrl;
                            indicatorLayout.IsVisible = false;
                            // The subscription is dropped only after a successful upload; if the
                            // upload fails it stays active, and the next picture message is
                            // handled again.
                            MessagingCenter.Instance.Unsubscribe<byte[]>(this, "ImageSelected");
                        }
                        catch (Exception ex)
                        {
                            // On failure profileURL keeps its previous value, so the next update
                            // sends the last successful upload or an empty string.
                            indicatorLayout.IsVisible = false;
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;
            }
        }

    }
}
