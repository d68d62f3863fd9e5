/*
 * A Xamarin.Forms page for adding a primary physician to a care client, with an optional photo,
 * through a referrals web service. The constructor fills the state picker. A photo tap opens a
 * platform image picker through DependencyService. The picked bytes come back as an
 * "ImageSelected" MessagingCenter message, are shown as a preview and uploaded, and the resulting
 * address is stored in profileURL. Save checks the first name and email, then AddNewPhysician
 * posts the form as JSON, logs the exchange to analytics, and on success clears the form,
 * broadcasts "ReloadPage" and pops the page.
 */
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information.Demographics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPrimaryPhysicians : ContentPage
    {
        /// <summary>
        /// z is kept as index, which AddNewPhysician later uses to pick the care client UUID from
        /// Date_Shifts.careClientuuid.
        /// </summary>
        public AddPrimaryPhysicians(int z)
        {
            index = z;
            InitializeComponent();
            try
            {
                // Both lists are emptied before AddStates runs, because AllStatesList is reached
                // through the class rather than an instance, so it holds only what AddStates adds
                // this time.
                stateList.Clear();
                StateList.AllStatesList.Clear();
                StateList lst = new StateList();
                lst.AddStates();
                foreach (ListStatesModel list in StateList.AllStatesList)
                {
                    stateList.Add(list);
                }
                // Picker rows line up one-to-one with stateList, which lets AddNewPhysician map
                // SelectedIndex straight back to a StateCode.
                pickerState.ItemsSource = stateList;
            }
            catch (Exception e)
            {
            }
        }
        int index;
        /// <summary>
        /// Holds the bytes of the latest picked image, and is read once by the upload.
        /// </summary>
        Stream photoStream;
        private void EditImageTapped(object sender, EventArgs es)
        {
            try
            {
                // Removing any earlier subscription first means repeated taps leave only one
                // ImageSelected handler, so a single pick leads to a single upload.
                MessagingCenter.Unsubscribe<byte[]>(this, "ImageSelected");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The chosen button text is compared with AppResources.imageupload_gallery and
                    // imageupload_camera. Cancel, a dismissed sheet (null) or any other text does
                    // nothing.
                    var action = await DisplayActionSheet("Add Photo", "Cancel", null, "Choose Existing", "Take Photo");
                    
                    if (action == AppResources.imageupload_gallery)
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            // On Android the picker is given a JPEG file name from SaveImageName,
                            // while the iOS calls take no arguments.
                            string filename = SaveImageName.SetImageFileName(null);
                            DependencyService.Get<Interfaces.ImagePicker>().LaunchGallery(FileFormat_Enum.JPEG, filename);
                        }
                        else if (Device.RuntimePlatform == "iOS")
                            DependencyService.Get<Interfaces.ImagePicker>().BringUpPhotoGallery();

                    }
                    else if (action == AppResources.imageupload_camera)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (Device.RuntimePlatform == "Android")
                            {
                                string filename = SaveImageName.SetImageFileName(null);
                                DependencyService.Get<Interfaces.ImagePicker>().LaunchCamera(FileFormat_Enum.JPEG,filename);
                            }
                            else
                            if (Device.RuntimePlatform == "iOS")
                            {
                                DependencyService.Get<Interfaces.ImagePicker>().BringUpCamera();
                            }
                        });
                    }
                });

                // The platform picker sends the selected image as a byte array under
                // "ImageSelected". This handler previews and uploads it on the main thread.
                MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", (args) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                        photoStream = new MemoryStream(args);

                        // The preview factory wraps the same bytes in a new MemoryStream on each
                        // call, so the image can be reread without touching photoStream, which the
                        // upload consumes.
                        UserProfile.Source = ImageSource.FromStream(() => new MemoryStream(args));
                        indicatorLayout.IsVisible = true;
                        // ConfigureAwait(true) resumes on the UI context, so the following
                        // indicator and field updates are made on the main thread.
                        string x = await BlobTesting.Instance.UploadFileAsync(photoStream).ConfigureAwait(true);
                        profileURL = "https://mediastorage.example/media/" + x;
                        indicatorLayout.IsVisible = false;
                        // The handler unsubscribes after both success and failure, and the next
                        // photo tap subscribes again.
                        MessagingCenter.Unsubscribe<byte[]>(this, "ImageSelected");
                        }
                        catch (Exception)
                        {
                            indicatorLayout.IsVisible = false;
                            MessagingCenter.Unsubscribe<byte[]>(this, "ImageSelected");
                        }
                    });
                });
            }
            catch (Exception EXCEP)
            {
                indicatorLayout.IsVisible = false;
            }
        }
        /// <summary>
        /// Stays empty until an upload finishes. If Save is pressed before then, the request
        /// carries an empty imageUrl.
        /// </summary>
        private string profileURL = "";
        ObservableCollection<ListStatesModel> stateList = new ObservableCollection<ListStatesModel>();
        async Task AddNewPhysician()
        {
            try
            {
                string state = "";
                // SelectedIndex is -1 when no state is chosen, and the state is then sent as an
                // empty string.
                if (pickerState.SelectedIndex != -1)
                {
                    state = stateList[pickerState.SelectedIndex].StateCode;
                }
                entryEmail.Placeholder = "Email";
                entryEmail.PlaceholderColor = Color.Default;
                indicatorLayout.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    var contentType = "application/json";
                    // The key names and their casing go to the service as written. The type,
                    // status and primary values are fixed, so every record created here is an
                    // active primary physician.
                    var postString = new JObject();
                    postString.Add("careClientUUID", Date_Shifts.careClientuuid[index]);
                    postString.Add("loginUUID", Settings.EmployeUUID);
                    postString.Add("type", "physician");
                    postString.Add("companyName", null);
                    postString.Add("physicianNpi", entryNPI.Text);
                    postString.Add("faxNo", entryFax.Text);
                    postString.Add("status", "Active");
                    postString.Add("imageUrl", profileURL);
                    postString.Add("otherCompanyName", null);
                    postString.Add("designation", entryDesignation.Text);
                    postString.Add("opreationType", null);
                    postString.Add("zip", entryZip.Text);
                    postString.Add("state", state);
                    postString.Add("phoneNo", entryWPhone.Text);
                    postString.Add("MobileNo", entryMPhone.Text);
                    postString.Add("LastName", entryLName.Text);
                    postString.Add("firstName", entryFName.Text);
                    postString.Add("emailId", entryEmail.Text);
                    postString.Add("country", entryCountry.Text);
                    postString.Add("city", entryCity.Text);
                    postString.Add("addressLine2", entryAddressL2.Text);
                    postString.Add("addressLine1", entryAddressL1.Text);
                    postString.Add("primary", true);
                    // The body is the JObject's text sent as UTF-8 application/json, and the
                    // HttpClient is disposed when this block ends.
                    var response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/Referrals/addReferralByApp", new StringContent(postString.ToString(), Encoding.UTF8, contentType));
                    // This serialized copy is used only as the "Request Json" analytics property.
                    var RequestJson = JsonConvert.SerializeObject(postString);
                    var resultContent = await response.Content.ReadAsStringAsync();

                    var deserializedPost = JsonConvert.DeserializeObject<Contacts.EmergencyContacts.JsonResponse>(resultContent);
                    // Tracking runs before the status check, so responses that succeed and
                    // responses that fail are both logged.
                    Analytics.Client.Track(((QualaVio.Utils.Settings.MobilePhone)), "Response of WS Referrals/addReferralByApp", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Code", deserializedPost.ResponseCode }, { "Response", deserializedPost }, { "Request Json", RequestJson } });

                    // Success is judged only by the HTTP status code, not by the ResponseCode in
                    // the parsed body.
                    if (response.IsSuccessStatusCode)
                    {
                        entryAddressL1.Text = string.Empty;
                        entryAddressL2.Text = string.Empty;
                        entryCity.Text = string.Empty;
                        entryCountry.Text = string.Empty;
                        entryEmail.Text = string.Empty;
                        entryFName.Text = string.Empty;
                        entryLName.Text = string.Empty;
                        entryMPhone.Text = string.Empty;
                        entryWPhone.Text = string.Empty;
                        entryZip.Text = string.Empty;
                        entryDesignation.Text = string.Empty;
                        entryFax.Text = string.Empty;
                        entryNPI.Text = string.Empty;
                        await DisplayAlert("Message", "New Physician added successfully.", "ok");
                        // Sent before the page is popped, so any subscriber to "ReloadPage" can
                        // refresh the physician list.
                        MessagingCenter.Send<string>("UpdateUI", "ReloadPage");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlert("Message", "Physician not added", "ok");
                    }
                    // This runs after the alert closes and, on success, after PopAsync.
                    indicatorLayout.IsVisible = false;
                }

            }
            catch (Exception EXCEP)
            {
                // Any failure in building, sending or parsing ends here, is logged with its
                // message and stack trace, and shows the same alert as a non-success status.
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(((QualaVio.Utils.Settings.MobilePhone)), "Exception", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email },{ "Exception WS", "Referrals/addReferralByApp" }, { "Exception Message ", EXCEP.Message }, { "Exception", EXCEP.StackTrace } });
                await DisplayAlert("Message", "Physician not added", "ok");
            }
        }

        private void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A missing first name is reported by turning the empty entry's placeholder into a
                // red message instead of showing an alert.
                if (string.IsNullOrWhiteSpace(entryFName.Text))
                {
                    entryFName.Placeholder = "Can't be null or empty";
                    entryFName.PlaceholderColor = Color.Red;
                    return;
                }
                else
                {
                    entryFName.PlaceholderColor = Color.Default;
                    entryFName.Placeholder = "First Name";
                }
                // Email validity is read from entryEmail's text colour, and red text blocks
                // saving.
                if (entryEmail.TextColor == Color.Red)
                {
                    DisplayAlert("Alert", "Invalid Email", "Ok");
                    return;
                }
                // AddNewPhysician is started without being awaited, so this handler returns at
                // once while the request runs and AddNewPhysician's own try/catch handles its
                // errors.
                AddNewPhysician();
            }
            catch (Exception es) { }
       
        }
    }
}
