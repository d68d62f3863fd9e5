/*
 * A Xamarin.Forms page collects a hospital's name, contact details, address and an optional photo,
 * then posts them as a "hospitals" referral for the care client chosen by the index passed to the
 * constructor. The constructor fills the state picker from StateList. Tapping the image offers
 * gallery or camera, starts the platform picker through DependencyService on Android or iOS, and
 * waits on the "ImageSelected" message for the bytes. Those bytes are shown, uploaded, and the
 * resulting URL is kept in profileURL. Saving checks the name and the email's red-text flag, then
 * AddNewPhysician posts the form with profileURL, logs the request and response to analytics, and
 * on success clears the form, broadcasts a reload and pops the page.
 */
using QualaVio.Interfaces;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using static QualaVio.Views.Assessments.Recurring_Assessments.Contacts.EmergencyContacts;
using QualaVio.Views.Home;
using Segment;
using Segment.Model;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information.Demographics
{
    public partial class AddHospitals : ContentPage
    {
        /// <summary>
        /// Wraps the most recently picked image bytes; this is the stream handed to the upload.
        /// </summary>
        private Stream photoStream;
        /// <summary>
        /// Position into Date_Shifts.careClientuuid that picks which care client the hospital is
        /// added for.
        /// </summary>
        private int index;

        public AddHospitals(int z)
        {
            index = z;
            InitializeComponent();

            try
            {
                stateList.Clear();

                // AllStatesList is static and shared, so it is emptied before AddStates refills
                // it; its items are then copied into this page's own collection.
                StateList.AllStatesList.Clear();
                StateList objStates = new StateList();
                objStates.AddStates();
                foreach (var item in StateList.AllStatesList)
                {
                    stateList.Add(item);
                }
                // Picker positions match stateList positions, which AddNewPhysician relies on to
                // turn SelectedIndex back into a StateCode.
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
                // Drops any handler left from an earlier tap before a new one is added further
                // down, so this page keeps at most one "ImageSelected" handler.
                MessagingCenter.Instance.Unsubscribe<byte[]>(this, "ImageSelected");

                Device.BeginInvokeOnMainThread(async () =>
                {

                    // Cancel, or dismissing the sheet, matches neither branch, so nothing is
                    // launched, although the subscription below is still added.
                    string result = await DisplayActionSheet("Add Photo", "Cancel", null, "Choose Existing", "Take Photo");
                    if (result == AppResources.imageupload_gallery)
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            // Android calls take a JPEG format and a generated file name, while
                            // the iOS calls take no arguments.
                            string filename = SaveImageName.SetImageFileName(null);
                            DependencyService.Get<ImagePicker>().LaunchGallery(FileFormat_Enum.JPEG, filename);
                        }
                        else if (Device.RuntimePlatform == Device.iOS)
                        {
                            DependencyService.Get<ImagePicker>().BringUpPhotoGallery();
                        }
                    }
                    else if (result == AppResources.imageupload_camera)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                string filename = SaveImageName.SetImageFileName(null);
                                DependencyService.Get<ImagePicker>().LaunchCamera(FileFormat_Enum.JPEG, filename);
                            }
                            else if (Device.RuntimePlatform == Device.iOS)
                                DependencyService.Get<ImagePicker>().BringUpCamera();
                        });
                    }
                });

                // The platform picker delivers the chosen image as a byte array on this message.
                // The handler unsubscribes itself only after a successful upload.
                MessagingCenter.Instance.Subscribe<byte[]>(this, "ImageSelected", (args) =>
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                        // The upload reads photoStream, while the image source gets a fresh
                        // MemoryStream each time its factory runs, so displaying the photo does
                        // not consume the stream being uploaded.
                        photoStream = new MemoryStream(args);

                        // Setting Photo into circle image box
                        UserProfile.Source = ImageSource.FromStream(() => new MemoryStream(args));

                        // Upoloading Photo
                        indicatorLayout.IsVisible = true;
                        string base64Image = await BlobTesting.Instance.UploadFileAsync(photoStream);

                        // The upload's returned name is appended to the media base URL. If no
                        // photo is chosen or the upload fails, profileURL stays "" and "" is sent
                        // as imageUrl.
                        profileURL = "https://media-storage.example/media/" + base64Image;

                        indicatorLayout.IsVisible = false;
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
                indicatorLayout.IsVisible = false;
            }

        }

        string profileURL = "";
        private ObservableCollection<ListStatesModel> stateList = new ObservableCollection<ListStatesModel>();



        /// <summary>
        /// Called without await from btnSave_Clicked, so every failure is handled by its own catch,
        /// which hides the spinner, logs the exception and shows the failure alert.
        /// </summary>
        async Task AddNewPhysician()
        {
            try
            {
                // With no state picked, SelectedIndex is -1 and an empty state code is sent.
                string stateCode="";
                if (pickerState.SelectedIndex != -1)
                {
                    stateCode = stateList[pickerState.SelectedIndex].StateCode;
                }

                entryEmail.Placeholder = "Email";
                entryEmail.PlaceholderColor = Color.Default;

                indicatorLayout.IsVisible = true;

                using (var client = new HttpClient())
                {
                    // Fields that do not apply to a hospital are sent as explicit JSON nulls. Key
                    // names and casing go to the server exactly as written here.
                    var json = new JObject
                    {
                        { "careClientUUID", Date_Shifts.careClientuuid[index] },
                        { "loginUUID", Settings.EmployeUUID },
                        { "type", "hospitals" },
                        { "companyName", entryCompanyName.Text },
                        { "physicianNpi", null },
                        { "faxNo", entryFax.Text },
                        { "status", null },
                        { "imageUrl", profileURL },
                        { "otherCompanyName", null },
                        { "designation", null },
                        { "opreationType", null },
                        { "zip", entryZip.Text },
                        { "state", stateCode },
                        { "phoneNo", entryWPhone.Text },
                        { "MobileNo", null },
                        { "LastName", null },
                        { "firstName", null },
                        { "emailId", entryEmail.Text },
                        { "country", entryCountry.Text },
                        { "city", entryCity.Text },
                        { "addressLine2", entryAddressL2.Text },
                        { "addressLine1", entryAddressL1.Text }
                    };

                    var httpContent = new StringContent(json.ToString(), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/Referrals/addReferralByApp", httpContent);
                    // Serialized copy of the request body, used only in the analytics event.
                    string requestJson = JsonConvert.SerializeObject(json);

                    // The body is parsed before the status check, so an error response that is not
                    // JSON throws here and goes to the catch, which shows the failure alert.
                    JsonResponse v = JsonConvert.DeserializeObject<JsonResponse>(await response.Content.ReadAsStringAsync());
                    // An empty body deserializes to null, so reading v.ResponseCode throws and
                    // control goes to the catch, even if the status was a success.
                    Analytics.Client.Track(Settings.MobilePhone, $"Response of WS Referrals/addReferralByApp", new Properties
                    {
                        {"User Email", Settings.Email },
                        {"Response Code",v.ResponseCode },
                        {"Response",v },
                        {"Request Json",requestJson }
                    });

                    // Success is decided by the HTTP status alone, not by ResponseCode in the
                    // body.
                    if (response.IsSuccessStatusCode)
                    {
                        entryAddressL1.Text = string.Empty;
                        entryAddressL2.Text = string.Empty;
                        entryCity.Text = string.Empty;
                        entryCountry.Text = string.Empty;
                        entryEmail.Text = string.Empty;
                        entryWPhone.Text = string.Empty;
                        entryZip.Text = string.Empty;
                        entryFax.Text = string.Empty;
                        entryCompanyName.Text = string.Empty;

                        await DisplayAlert("Message", "New hospital added successfully.", "ok");
                        // Sends message "ReloadPage" with the string "UpdateUI" as sender, so only
                        // subscribers registered for string senders and that message react.
                        MessagingCenter.Instance.Send<string>("UpdateUI", "ReloadPage");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlert("Message", "Hospitals not created, Please try again later", "ok");
                    }

                    // Runs after either outcome; on success the page has already been popped.
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone, $"Exception", new Properties
                {
                    {"User Email", Settings.Email },
                    {"Exception WS","Referrals/addReferralByApp" },
                    {"Exception Message ",ex.Message },
                    {"Exception",ex.StackTrace }
                });
                await DisplayAlert("Message", "Hospitals not created, Please try again later", "ok");
            }
        }

        private void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The hospital name is the only required field: a blank name turns the placeholder
                // into a red error and nothing is sent.
                if (string.IsNullOrWhiteSpace(entryCompanyName.Text))
                {
                    entryCompanyName.Placeholder = "Can't be null or empty";
                    entryCompanyName.PlaceholderColor = Color.Red;
                }
                else
                {
                    entryCompanyName.PlaceholderColor = Color.Default;
                    entryCompanyName.Placeholder = "Hospital Name*";

                    // Email is optional. If one is entered, red text, set elsewhere by email
                    // validation, blocks the submit with an alert.
                    if (!string.IsNullOrWhiteSpace(entryEmail.Text))
                    {
                        if (entryEmail.TextColor == Color.Red)
                        {
                            DisplayAlert("Alert", "Invalid Email", "Ok");
                        }
                        else
                        {
                            // Not awaited, so the click handler returns at once while the post
                            // runs; the surrounding try does not see its failures.
                            AddNewPhysician();
                        }
                    }
                    else
                    {
                        AddNewPhysician();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
