/*
 * Shows and saves one client's past medical history, and also defines the response types used for
 * this service's JSON. The constructor starts GetMedicalHistory, which posts the client and nurse
 * ids and fills the editor. SaveBtn_Clicked posts the editor text with the appointment id, reports
 * the outcome in a dialog and, on success, marks the tab through MarkTab. The nested
 * JsonGetResponse, MedicalHistoryData and Surgery classes are filled by Newtonsoft.Json by
 * property name, so their names must match the keys the service returns.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.Data;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Date_Shifts = QualaVio.Views.Home.Date_Shifts;

namespace QualaVio.Views.Assessments.Recurring_Assessments.History
{
    /// <summary>
    /// The "Medical" tab of History: the client's past medical history. The response classes
    /// below are shared with the Surgeries tab and GetClientsData, which read the surgeries of the
    /// same service.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Surgical_History : ContentPage
    {
        /// <summary>
        /// Index into the parallel arrays of Date_Shifts that pick this client's uuid and
        /// appointment id.
        /// </summary>
        int clientIndex;
        DBConnection dBConnection;

        public Surgical_History(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // Not awaited, because a constructor can't await; the overlay covers the page until
            // the load ends.
            GetMedicalHistory();
        }

        /// <summary>
        /// Loads the stored history and shows the last non-blank one.
        /// </summary>
        async Task GetMedicalHistory()
        {
            overlay.IsVisible = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUuid", (Application.Current.Properties["nurseId"]).ToString());

                    HttpResponseMessage response = await client.PostAsync(Constants.baseUrlProduction + Constants.getClientsMedicalHistory,
                        new StringContent(data.ToString(), Encoding.UTF8, Constants.sContentType));
                    response.EnsureSuccessStatusCode();
                    JsonGetResponse json = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                    if (json.ResponseCode.Equals("102") && json.list != null)
                    {
                        foreach (MedicalHistoryData item in json.list)
                        {
                            // Each non-blank entry overwrites the one before it, so entries "a",
                            // blank and "b" leave "b". If every entry is blank, the editor keeps
                            // its text.
                            if (!string.IsNullOrWhiteSpace(item.medicalHistory))
                            {
                                txtMedicalHistory.Text = item.medicalHistory;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached after success or any exception, so the overlay never stays up after a load.
            overlay.IsVisible = false;
        }

        private async void SaveBtn_Clicked(object sender, EventArgs e)
        {
            overlay.IsVisible = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUuid", (Application.Current.Properties["nurseId"]).ToString());
                    data.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    // A null editor text is sent as an empty string, so the key is always present.
                    data.Add("medicalHistory", txtMedicalHistory.Text ?? "");

                    HttpResponseMessage response = await client.PostAsync(Constants.baseUrlProduction + Constants.addClientsMedicalHistory,
                        new StringContent(data.ToString(), Encoding.UTF8, Constants.sContentType));
                    response.EnsureSuccessStatusCode();
                    JsonGetResponse json = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                    if (json.ResponseCode.Equals("102"))
                    {
                        // The overlay is hidden before the dialog, so the page is uncovered while
                        // the dialog is open.
                        overlay.IsVisible = false;
                        await DisplayAlert("Message", "Data saved successfully", "Ok");
                        // "Medical" is the name stored for this tab, both in the shared list and
                        // in the local database row.
                        await MarkTab("Medical");
                    }
                    else
                    {
                        overlay.IsVisible = false;
                        await DisplayAlert("Alert", "Data not saved, please try again", "Ok");
                    }
                }
            }
            catch (Exception)
            {
            }
            // Needed for the exception path, which skips the hides above; on the other paths the
            // overlay is already hidden.
            overlay.IsVisible = false;
        }

        /// <summary>
        /// Ticks the tab in the shared tab list and in the local database, as the other history
        /// tabs do after a save.
        /// </summary>
        async Task MarkTab(string tabName)
        {
            try
            {
                AddCheckTabs checkTabs = new AddCheckTabs();
                checkTabs.appointemtnId = (Date_Shifts.strAppointmentId[clientIndex]);
                checkTabs.isTabChecked = true;
                checkTabs.tabName = tabName;
                // Appends on every save, so repeated saves leave repeated entries for the same
                // tab.
                AssessmentsView.AllTabsList.Add(checkTabs);
                CheckedTabs_Table checkedTab1 = new CheckedTabs_Table()
                {
                    TabName = tabName,
                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                    IsTabChecked = true,
                    ListCheckedTabs = AssessmentsView.AllTabsList
                };
                // The stored row carries the whole shared tab list as well as this tab's own
                // fields.
                await dBConnection.AddCheckedTabs(checkedTab1);
            }
            catch (Exception)
            {
            }
        }

        public class JsonGetResponse
        {
            /// <summary>
            /// Compared as the string "102" by every caller; a missing code leaves it null, and the
            /// comparison then throws into the caller's catch.
            /// </summary>
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            /// <summary>
            /// Null when the response has no list; callers check for that before looping.
            /// </summary>
            public MedicalHistoryData[] list { get; set; }
        }

        public class MedicalHistoryData
        {
            public string careClientUuid { get; set; }
            public string nurseUuid { get; set; }
            public string medicalHistory { get; set; }
            /// <summary>
            /// Read only by the Surgeries tab, which skips records where it is null.
            /// </summary>
            public Surgery[] surgeryList { get; set; }
        }

        /// <summary>
        /// One surgery: its name and its date (yyyy-MM-dd), and the id the delete call takes.
        /// </summary>
        public class Surgery
        {
            /// <summary>
            /// Kept as a string and sent back unchanged as the delete call's "id".
            /// </summary>
            public string id { get; set; }
            public string surgery { get; set; }
            public string dates { get; set; }
        }
    }
}
