/*
 * Shows and saves the medication-management section of a skilled nursing visit for one client
 * appointment. The constructor that takes a client index reads that client's UUID and appointment
 * id from the Date_Shifts arrays and starts GetInfo. GetInfo posts them, with the employee UUID,
 * to a web service and copies the returned flags and texts into the page's checkboxes, entry and
 * editors. Tapping a checkbox's label toggles that checkbox, and the pill-box checkbox shows or
 * hides the week entry. Save posts every checkbox state plus any non-blank texts; a response code
 * of "102" records the tab as checked in memory and in the local database, then pops the page.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using static QualaVio.Views.Skilled.ServicesXL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Assessments.Recurring_Assessments.Medication;
using QualaVio.Views.Home;

namespace QualaVio.Views.Skilled
{
    public partial class Medication_Mgmt : ContentPage
    {
        /// <summary>
        /// Position of this client in the Date_Shifts.careClientuuid and strAppointmentId arrays;
        /// both requests and the saved tab entry read those arrays at this index.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Local database manager, used only after a successful save to store the checked tab; only
        /// the indexed constructor sets it.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Builds the layout only: no data is loaded, clientIndex stays 0 and dBConnection stays
        /// null.
        /// </summary>
        public Medication_Mgmt()
        {
            InitializeComponent();
        }

        public Medication_Mgmt(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // GetInfo is not awaited, so the constructor returns once the request has started and
            // the controls are filled later. InitializeComponent must run first because GetInfo
            // writes to the named controls.
            GetInfo();
        }

        private void Medication_Clicked(object sender, EventArgs es)
        {
            // Opens the medication list page for the same client index, pushed onto the stack so
            // Back returns to this form.
            Navigation.PushAsync(new List(clientIndex));
        }

        /// <summary>
        /// Lets the text beside a checkbox act as its toggle; the label and its checkbox must share
        /// a StackLayout, with the checkbox as the first child.
        /// </summary>
        void CheckLabelTapped(object sender, EventArgs es)
        {
            try
            {
                var label = (Label)sender;

                // For example, a label in a StackLayout whose Children are [CheckBox, Label]
                // resolves to that CheckBox; any other layout throws a cast or index exception
                // that the empty catch swallows, so the tap has no effect.
                var checkbox = (CheckBox)((StackLayout)label.Parent).Children[0];
                checkbox.Color = Color.Black;
                if (checkbox.IsChecked)
                {
                    checkbox.IsChecked = false;
                    // Only the pill-box label, matched by its exact text, also drives the week
                    // entry's visibility; other labels just toggle their checkbox.
                    if (label.Text.Equals("Filled pill box for"))
                    {
                        stackFilledPill.IsVisible = false;
                    }
                }
                else
                {
                    checkbox.IsChecked = true;
                    if (label.Text.Equals("Filled pill box for"))
                    {
                        stackFilledPill.IsVisible = true;
                        // Checking the pill box through its label starts the week entry empty, so
                        // an earlier value is not shown again.
                        entryFilledPillB.Text = "";
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Keeps the week entry in step with the pill-box checkbox: shown when checked, hidden and
        /// cleared when unchecked, so SaveInfo then leaves filledPillBoxWeek out because the text
        /// is empty.
        /// </summary>
        void cbMediPillBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (cbMediPillBox.IsChecked)
                {
                    stackFilledPill.IsVisible = true;
                }
                else
                {
                    stackFilledPill.IsVisible = false;
                    entryFilledPillB.Text = "";
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads earlier saved medication answers for this appointment into the form; the loading
        /// indicator is shown for the request and hidden on both success and failure.
        /// </summary>
        async Task GetInfo()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                using (var client = new HttpClient())
                {
                    var rawContent = new JObject();
                    // The record is keyed by client UUID, appointment id and the logged-in
                    // employee's UUID; an out-of-range clientIndex throws here and ends in the
                    // catch.
                    rawContent.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    rawContent.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    rawContent.Add("loginUUID", Settings.EmployeUUID);

                    string contentType = "application/json";

                    var request = await client.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/SkilledNursingVisitWS/getSkilledNursingMedication", new StringContent(rawContent.ToString(), System.Text.Encoding.UTF8, contentType));
                    // A non-success status throws here, so the catch handles every failed status
                    // and the IsSuccessStatusCode check below only ever sees true.
                    request.EnsureSuccessStatusCode();
                    var response = await request.Content.ReadAsStringAsync();

                    // If the body deserializes to null, reading responseCode throws, and the catch
                    // hides the indicator and logs the exception.
                    var content = JsonConvert.DeserializeObject<Response_SkillMedication>(response);
                    var responseCode = content.responseCode;
                    // The response is tracked before any data is applied, with the service's code
                    // and message alongside the HTTP status.
                    Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                {
                    {"User Email", Settings.Email},
                    {"Response Code ", content.responseCode},
                    {"Response Message", content.responseMessage},
                    {"Request Status", request.StatusCode},
                    {"WS", "SkilledNursingVisitWS/getSkilledNursingMedication"}
                });

                    if (request.IsSuccessStatusCode)
                    {
                        if (content.list != null)
                        {
                            // Each entry overwrites the same controls, so with several entries the
                            // last one wins; an empty list leaves the controls unchanged.
                            foreach (SkilledMedicationList data in content.list)
                            {
                                cbNewMedi.IsChecked = data.NewMedication;
                                cbMedications.IsChecked = data.MedicationChanges;
                                cbDiscMedications.IsChecked = data.DiscontinueMedications;
                                cbMediProUpdate.IsChecked = data.MedicationProfileUpdate;
                                cbNewCounted.IsChecked = data.CountedNarcotics;
                                cbMediNarcotics.IsChecked = data.CompletedNarcotics;
                                cbMediPillBox.IsChecked = data.FilledPillBox;
                                // A false FilledPillBox does not hide the week entry in this
                                // branch; only a true value changes its visibility here.
                                if (cbMediPillBox.IsChecked)
                                {
                                    stackFilledPill.IsVisible = true;
                                }
                                // Blank server texts leave the current control text in place
                                // instead of overwriting it with an empty value.
                                if (!string.IsNullOrWhiteSpace(data.FilledPillBoxWeek))
                                {
                                    entryFilledPillB.Text = data.FilledPillBoxWeek;
                                }
                                if (!string.IsNullOrWhiteSpace(data.PhysicianCommunication))
                                {
                                    edtr_Communication.Text = data.PhysicianCommunication;
                                }
                                if (!string.IsNullOrWhiteSpace(data.Notes))
                                {
                                    edtr_Notes.Text = data.Notes;
                                }
                            }
                        }
                    }
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception es)
            {
                indicatorLayout.IsVisible = false;
                // A load failure is only logged to analytics; no alert is shown, and the form
                // keeps whatever it held.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
            {
                {"Exception ", es.StackTrace},
                {"Exception Message ", es.Message},
                {"Exception Class ", "WoundCare/GetInfo"}
            });
            }
        }
        /// <summary>
        /// SaveInfo is called without await and catches its own exceptions, so this catch covers
        /// the analytics call made before it.
        /// </summary>
        void SaveButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Skilled Medication Management Save Button Click", new Segment.Model.Properties()
            {
                {"Email", Settings.Email}
            });
                SaveInfo();
            }
            catch (Exception es)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
            {
                {"Exception ", es.StackTrace},
                {"Exception Message ", es.Message},
                {"Exception Class ", "Medication_Mgmt/SaveButton_Clicked"}
            });
            }
        }

        /// <summary>
        /// Sends the whole form for the appointment: the seven checkbox flags always go as true or
        /// false, while the three texts go only when not blank.
        /// </summary>
        async Task SaveInfo()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                using (var client = new HttpClient())
                {
                    var rawContent = new JObject();
                    // Same three identifying keys as GetInfo, so the saved record matches the one
                    // loaded.
                    rawContent.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    rawContent.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    rawContent.Add("loginUUID", Settings.EmployeUUID);
                    // Each if/else pair writes one checkbox state under its JSON key; JObject.Add
                    // throws on a duplicate key, so every key is added just once.
                    if (cbNewMedi.IsChecked)
                    {
                        rawContent.Add("newMedication", true);
                    }
                    else
                    {
                        rawContent.Add("newMedication", false);
                    }
                    if (cbMedications.IsChecked)
                    {
                        rawContent.Add("medicationChanges", true);
                    }
                    else
                    {
                        rawContent.Add("medicationChanges", false);
                    }
                    if (cbDiscMedications.IsChecked)
                    {
                        rawContent.Add("discontinueMedications", true);
                    }
                    else
                    {
                        rawContent.Add("discontinueMedications", false);
                    }
                    if (cbMediProUpdate.IsChecked)
                    {
                        rawContent.Add("medicationProfileUpdate", true);
                    }
                    else
                    {
                        rawContent.Add("medicationProfileUpdate", false);
                    }
                    if (cbNewCounted.IsChecked)
                    {
                        rawContent.Add("countedNarcotics", true);
                    }
                    else
                    {
                        rawContent.Add("countedNarcotics", false);
                    }

                    if (cbMediNarcotics.IsChecked)
                    {
                        rawContent.Add("completedNarcotics", true);
                    }
                    else
                    {
                        rawContent.Add("completedNarcotics", false);
                    }

                    if (cbMediPillBox.IsChecked)
                    {
                        rawContent.Add("filledPillBox", true);
                    }
                    else
                    {
                        rawContent.Add("filledPillBox", false);
                    }
                    // A blank week, communication or notes value is left out of the body instead
                    // of being sent as an empty string.
                    if (!string.IsNullOrWhiteSpace(entryFilledPillB.Text))
                    {
                        rawContent.Add("filledPillBoxWeek", entryFilledPillB.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(edtr_Communication.Text))
                    {
                        rawContent.Add("physicianCommunication", edtr_Communication.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(edtr_Notes.Text))
                    {
                        rawContent.Add("notes", edtr_Notes.Text);
                    }
                    string contentType = "application/json";

                    var request = await client.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/SkilledNursingVisitWS/addSkilledNursingMedication", new StringContent(rawContent.ToString(), System.Text.Encoding.UTF8, contentType));
                    request.EnsureSuccessStatusCode();
                    var response = await request.Content.ReadAsStringAsync();
                    // If the body does not deserialize or responseCode is null, the outer catch
                    // logs the error and shows an alert.
                    var responseObj = JsonConvert.DeserializeObject<Response_ServicesJson>(response);

                    var responseCode = responseObj.responseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                {
                    {"User Email", Settings.Email},
                    {"Response Code ", responseObj.responseCode},
                    {"Response Message", responseObj.responseMessage},
                    {"Request Status", request.StatusCode},
                    {"WS", "SkilledNursingVisitWS/addSkilledNursingMedication"}
                });
                    if (request.IsSuccessStatusCode)
                    {
                        // Only the response code "102" counts as saved; any other code with a
                        // success HTTP status shows the retry alert and leaves the page open.
                        if (responseCode.Equals("102"))
                        {
                            // The alert is awaited, so the tab is recorded and the page popped
                            // only after the user dismisses it.
                            await DisplayAlert("Message", "Data saved successfully.", "Ok");
                            try
                            {
                                // Marks the Skilled_Medication tab done for this appointment: the
                                // entry goes into a new CheckTabsModel and the shared
                                // AssessmentsView.AllTabsList, and a CheckedTabs_Table row carries
                                // that whole shared list.
                                CheckTabsModel modelClass = new CheckTabsModel();
                                AddCheckTabs addlist = new AddCheckTabs();
                                addlist.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                addlist.isTabChecked = true;
                                addlist.tabName = "Skilled_Medication";
                                modelClass.DataList.Add(addlist);
                                // Each successful save appends another entry to the shared list,
                                // even when this appointment's tab is already in it.
                                AssessmentsView.AllTabsList.Add(addlist);

                                var checkTabs = new CheckedTabs_Table()
                                {
                                    TabName = "Skilled_Medication",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };
                                await dBConnection.AddCheckedTabs(checkTabs);
                            }
                            catch (Exception) { }
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                        }
                        indicatorLayout.IsVisible = false;
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                    }
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception es)
            {
                // Also reached when EnsureSuccessStatusCode throws for a failed status or the
                // request itself fails, so the user sees the same retry alert for every kind of
                // failure.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
            {
                {"Exception ", es.StackTrace},
                {"Exception Message ", es.Message},
                {"Exception Class ", "WoundCare/SaveInfo"}
            });
                indicatorLayout.IsVisible = false;
                await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
            }
        }
    }
}
