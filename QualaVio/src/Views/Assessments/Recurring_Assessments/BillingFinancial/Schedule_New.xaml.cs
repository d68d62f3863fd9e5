/*
 * Loads, shows and saves one client's weekly schedule: for each day a schedule text, units once
 * daily, AM units, PM units and authorized hours. The constructor keeps the client index and
 * starts GetSchedules. GetSchedules posts the client and employee UUIDs to the service and, while
 * an overlay covers the entries, copies the non-blank returned values into them. The save button
 * starts saveSchedule, which posts the non-blank entries with the client UUID, the employee UUID
 * and the session token. On success it shows an alert and records the "Schedule" tab as checked,
 * both in shared static state and in the local database. Both requests find the client by the same
 * index into static lists in Date_Shifts, and each response is sent as an analytics event, as are
 * exceptions caught in GetSchedules and the button handler.
 */
using QualaVio.LocalDB;
using QualaVio.Models.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Utils;
using QualaVio.Models.OtherModels;
using QualaVio.LocalDB.Tables;

namespace QualaVio.Views.Assessments.Recurring_Assessments.BillingFinancial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Schedule_New : ContentPage
    {
        /// <summary>
        /// Set once in the constructor from DBConnection.DefaultManager and used only after a
        /// successful save, to store the checked-tab row.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Position of this page's client in the static Date_Shifts.careClientuuid and
        /// strAppointmentId lists. The constructor replaces the default 0 before any request reads
        /// it, and both methods index both lists with it.
        /// </summary>
        int clientIndex = 0;

        /// <summary>
        /// clientIndex must be set before GetSchedules runs, because GetSchedules reads it before
        /// its first await. InitializeComponent must also come first, because GetSchedules sets
        /// overlay.IsVisible before that await, and the named overlay and entries are created by
        /// InitializeComponent.
        /// </summary>
        public Schedule_New(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // The load is started without awaiting, so the page finishes construction and is shown
            // while the request is still running; the overlay hides the entries until it ends.
            GetSchedules();
        }
        /// <summary>
        /// Fills the day entries from the service for the client at clientIndex. Any failure,
        /// including an out-of-range index or a null list in the response, ends in the catch, which
        /// hides the overlay and logs the exception.
        /// </summary>
        public async Task GetSchedules()
        {
            // The try covers every step, including the index lookup and the parsing of the body,
            // so an exception can leave this method only if it is thrown inside the catch itself.
            try
            {
                // A new HttpClient is made for each load and disposed when the using block ends,
                // after the response body has been read.
                using (var cl = new HttpClient())
                {
                    // This is set before the first await, so the overlay is already up when the
                    // constructor returns.
                    overlay.IsVisible = true;
                    // The request body holds two keys, careClientUUID and createdBy. Unlike the
                    // save request, it carries no jwtToken.
                    var values = new JObject();
                    // clientIndex selects the client in Date_Shifts.careClientuuid, and must be a
                    // valid index into that list.
                    values.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    values.Add("createdBy", Settings.EmployeUUID);
                    // A separate parsed copy of the request, used only for the analytics event.
                    var reqJson = JObject.Parse(JsonConvert.SerializeObject(values));
                    // values.ToString() gives the JSON text that is posted. reqJson above is a
                    // separate copy and does not change what is sent.
                    var content = new StringContent(values.ToString(), Encoding.UTF8, "application/json");
                    // The method yields to its caller here. The entries are filled when it resumes
                    // after the response arrives, not during construction of the page.
                    var request = await cl.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/Medicaid/getMedicaidScheduledByApp", content);
                    // A non-success status throws here and goes to the catch, so every later line
                    // runs only after a success response.
                    request.EnsureSuccessStatusCode();
                    // The raw text is used twice: it is deserialized on the next line and it is
                    // sent as-is in the analytics event.
                    string result = await request.Content.ReadAsStringAsync();
                    // dataList drives the filling of the entries, while responseCode and
                    // responseMessage go only to analytics. If deserialization yields null,
                    // reading json.responseCode below throws, and control goes to the catch with
                    // the entries unchanged.
                    var json = JsonConvert.DeserializeObject<JsonResponse_Schedule>(result);

                    // The event is sent before any entry is touched, so it is recorded even if the
                    // loop later fails. It is keyed by Settings.MobilePhone and carries the
                    // request copy and the raw response.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS Medicaid/getMedicaidScheduledByApp", new Segment.Model.Properties()
                   .Add("User Email", Settings.Email)
                   .Add("Response Code ", json.responseCode)
                   .Add("Response Message ", json.responseMessage)
                   .Add("Req Json ", reqJson)
                   .Add("Response Json ", result));

                    // Only the HTTP status is tested. A responseCode in the body that reports a
                    // problem does not stop the entries from being filled.
                    if (request.IsSuccessStatusCode)
                    {
                        // Each record writes over what the previous one set, so with several
                        // records the last non-blank value per field wins. An empty list leaves
                        // every entry as it was.
                        foreach (var shift in json.dataList)
                        {
                            // Blank or whitespace values are skipped, so they never clear text
                            // already in an entry.
                            if (!string.IsNullOrWhiteSpace(shift.SundayUnitOnceDaily))
                            {
                                // Worked case: the first record has SundayUnitOnceDaily "2" and
                                // the second has it blank, so the entry keeps "2". Had the second
                                // record held "3", the entry would show "3".
                                sundayDailyUnit.Text = shift.SundayUnitOnceDaily;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.MondayUnitOnceDaily))
                            {
                                mondayDailyUnit.Text = shift.MondayUnitOnceDaily;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.TuesdayUnitOnceDaily))
                            {
                                tuesdayDailyUnit.Text = shift.TuesdayUnitOnceDaily;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.WednesdayUnitOnceDaily))
                            {
                                wednesdayDailyUnit.Text = shift.WednesdayUnitOnceDaily;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.ThrusdayUnitOnceDaily))
                            {
                                // The response fields for the three kinds of Thursday units are
                                // spelled Thrusday, while the Thursday schedule text and
                                // authorized hours are read from Thursday and ThursdayAuth.
                                thursdayDailyUnit.Text = shift.ThrusdayUnitOnceDaily;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.FridayUnitOnceDaily))
                            {
                                fridayDailyUnit.Text = shift.FridayUnitOnceDaily;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.SaturdayUnitOnceDaily))
                            {
                                saturdayDailyUnit.Text = shift.SaturdayUnitOnceDaily;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.SundayAmUnites))
                            {
                                // The AM unit entries follow, Sunday to Saturday, under the same
                                // rule that blank values are skipped.
                                sundayAMUnit.Text = shift.SundayAmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.MondayAmUnites))
                            {
                                mondayAMUnit.Text = shift.MondayAmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.TuesdayAmUnites))
                            {
                                tuesdayAMUnit.Text = shift.TuesdayAmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.WednesdayAmUnites))
                            {
                                wednesdayAMUnit.Text = shift.WednesdayAmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.ThrusdayAmUnites))
                            {
                                thursdayAMUnit.Text = shift.ThrusdayAmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.FridayAmUnites))
                            {
                                fridayAMUnit.Text = shift.FridayAmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.SaturdayAmUnites))
                            {
                                saturdayAMUnit.Text = shift.SaturdayAmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.SundayPmUnites))
                            {
                                // The PM unit entries follow, Sunday to Saturday, again skipping
                                // blank values.
                                sundayPMUnit.Text = shift.SundayPmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.MondayPmUnites))
                            {
                                mondayPMUnit.Text = shift.MondayPmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.TuesdayPmUnites))
                            {
                                tuesdayPMUnit.Text = shift.TuesdayPmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.WednesdayPmUnites))
                            {
                                wednesdayPMUnit.Text = shift.WednesdayPmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.ThrusdayPmUnites))
                            {
                                thursdayPMUnit.Text = shift.ThrusdayPmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.FridayPmUnites))
                            {
                                fridayPMUnit.Text = shift.FridayPmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.SaturdayPmUnites))
                            {
                                saturdayPMUnit.Text = shift.SaturdayPmUnites;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.Sunday))
                            {
                                // These fill the per-day schedule text, which saveSchedule posts
                                // back under the lowercase day names.
                                sundaySchedule.Text = shift.Sunday;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.Monday))
                            {
                                mondaySchedule.Text = shift.Monday;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.Tuesday))
                            {
                                tuesdaySchedule.Text = shift.Tuesday;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.Wednesday))
                            {
                                wednesdaySchedule.Text = shift.Wednesday;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.Thursday))
                            {
                                thursdaySchedule.Text = shift.Thursday;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.Friday))
                            {
                                fridaySchedule.Text = shift.Friday;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.Saturday))
                            {
                                saturdaySchedule.Text = shift.Saturday;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.SundayAuth))
                            {
                                // These fill the authorized hours per day, which saveSchedule
                                // posts back under the matching lowercase Auth keys.
                                sundayAuthHours.Text = shift.SundayAuth;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.MondayAuth))
                            {
                                mondayAuthHours.Text = shift.MondayAuth;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.TuesdayAuth))
                            {
                                tuesdayAuthHours.Text = shift.TuesdayAuth;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.WednesdayAuth))
                            {
                                wednesdayAuthHours.Text = shift.WednesdayAuth;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.ThursdayAuth))
                            {
                                thursdayAuthHours.Text = shift.ThursdayAuth;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.FridayAuth))
                            {
                                fridayAuthHours.Text = shift.FridayAuth;
                            }
                            if (!string.IsNullOrWhiteSpace(shift.SaturdayAuth))
                            {
                                saturdayAuthHours.Text = shift.SaturdayAuth;
                            }
                        }
                    }
                    // The overlay is hidden on both the success path and the exception path,
                    // because it was shown before the request.
                    overlay.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // This is reached for an out-of-range clientIndex, a failed or non-success
                // request, unreadable JSON or a null dataList. Entries already filled before the
                // failure keep their new text, because nothing sets them back.
                overlay.IsVisible = false;

                // The exception event names the web service and carries the message and stack
                // trace. Nothing is shown to the user.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                      .Add("User Email", Settings.Email)
                      .Add("Exception WS", "Medicaid/getMedicaidScheduledByApp")
                      .Add("Exception Message ", ex.Message)
                      .Add("Exception ", ex.StackTrace));
            }
        }

        /// <summary>
        /// Logs the tap, then starts the save without awaiting it. saveSchedule catches its own
        /// exceptions, so this catch only sees errors thrown before its first await.
        /// </summary>
        public void ButtonSave_Clicked(object sender, EventArgs e)
        {
            // This try covers only the tap event and the part of saveSchedule that runs before its
            // first await.
            try
            {
                // The tap is logged before the save starts, so it is recorded even if the save
                // later fails.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Save Schedule", new Segment.Model.Properties()
                   .Add("User Email", Settings.Email));

                // The call returns at saveSchedule's first await, the PostAsync. Every entry text
                // is read before that point, so the posted values are those at the moment of the
                // tap. Another tap while a save is still running starts a second request.
                saveSchedule();
            }
            catch(Exception ex)
            {
                overlay.IsVisible = false;
                // The event names this class and handler as its source, along with the exception
                // message and stack trace.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception On Save Schedule", new Segment.Model.Properties()
                  .Add("User Email", Settings.Email)
                  .Add("Exception ", ex.StackTrace)
                  .Add("Exception Message ", ex.Message)
                  .Add("Exception Class", "Schedule_New/ButtonSave_Clicked"));
            }
        }

        /// <summary>
        /// Posts the current entry values for the client at clientIndex. On success it marks the
        /// "Schedule" tab as checked and stores that mark locally.
        /// </summary>
        private async Task saveSchedule()
        {
            // The outer catch is empty. A bad index, a failed request, a non-success status or a
            // parse error therefore ends the save with no alert and no analytics event.
            try
            {
                // A new HttpClient is made for each save and disposed when the block ends.
                using (var cl = new HttpClient())
                {
                    var values = new JObject();
                    // This is read before any entry. An out-of-range clientIndex throws here, and
                    // no request is sent.
                    values.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex]);

                    // Only non-blank entries are added. Clearing an entry therefore sends no key
                    // for it, rather than an empty value.
                    if (!string.IsNullOrWhiteSpace(mondaySchedule.Text))
                    {
                        // JObject.Add throws if the key is already present. Each key is added once
                        // per call into a fresh values object, so repeated saves do not collide.
                        values.Add("monday", mondaySchedule.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(tuesdaySchedule.Text))
                    {
                        values.Add("tuesday", tuesdaySchedule.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(wednesdaySchedule.Text))
                    {
                        values.Add("wednesday", wednesdaySchedule.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(thursdaySchedule.Text))
                    {
                        values.Add("thursday", thursdaySchedule.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(fridaySchedule.Text))
                    {
                        values.Add("friday", fridaySchedule.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(saturdaySchedule.Text))
                    {
                        values.Add("saturday", saturdaySchedule.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(sundaySchedule.Text))
                    {
                        values.Add("sunday", sundaySchedule.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(sundayDailyUnit.Text))
                    {
                        // Each day has three unit entries, added in the order once daily, AM, PM,
                        // for Sunday through Saturday. The schedule text keys above run Monday
                        // through Sunday.
                        values.Add("sundayUnitOnceDaily", sundayDailyUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(sundayAMUnit.Text))
                    {
                        values.Add("sundayAmUnites", sundayAMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(sundayPMUnit.Text))
                    {
                        values.Add("sundayPmUnites", sundayPMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(mondayDailyUnit.Text))
                    {
                        values.Add("mondayUnitOnceDaily", mondayDailyUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(mondayAMUnit.Text))
                    {
                        values.Add("mondayAmUnites", mondayAMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(mondayPMUnit.Text))
                    {
                        values.Add("mondayPmUnites", mondayPMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(tuesdayDailyUnit.Text))
                    {
                        values.Add("tuesdayUnitOnceDaily", tuesdayDailyUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(tuesdayAMUnit.Text))
                    {
                        values.Add("tuesdayAmUnites", tuesdayAMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(tuesdayPMUnit.Text))
                    {
                        values.Add("tuesdayPmUnites", tuesdayPMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(wednesdayDailyUnit.Text))
                    {
                        values.Add("wednesdayUnitOnceDaily", wednesdayDailyUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(wednesdayAMUnit.Text))
                    {
                        values.Add("wednesdayAmUnites", wednesdayAMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(wednesdayPMUnit.Text))
                    {
                        values.Add("wednesdayPmUnites", wednesdayPMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(thursdayDailyUnit.Text))
                    {
                        // The Thursday unit keys are spelled "thrusday". This matches the field
                        // names read back in GetSchedules, so the request keys must keep this
                        // spelling.
                        values.Add("thrusdayUnitOnceDaily", thursdayDailyUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(thursdayAMUnit.Text))
                    {
                        values.Add("thrusdayAmUnites", thursdayAMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(thursdayPMUnit.Text))
                    {
                        values.Add("thrusdayPmUnites", thursdayPMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(fridayDailyUnit.Text))
                    {
                        values.Add("fridayUnitOnceDaily", fridayDailyUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(fridayAMUnit.Text))
                    {
                        values.Add("fridayAmUnites", fridayAMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(fridayPMUnit.Text))
                    {
                        values.Add("fridayPmUnites", fridayPMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(saturdayDailyUnit.Text))
                    {
                        values.Add("saturdayUnitOnceDaily", saturdayDailyUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(saturdayAMUnit.Text))
                    {
                        values.Add("saturdayAmUnites", saturdayAMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(saturdayPMUnit.Text))
                    {
                        values.Add("saturdayPmUnites", saturdayPMUnit.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(sundayAuthHours.Text))
                    {
                        // The authorized-hours keys use the usual day spelling, including
                        // "thursdayAuth", unlike the Thursday unit keys.
                        values.Add("sundayAuth", sundayAuthHours.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(mondayAuthHours.Text))
                    {
                        values.Add("mondayAuth", mondayAuthHours.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(tuesdayAuthHours.Text))
                    {
                        values.Add("tuesdayAuth", tuesdayAuthHours.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(wednesdayAuthHours.Text))
                    {
                        values.Add("wednesdayAuth", wednesdayAuthHours.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(thursdayAuthHours.Text))
                    {
                        values.Add("thursdayAuth", thursdayAuthHours.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(fridayAuthHours.Text))
                    {
                        values.Add("fridayAuth", fridayAuthHours.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(saturdayAuthHours.Text))
                    {
                        values.Add("saturdayAuth", saturdayAuthHours.Text);
                    }

                    // createdBy and jwtToken are added last, after all day fields.
                    values.Add("createdBy", Settings.EmployeUUID);
                    // Settings.SessionId is sent as jwtToken only in this save request; the load
                    // request carries no token.
                    values.Add("jwtToken", Settings.SessionId);
                    // reqJson is parsed from serialized text, so it is a separate object. Removing
                    // jwtToken from it keeps the token out of the analytics event while values,
                    // which is what gets posted, still carries it.
                    var reqJson = JObject.Parse(JsonConvert.SerializeObject(values));
                    reqJson.Remove("jwtToken");
                    // values still holds jwtToken, so the posted body includes it.
                    // JObject.ToString() writes the JSON as indented text.
                    var content = new StringContent(values.ToString(), Encoding.UTF8, "application/json");
                    // This posts to the add counterpart of the load endpoint, and the method stays
                    // suspended here until the response arrives.
                    var request = await cl.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/Medicaid/addMedicaidScheduledByApp", content);
                    // With a non-success status this throws, so the response event below and both
                    // alerts are skipped.
                    request.EnsureSuccessStatusCode();
                    string result = await request.Content.ReadAsStringAsync();
                    // The response is deserialized into the same type as the load, but only
                    // responseCode and responseMessage are used here.
                    var json = JsonConvert.DeserializeObject<JsonResponse_Schedule>(result);

                    // The event logs reqJson, the copy without jwtToken, next to the raw response
                    // text.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS Medicaid/addMedicaidScheduledByApp", new Segment.Model.Properties()
                   .Add("User Email", Settings.Email)
                   .Add("Response Code ", json.responseCode)
                   .Add("Response Message ", json.responseMessage)
                   .Add("Req Json ", reqJson)
                   .Add("Response Json ", result));

                    // Reached only after EnsureSuccessStatusCode has passed.
                    if (request.IsSuccessStatusCode)
                    {
                        // The alert is awaited, so tab marking runs only after the user dismisses
                        // it.
                        await DisplayAlert("Message","Data saved successfully" ,"Ok");
                        // Failures while marking the tab are caught here on their own, so they do
                        // not change the outcome already shown to the user.
                        try
                        {
                            // The shared count goes up on every successful save, including
                            // repeated saves of the same page, and that value is stored in the tab
                            // record.
                            Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount = Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount + 1;
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            // This record is the entry that both the shared tab list and the
                            // stored row carry for this tab.
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            // The appointment id comes from the same clientIndex as the client
                            // UUID, so the two lists must line up by index.
                            addCheckTabs.appointemtnId = Views.Home.Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            // This takes the count that was just incremented. For example, if
                            // ExamTabCount was 3 before this save, the record gets 4, and a second
                            // save would record 5.
                            addCheckTabs.examTabCount = Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount;
                            // "Schedule" is the tab name written both into this record and into
                            // the stored row below.
                            addCheckTabs.tabName = "Schedule";
                            checkTabsModel.DataList.Add(addCheckTabs);
                            // The record is appended to the shared AllTabsList on every save.
                            // Saving twice adds two entries for "Schedule".
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            // The stored row carries the whole shared AllTabsList, not just this
                            // tab, so it reflects every tab added so far.
                            var checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "Schedule",
                                AppointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            // Saves the checked-tab row to the local database through the shared
                            // DBConnection.
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch(Exception ex) { }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch(Exception ex)
            {
            }
        }
    }
}
