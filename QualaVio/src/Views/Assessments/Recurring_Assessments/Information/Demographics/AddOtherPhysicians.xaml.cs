/*
 * Collects a new physician's details on a form, optionally with a photo, and posts them as a
 * referral for one care client. Tapping the image opens a gallery or camera picker, whose bytes
 * arrive through the "ImageSelected" message and are uploaded to blob storage to fill profileURL.
 * The Save handler checks the first name and the email colour, then runs AddNewPhysician, which
 * builds the JSON body from the entries, picked state and profileURL, posts it and logs request
 * and response to Segment. On success it clears the form, broadcasts "ReloadPage" and pops the
 * page.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text;
using Newtonsoft.Json.Linq;
using QualaVio.Utils;
using System.IO;
using static QualaVio.Views.Assessments.Recurring_Assessments.Contacts.EmergencyContacts;
using QualaVio.Views.Home;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information.Demographics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOtherPhysicians : ContentPage
    {
        #region Variables Declaration
        /// <summary>
        /// Holds the bytes of the last picked image and is passed to the blob upload.
        /// </summary>
        MemoryStream photoStream;
        /// <summary>
        /// Stays empty until an upload succeeds, so a physician saved without a photo sends an
        /// empty imageUrl.
        /// </summary>
        String profileURL = "";
        /// <summary>
        /// Position in Date_Shifts.careClientuuid of the care client the physician is added for.
        /// </summary>
        int index;

        ObservableCollection<ListStatesModel> stateList = new ObservableCollection<ListStatesModel>();
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        #region Constructor
        public AddOtherPhysicians(int z)
        {
            index = z;
            InitializeComponent();
            try
            {
                // Both lists are emptied before AddStates so this page's copy holds only the
                // entries produced by this call.
                stateList.Clear();
                StateList.AllStatesList.Clear();
                var sobj = new StateList();
                sobj.AddStates();
                foreach (ListStatesModel item in StateList.AllStatesList)
                {
                    stateList.Add(item);
                }
                // The picker shows stateList in the same order, which lets AddNewPhysician map
                // SelectedIndex straight back to a StateCode.
                pickerState.ItemsSource = stateList;
            }
            catch (Exception ex)
            {

            }

        }
        #endregion

        #region Image Upload

        void EditImageTapped(object sender, EventArgs es)
        {
            try
            {
                // Dropping any earlier subscription first keeps repeated taps from stacking
                // several upload handlers.
                MessagingCenter.Instance.Unsubscribe<byte[]>(this, "ImageSelected");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The chosen label is compared with resource strings, so cancelling or any
                    // other label does nothing.
                    var action = await DisplayActionSheet("Add Photo", "Cancel", null, new string[] { "Choose Existing", "Take Photo" });

                    if (action == AppResources.imageupload_gallery)
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            // Android pickers get a generated file name for the JPEG they write;
                            // iOS calls take none.
                            String filename = SaveImageName.SetImageFileName(null);
                            DependencyService.Get<Interfaces.ImagePicker>().LaunchGallery(FileFormat_Enum.JPEG, filename);
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            DependencyService.Get<Interfaces.ImagePicker>().BringUpPhotoGallery();
                        }
                    }
                    else if (action == AppResources.imageupload_camera)
                    {


                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (Device.RuntimePlatform == "Android")
                            {
                                String filename = SaveImageName.SetImageFileName(null);
                                DependencyService.Get<Interfaces.ImagePicker>().LaunchCamera(FileFormat_Enum.JPEG, filename);
                            }
                            else if (Device.RuntimePlatform == "iOS")
                            {
                                DependencyService.Get<Interfaces.ImagePicker>().BringUpCamera();
                            }
                        });
                    }
                });
                // Registered right after the sheet is queued, so it is in place before a platform
                // picker can send the bytes back.
                MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", (args) =>
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                        // Two streams are made from the same bytes: one is consumed by the upload,
                        // and the image factory makes a fresh one each time it is called.
                        photoStream = new MemoryStream(args);
                        UserProfile.Source = ImageSource.FromStream(() => new MemoryStream(args));

                        indicatorLayout.IsVisible = true;
                        String newImageUrl = await BlobTesting.Instance.UploadFileAsync(photoStream);
                        // The upload returns a name that is appended to the fixed media prefix to
                        // form the stored image address.
                        profileURL = "https://storage.example/media/" + newImageUrl;

                        indicatorLayout.IsVisible = false;
                        // Unsubscribing after one image makes each tap handle exactly one
                        // selection.
                        MessagingCenter.Instance.Unsubscribe<byte[]>(this, "ImageSelected");
                        }
                        catch (Exception)
                        {
                            // On upload failure the preview still shows the new image while
                            // profileURL keeps its earlier value.
                            indicatorLayout.IsVisible = false;
                            MessagingCenter.Instance.Unsubscribe<byte[]>(this, "ImageSelected");
                        }
                    });

                });
            }
            catch (Exception)
            {
                indicatorLayout.IsVisible = false;
            }

        }
        #endregion


        /// <summary>
        /// Add Other Physician
        /// </summary>

        #region Add Phoride
        async Task AddNewPhysician()
        {
            try
            {
                // An empty state code is sent when no state was picked, since SelectedIndex is -1
                // then.
                var stateCode = "";
                if (pickerState.SelectedIndex != -1)
                {
                    stateCode = stateList[pickerState.SelectedIndex].StateCode;
                }
                // Clears any error placeholder on the email entry before the request is sent.
                entryEmail.Placeholder = "Email";
                entryEmail.PlaceholderColor = Color.Default;
                indicatorLayout.IsVisible = true;
                var client = new HttpClient();
                try
                {
                    var url = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/Referrals/addReferralByApp";
                    var mediaType = "application/json";

                    JObject JSONobject = new JObject();
                    // Throws if index is outside careClientuuid; the outer catch logs it, hides
                    // the overlay and tells the user.
                    JSONobject.Add("careClientUUID", Date_Shifts.careClientuuid[index]);
                    JSONobject.Add("loginUUID", Settings.EmployeUUID);
                    JSONobject.Add("type", "physician");
                    // Fields added with null become JSON nulls rather than being left out.
                    JSONobject.Add("companyName", null);
                    JSONobject.Add("physicianNpi", entryNPI.Text);
                    JSONobject.Add("faxNo", entryFax.Text);
                    JSONobject.Add("status", "Active");
                    JSONobject.Add("imageUrl", profileURL);
                    JSONobject.Add("otherCompanyName", null);
                    JSONobject.Add("designation", entryDesignation.Text);
                    JSONobject.Add("opreationType", null);
                    JSONobject.Add("zip", entryZip.Text);
                    JSONobject.Add("state", stateCode);
                    JSONobject.Add("phoneNo", entryWPhone.Text);
                    JSONobject.Add("MobileNo", entryMPhone.Text);
                    JSONobject.Add("LastName", entryLName.Text);
                    JSONobject.Add("firstName", entryFName.Text);
                    JSONobject.Add("emailId", entryEmail.Text);
                    JSONobject.Add("country", entryCountry.Text);
                    JSONobject.Add("city", entryCity.Text);
                    JSONobject.Add("addressLine2", entryAddressL2.Text);
                    JSONobject.Add("addressLine1", entryAddressL1.Text);

                    var response = await client.PostAsync(url, new StringContent(JSONobject.ToString(), Encoding.UTF8, mediaType));
                    // A separate serialized copy of the body is kept only for the analytics event.
                    var requestJson = JsonConvert.SerializeObject(JSONobject);
                    var responseJson = await response.Content.ReadAsStringAsync();
                    // The body is parsed before the status is checked, so a reply that is not JSON
                    // throws into the outer catch.
                    JsonResponse responseData = JsonConvert.DeserializeObject<JsonResponse>(responseJson);
                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS Referrals/addReferralByApp", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code", responseData.ResponseCode }, { "Response", responseData }, { "Request Json", requestJson } });
                    // Success is decided by the HTTP status alone; ResponseCode is only logged.
                    if (response.IsSuccessStatusCode)
                    {
                        

                        // Only the text entries are reset; the picked state and photo URL stay as
                        // they were.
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
                        // Sent with "UpdateUI" as sender and "ReloadPage" as message, for
                        // subscribers listening on a string sender.
                        MessagingCenter.Send<string>("UpdateUI", "ReloadPage");

                        // The page closes only after the user dismisses the success alert.
                        await Navigation.PopAsync(); ;
                    }
                    else
                    {
                        await DisplayAlert("Message", "Physician not added", "ok");
                    }


                    indicatorLayout.IsVisible = false;
                    JSONobject = null;
                    response = null;
                    requestJson = null;
                }
                finally
                {
                    // Runs whether the post succeeds or throws, so the client is disposed before
                    // the outer catch reports the error.
                    if (client != null)
                        ((IDisposable)client).Dispose();
                }
                client = null;
            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;
                // Logs the message and stack trace against the phone number used as the analytics
                // user id.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception WS", "Referrals/addReferralByApp" }, { "Exception Message ", ex.Message }, { "Exception", ex.StackTrace } });
                await DisplayAlert("Message", "Physician not added", "ok");

            }

        }
        #endregion



        #region methods
        /// <summary>
        /// on Save button clicked -> Call Add physician
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        ///
        private void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                // First name is the only required field; an empty or whitespace value turns its
                // placeholder into a red error and stops the save.
                if (string.IsNullOrWhiteSpace(entryFName.Text))
                {
                    entryFName.Placeholder = "Can't be null or empty";
                    entryFName.PlaceholderColor = Color.Red;
                    return;
                }
                entryFName.PlaceholderColor = Color.Default;
                entryFName.Placeholder = "First Name";
                
                // Email validity is read from the entry's text colour, which is red only when some
                // other handler has marked the address invalid.
                if(entryEmail.TextColor == Color.Red)
                {
                    DisplayAlert("Alert", "Invalid Email", "Ok");
                    return;
                }


                // The returned task is not awaited, so this handler returns at once and
                // AddNewPhysician reports its own failures through its catch.
                AddNewPhysician();

            }
            catch (Exception ex)
            {

            }

        }
        #endregion
    }
}
