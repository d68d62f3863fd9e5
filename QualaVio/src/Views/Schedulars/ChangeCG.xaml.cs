/*
 * Lets the user pick a different caregiver for the shift at Settings.indexOfClientForShifts and
 * submit that choice. The constructor that takes a client id logs a screen view and starts
 * CallServiceGetData, which posts the shift's location and times, tidies each returned caregiver
 * and fills both cgList and the static list_CG. Typing filters list_CG by name, selecting a row
 * stores its uuid in caregiverUUID, and saveClicked calls CallSaveCG only once a uuid is set. Both
 * service calls show the loading indicator, hide it after the response or an exception, and send
 * the outcome to analytics.
 */
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;

namespace QualaVio.Views.Schedulars
{
    public partial class ChangeCG : ContentPage
    {
        /// <summary>
        /// Only builds the UI: this overload loads no caregivers and logs no screen view.
        /// </summary>
        public ChangeCG()
        {
            InitializeComponent();
        }
        string selectedClientId = "";
        public ChangeCG(string selectedClientId)
        {
            this.selectedClientId = selectedClientId;
            InitializeComponent();
            Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Change Caregiver Screen", new Segment.Model.Properties { { "type", "QualaVio App" } });
            // Not awaited, so the constructor returns while the request runs; the indicator is
            // switched on synchronously before the first await inside the call.
            CallServiceGetData();
        }

        /// <summary>
        /// Loads the caregivers available for the selected shift. Any failure, whether a bad index,
        /// network error, non-success status or null field, lands in the catch, which hides the
        /// indicator and logs to analytics without alerting the user.
        /// </summary>
        public async System.Threading.Tasks.Task CallServiceGetData()
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            try
            {
              
                Uri myUri;
                myUri = new Uri("https://api.care-scheduling.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getAvailableCaregiverList");

                var newPost = new JObject();
                newPost.Add("jwtToken", QualaVio.Utils.Settings.SessionId);
                // All three Client_ShiftDetails arrays are read at the same index, so they must be
                // filled in parallel for the selected shift.
                newPost.Add("clientLocation", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]);
                newPost.Add("clientId", QualaVio.Utils.Settings.EmployeUUID);
                newPost.Add("startDateTime", Client_ShiftDetails.startTimeDate[Settings.indexOfClientForShifts]);
                newPost.Add("endDateTime", Client_ShiftDetails.endTimeDate[Settings.indexOfClientForShifts]);

                using (HttpClient client = new HttpClient())
                {
                    var result = await client.PostAsync(myUri, new StringContent(newPost.ToString(), Encoding.UTF8, "application/json"));
                    // A non-success HTTP status throws here, so the response-code handling below
                    // is skipped.
                    result.EnsureSuccessStatusCode();
                    var result_string = await result.Content.ReadAsStringAsync();
                    var responseObj = JsonConvert.DeserializeObject<ResponseGetAllCG>(result_string);

                    var response_code = responseObj.responseCode;

                    //Event to handle the response !
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Message ", responseObj.responseCode },
                        { "Response Code ",responseObj.responseMessage},{ "Response WS ", "CaregiverContactInformation/getAvailableCaregiverList" } });

