/*
 * Lets the user cancel a shift by choosing who is cancelling (client, caregiver or unable to
 * staff), picking a reason and optionally typing notes, then posts the cancellation as a form to
 * the server. The three type handlers show the matching reason panel, record the type in
 * strCancelBy and reset reasons from that type's picker. The picker handlers update reasons and
 * show a free-text frame for "Others". Save runs CallSaveCG, which lets typed notes replace the
 * picked reason, posts shift ids read from shared static arrays at a Settings index, and closes
 * the page when the server answers "102".
 */
using QualaVio.Models;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Segment;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cancel_Shift : ContentPage
    {
        /// <summary>
        /// Set to "Client", "Caregiver" or "UnabletoStaff" by the type handlers and posted as
        /// cancelBy; it stays empty until one of them runs.
        /// </summary>
        string strCancelBy = "";
        /// <summary>
        /// Reason text posted at save; the type and picker handlers set it, and CallSaveCG may
        /// overwrite it with typed notes.
        /// </summary>
        string reasons = "";
        string selectedClientId = "";

        /// <summary>
        /// Backing lists for the two pickers, refilled each time their type is chosen.
        /// </summary>
        List<string> reasonsList = null;
        List<string> cg_ReasonsList = null;

        public Cancel_Shift(string selectedClientId)
        {
            this.selectedClientId = selectedClientId;

            InitializeComponent();

            Analytics.Client.Screen(Settings.MobilePhone, "Client's Cancel Shift Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });

            reasonsList = new List<string>();
            cg_ReasonsList = new List<string>();

            // On tablets the three type panels are re-added to xParent so they stack in column 0,
            // rows 0 to 2.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                xParent.Children.Clear();
                xParent.Children.Add(xP_Cl, 0, 0);
                xParent.Children.Add(xP_Cg, 0, 1);
                xParent.Children.Add(xP_Ot, 0, 2);
            }

            if (Device.RuntimePlatform == "Android")
            {
                xP_Cl.HeightRequest = 60;
                xP_Cg.HeightRequest = 60;
                xP_Ot.HeightRequest = 60;
            }
        }

        /// <summary>
        /// Builds only the XAML tree; the screen event, list creation and layout changes of the
        /// other constructor do not run here.
        /// </summary>
        public Cancel_Shift()
        {
            InitializeComponent();
        }

        void cancelByClient(object sender, EventArgs e)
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

            // Clearing first means repeated taps on this type give six entries, not six more each
            // time.
            reasonsList.Clear();

            reasonsList.Add("No Care Needed");
            reasonsList.Add("Family or Friend is Providing Care");
            reasonsList.Add("In the Hospital");
            reasonsList.Add("In Rehab Center");
            reasonsList.Add("Office Unable to Find a caregiver for Shift");
            reasonsList.Add("Others");

            // The picker is bound only after the list is filled.
            reasonsPicker.ItemsSource = reasonsList;
        }

        void cancelByCG(object sender, EventArgs e)
        {
            stackReasons.IsVisible = false;
            stackReasonsCG.IsVisible = true;
            stackReasonsStaff.IsVisible = false;

            strCancelBy = "Caregiver";
            reasons = reasonsPickerCG.SelectedItem?.ToString() ?? "";
            btnSave.IsVisible = reasonsPickerCG.SelectedItem != null;

            // Same clear-then-fill step as the client list, giving five entries per tap.
            cg_ReasonsList.Clear();

            cg_ReasonsList.Add("No Call No Show");
            cg_ReasonsList.Add("Called In Sick");
            cg_ReasonsList.Add("Automobile Problems");
            cg_ReasonsList.Add("Family emergency");
            cg_ReasonsList.Add("Others");

            reasonsPickerCG.ItemsSource = cg_ReasonsList;
        }

        /// <summary>
        /// This type has no picker, so Save appears at once and the posted reason is empty unless
        /// staffNotes has text at save.
        /// </summary>
        void staffShift(object sender, EventArgs e)
        {
            stackReasonsStaff.IsVisible = true;
            stackReasons.IsVisible = false;
            stackReasonsCG.IsVisible = false;

            reasonsList.Clear();
            cg_ReasonsList.Clear();
            strCancelBy = "UnabletoStaff";
            reasons = "";

            btnSave.IsVisible = true;
        }

        /// <summary>
        /// If SelectedItem is null, ToString throws and the catch only records it to analytics,
        /// leaving reasons and Save as they were.
        /// </summary>
        void selectCGPicker(object sender, EventArgs e)
        {
            try
            {
                string selectedReason = reasonsPickerCG.SelectedItem.ToString();

                reasons = selectedReason;

                btnSave.IsVisible = true;

                // The match is exact and case-sensitive against the list text, so only the
                // "Others" entry opens the free-text frame.
                if (selectedReason.Equals("Others"))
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
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace } });
            }
        }

        /// <summary>
        /// Client-side twin of selectCGPicker, driving frameOthers instead of frameOthers1.
        /// </summary>
        void selectPicker(object sender, EventArgs e)
        {
            try
            {
                string selectedReason = reasonsPicker.SelectedItem.ToString();

                reasons = selectedReason;

                btnSave.IsVisible = true;

                if (selectedReason.Equals("Others"))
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
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace } });
            }
        }

        /// <summary>
        /// Async void event handler; any exception from CallSaveCG that reaches this point is
        /// caught and dropped here.
        /// </summary>
        async void saveClicked(object sender, EventArgs e)
        {
            try
            {
                await CallSaveCG();
            }
            catch (Exception er)
            {}
        }

        /// <summary>
        /// The loading overlay is shown before any work and is hidden again on both the normal path
        /// and the error path.
        /// </summary>
        public async System.Threading.Tasks.Task CallSaveCG()
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            try
            {
                // Each non-blank note box overwrites the reason in turn, so the last one wins:
                // with reasonNotes "late" and staffNotes "no staff", "no staff" is posted. Boxes
                // are read even if their panel is hidden.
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
            catch (Exception e1)
            {
            }

            try
            {
                using (var client = new HttpClient())
                {
                    // The shift ids are taken from Client_ShiftDetails at
                    // Settings.indexOfClientForShifts and the client UUID at
                    // Settings.indexOfClient; an index out of range throws into the catch below.
                    var values = new Dictionary<string, string>
{
   {"cancelBy", strCancelBy},
   {"clientLocationId", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]},
                {"appointmentId", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]},
                {"shiftId", Client_ShiftDetails.ShiftId[Settings.indexOfClientForShifts] },
                {"clientId", SwitchAgency.agencyData[Settings.indexOfClient].UUID},
                {"reason", reasons},
                {"sessionId", Settings.SessionId},


};
                    // Sends the values as an application/x-www-form-urlencoded body.
                    var content = new FormUrlEncodedContent(values);
                                       
                        var response = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/Shift/cancelAppointment", content);

                        // A non-success HTTP status throws here, so the body is never parsed and
                        // the catch below records the exception, hides the loading overlay and
                        // tells the user.
                        response.EnsureSuccessStatusCode();

                        var responseString = await response.Content.ReadAsStringAsync();

                        ResponseSaveShift ResponseMessage = JsonConvert.DeserializeObject<ResponseSaveShift>(responseString);
                        string responsecode = ResponseMessage.responseCode;

                Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Message ", ResponseMessage.responseCode }, { "Response Code ", ResponseMessage.responseMessage }, { "Response WS ", "Shift/cancelAppointment" } });


                // Only "102" counts as success and leads to the alert and popping this page; any
                // other code skips both, hides the overlay and leaves the page open with no
                // message.
                if (responsecode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                    await Navigation.PopAsync();
                }
                }

                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
            }
            catch (Exception er)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", er.Message }, { "Exception ", er.StackTrace } });

                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                await DisplayAlert("Message", "Unable to save. Please try again.", "Ok");
            }
        }

        /// <summary>
        /// Replaces the application's root page with profileHome, so the current navigation stack
        /// is dropped rather than popped.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }

        /// <summary>
        /// Newtonsoft fills these properties from the responseCode and responseMessage keys of the
        /// reply JSON.
        /// </summary>
        public class ResponseSaveShift
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
        }
    }
}
