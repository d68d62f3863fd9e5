/*
 * Shows one client's surgeries and lets the nurse add or delete them against the web service. The
 * constructor starts GetSurgeries, which posts the client and nurse ids and gathers the surgery
 * lists of every returned record into the ListView. The add and delete handlers each post one
 * change and then always call GetSurgeries again, which also hides the overlay they showed. The
 * client is picked by clientIndex from the parallel arrays of Date_Shifts, and the nurse id comes
 * from the application properties. After a successful add, MarkTab records the tab as done in
 * AssessmentsView.AllTabsList and in the local database.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.Data;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static QualaVio.Views.Assessments.Recurring_Assessments.History.Surgical_History;
using Date_Shifts = QualaVio.Views.Home.Date_Shifts;

namespace QualaVio.Views.Assessments.Recurring_Assessments.History
{
    /// <summary>
    /// The "Surgeries" tab of History: the client's surgeries with their dates. A surgery is added
    /// or deleted on the service at once and the list is read again.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Surgeries : ContentPage
    {
        /// <summary>
        /// Index into Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId; it must be valid
        /// for both arrays, or every call throws inside its try and ends as an empty list.
        /// </summary>
        int clientIndex;
        DBConnection dBConnection;
        List<Surgery> surgeries = new List<Surgery>();

        public Surgeries(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // The date picker stops at the moment the page was built, so a surgery can't be dated
            // after today.
            dateSurgery.MaximumDate = DateTime.Now;
            // A constructor can't await, so the load runs on while the page appears; the overlay
            // covers it until the load ends.
            GetSurgeries();
        }

        async Task GetSurgeries()
        {
            overlay.IsVisible = true;
            // A fresh list is made on every load so the ItemsSource assignment below hands the
            // ListView a new object. A plain List raises no change events, so adding to the list
            // already shown would not redraw it.
            surgeries = new List<Surgery>();
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUuid", (Application.Current.Properties["nurseId"]).ToString());

                    HttpResponseMessage response = await client.PostAsync(Constants.baseUrlProduction + Constants.getClientsMedicalSurgeries,
                        new StringContent(data.ToString(), Encoding.UTF8, Constants.sContentType));
                    // A non-success status throws, so the catch is reached and the list stays
                    // empty.
                    response.EnsureSuccessStatusCode();
                    JsonGetResponse json = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                    // Only a "102" code with a non-null list fills the list. Records with a null
                    // surgeryList are skipped, so records holding 2 surgeries, none and 1 give 3
                    // rows.
                    if (json.ResponseCode.Equals("102") && json.list != null)
                    {
                        foreach (MedicalHistoryData item in json.list)
                        {
                            if (item.surgeryList != null)
                            {
                                surgeries.AddRange(item.surgeryList);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached on success and on any exception, so the label and overlay always end in a
            // settled state.
            lstSurgeries.ItemsSource = surgeries;
            lblNoSurgeries.IsVisible = surgeries.Count == 0;
            overlay.IsVisible = false;
        }

        private async void AddBtn_Clicked(object sender, EventArgs e)
        {
            // Blank or whitespace-only text stops here, before the overlay shows or any request is
            // sent.
            if (string.IsNullOrWhiteSpace(txtSurgery.Text))
            {
                await DisplayAlert("Alert", "Please enter the surgery", "Ok");
                return;
            }
            overlay.IsVisible = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject surgery = new JObject();
                    surgery.Add("surgery", txtSurgery.Text);
                    // The date is sent as yyyy-MM-dd, the same form the Surgery class reads back.
                    surgery.Add("dates", dateSurgery.Date.ToString("yyyy-MM-dd"));
                    JObject data = new JObject();
                    data.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUuid", (Application.Current.Properties["nurseId"]).ToString());
                    data.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    // The service takes a list of surgeries; this one-element array holds only the
                    // surgery being added.
                    data.Add("surgeryList", new JArray(surgery));

                    HttpResponseMessage response = await client.PostAsync(Constants.baseUrlProduction + Constants.addClientsMedicalSurgeries,
                        new StringContent(data.ToString(), Encoding.UTF8, Constants.sContentType));
                    response.EnsureSuccessStatusCode();
                    JsonGetResponse json = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                    if (json.ResponseCode.Equals("102"))
                    {
                        // The text is cleared only on success; after a failure it stays so the
                        // nurse can retry.
                        txtSurgery.Text = "";
                        overlay.IsVisible = false;
                        await DisplayAlert("Message", "Data saved successfully", "Ok");
                        // The tab is marked only after the user dismisses the success dialog.
                        await MarkTab();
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
            // Runs on every path, including after an exception, and it hides the overlay that
            // stays up when the catch is reached.
            await GetSurgeries();
        }

        private async void DeleteBtn_Clicked(object sender, EventArgs e)
        {
            // In a list row the button inherits that row's Surgery as its BindingContext; any
            // other sender or context returns without asking.
            Surgery surgery = (sender as Button)?.BindingContext as Surgery;
            if (surgery == null)
            {
                return;
            }
            bool answer = await DisplayAlert("Alert", "Do you want to delete " + surgery.surgery + "?", "Yes", "No");
            if (!answer)
            {
                return;
            }
            overlay.IsVisible = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject data = new JObject();
                    // The id is the one the service gave when the list was read; nothing else
                    // identifies the row to delete.
                    data.Add("id", surgery.id);
                    data.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("nurseUuid", (Application.Current.Properties["nurseId"]).ToString());

                    HttpResponseMessage response = await client.PostAsync(Constants.baseUrlProduction + Constants.deleteSurgeries,
                        new StringContent(data.ToString(), Encoding.UTF8, Constants.sContentType));
                    response.EnsureSuccessStatusCode();
                    JsonGetResponse json = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                    // A successful delete shows no dialog; the reload below is the only feedback.
                    if (!json.ResponseCode.Equals("102"))
                    {
                        overlay.IsVisible = false;
                        await DisplayAlert("Alert", "Surgery not deleted, please try again", "Ok");
                    }
                }
            }
            catch (Exception)
            {
            }
            await GetSurgeries();
        }

        /// <summary>
        /// Ticks the Surgeries tab in the shared tab list and in the local database.
        /// </summary>
        async Task MarkTab()
        {
            try
            {
                AddCheckTabs checkTabs = new AddCheckTabs();
                checkTabs.appointemtnId = (Date_Shifts.strAppointmentId[clientIndex]);
                checkTabs.isTabChecked = true;
                checkTabs.tabName = "Surgeries";
                // Every call appends a new entry, so saving twice for the same appointment adds
                // two entries.
                AssessmentsView.AllTabsList.Add(checkTabs);
                CheckedTabs_Table checkedTab1 = new CheckedTabs_Table()
                {
                    TabName = "Surgeries",
                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                    IsTabChecked = true,
                    ListCheckedTabs = AssessmentsView.AllTabsList
                };
                // The row carries the whole shared list, not only this tab's entry.
                await dBConnection.AddCheckedTabs(checkedTab1);
            }
            catch (Exception)
            {
            }
        }
    }
}
