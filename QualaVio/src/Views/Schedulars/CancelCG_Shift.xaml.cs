/*
 * Lets a user cancel a scheduled caregiver shift by choosing who cancels it, a reason and optional
 * notes, then posts them as a form to the cancelAppointment web service. Three tap handlers
 * (client, caregiver, unable to staff) switch which reason section is visible and set strCancelBy.
 * The two picker handlers record the chosen reason and open a notes frame for "Others". Save runs
 * through saveClicked to CallSaveCG, which reads the shift and client ids from static data in
 * Caregiver_ShiftDetails, SwitchAgency and Settings, so that data must match the current selection
 * before Save is tapped. A response code of "102" shows a success alert and pops the page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using QualaVio.Utils;
using System.Threading.Tasks;
using SignaturePad.Forms;
using QualaVio.Views.Home;
using Segment;

namespace QualaVio.Views.Schedulars
{
    public partial class CancelCG_Shift : ContentPage
    {
        /// <summary>
        /// Builds the page for the given client id, creates both reason lists that the tap handlers
        /// refill, and records a screen view in Segment analytics.
        /// </summary>
        public CancelCG_Shift(string selectedClientId)
        {
            this.selectedClientId = selectedClientId;

            InitializeComponent();

            reasonsList = new List<string>();
            cg_ReasonsList = new List<string>();

           
            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Caregiver Cancel Shift Screen", new Segment.Model.Properties()
           {
               { "type", "QualaVio App"}
           });
            // On tablets the three cancel-type panels are re-added to xParent, one per row (column
            // 0, rows 0 to 2), so they stack vertically.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                xParent.Children.Clear();
                xParent.Children.Add(xP_Cl, 0, 0);
                xParent.Children.Add(xP_Cg, 0, 1);
                xParent.Children.Add(xP_Ot, 0, 2);
            }

            // On Android each of the three cancel-type panels gets a fixed height of 60.
            if (Device.RuntimePlatform == "Android")
            {
                xP_Cl.HeightRequest = 60;
                xP_Cg.HeightRequest = 60;
                xP_Ot.HeightRequest = 60;
            }
        }
        /// <summary>
        /// Only loads the XAML; reasonsList and cg_ReasonsList are created only by the constructor
        /// that takes a client id.
        /// </summary>
        public CancelCG_Shift()
        {
            InitializeComponent();
        }
        List<string> reasonsList;
        List<string> cg_ReasonsList;
        /// <summary>
        /// Sent as the cancelBy form value. It is "Client", "Caregiver" or "UnabletoStaff" once a
        /// type is tapped, and empty before that.
        /// </summary>
        string strCancelBy = "";
        /// <summary>
        /// Reason text posted with the cancel; set by the pickers or tap handlers, then replaced in
        /// CallSaveCG by any non-blank note.
        /// </summary>
        string reasons = "";
        string selectedClientId = "";
        private void cancelByClient(object sender, EventArgs e)
        {

            stackReasons.IsVisible = true;
            reasonsPicker.IsVisible = true;

            stackReasonsCG.IsVisible = false;
            stackReasonsStaff.IsVisible = false;
            strCancelBy = "Client";
            // The reason and Save follow this type's own picker, so a reason picked under another
            // type is not posted as this one's.
            reasons = reasonsPicker.SelectedItem?.ToString() ?? "";
            btnSave.IsVisible = reasonsPicker.SelectedItem != null;
            // The list is cleared before refilling so repeated taps on this type do not duplicate
            // the six entries.
            reasonsList.Clear();
            reasonsList.Add("No Care Needed");
            reasonsList.Add("Family or Friend is Providing Care");
            reasonsList.Add("In the Hospital");
            reasonsList.Add("In Rehab Center");
            reasonsList.Add("Office Unable to Find a caregiver for Shift");
            reasonsList.Add("Others");


            reasonsPicker.ItemsSource = reasonsList;

        }

        private void cancelByCG(object sender, EventArgs e)
        {

            stackReasons.IsVisible = false;

            stackReasonsCG.IsVisible = true;
            stackReasonsStaff.IsVisible = false;
            strCancelBy = "Caregiver";
            reasons = reasonsPickerCG.SelectedItem?.ToString() ?? "";
            btnSave.IsVisible = reasonsPickerCG.SelectedItem != null;
            // Cleared first so tapping this type again keeps exactly five entries.
            cg_ReasonsList.Clear();
            cg_ReasonsList.Add("No Call No Show");
            cg_ReasonsList.Add("Called In Sick");
            cg_ReasonsList.Add("Automobile Problems");
            cg_ReasonsList.Add("Family emergency");
            cg_ReasonsList.Add("Others");


            reasonsPickerCG.ItemsSource = cg_ReasonsList;


        }

        private void staffShift(object sender, EventArgs e)
        {

            stackReasonsStaff.IsVisible = true;
            stackReasons.IsVisible = false;

            stackReasonsCG.IsVisible = false;
            // Both reason lists are emptied. This type posts no picked reason, so Save is shown at
            // once and reasons is set only if a note is typed.
            reasonsList.Clear();
            cg_ReasonsList.Clear();
            strCancelBy = "UnabletoStaff";
            reasons = "";
            btnSave.IsVisible = true;
             

        }


        private void selectCGPicker(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem is null when the picker has no selection; ToString then throws, and
                // the catch only reports it to analytics.
                string strReason = reasonsPickerCG.SelectedItem.ToString();
                reasons = strReason;

                btnSave.IsVisible = true;
                // Only the exact, case-sensitive text "Others" opens this section's free-text
                // frame.
                if (strReason.Equals("Others"))
                {
                    frameOthers1.IsVisible = true;
                }
                else
                {
                    frameOthers1.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Utils.Settings.Email},
                    { "Exception Message " , ex.Message},
                    {"Exception " , ex.StackTrace},
                    {"Exception Line", "122"},
                    {"Exception Class", "CancelCG_Shift"},
                });
            }
        }
        private void selectPicker(object sender, EventArgs e)
        {
            try
            {
                // Same flow as the caregiver picker: a null selection throws into the catch, and
                // "Others" shows frameOthers.
                string strReason = reasonsPicker.SelectedItem.ToString();
                reasons = strReason;

                btnSave.IsVisible = true;
                if (strReason.Equals("Others"))
                {
                    frameOthers.IsVisible = true;
                }
                else
                {
                    frameOthers.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Utils.Settings.Email},
                    { "Exception Message " , ex.Message},
                    {"Exception " , ex.StackTrace},
                    {"Exception Line", "148"},
                    {"Exception Class", "CancelCG_Shift"},
                });
            }
        }

        private async void saveClicked(object sender, EventArgs e)
        {
            try
            {
                // CallSaveCG handles its own failures. This catch reports anything still thrown,
                // because an async void handler has no caller to receive it.
                await CallSaveCG();

            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Utils.Settings.Email},
                    { "Exception Message " , ex.Message},
                    {"Exception " , ex.StackTrace},
                    {"Exception Line", "160"},
                    {"Exception Class", "CancelCG_Shift"},
                });
            }
        }

        public async Task CallSaveCG()
        {
            // The loading overlay is cleared after a response has been parsed. If the post,
            // the status check or the parse throws, the overlay is cleared in the catch below.
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            try
            {
                // Later checks win: a non-blank staff note beats a caregiver note, which beats a
                // client note, and any of them replaces the picked reason. For example, picker
                // "Others" with cgNotes "Car broke down" posts "Car broke down".
                if (!string.IsNullOrWhiteSpace(reasonNotes.Text))
                {
                    reasons = reasonNotes.Text;
                }

                if (!string.IsNullOrWhiteSpace(cgNotes.Text))
                {
                    reasons = cgNotes.Text;
                }
                if (!string.IsNullOrWhiteSpace(staffNotes.Text))
                {
                    reasons = staffNotes.Text;
                }

            }
            catch (Exception)
            {

            }
            try
            {

                using (var client = new HttpClient())
                {
                    // The three shift ids come from parallel static arrays at the same index,
                    // Settings.indexOfClientForShifts, so those arrays must be filled and aligned
                    // at that index. An out-of-range index throws into the catch below.
                    var kvOptions = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("cancelBy", strCancelBy),
                        new KeyValuePair<string, string>("clientLocationId", Caregiver_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]),
                         new KeyValuePair<string, string>("appointmentId",Caregiver_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]),
                         new KeyValuePair<string, string>("shiftId",Caregiver_ShiftDetails.ShiftId[Settings.indexOfClientForShifts]),
                         new KeyValuePair<string, string>("clientId", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID),
                        new KeyValuePair<string, string>("reason",reasons),
                         new KeyValuePair<string, string>("sessionId", Settings.SessionId)
                        };


                    var req = new FormUrlEncodedContent(kvOptions);
                    // The URL-encoded form is posted with a new HttpClient that the using block
                    // disposes after this call.
                    var response = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/Shift/cancelAppointment", req);
                    // Any non-2xx status throws here, is reported to analytics and the user
                    // sees an alert.
                    response.EnsureSuccessStatusCode();

                    string responseString = await response.Content.ReadAsStringAsync();

                    // A reply that is not valid JSON for ResponseSaveShift throws into the catch
                    // below.
                    var objectResponse = JsonConvert.DeserializeObject<ResponseSaveShift>(responseString);
                    string responseCode = objectResponse.responseCode;
                    
                        Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties()
                        {
                            { "User Email", Utils.Settings.Email},
                            { "Response Message " ,  objectResponse.responseCode},
                            { "Response Code " ,  objectResponse.responseMessage},
                            { "Response WS " ,  "Shift/cancelAppointment"},
                        });
                        // Only code "102" counts as saved. Any other code keeps the user on this
                        // page with no alert, and a missing code makes Equals throw into the
                        // catch.
                        if (responseCode.Equals("102"))
                        {
                           await  DisplayAlert("Message", "Data saved successfully", "Ok");
                            // Returns to the previous page only after the user dismisses the
                            // success alert.
                            await Navigation.PopAsync();
                        }
                     
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;


                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Utils.Settings.Email},
                    { "Exception Message " , ex.Message},
                    {"Exception " , ex.StackTrace},
                    {"Exception Line", "252"},
                    {"Exception Class", "CancelCG_Shift"},
                }); 
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                // Shown for every failure path: network error, non-2xx status, bad JSON, missing
                // response code or a bad index.
                await DisplayAlert("Message", "Unable to save. Please try again.", "Ok");
            }
        }
        /// <summary>
        /// Shape of the JSON reply to cancelAppointment; Json.NET fills these two properties from
        /// matching keys.
        /// </summary>
        public class ResponseSaveShift
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
        }

        /// <summary>
        /// Replaces the app's root page with a new profileHome, which drops the current navigation
        /// stack, this page included.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