                    // Cleared before the code check, so any code other than "102" leaves the
                    // filter source empty while cgList keeps whatever ItemsSource it had.
                    list_CG.Clear();
                    // "102" carries a list, "104" shows a no-data alert, and any other code only
                    // hides the indicator.
                    if (response_code.Equals("102"))
                    {
                        foreach (var item in responseObj.list)
                        {
                            // Display name is "last, first", e.g. lastName "Doe" and firstName
                            // "Ann" give "Doe, Ann"; this is the text the search box matches.
                            item.Name = item.lastName + ", " + item.firstName;
                            // Known server placeholder paths and blank values become the bundled
                            // "user.png"; any other URL is kept as sent.
                            if (!string.IsNullOrWhiteSpace(item.imgUrl))
                            {
                                if (item.imgUrl.Equals("../../resources/img/icons/nouser.jpg") || item.imgUrl.Equals("../../resources/images/nouser.jpg")
                                    || item.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item.imgUrl = "user.png";
                                }
                                else if (item.imgUrl.Equals("../../resources/images/nouser") || item.imgUrl.Equals("../../resources/images/nouser.jpg")
                                    || item.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item.imgUrl = "user.png";
                                }
                                else if (item.imgUrl.Equals("../../resources/images/icons/nouser") || item.imgUrl.Equals("../../resources/images/nouser.jpg")
                                    || item.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item.imgUrl = "user.png";
                                }
                            }
                            else
                            {
                                item.imgUrl = "user.png";
                            }
                        }
                        // The list view shows the array, while list_CG gets a List copy that the
                        // filter works from.
                        cgList.ItemsSource = responseObj.list;
                        list_CG = responseObj.list.ToList();
                        // Save is only revealed after a successful load, so a failed load leaves
                        // nothing to submit.
                        btnSave.IsVisible = true;
                    }
                    else if (response_code.Equals("104"))
                    {
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;

                //Event to handle the exception !
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception Code ",ex.StackTrace },
                        { "Exception Message ",ex.Message} });
            }
        }

        /// <summary>
        /// Case-insensitive substring match on Name, e.g. "doe" matches "Doe, Ann"; blank or
        /// whitespace input restores the full list.
        /// </summary>
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            var filter = (Entry)sender;
            if (String.IsNullOrWhiteSpace(filter.Text))
                cgList.ItemsSource = list_CG;
            else
                cgList.ItemsSource = list_CG.Where(o => o.Name.ToLower().Contains(filter.Text.ToLower()));
        }

        string caregiverUUID = "";
        /// <summary>
        /// If SelectedItem is null, reading uuid throws; the catch logs it and caregiverUUID keeps
        /// its previous value.
        /// </summary>
        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var outsideCG = (CGList)e.SelectedItem;
                caregiverUUID = outsideCG.uuid;
            }
            catch (Exception ex)
            {
                //Event to handle the exception !
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception Code ",ex.StackTrace },
                        { "Exception Message ",ex.Message} });
            }
        }

        /// <summary>
        /// Static, so every ChangeCG instance shares this list, and each load replaces it.
        /// </summary>
        public static List<CGList> list_CG = new List<CGList>();

        private async void saveClicked(object sender, EventArgs e)
        {
            try
            {
                // Blocks the save call until a row has been picked, since the request needs a
                // caregiver uuid.
                if (!string.IsNullOrWhiteSpace(caregiverUUID))
                {
                    await CallSaveCG();
                }
                else
                {
                    await DisplayAlert("Alert", "Please select a caregiver", "Ok");
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Submits the chosen caregiver for the shift's appointment. On "102" it confirms and pops
        /// this page; other codes and exceptions only hide the indicator, with exceptions also
        /// logged.
        /// </summary>
        public async System.Threading.Tasks.Task CallSaveCG()
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            try
            {
                Uri myUri;
                myUri = new Uri("https://api.care-scheduling.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/updateCaregiverOfShiftByNotesApp");

                var newPost = new JObject();
                newPost.Add("jwtToken", QualaVio.Utils.Settings.SessionId);
                newPost.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);
                newPost.Add("caregiverUUID", caregiverUUID);
                // Uses the same shift index as the load, so the appointment matches the shift
                // whose caregivers were listed.
                newPost.Add("appointmentId", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]);


                using (HttpClient client = new HttpClient())
                {
                    var result = await client.PostAsync(myUri, new StringContent(newPost.ToString(), Encoding.UTF8, "application/json"));
                    result.EnsureSuccessStatusCode();
                    var result_string = await result.Content.ReadAsStringAsync();
                    // Reuses the list response type; only responseCode and responseMessage are
                    // read here.
                    var responseObj = JsonConvert.DeserializeObject<ResponseGetAllCG>(result_string);

                    var response_code = responseObj.responseCode;

                    //Event to handle the response !
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Message ", responseObj.responseCode },
                        { "Response Code ",responseObj.responseMessage},{ "Response WS ", "ShiftForNotes/updateCaregiverOfShiftByNotesApp" } });

                    if (response_code.Equals("102"))
                    {
                        await DisplayAlert("Message", "Caregiver changed successfully", "Ok");
                        // The pop completes before the indicator lines below run; they then act on
                        // the page that was just removed.
                        await Navigation.PopAsync();
                    }
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;

                //Event to handle the exception !
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email },
                        { "Exception Message ",ex.Message},{ "Exception ",ex.StackTrace } });
            }
        }

        /// <summary>
        /// Replaces the whole MainPage with profileHome instead of popping, so the current
        /// navigation stack is discarded.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
        /// <summary>
        /// Shape of both service responses, filled by Newtonsoft from the JSON keys; list is only
        /// read on the load path.
        /// </summary>
        public class ResponseGetAllCG
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public CGList[] list { get; set; }
        }
        /// <summary>
        /// One caregiver row. Name is overwritten on load even if the server sends it, and imgUrl
        /// may be replaced with the bundled "user.png".
        /// </summary>
        public class CGList
        {
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string clientIdentifier { get; set; }
            public string uuid { get; set; }
            public string Name { get; set; }

            public string imgUrl { get; set; }

        }
    }
}
