/*
 * Loads and saves a skilled nursing visit record for one client appointment, picked by an index
 * into the shared arrays on Date_Shifts. The constructor starts GetNurseName, which fills the
 * nurse picker from the assessor list and then calls GetInfo. Because of that order, the saved
 * visit is loaded only after the picker has its items, so a saved nurse name can be selected.
 * SaveButton_Clicked checks the times and starts SaveInfo, which posts every field as JSON and, on
 * success, records the tab as checked in memory and in the local database before leaving the page.
 * Each request reports its response or exception to analytics, and indicatorLayout shows while a
 * request runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Views.Assessments;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Skilled
{
    public partial class SkilledVisit : ContentPage
    {
        /// <summary>
        /// Set only by the constructor that takes an index, and used only after a successful save
        /// to store the checked tab.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Selects the same position in Date_Shifts.strClientLocation, careClientuuid,
        /// strAppointmentId and employeeName; an index outside those arrays throws inside the try
        /// blocks and is only logged.
        /// </summary>
        readonly int clientIndex;
        /// <summary>
        /// Builds the layout only: no analytics, no data loading, dBConnection left null and
        /// clientIndex zero.
        /// </summary>
        public SkilledVisit()
        {
            InitializeComponent();
        }

        public SkilledVisit(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Skilled Visit Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });

            dBConnection = DBConnection.DefaultManager;

            // Started without await, so the constructor returns while the request runs; GetInfo is
            // chained from inside GetNurseName.
            GetNurseName();
        }

        /// <summary>
        /// Lets a tap on a label toggle the checkbox beside it. It assumes the label's parent is a
        /// StackLayout whose first child is the CheckBox; any other layout throws a cast or index
        /// error, which the empty catch swallows, so the tap does nothing.
        /// </summary>
        void CheckLabelTapped(System.Object sender, System.EventArgs es)
        {
            try
            {
                CheckBox checkBox = (CheckBox)((StackLayout)((Label)sender).Parent).Children[0];
                // Each tap sets the box colour to black, whichever way it toggles.
                checkBox.Color = Color.Black;
                if (checkBox.IsChecked)
                {
                    checkBox.IsChecked = false;
                }
                else
                {
                    checkBox.IsChecked = true;
                }
            }
            catch (Exception)
            {

            }
        }
        void SaveButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Skill Visit Save Button Click", new Segment.Model.Properties() { { "Email", Utils.Settings.Email } });
                // Only identical times are rejected; for example 09:00 in and 08:00 out still goes
                // on to SaveInfo.
                if (tPicker_In.Time == tPicker_Out.Time)
                {
                    // The alert is not awaited; the handler returns at once while it stays open.
                    DisplayAlert("Alert", "Please mark correct time.", "Ok");
                    return;
                }
                else
                {
                    // Not awaited, so this catch only sees what SaveInfo throws before its first
                    // await. SaveInfo catches its own later errors and shows an alert.
                    SaveInfo();
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SkilledVisit/SaveButton_Clicked" } });
            }

        }

        /// <summary>
        /// Posts the client location and client id, turns each returned employee into a "FirstName
        /// LastName" entry for the picker, and preselects the name stored for this client. GetInfo
        /// runs after both the normal path and the catch, so visit data is still loaded when the
        /// nurse list fails.
        /// </summary>
        async Task GetNurseName()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    indicatorLayout.IsVisible = true;

                    JObject contentObj = new JObject();
                    contentObj.Add("clientLocationId", Views.Home.Date_Shifts.strClientLocation[clientIndex]);
                    contentObj.Add("clientId", Views.Home.Date_Shifts.careClientuuid[clientIndex]);

                    var httpcontent = new StringContent(contentObj.ToString(), Encoding.UTF8, "application/json");
                    var request = await client.PostAsync("https://api.carevisits.example/WebServices-0.0.1-SNAPSHOT/api/Employees/getAssessorList", httpcontent);
                    // A non-success status throws here and goes to the catch, leaving the
                    // indicator visible until GetInfo hides it.
                    request.EnsureSuccessStatusCode();

                    var response = JsonConvert.DeserializeObject<Response_NurseNames>(await request.Content.ReadAsStringAsync());
                    var contentResp = response.responseCode;

                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Response Code ", response.responseCode }, { "Response Message", response.responseMessage }, { "Request Status", request.StatusCode }, { "WS", "Employees/getAssessorList" } });

                    if (request.IsSuccessStatusCode)
                    {
                        List<string> list = new List<string>();

                        // With a null employeeList the picker is given an empty list.
                        if (response.employeeList != null)
                        {
                            foreach (var emp in response.employeeList)
                            {
                                // For example FirstName "A" and LastName "B" give "A B"; the
                                // stored name must be in this same form to match an entry.
                                list.Add(emp.FirstName + " " + emp.LastName);
                            }
                        }

                        picker_CompVisits.ItemsSource = list;
                        // A null stored name becomes an empty string before it is offered as the
                        // selection.
                        picker_CompVisits.SelectedItem = Date_Shifts.employeeName[clientIndex] is null ? "" : Date_Shifts.employeeName[clientIndex];
                    }

                    indicatorLayout.IsVisible = false;
                }

                // Not awaited; by this point the picker has its items, so a saved
                // NurseCompletingVisit can replace the preselected name.
                GetInfo();
            }
            catch (Exception ex)
            {
                GetInfo();
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SkilledVisit/GetNurseName" } });
            }
        }

        /// <summary>
        /// Posts client, appointment and login ids and copies the returned visit data into the
        /// controls. Entries are applied in order, so with several entries the last one's
        /// checkboxes win, while text and time fields left blank by a later entry keep an earlier
        /// value.
        /// </summary>
        async Task GetInfo()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    JObject contentObj = new JObject();
                    contentObj.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    contentObj.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    contentObj.Add("loginUUID", Utils.Settings.EmployeUUID);

                    var httpcontent = new StringContent(contentObj.ToString(), Encoding.UTF8, "application/json");
                    var request = await client.PostAsync("https://api.carevisits.example/WebServices-0.0.1-SNAPSHOT/api/SkilledNursingVisitWS/getSkilledNursingVisit", httpcontent);
                    request.EnsureSuccessStatusCode();

                    var response = JsonConvert.DeserializeObject<Response_SkilledVisit>(await request.Content.ReadAsStringAsync());
                    var contentResp = response.responseCode;

                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Response Code ", response.responseCode }, { "Response Message", response.responseMessage }, { "Request Status", request.StatusCode }, { "WS", "SkilledNursingVisitWS/getSkilledNursingVisit" } });

                    if (request.IsSuccessStatusCode)
                    {
                        if (response.list != null)
                        {
                            foreach (var succ in response.list)
                            {
                                if (!string.IsNullOrWhiteSpace(succ.InTime))
                                {
                                    // ParseExact needs two-digit hours, minutes and seconds:
                                    // "09:05:00" gives 9 h 5 min, while "9:05" throws, so the
                                    // catch logs it and the remaining fields and entries are not
                                    // applied.
                                    tPicker_In.Time = TimeSpan.ParseExact(succ.InTime, @"hh\:mm\:ss", CultureInfo.InvariantCulture);
                                }
                                if (!string.IsNullOrWhiteSpace(succ.OutTime))
                                {
                                    tPicker_Out.Time = TimeSpan.ParseExact(succ.OutTime, @"hh\:mm\:ss", CultureInfo.InvariantCulture);
                                }
                                if (!string.IsNullOrWhiteSpace(succ.TeachingAndTrainingProvided))
                                {
                                    edtr_Teaching.Text = succ.TeachingAndTrainingProvided;
                                }
                                if (!string.IsNullOrWhiteSpace(succ.VisitDate))
                                {
                                    // Taking the date part drops the time of day, so the picker
                                    // gets midnight of the visit date. The parse uses the current
                                    // culture.
                                    dPicker_VisitDate.Date = DateTime.Parse(succ.VisitDate).Date;
                                }
                                // Overrides the preselection from GetNurseName only when a name
                                // was saved.
                                if (!string.IsNullOrWhiteSpace(succ.NurseCompletingVisit))
                                {
                                    picker_CompVisits.SelectedItem = succ.NurseCompletingVisit;
                                }

                                // The six checkboxes are always assigned, so an entry with false
                                // values clears boxes ticked by an earlier entry.
                                cbCatheter.IsChecked = succ.CatheterCare;
                                cbMedicationM.IsChecked = succ.MedicationMgmt;
                                cbOstomy.IsChecked = succ.OstomyCare;
                                cbTeaching.IsChecked = succ.TeachingAndTraining;
                                cbTherapy.IsChecked = succ.IvTheropy;
                                cbWoundCare.IsChecked = succ.WoundCare;

                                if (!string.IsNullOrWhiteSpace(succ.GeneralNotes))
                                {
                                    edtr_Notes.Text = succ.GeneralNotes;
                                }

                            }
                        }
                    }

                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Hides the indicator, which would otherwise stay visible after a failed request
                // or parse.
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SkilledVisit/GetInfo" } });
            }
        }
        /// <summary>
        /// Builds the JSON body from the page controls, posts it, and treats the save as done only
        /// when the response code equals "102". In that case it records the Skilled_Visit tab as
        /// checked and pops the page. Any exception, including a non-success status from
        /// EnsureSuccessStatusCode, hides the indicator and shows the not-saved alert.
        /// </summary>
        async Task SaveInfo()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    JObject contentObj = new JObject();
                    contentObj.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    contentObj.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    contentObj.Add("loginUUID", Utils.Settings.EmployeUUID);

                    // Sent with default ToString formats: the DateTime uses the current culture,
                    // and a TimeSpan of 9 h 30 min gives "09:30:00".
                    contentObj.Add("visitDate", dPicker_VisitDate.Date.ToString());
                    contentObj.Add("timeIn", tPicker_In.Time.ToString());
                    contentObj.Add("timeOut", tPicker_Out.Time.ToString());
                    // With no nurse selected, SelectedItem is null, so an alert is shown and
                    // nothing is sent.
                    if (picker_CompVisits.SelectedItem == null)
                    {
                        indicatorLayout.IsVisible = false;
                        await DisplayAlert("Alert", "Please select nurse.", "Ok");
                        return;
                    }
                    contentObj.Add("nurseCompletingVisit", picker_CompVisits.SelectedItem.ToString());

                    // Blank or whitespace teaching text is sent as an empty string, so this key is
                    // always present.
                    if (!string.IsNullOrWhiteSpace(edtr_Teaching.Text))
                    {
                        contentObj.Add("teachingAndTrainingProvided", edtr_Teaching.Text);
                    }
                    else
                    {
                        contentObj.Add("teachingAndTrainingProvided", "");
                    }

                    // Each checkbox is sent as a boolean under the key written here, always
                    // present and true or false.
                    if (cbTeaching.IsChecked)
                    {
                        contentObj.Add("teahingAndTrainging", true);
                    }
                    else
                    {
                        contentObj.Add("teahingAndTrainging", false);
                    }
                    if (cbTherapy.IsChecked)
                    {
                        contentObj.Add("ivTherapy", true);
                    }
                    else
                    {
                        contentObj.Add("ivTherapy", false);
                    }
                    if (cbCatheter.IsChecked)
                    {
                        contentObj.Add("catheterCare", true);
                    }
                    else
                    {
                        contentObj.Add("catheterCare", false);
                    }
                    if (cbWoundCare.IsChecked)
                    {
                        contentObj.Add("woundCare", true);
                    }
                    else
                    {
                        contentObj.Add("woundCare", false);
                    }
                    if (cbMedicationM.IsChecked)
                    {
                        contentObj.Add("medicationMgmt", true);
                    }
                    else
                    {
                        contentObj.Add("medicationMgmt", false);
                    }
                    if (cbOstomy.IsChecked)
                    {
                        contentObj.Add("ostomyCare", true);
                    }
                    else
                    {
                        contentObj.Add("ostomyCare", false);
                    }

                    // Unlike the teaching text, blank notes leave the generalNotes key out of the
                    // body.
                    if (!string.IsNullOrWhiteSpace(edtr_Notes.Text))
                    {
                        contentObj.Add("generalNotes", edtr_Notes.Text);
                    }

                    var httpcontent = new StringContent(contentObj.ToString(), Encoding.UTF8, "application/json");
                    var request = await client.PostAsync("https://api.carevisits.example/WebServices-0.0.1-SNAPSHOT/api/SkilledNursingVisitWS/addSkilledNursingVisit", httpcontent);
                    request.EnsureSuccessStatusCode();

                    // Only responseCode and responseMessage of this response are used.
                    var response = JsonConvert.DeserializeObject<ServicesXL.Response_ServicesJson>(await request.Content.ReadAsStringAsync());
                    var contentResp = response.responseCode;

                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Response Code ", response.responseCode }, { "Response Message", response.responseMessage }, { "Request Status", request.StatusCode }, { "WS", "SkilledNursingVisitWS/addSkilledNursingVisit" } });
                    if (request.IsSuccessStatusCode)
                    {
                        // A null responseCode throws here and ends in the catch's not-saved alert.
                        if (contentResp.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data saved successfully.", "Ok");
                            // The tab record is best effort: any error in it is swallowed and the
                            // page still pops.
                            try
                            {
                                CheckTabsModel checkTabs = new CheckTabsModel();
                                AddCheckTabs add = new AddCheckTabs
                                {
                                    appointemtnId = Date_Shifts.strAppointmentId[clientIndex],
                                    isTabChecked = true,
                                    tabName = "Skilled_Visit"
                                };
                                // The same AddCheckTabs goes into a local CheckTabsModel and into
                                // the shared AssessmentsView.AllTabsList; an exception at either
                                // step skips the database write.
                                checkTabs.DataList.Add(add);
                                AssessmentsView.AllTabsList.Add(add);

                                // The row carries the whole shared AllTabsList, including the
                                // entry just added.
                                CheckedTabs_Table tbl = new CheckedTabs_Table()
                                {
                                    TabName = "Skilled_Visit",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList,
                                };
                                await dBConnection.AddCheckedTabs(tbl);
                            }
                            catch (Exception)
                            {

                            }
                            // Returns to the previous page; the indicator line below runs after
                            // the pop.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            // A success status with any other response code keeps the page open
                            // with its values, so the user can retry.
                            await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                    }
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged before the alert, so it is recorded even if the user
                // never dismisses it.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SkilledVisit/SaveInfo" } });
                indicatorLayout.IsVisible = false;
                await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
            }
        }
    }
}
