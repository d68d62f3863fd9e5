/*
 * Collects a pharmacy's contact details, with an optional photo, and posts them to the referrals
 * web service for the care client chosen by the constructor's index. The constructor fills the
 * state picker from the shared StateList data. Tapping the image shows a photo source menu, starts
 * the platform picker and listens for an "ImageSelected" message carrying the image bytes; those
 * bytes are uploaded and the resulting address is kept in profileURL. Saving checks the company
 * name, then builds and posts the JSON, logs the reply to analytics, and on HTTP success clears
 * the form and leaves the page.
 */
using QualaVio.Interfaces;
using QualaVio.Utils;
using static QualaVio.Views.Assessments.Recurring_Assessments.Contacts.EmergencyContacts;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Medication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPharmacies : ContentPage
    {
        /// <summary>
        /// Wraps the last selected image bytes for upload.
        /// </summary>
        Stream photoStream;
        /// <summary>
        /// Stays empty until an upload completes; whatever it holds at save time is sent as
        /// imageUrl.
        /// </summary>
        string profileURL = "";

        /// <summary>
        /// Backs the picker, so a picker index is also an index into this collection when the state
        /// code is read on save.
        /// </summary>
        ObservableCollection<ListStatesModel> stateList = new ObservableCollection<ListStatesModel>();

        /// <summary>
        /// Position in Date_Shifts.careClientuuid of the client the pharmacy is added for.
        /// </summary>
        int clientIndex;
        public AddPharmacies(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            try
            {
                // The shared static list is cleared before AddStates runs and is then copied here;
                // any exception is swallowed and leaves the picker without items.
                stateList.Clear();
                StateList.AllStatesList.Clear();
                StateList objStatesList = new StateList();
                objStatesList.AddStates();
                foreach (var item in StateList.AllStatesList)
                {
                    stateList.Add(item);
                }
                pickerState.ItemsSource = stateList;
            }
            catch (Exception)
            {

            }



        }
        private void EditImageTapped(object sender, EventArgs es)
        {
            try
            {


                // Dropping any earlier subscription first keeps repeated taps from stacking
                // duplicate handlers for the same message.
                MessagingCenter.Instance.Unsubscribe<byte[]>(this, "ImageSelected");

                Device.BeginInvokeOnMainThread(async () =>
                {
                    var action = await DisplayActionSheet("Add Photo", "Cancel", null, "Choose Existing", "Take Photo");
                    // The chosen button text is compared with resource strings; any other answer,
                    // including Cancel, does nothing.
                    if (action == AppResources.imageupload_gallery)
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            // Android pickers get a generated file name; the iOS calls take none.
                            var imageName = SaveImageName.SetImageFileName(null);

                            DependencyService.Get<ImagePicker>().LaunchGallery(FileFormat_Enum.JPEG, imageName);
                            return;
                        }

                        else if (Device.RuntimePlatform == "iOS")
                        {
                            DependencyService.Get<ImagePicker>().BringUpPhotoGallery();
                        }

                    }

                    else if (action == AppResources.imageupload_camera)
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (Device.RuntimePlatform == "Android")
                            {
                                var imageName = SaveImageName.SetImageFileName(null);


                                DependencyService.Get<ImagePicker>().LaunchCamera(FileFormat_Enum.JPEG, imageName);

                            }
                            else if (Device.RuntimePlatform == "iOS")
                            {

                                DependencyService.Get<ImagePicker>().BringUpCamera();

                            }
                        });


                    }



                });
                // Registered right after the menu is scheduled, so it is already listening when a
                // platform picker sends the bytes back.
                MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", (args) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {




                        try
                        {
                            // The display gets its own stream from the factory, so it does not
                            // share this stream's position with the upload.
                            photoStream = new MemoryStream(args);
                            UserProfile.Source = ImageSource.FromStream(() => new MemoryStream(args));
                            indicatorLayout.IsVisible = true;
                            // The overlay stays up during the upload; if UploadFileAsync throws inside
                            // this async lambda, the catch below hides the overlay.
                            string url = await BlobTesting.Instance.UploadFileAsync(photoStream);
                            // The stored address is the fixed media prefix followed by the value
                            // the upload returns.
                            profileURL = "https://media.storage.example/media/" + url;
                     
                            indicatorLayout.IsVisible = false;
                            // Unsubscribing only after a successful upload; after a failure the
                            // handler stays registered and a later selection is processed again.
                            MessagingCenter.Instance.Unsubscribe<byte[]>(this, "ImageSelected");
                        }
                        catch (Exception)
                        {
                            indicatorLayout.IsVisible = false;
                        }
                    });
                });
            }
            catch (Exception)
            {

                // Only catches failures in the synchronous setup; errors inside the posted lambdas
                // are handled there.
                indicatorLayout.IsVisible = false;
            }




        }
        private void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A blank or whitespace-only name turns the placeholder into a red message and
                // nothing is posted.
                if (string.IsNullOrWhiteSpace(entryCompanyName.Text))
                {
                    entryCompanyName.Placeholder = "Can't be null or empty";
                    entryCompanyName.PlaceholderColor = Color.Red;
                }
                else
                {
                    entryCompanyName.PlaceholderColor = Color.Default;
                    entryCompanyName.Placeholder = "Pharmacy Name*";



                    // Not awaited, so the handler returns at once; errors in the request are
                    // caught inside AddNewPhysician, not by the catch below.
                    AddNewPhysician();

                }
            }
            catch (Exception)
            {

            }
        }
        private async Task AddNewPhysician()
        {
            try
            {
                string state = "";
                // SelectedIndex is -1 when no state is picked, in which case an empty state code
                // is sent.
                if (pickerState.SelectedIndex != -1)
                {
                    state = stateList[pickerState.SelectedIndex].StateCode;
                }
                indicatorLayout.IsVisible = true;
                using (var client = new HttpClient())
                {

                    var uri = new Uri("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/Referrals/addReferralByApp");

                    var jsonobject = new JObject();
                    // An index outside careClientuuid throws here and is handled by the catch,
                    // which shows the failure alert.
                    jsonobject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    jsonobject.Add("loginUUID", Settings.EmployeUUID);
                    jsonobject.Add("type", "pharmacies");
                    jsonobject.Add("companyName", entryCompanyName.Text);
                    // Fields with no input on this form are added as JSON nulls so the key is
                    // still present.
                    jsonobject.Add("physicianNpi", null);
                    jsonobject.Add("faxNo", entryFax.Text);
                    jsonobject.Add("status", null);
                    jsonobject.Add("imageUrl", profileURL);
                    jsonobject.Add("otherCompanyName", null);
                    jsonobject.Add("designation", null);
                    jsonobject.Add("opreationType", null);
                    jsonobject.Add("zip", entryZip.Text);
                    jsonobject.Add("state", state);
                    jsonobject.Add("phoneNo", entryWPhone.Text);
                    jsonobject.Add("MobileNo", null);
                    jsonobject.Add("LastName", null);
                    jsonobject.Add("firstName", null);
                    jsonobject.Add("emailId", entryEmail.Text);
                    jsonobject.Add("country", entryCountry.Text);
                    jsonobject.Add("city", entryCity.Text);
                    jsonobject.Add("addressLine2", entryAddressL2.Text);
                    jsonobject.Add("addressLine1", entryAddressL1.Text);


                    string json = jsonobject.ToString();

                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var request = await client.PostAsync(uri, content);
                    // A second serialization of the same object, used only as the logged request
                    // body.
                    var reqJson = JsonConvert.SerializeObject(jsonobject);

                    // The body is parsed before the status check, so an error reply that is not
                    // JSON throws here and lands in the catch, which hides the overlay, logs the
                    // exception and tells the user.
                    var result = JsonConvert.DeserializeObject<JsonResponse>(await request.Content.ReadAsStringAsync());
                    // Logs the parsed reply and request under the user's mobile number; a reply
                    // that parses to null would throw when ResponseCode is read.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS Referrals/addReferralByApp", new Dictionary<string, object>
              {
                {"User Email", Settings.Email},
                {"Response Code", result.ResponseCode},
                {"Response", result},
                {"Request Json", reqJson}
                });
                    // Success is judged by the HTTP status alone, not by the ResponseCode in the
                    // body.
                    if (request.IsSuccessStatusCode)
                    {

                        // Fields are cleared before the alert and PopAsync; the state picker and
                        // photo are left as they are.
                        entryAddressL1.Text = string.Empty;
                        entryAddressL2.Text = string.Empty;
                        entryCity.Text = string.Empty;
                        entryCountry.Text = string.Empty;
                        entryEmail.Text = string.Empty;
                        entryWPhone.Text = string.Empty;
                        entryZip.Text = string.Empty;
                        entryFax.Text = string.Empty;
                        entryCompanyName.Text = string.Empty;

                        await DisplayAlert("Message", "New pharmacy added successfully", "ok");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlert("Message", "Pharmacy not created, Please try again later", "ok");
                    }
                    // Runs after the alert is dismissed; on success the page has already been
                    // popped by then.
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception es)
            {
                indicatorLayout.IsVisible = false;
                // Records which service failed together with the exception message and stack
                // trace.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Dictionary<string, object>
    {
                {"User Email", Settings.Email},
                {"Exception WS", "Referrals/addReferralByApp"},
                {"Exception Message ", es.Message},
                {"Exception", es.StackTrace}
    });
                await DisplayAlert("Message", "Pharmacy not created, Please try again later", "ok");
            }
        }


    }
}
