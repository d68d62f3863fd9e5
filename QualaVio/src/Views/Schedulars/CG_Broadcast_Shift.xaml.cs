/*
 * Lets the user pick a replacement caregiver for one shift and submit the change. The constructor
 * starts CallServiceGetData, which posts the shift's location and time window and fills the list
 * view with the caregivers returned. It also keeps a copy in the static ChangeCG.list_CG, which
 * the search box filters. Picking a row stores that caregiver's uuid in caregiverUUID. The save
 * button then posts that uuid with the shift's appointment id through CallSaveCG. Every shift
 * value is read from Caregiver_ShiftDetails arrays at Settings.indexOfClientForShifts.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static QualaVio.Views.Schedulars.ChangeCG;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CG_Broadcast_Shift : ContentPage
    {
        /// <summary>
        /// Set only by Handle_ItemSelected and read by saveClicked and CallSaveCG. While it is
        /// empty, save shows an alert instead of calling the service.
        /// </summary>
        private string caregiverUUID = "";
        /// <summary>
        /// The Task returned by CallServiceGetData is not awaited, so the constructor returns
        /// before the caregiver list arrives.
        /// </summary>
        public CG_Broadcast_Shift()
        {
            InitializeComponent();

            //Analytics Track
            Analytics.Client.Screen(Settings.MobilePhone, "Change Caregiver Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));
            //Analytics Track End

            CallServiceGetData();
        }

        /// <summary>
        /// Shows the spinner, then posts the shift criteria and fills cgList on response code 102.
        /// Every path, including exceptions, ends by hiding the spinner.
        /// </summary>
        public async Task CallServiceGetData() // For Call Service Methode
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            try
            {
                using (var cl = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("jwtToken", Settings.SessionId);
                    // Location, start and end come from parallel arrays at the same index, so all
                    // three describe one shift. An index out of range for any array throws and is
                    // handled by the catch below.
                    data.Add("clientLocation", Caregiver_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]);
                    data.Add("clientId", Settings.EmployeUUID);
                    data.Add("startDateTime", Caregiver_ShiftDetails.startTimeDate[Settings.indexOfClientForShifts]);
                    data.Add("endDateTime", Caregiver_ShiftDetails.endTimeDate[Settings.indexOfClientForShifts]);

                    var response = await cl.PostAsync("https://api.scheduling.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getAvailableCaregiverList", new StringContent(data.ToString(), Encoding.UTF8, "application/json"));
                    // A non-success HTTP status throws here, so the response body is never parsed
                    // and control goes to the catch.
                    response.EnsureSuccessStatusCode();

                    ChangeCG.ResponseGetAllCG ResponseData = JsonConvert.DeserializeObject<ChangeCG.ResponseGetAllCG>(await response.Content.ReadAsStringAsync());
                    string code = ResponseData.responseCode;

                    //Analytics Track
                    Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties().Add("User Email",Settings.Email).Add("Response Message ", ResponseData.responseCode).Add("Response Code ", ResponseData.responseMessage).Add("Response WS ", "CaregiverContactInformation/getAvailableCaregiverList"));
                    //Analytics Track End

                    ChangeCG.list_CG.Clear();

                    // The shared list is cleared before this check, so any code other than 102
                    // leaves the search box filtering an empty list.
                    if (code.Equals("102")) // For Success
                    {
                        foreach(ChangeCG.CGList x in ResponseData.list)
                        {
                            // This builds the display and search string, for example lastName "B"
                            // and firstName "A" give "B, A".
                            x.Name = x.lastName + ", " + x.firstName;

                            // Rows get the default profile picture both when imgUrl is blank and
                            // when it points at the placeholder path, so every row has an image
                            // URL.
                            if (!string.IsNullOrWhiteSpace(x.imgUrl))
                            {
                                if (x.imgUrl.Contains("../../resources/img/icons/nouser.jpg") == true)
                                {
                                    x.imgUrl = "https://photostore.example/image/profile_pic.jpg";
                                }
                            }
                            else
                            {
                                x.imgUrl = "https://photostore.example/image/profile_pic.jpg";
                            }
                        }
                        cgList.ItemsSource = ResponseData.list;

                        // The static copy is what Handle_TextChanged filters, so it must hold the
                        // same items as the list view.
                        ChangeCG.list_CG = ResponseData.list.ToList();

                        //Show Save Button
                        btnSave.IsVisible = true;
                    }

                    else if (code.Equals("104")) // For Error
                    {
                        // With code 104 the save button stays hidden. Codes other than 102 and 104
                        // show no message at all.
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }

                    // In the 104 case the alert is awaited, so the spinner stays visible until the
                    // user dismisses it.
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                // Also reached on a deserialization failure or a null responseCode, since
                // code.Equals would then throw.
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;

                //Analytics Track
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Code ",e.StackTrace).Add("Exception Message ", e.Message));
                //Analytics Track End
            }
        }

        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every keystroke and replaces ItemsSource, so the list view always shows the
            // current filter result.
            var filter = ((sender as Entry).Text);

            if (string.IsNullOrWhiteSpace(filter))
            {
                // An empty or whitespace filter restores the full list.
                cgList.ItemsSource = ChangeCG.list_CG;
            }
            else 
            {
                // The match is a case-insensitive substring match on Name, for example "b, a"
                // matches "B, A". The query is lazy and is evaluated against list_CG when the list
                // view enumerates it.
                cgList.ItemsSource = ChangeCG.list_CG.Where(o => o.Name.ToLower().Contains(filter.ToLower()));
            }
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // If SelectedItem is null, reading n.uuid throws. The catch then logs it, and
                // caregiverUUID keeps its previous value.
                ChangeCG.CGList n = (ChangeCG.CGList)e.SelectedItem;
                caregiverUUID = n.uuid;
            }
            catch (Exception ex)
            {
                //Analytics Track
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
                //Analytics Track End
            }
        }

        /// <summary>
        /// Any exception from CallSaveCG or the alert is swallowed here, so a tap never crashes the
        /// page.
        /// </summary>
        async void saveClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                if(!string.IsNullOrWhiteSpace(caregiverUUID))
                {
                    await CallSaveCG();
                }
                else
                {
                    await DisplayAlert("Alert", "Please select open shift", "Ok");
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Posts the chosen caregiver and the appointment to the update service, with the same
        /// spinner and analytics handling as CallServiceGetData.
        /// </summary>
        public async Task CallSaveCG() // For Call Service Methode
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            try
            {
                using (var cl = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("loginUUID", Settings.EmployeUUID);
                    data.Add("caregiverUUID", caregiverUUID);
                    // The appointment id is read at the same shift index used for the search, so
                    // the update targets the shift whose caregivers were listed.
                    data.Add("appointmentId", Caregiver_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]);

                    var response = await cl.PostAsync("https://api.scheduling.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/updateCaregiverOfShiftByNotesApp", new StringContent(data.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();

                    ChangeCG.ResponseGetAllCG ResponseData = JsonConvert.DeserializeObject<ChangeCG.ResponseGetAllCG>(await response.Content.ReadAsStringAsync());
                    string code = ResponseData.responseCode;

                    //Analytics Track
                    Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties().Add("User Email",Settings.Email).Add("Response Message ", ResponseData.responseCode).Add("Response Code ", ResponseData.responseMessage).Add("Response WS ", "ShiftForNotes/updateCaregiverOfShiftByNotesApp"));
                    //Analytics Track End

                    if (code.Equals("102")) // For Success
                    {
                        // Only code 102 gives the user feedback. Other codes just hide the
                        // spinner, and the response is recorded in analytics.
                        await DisplayAlert("Message", "Caregiver changed successfully", "Ok");
                    }
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false; ;
                }
            }
            catch (Exception e)
            {
                // The spinner is hidden on failure too; otherwise the indicator layout would stay
                // over the page.
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;

                //Analytics Track
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email",Settings.Email).Add("Exception Message ", e.Message).Add("Exception ",e.StackTrace));
                //Analytics Track End
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            // This replaces the application's root page rather than pushing a page, so the back
            // stack leading here is discarded.
            Application.Current.MainPage = new Home.profileHome();
        }
    }
}
