/*
 * Shows and saves a client's recurring-assessment events (falls, hospitalizations, new medications
 * or diagnoses, medication changes and the last physician appointment) for the client at
 * clientIndex in Date_Shifts. The constructor starts GetClientsEventsData. That method posts the
 * client, nurse and appointment ids to the events service, copies each non-blank answer from the
 * returned records into string and date fields, and then builds every row of the root Grid from
 * those fields. Yes/No answers are radio groups whose taps go through TappedRadio_Tapped, which
 * shows or hides the detail part beside each group. Each date Entry hands focus to a hidden
 * CustomPicker, and DatePicker_DateSelected writes the chosen date back. The SAVE button's
 * Addbtn_Clicked reads the controls back into a History_Event_Model, and AddClientsEvents posts
 * it; on success, the Events tab is recorded as checked in the shared tab list and the local
 * database.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Medication;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Date_Shifts = QualaVio.Views.Home.Date_Shifts;
using QualaVio.LocalDB.Tables;
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Views.Controls;
using PastPhysicianAppointments = QualaVio.Views.Assessments.Recurring_Assessments.History.PastPhysicianAppointments;

namespace QualaVio.Views.Assessments.Recurring_Assessments.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Events_History : ContentPage
    {
        /// <summary>
        /// Shared loading spinner. While a request runs, the page Content is replaced by this
        /// indicator; afterwards Content is set back to a ScrollView around root.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        /// <summary>
        /// Helper that builds the styled labels and buttons used for every question title and
        /// heading.
        /// </summary>
        AddElements addElements = new AddElements();
        TapGestureRecognizer tappedCheckBox = new TapGestureRecognizer();
        /// <summary>
        /// Single recognizer handed to every radio group built on this page, so all option taps
        /// reach TappedRadio_Tapped.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Builds the radio groups and, when saving, reads the selected value back out of the same
        /// group Grids.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// Last date picked in any of the four date pickers, and the format used to show it;
        /// DatePicker_DateSelected sets both on every pick.
        /// </summary>
        public DateTime? SelectedDate;
        public string Format { get; set; }

        /// <summary>
        /// Page body: one auto-height row per section heading, question block or button, each
        /// placed at row index; the Grid is wrapped in a ScrollView once built.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0, Margin = new Thickness(15, 20, 0, 0) };
        Entry approxDateFall, causeOfFall;
        Entry approxDateHospit, lengthOfStay, causeOfHospit, changesHospit;

        /// <summary>
        /// Answers loaded from the service. GetClientsEventsData fills them before the UI is built,
        /// so the Entries, radio groups and detail visibility start from them; they stay empty when
        /// nothing was loaded.
        /// </summary>
        string approxFallDateText = "", approxDateHospitText = "", lengthOfStayText = "", causeOfHospitText = "", changesHospitText = "", causeofFallText = "";
        /// <summary>
        /// Radio group Grids kept so that Addbtn_Clicked can ask radioGroup for each group's
        /// selected value.
        /// </summary>
        Grid hasFallLayout, historyofFallsLayout, fallRiskLayout, recentHospitalLayout, newMedicationDxLayout, anyChangeMedicationLayout, anyChangesPhysicLayout;
        string hasFallText = "", historyofFallText = "", fallRiskText = "", recentHospitalText = "", newMedicationDxText = "", anyChangeMedicationText = "", anychangePhysicText = "";
        /// <summary>
        /// Hidden date pickers, one per date question. The saved dates are read from their Date
        /// property, not from the Entries that display them.
        /// </summary>
        CustomPicker changeMedication, dateOfApt, approxFallsDate, approxHospitalDate;

        /// <summary>
        /// Picker start dates. Each holds the current time at construction and is replaced only
        /// when a loaded date string parses.
        /// </summary>
        DateTime changeMed = DateTime.Now, changeFallenDate = DateTime.Now, changeHosptlDate = DateTime.Now, dateofAppt = DateTime.Now;
        /// <summary>
        /// Entries that display picked dates. entryDateP1 is reassigned for each of the three
        /// Yes-gated date questions, so after the build it refers to the last one. Text_OnFocused
        /// finds the matching picker through the focused Entry's parent, not through these fields.
        /// </summary>
        Entry entryDateP, entryDateP1;
        /// <summary>
        /// Raw date strings from the service, shown in the date Entries exactly as received, even
        /// when they fail to parse.
        /// </summary>
        string strChangeMed = "", strChangeFallenDate = "", strChangeHosptlDate = "", strDateOFApt = "";

        /// <summary>
        /// Appointment inputs. Addbtn_Clicked uses a blank phyName as the signal to send no
        /// appointment data at all.
        /// </summary>
        Entry phyName, phySpeciality, causeOfApt, specifiChanges;
        string phyNameText = "", phySpecialityText = "", causeOfApptText = "", specififcChangesText = "";

        /// <summary>
        /// Local database access, used after a successful save to store the checked-tab record.
        /// </summary>
        DBConnection dBConnection;



        /// <summary>
        /// clientIndex selects this client's uuid and appointment id from the per-client
        /// collections in Date_Shifts.
        /// </summary>
        public Events_History(int clientIndex)
        {
            // Must be set before GetClientsEventsData runs, because that method reads Date_Shifts
            // at clientIndex straight away.
            this.clientIndex = clientIndex;
            InitializeComponent();
            this.BackgroundColor = Color.White;
            // Attached before the layout is built, so every radio group created in
            // GetClientsEventsData already routes to this handler.
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            dBConnection = DBConnection.DefaultManager;
            // Not awaited. The call runs up to its first await, which has already put the spinner
            // on screen; the rest of the load and the layout build continue after the constructor
            // returns.
            GetClientsEventsData();
        }

        /// <summary>
        /// SAVE handler: collects the current answers into a History_Event_Model and posts them
        /// through AddClientsEvents, with the spinner shown meanwhile. Any exception is swallowed,
        /// and the form is restored either way.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            // Swapping Content for the spinner hides the form; the ScrollView is put back after
            // the try block whether or not saving succeeded.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            // Records the click in analytics, keyed by the phone number setting, with the email
            // setting as a property.
            Analytics.Client.Track(Settings.MobilePhone, "Click on Save Events Button", new Segment.Model.Properties() { { "User Email", Settings.Email } });
            try
            {
                History_Event_Model eventData = new History_Event_Model();
                eventData.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                // Reading nurseId from the application properties throws if the key is absent.
                // That exception lands in the catch below, and nothing is posted.
                eventData.nurseUUID = (Application.Current.Properties["nurseId"]).ToString();

                // Each group's value is read from its Grid. A blank result means no option is
                // selected, and the group's model fields are then left unassigned.
                string hasFall = await radioGroup.GetSelectedValue(hasFallLayout);

                if (!string.IsNullOrWhiteSpace(hasFall))
                {
                    eventData.hasClientFallenRecently = hasFall;
                    // Follow-up fields go into the model only for a Yes answer, matching the
                    // detail part that TappedRadio_Tapped shows only for Yes. With No, a date or
                    // reason still typed into the hidden part is not sent.
                    if (hasFall.Equals("Yes"))
                    {
                        try
                        {
                            // The picker's Date is the loaded fall date, the current time from
                            // field initialization, or the last accepted pick. It is sent as
                            // two-digit month, two-digit day and four-digit year joined by
                            // hyphens.
                            eventData.fallenDate = approxFallsDate.Date.ToString("MM-dd-yyyy");
                        }
                        catch (Exception)
                        {

                        }
                        // The reason is sent only when non-blank. The date, by contrast, is sent
                        // even if its Entry is empty, because it comes from the picker.
                        if (!string.IsNullOrWhiteSpace(causeOfFall.Text))
                        {
                            eventData.reasonForFall = causeOfFall.Text;
                        }
                    }
                }

                // History of falls and fall risk have no follow-up fields, so only the selected
                // value is stored.
                string historyofFall = await radioGroup.GetSelectedValue(historyofFallsLayout);
                if (!string.IsNullOrWhiteSpace(historyofFall))
                {
                    eventData.doesClientHaveHistoryOfFalls = historyofFall;
                }
                string fallRisk = await radioGroup.GetSelectedValue(fallRiskLayout);
                if (!string.IsNullOrWhiteSpace(fallRisk))
                {
                    eventData.fallRisk = fallRisk;
                }
                string recentHosptl = await radioGroup.GetSelectedValue(recentHospitalLayout);
                if (!string.IsNullOrWhiteSpace(recentHosptl))
                {
                    eventData.hasClientHadAnyRecentHospitalizations = recentHosptl;
                    // Hospitalization date, length of stay and reason are sent only for Yes.
                    // Length of stay is passed on as raw text and is not parsed as a number.
                    if (recentHosptl.Equals("Yes"))
                    {
                        try
                        {
                            eventData.hospitalizationDate = approxHospitalDate.Date.ToString("MM-dd-yyyy");
                        }
                        catch (Exception e1)
                        {

                        }
                        if (!string.IsNullOrWhiteSpace(lengthOfStay.Text))
                        {
                            eventData.lengthOfStayOfHospitalization = lengthOfStay.Text;
                        }
                        if (!string.IsNullOrWhiteSpace(causeOfHospit.Text))
                        {
                            eventData.reasonForHospitalization = causeOfHospit.Text;
                        }
                    }
                }
                string newMedicationDx = await radioGroup.GetSelectedValue(newMedicationDxLayout);
                if (!string.IsNullOrWhiteSpace(newMedicationDx))
                {
                    eventData.anyNewMedicationsOrDiagnosesNotReflectedOnLists = newMedicationDx;
                    if (newMedicationDx.Equals("Yes"))
                    {
                        // For a Yes answer, the details come from the changesHospit Entry when it
                        // holds non-blank text.
                        if (!string.IsNullOrWhiteSpace(changesHospit.Text))
                        {
                            eventData.newMedicationDetails = changesHospit.Text;
                        }
                    }
                }
                string anyChangeMedication = await radioGroup.GetSelectedValue(anyChangeMedicationLayout);
                if (!string.IsNullOrWhiteSpace(anyChangeMedication))
                {
                    eventData.hasClientHadAnyRecentMedicationChanges = anyChangeMedication;
                    if (anyChangeMedication.Equals("Yes"))
                    {
                        // The medication change date comes from the changeMedication picker, in
                        // the same month-day-year form as the other dates.
                        eventData.dateOfMedicationChanges = changeMedication.Date.ToString("MM-dd-yyyy");
                    }
                }
                // The whole appointment block, including the appointment date and the Any Changes
                // group, is sent only when a physician name is entered. A blank name leaves every
                // appointment field unassigned.
                if (!string.IsNullOrWhiteSpace(phyName.Text))
                {
                    eventData.dateOfAppointment = dateOfApt.Date.ToString("MM-dd-yyyy");
                    eventData.physicianName = phyName.Text;
                    if (!string.IsNullOrWhiteSpace(phySpeciality.Text))
                    {
                        eventData.speciality = phySpeciality.Text;
                    }
                    if (!string.IsNullOrWhiteSpace(causeOfApt.Text))
                    {
                        eventData.reasonForAppointment = causeOfApt.Text;
                    }

                    // Ties the appointment fields to this visit's appointment id, looked up by the
                    // same clientIndex as the client uuid.
                    eventData.appointmentId = Date_Shifts.strAppointmentId[clientIndex];

                    // anyChangesPhysicLayout is read only inside this block, so its answer is
                    // dropped whenever the physician name is blank.
                    string anychangePhysic = await radioGroup.GetSelectedValue(anyChangesPhysicLayout);
                    if (!string.IsNullOrWhiteSpace(anychangePhysic))
                    {
                        eventData.anyChangesInLastAppointment = anychangePhysic;
                        if (anychangePhysic.Equals("Yes"))
                        {
                            if (!string.IsNullOrWhiteSpace(specifiChanges.Text))
                            {
                                eventData.describeTheChange = specifiChanges.Text;
                            }
                        }
                    }
                }
                // Awaited so that an HTTP failure, or the exception EnsureSuccessStatusCode throws
                // inside AddClientsEvents, is caught here.
                await AddClientsEvents(eventData);
            }
            catch (Exception st1)
            {
            }
            // Restores the form after both success and failure. root still holds every control, so
            // the user's input remains on screen.
            this.Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Posts one event record as JSON to the events service and reads back a JsonGetResponse. A
        /// ResponseCode of "102" is the only value treated as success: it shows a confirmation and
        /// marks the Events tab as done. Any other code returns without a message.
        /// </summary>
        public async Task AddClientsEvents(History_Event_Model data1)
        {
            // Json.NET with default settings writes every public member of the model, so fields
            // left unassigned in Addbtn_Clicked are sent with their default values.
            var data = JsonConvert.SerializeObject(data1);
            // A new HttpClient is created per call and disposed when the using block ends.
            using (HttpClient client = new HttpClient())
            {
                StringContent content = new StringContent(data, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(
                    "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareClientEventsInformationWS/addCareClientEventsInformationBO",
                    content);

                // A non-2xx status throws here and skips everything below, including the content
                // restore at the end of this method; the caller restores the page instead.
                response.EnsureSuccessStatusCode();
                JsonGetResponse json = JsonConvert.DeserializeObject<JsonGetResponse>(
                await response.Content.ReadAsStringAsync()
            );
                // code is compared with Equals, so a reply without a ResponseCode throws at that
                // comparison, and the exception reaches the caller's catch.
                string code = json.ResponseCode;
                // Logs the service's response code to analytics before it is checked.
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientEventsInformationWS/addCareClientEventsInformationBO", new Segment.Model.Properties() {
                { "User Email", Settings.Email }, { "Response Code ", json.ResponseCode } });
                if (code.Equals("102"))
                {
                    // Awaited, so the tab bookkeeping below runs only after the user dismisses the
                    // alert.
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                    try
                    {
                        // checkTabsModel is local and collects only this one entry. The lasting
                        // effects are the addition to AssessmentsView.AllTabsList and the database
                        // row.
                        CheckTabsModel checkTabsModel = new CheckTabsModel();
                        AddCheckTabs checkTabs = new AddCheckTabs();
                        checkTabs.appointemtnId = (Date_Shifts.strAppointmentId[clientIndex]);
                        checkTabs.isTabChecked = true;
                        checkTabs.tabName = "Events";
                        checkTabsModel.DataList.Add(checkTabs);
                        // AllTabsList is static and shared across assessment pages. Nothing here
                        // checks for an existing Events entry, so each successful save appends
                        // another one.
                        AssessmentsView.AllTabsList.Add(checkTabs);
                        // The stored row carries this tab's name and appointment id, plus the
                        // whole shared list as it stands after the addition.
                        CheckedTabs_Table checkedTab1 = new CheckedTabs_Table()
                        {
                            TabName = "Events",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        // Failures in the tab bookkeeping are swallowed, so the success alert has
                        // already been shown even if this write fails.
                        await dBConnection.AddCheckedTabs(checkedTab1);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            // Also restores the form. After this returns, Addbtn_Clicked sets the same ScrollView
            // again.
            this.Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }
        /// <summary>
        /// Next free row of root. Every placed row increments it, and createLayout advances it too.
        /// It is never reset, so new rows always continue from its current value.
        /// </summary>
        int index;
        /// <summary>
        /// Option labels for the radio group currently being built; refilled with Yes and No before
        /// each group.
        /// </summary>
        List<string> list = new List<string>();
        int clientIndex;

        /// <summary>
        /// Loads the saved events for this client and appointment, then builds the whole form, in
        /// two separate try blocks. A failed request or a bad reply is logged, and the form is
        /// still built from the empty fields and current-time dates. The field assignments must
        /// finish before the build stage, because each Entry, picker and radio group takes its
        /// initial value from those fields when it is created.
        /// </summary>
        public async Task GetClientsEventsData()
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    JObject plan = new JObject();

                    // The request body names the client, the nurse and the appointment. The same
                    // clientIndex picks both the uuid and the appointment id.
                    plan.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    plan.Add("nurseUUID", (Application.Current.Properties["nurseId"]).ToString());
                    plan.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                    // The JObject's JSON text is sent as a UTF-8 body with the application/json
                    // media type.
                    StringContent content = new StringContent(plan.ToString(), Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(
                        "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareClientEventsInformationWS/getCareClientEventsInformationBO",
                        content);

                    // A non-2xx status throws here and goes to the logging catch, so the form
                    // opens blank.
                    response.EnsureSuccessStatusCode();
                    JsonGetResponse json = JsonConvert.DeserializeObject<JsonGetResponse>(
                    await response.Content.ReadAsStringAsync()
                );
                    string code = json.ResponseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientEventsInformationWS/getCareClientEventsInformationBO", new Segment.Model.Properties() {
                { "User Email", Settings.Email }, { "Response Code ", json.ResponseCode } });
                    // Only code "102" fills the fields. Any other code leaves them empty, and the
                    // form opens blank.
                    if (code.Equals("102"))
                    {
                        // Records are applied in order, and each non-blank value overwrites its
                        // field. With several records, the last non-blank value of each answer
                        // wins, and blank values never clear an earlier one. A null list throws
                        // inside this try and is logged by the catch below.
                        foreach (History_Event_Model j in json.list)
                        {

                            if (!string.IsNullOrWhiteSpace(j.hasClientFallenRecently))
                            {
                                hasFallText = j.hasClientFallenRecently;
                            }
                            if (!string.IsNullOrWhiteSpace(j.fallenDate))
                            {
                                try
                                {
                                    // The raw string is stored before parsing, so an unparseable
                                    // date still appears in its Entry while the picker keeps its
                                    // current-time default.
                                    strChangeFallenDate = j.fallenDate;
                                    // Parsed with the invariant culture, so the result does not
                                    // depend on the device's culture settings. A parse failure is
                                    // swallowed and leaves changeFallenDate unchanged.
                                    changeFallenDate = DateTime.Parse(j.fallenDate, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                catch (Exception e1)
                                {

                                }
                            }
                            if (!string.IsNullOrWhiteSpace(j.reasonForFall))
                            {
                                causeofFallText = j.reasonForFall;
                            }
                            if (!string.IsNullOrWhiteSpace(j.doesClientHaveHistoryOfFalls))
                            {
                                historyofFallText = j.doesClientHaveHistoryOfFalls;
                            }
                            if (!string.IsNullOrWhiteSpace(j.fallRisk))
                            {
                                fallRiskText = j.fallRisk;
                            }
                            if (!string.IsNullOrWhiteSpace(j.hasClientHadAnyRecentHospitalizations))
                            {
                                recentHospitalText = j.hasClientHadAnyRecentHospitalizations;
                            }
                            if (!string.IsNullOrWhiteSpace(j.hospitalizationDate))
                            {
                                try
                                {
                                    strChangeHosptlDate = j.hospitalizationDate;
                                    // Same pattern as the fall date: the string is kept for
                                    // display even if parsing fails.
                                    changeHosptlDate = DateTime.Parse(j.hospitalizationDate, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                catch (Exception e1)
                                {

                                }
                            }
                            if (!string.IsNullOrWhiteSpace(j.lengthOfStayOfHospitalization))
                            {
                                lengthOfStayText = j.lengthOfStayOfHospitalization;
                            }
                            if (!string.IsNullOrWhiteSpace(j.reasonForHospitalization))
                            {
                                causeOfHospitText = j.reasonForHospitalization;
                            }
                            if (!string.IsNullOrWhiteSpace(j.anyNewMedicationsOrDiagnosesNotReflectedOnLists))
                            {
                                newMedicationDxText = j.anyNewMedicationsOrDiagnosesNotReflectedOnLists;
                            }
                            if (!string.IsNullOrWhiteSpace(j.newMedicationDetails))
                            {
                                changesHospitText = j.newMedicationDetails;
                            }
                            if (!string.IsNullOrWhiteSpace(j.hasClientHadAnyRecentMedicationChanges))
                            {
                                anyChangeMedicationText = j.hasClientHadAnyRecentMedicationChanges;
                            }
                            if (!string.IsNullOrWhiteSpace(j.dateOfMedicationChanges))
                            {
                                try
                                {
                                    strChangeMed = j.dateOfMedicationChanges;
                                    // Same pattern as the fall date: the raw string is kept for
                                    // display, and the picker date changes only on a successful
                                    // parse.
                                    changeMed = DateTime.Parse(j.dateOfMedicationChanges, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {

                                }
                            }
                            // Appointment details are copied only when the record has a physician
                            // name. This mirrors Addbtn_Clicked, which sends them only when a name
                            // is entered.
                            if (!string.IsNullOrWhiteSpace(j.physicianName))
                            {
                                phyNameText = j.physicianName;

                                if (!string.IsNullOrWhiteSpace(j.dateOfAppointment))
                                {
                                    try
                                    {
                                        strDateOFApt = j.dateOfAppointment;
                                        dateofAppt = DateTime.Parse(j.dateOfAppointment, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception e1)
                                    {

                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(j.speciality))
                                {
                                    phySpecialityText = j.speciality;
                                }
                                if (!string.IsNullOrWhiteSpace(j.reasonForAppointment))
                                {
                                    causeOfApptText = j.reasonForAppointment;
                                }
                                if (!string.IsNullOrWhiteSpace(j.anyChangesInLastAppointment))
                                {
                                    anychangePhysicText = j.anyChangesInLastAppointment;

                                    // The change description is kept only when the loaded answer
                                    // is exactly Yes, the same condition that makes its detail
                                    // part visible.
                                    if (j.anyChangesInLastAppointment.Equals("Yes"))
                                    {
                                        if (!string.IsNullOrWhiteSpace(j.describeTheChange))
                                        {
                                            specififcChangesText = j.describeTheChange;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Request failures, reply parse failures and a missing nurseId are all reported
                // here with message and stack trace. The build stage below still runs.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientEventsInformationWS/getCareClientEventsInformationBO", new Segment.Model.Properties() {
                { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace }  });
            }
            try
            {
                // Row for the Falls heading. Traced from index 0, the build places 13 rows: Falls
                // heading 0, fall questions 1, history and fall risk 2, Hospitalizations heading
                // 3, hospital questions 4, new medications 5, Medication Changes heading 6, change
                // questions 7, Update Medication Profile button 8, Last Physician Appointment
                // heading 9, appointment grid 10, Past Appointments link 11 and SAVE 12.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var title = addElements.addLabels("Falls", "#000000", 10);
                title.Margin = new Thickness(0, 10, 0, 10);
                title.HorizontalOptions = LayoutOptions.Center;
                // The helper's default label size is captured once; each section heading uses that
                // size plus 3.
                var size = title.FontSize;
                title.FontSize = size + 3;
                title.FontAttributes = FontAttributes.Bold;
                root.Children.Add(title, 0, index);
                index = index + 1;

                list = new List<string>();

                // Each section is a two-column Grid: the question and its radio group on the left,
                // and the follow-up detail StackLayout on the right. TappedRadio_Tapped depends on
                // this child order, since it treats the Grid child right after the question's
                // StackLayout as its detail part.
                Grid layout = new Grid { ColumnSpacing = 5, Margin = new Thickness(10, 15, 0, 0) };
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                title = addElements.addLabels("Has the client fallen recently?", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                list.Add("Yes");
                list.Add("No");

                // containsText carries the loaded answer into the radio group builder. It is
                // cleared and refilled before each later group.
                List<string> containsText = new List<string>();
                containsText.Add(hasFallText);
                // The tag string given here is the ClassId that TappedRadio_Tapped compares to
                // decide which detail part to show or hide.
                hasFallLayout = radioGroup.createRadioGroupVertical1(list, containsText, tappedRadioBtn, "isFallen");
                hasFallLayout.Margin = new Thickness(10, 0, 0, 0);


                StackLayout samePart = new StackLayout();
                samePart.Children.Add(title);
                samePart.Children.Add(hasFallLayout);
                layout.Children.Add(samePart, 0, 0);

                title = addElements.addLabels("If yes, when?", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;

                // The detail part starts hidden and is shown only when the loaded answer is
                // exactly Yes; later taps change it through TappedRadio_Tapped.
                samePart = new StackLayout { IsVisible = false };
                if (hasFallText.Equals("Yes"))
                {
                    samePart.IsVisible = true;
                }

                // The hidden picker must be the first child of this horizontal StackLayout,
                // because Text_OnFocused reaches it as Children[0] of the focused Entry's parent.
                StackLayout dateTimePart = new StackLayout { Orientation = StackOrientation.Horizontal };
                approxFallsDate = new CustomPicker { Date = changeFallenDate, IsVisible = false };
                // All four pickers share DatePicker_DateSelected, which checks the pick and writes
                // it into the Entry that opened the picker.
                approxFallsDate.DateSelected += DatePicker_DateSelected;
                dateTimePart.Children.Add(approxFallsDate);
                entryDateP1 = new Entry { Placeholder = "Select Date", HorizontalOptions = LayoutOptions.FillAndExpand };
                // The Entry shows the loaded text as received. With no loaded date it stays empty,
                // showing its placeholder, even though the picker holds the current date.
                if (!string.IsNullOrWhiteSpace(strChangeFallenDate))
                {
                    entryDateP1.Text = strChangeFallenDate;
                }
                // Focusing the Entry opens the picker instead of accepting typed text.
                entryDateP1.Focused += Text_OnFocused;
                dateTimePart.Children.Add(entryDateP1);

                samePart.Children.Add(title);
                samePart.Children.Add(dateTimePart);

                title = addElements.addLabels("What caused the fall?", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                causeOfFall = new Entry { Placeholder = "Reason for fall", Text = causeofFallText };
                causeOfFall.Margin = new Thickness(10, 0, 0, 0);

                samePart.Children.Add(title);
                samePart.Children.Add(causeOfFall);
                // Added second, at column 1, so it directly follows the question block in the
                // Grid's child order.
                layout.Children.Add(samePart, 1, 0);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(layout, 0, index);

                index = index + 1;


                layout = new Grid { ColumnSpacing = 10 };
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                layout.Margin = new Thickness(10, 15, 0, 0);

                title = addElements.addLabels("Does client have a history of falls?", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                list.Clear();
                list.Add("Yes");
                list.Add("No");

                containsText.Clear();
                containsText.Add(historyofFallText);
                // This group and the fall risk group use the tag assistLevel, which no branch in
                // TappedRadio_Tapped matches, so tapping them only moves the checked image.
                historyofFallsLayout = radioGroup.createRadioGroupVertical1(list, containsText, tappedRadioBtn, "assistLevel");
                historyofFallsLayout.Margin = new Thickness(10, 0, 0, 10);

                samePart = new StackLayout { };

                samePart.Children.Add(title);
                samePart.Children.Add(historyofFallsLayout);
                layout.Children.Add(samePart, 0, 0);

                title = addElements.addLabels("Is the client a fall risk?", "#000000", 10);

                title.FontAttributes = FontAttributes.Bold;

                samePart = new StackLayout { };
                samePart.Children.Add(title);

                list.Clear();
                list.Add("Yes");
                list.Add("No");

                containsText.Clear();
                containsText.Add(fallRiskText);
                fallRiskLayout = radioGroup.createRadioGroupVertical1(list, containsText, tappedRadioBtn, "assistLevel");
                fallRiskLayout.Margin = new Thickness(10, 0, 0, 10);

                samePart.Children.Add(fallRiskLayout);
                layout.Children.Add(samePart, 1, 0);


                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(layout, 0, index);

                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                title = addElements.addLabels("Hospitalizations", "#000000", 10);
                title.Margin = new Thickness(0, 10, 0, 10);
                title.HorizontalOptions = LayoutOptions.Center;
                title.FontSize = size + 3;
                title.FontAttributes = FontAttributes.Bold;
                root.Children.Add(title, 0, index);
                index = index + 1;

                samePart = new StackLayout();
                layout = new Grid { ColumnSpacing = 5, Margin = new Thickness(10, 15, 0, 0) };
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                title = addElements.addLabels("Has the client had any recent hospitalizations?", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;

                list.Clear();
                list.Add("Yes");
                list.Add("No");

                containsText.Clear();
                containsText.Add(recentHospitalText);
                // Tagged isHospitalized, so a Yes tap shows the date, length of stay and reason
                // part added next.
                recentHospitalLayout = radioGroup.createRadioGroupVertical1(list, containsText, tappedRadioBtn, "isHospitalized");
                recentHospitalLayout.Margin = new Thickness(10, 0, 0, 0);


                samePart.Children.Add(title);
                samePart.Children.Add(recentHospitalLayout);
                layout.Children.Add(samePart, 0, 0);

                title = addElements.addLabels("If yes, when?", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;

                samePart = new StackLayout { IsVisible = false };
                if (recentHospitalText.Equals("Yes"))
                {
                    samePart.IsVisible = true;
                }

                dateTimePart = new StackLayout { Orientation = StackOrientation.Horizontal };
                // Seeded with the loaded hospitalization date when it parsed, otherwise with the
                // current time.
                approxHospitalDate = new CustomPicker { Date = changeHosptlDate, IsVisible = false };
                approxHospitalDate.DateSelected += DatePicker_DateSelected;
                dateTimePart.Children.Add(approxHospitalDate);
                entryDateP1 = new Entry { Placeholder = "Select Date", HorizontalOptions = LayoutOptions.FillAndExpand };
                if (!string.IsNullOrWhiteSpace(strChangeHosptlDate))
                {
                    entryDateP1.Text = strChangeHosptlDate;
                }
                entryDateP1.Focused += Text_OnFocused;
                dateTimePart.Children.Add(entryDateP1);

                samePart.Children.Add(title);
                samePart.Children.Add(dateTimePart);

                title = addElements.addLabels("Length of Stay", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                // Length of stay is free text: the placeholder asks for a number of days, but
                // nothing here checks the value.
                lengthOfStay = new Entry { Placeholder = "Number of Days", Text = lengthOfStayText };
                lengthOfStay.Margin = new Thickness(10, 0, 0, 0);

                samePart.Children.Add(title);
                samePart.Children.Add(lengthOfStay);

                title = addElements.addLabels("Reason for hospitalization", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                causeOfHospit = new Entry { Placeholder = "Reason for hospitalization", Text = causeOfHospitText };
                causeOfHospit.Margin = new Thickness(10, 0, 0, 10);

                samePart.Children.Add(title);
                samePart.Children.Add(causeOfHospit);

                layout.Children.Add(samePart, 1, 0);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(layout, 0, index);

                index = index + 1;

                samePart = new StackLayout();

                layout = new Grid { ColumnSpacing = 5, Margin = new Thickness(10, 15, 0, 0) };
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                title = addElements.addLabels("Any new medications or diagnoses not reflected on Diagnosis or Medication Lists?", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;

                list.Clear();
                list.Add("Yes");
                list.Add("No");

                containsText.Clear();
                containsText.Add(newMedicationDxText);
                // Tagged hospitChanges. Its detail part is the Medication and Diagnosis button row
                // added next in the Grid.
                newMedicationDxLayout = radioGroup.createRadioGroupVertical1(list, containsText, tappedRadioBtn, "hospitChanges");
                newMedicationDxLayout.Margin = new Thickness(10, 0, 0, 0);


                samePart.Children.Add(title);
                samePart.Children.Add(newMedicationDxLayout);
                layout.Children.Add(samePart, 0, 0);

                // Horizontal row holding the two navigation buttons, hidden unless the loaded
                // answer is Yes.
                samePart = new StackLayout { IsVisible = false, Orientation = StackOrientation.Horizontal };
                if (newMedicationDxText.Equals("Yes"))
                {
                    samePart.IsVisible = true;
                }

                changesHospit = new Entry { Placeholder = "Details", Text = changesHospitText };
                changesHospit.Margin = new Thickness(10, 0, 0, 0);
                changesHospit.HorizontalOptions = LayoutOptions.Center;

                Button btnMedication = new Button
                {
                    Text = "Medication",
                    Padding = (10),
                    BackgroundColor = Color.White,
                    TextColor = Color.FromHex("#FF5A09"),
                    BorderColor = Color.FromHex("#FF5A09"),
                    BorderWidth = 1,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Center,
                };
                // Opens the medication list page for this client.
                btnMedication.Clicked += BtnMedication_Clicked;
                samePart.Children.Add(btnMedication);

                Button btnDiagnosis = new Button
                {
                    Text = "Diagnosis",
                    Padding = (10),
                    BackgroundColor = Color.White,
                    TextColor = Color.FromHex("#FF5A09"),
                    BorderColor = Color.FromHex("#FF5A09"),
                    BorderWidth = 1,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Center,
                };
                // Opens the diagnoses page for this client.
                btnDiagnosis.Clicked += BtnDiagnosis_Clicked;
                samePart.Children.Add(btnDiagnosis);
                layout.Children.Add(samePart, 1, 0);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(layout, 0, index);

                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                title = addElements.addLabels("Medication Changes", "#000000", 10);
                title.Margin = new Thickness(0, 10, 0, 10);
                title.HorizontalOptions = LayoutOptions.Center;
                title.FontSize = size + 3;
                title.FontAttributes = FontAttributes.Bold;
                root.Children.Add(title, 0, index);
                index = index + 1;


                samePart = new StackLayout();
                layout = new Grid { ColumnSpacing = 5, Margin = new Thickness(10, 15, 0, 0) };
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });



                title = addElements.addLabels("Has the client had any recent medication changes?", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                list.Clear();
                list.Add("Yes");
                list.Add("No");

                containsText.Clear();
                containsText.Add(anyChangeMedicationText);
                // Tagged medicationChanges, so a Yes tap shows the Date of Changes part added
                // next.
                anyChangeMedicationLayout = radioGroup.createRadioGroupVertical1(list, containsText, tappedRadioBtn, "medicationChanges");
                anyChangeMedicationLayout.Margin = new Thickness(10, 0, 0, 0);

                samePart.Children.Add(title);
                samePart.Children.Add(anyChangeMedicationLayout);
                layout.Children.Add(samePart, 0, 0);

                title = addElements.addLabels("Date of Changes:", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;

                samePart = new StackLayout { IsVisible = false };
                if (anyChangeMedicationText.Equals("Yes"))
                {
                    samePart.IsVisible = true;
                }


                dateTimePart = new StackLayout { Orientation = StackOrientation.Horizontal };
                changeMedication = new CustomPicker { Date = changeMed, IsVisible = false };
                changeMedication.DateSelected += DatePicker_DateSelected;
                dateTimePart.Children.Add(changeMedication);
                entryDateP1 = new Entry { Placeholder = "Select Date", HorizontalOptions = LayoutOptions.FillAndExpand };
                if (!string.IsNullOrWhiteSpace(strChangeMed))
                {
                    entryDateP1.Text = strChangeMed;
                }
                entryDateP1.Focused += Text_OnFocused;
                dateTimePart.Children.Add(entryDateP1);
                changeMedication.Margin = new Thickness(10, 0, 0, 0);

                changeMedication.HorizontalOptions = LayoutOptions.Center;
                samePart.Children.Add(title);
                samePart.Children.Add(dateTimePart);

                layout.Children.Add(samePart, 1, 0);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(layout, 0, index);

                index = index + 1;

                // This button's handler is SaveBtn_Clicked, which only navigates to the medication
                // list; it saves nothing on this page.
                Button btnUpdateMedication = addElements.addButtons("Update Medication Profile", "#000000", 13);
                btnUpdateMedication.BackgroundColor = Color.White;
                btnUpdateMedication.TextColor = Color.FromHex("#FF5A09");
                btnUpdateMedication.BorderColor = Color.FromHex("#FF5A09");
                btnUpdateMedication.BorderWidth = 1;
                btnUpdateMedication.Padding = (10);
                btnUpdateMedication.Margin = new Thickness(10, 10, 10, 10);
                btnUpdateMedication.HorizontalOptions = LayoutOptions.Fill;
                btnUpdateMedication.Clicked += SaveBtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(btnUpdateMedication, 0, index);

                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                title = addElements.addLabels("Last Physician Appointment", "#000000", 10);
                title.Margin = new Thickness(0, 20, 0, 10);
                title.HorizontalOptions = LayoutOptions.Center;
                title.FontSize = size + 3;
                title.FontAttributes = FontAttributes.Bold;
                root.Children.Add(title, 0, index);
                index = index + 1;

                samePart = new StackLayout();
                // The appointment section is a two-column Grid with children placed in rows 0 to
                // 2. In child order they are date, name, speciality, reason, Any Changes and the
                // description part. TappedRadio_Tapped relies on the description part directly
                // following the Any Changes block.
                layout = new Grid { ColumnSpacing = 5, Margin = new Thickness(10, 15, 0, 0) };
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                title = addElements.addLabels("Date of Appointment", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                dateTimePart = new StackLayout { Orientation = StackOrientation.Horizontal };
                // The appointment date has no Yes/No gate. Its Entry is always visible, and the
                // picker's date is saved whenever a physician name is given.
                dateOfApt = new CustomPicker { Date = dateofAppt, IsVisible = false };
                dateOfApt.DateSelected += DatePicker_DateSelected;
                dateTimePart.Children.Add(dateOfApt);
                // Uses entryDateP, separate from the entryDateP1 field shared by the other three
                // date questions.
                entryDateP = new Entry { Placeholder = "Select Date", HorizontalOptions = LayoutOptions.FillAndExpand };
                if (!string.IsNullOrWhiteSpace(strDateOFApt))
                {
                    entryDateP.Text = strDateOFApt;
                }
                entryDateP.Focused += Text_OnFocused;
                dateTimePart.Children.Add(entryDateP);


                samePart.Children.Add(title);
                samePart.Children.Add(dateTimePart);

                layout.Children.Add(samePart, 0, 0);

                title = addElements.addLabels("Physician Name", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                samePart = new StackLayout { };
                phyName = new Entry { Placeholder = "Physician Name", Text = phyNameText };
                phyName.Margin = new Thickness(10, 0, 0, 0);
                samePart.Children.Add(title);
                samePart.Children.Add(phyName);

                layout.Children.Add(samePart, 1, 0);




                samePart = new StackLayout { };

                title = addElements.addLabels("Speciality", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;

                phySpeciality = new Entry { Placeholder = "Speciality", Text = phySpecialityText };
                phySpeciality.Margin = new Thickness(10, 0, 0, 0);
                samePart.Children.Add(title);
                samePart.Children.Add(phySpeciality);

                layout.Children.Add(samePart, 0, 1);

                title = addElements.addLabels("Reason for Appointment", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;

                samePart = new StackLayout { };
                causeOfApt = new Entry { Placeholder = "Reason", Text = causeOfApptText };
                causeOfApt.Margin = new Thickness(10, 0, 0, 0);
                samePart.Children.Add(title);
                samePart.Children.Add(causeOfApt);

                layout.Children.Add(samePart, 1, 1);

                samePart = new StackLayout { };

                title = addElements.addLabels("Any Changes", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;
                list.Clear();
                list.Add("Yes");
                list.Add("No");

                containsText.Clear();
                containsText.Add(anychangePhysicText);
                // Tagged anyChangeApt, so a Yes tap shows the description part placed next, at
                // column 1, row 2.
                anyChangesPhysicLayout = radioGroup.createRadioGroupVertical1(list, containsText, tappedRadioBtn, "anyChangeApt");
                anyChangesPhysicLayout.Margin = new Thickness(10, 0, 0, 0);

                samePart.Children.Add(title);
                samePart.Children.Add(anyChangesPhysicLayout);
                layout.Children.Add(samePart, 0, 2);


                title = addElements.addLabels("If yes,please describe", "#000000", 10);
                title.FontAttributes = FontAttributes.Bold;

                samePart = new StackLayout { IsVisible = false };
                if (anychangePhysicText.Equals("Yes"))
                {
                    samePart.IsVisible = true;
                }
                specifiChanges = new Entry { Placeholder = "Details", Text = specififcChangesText };
                specifiChanges.Margin = new Thickness(10, 0, 0, 0);

                samePart.Children.Add(title);
                samePart.Children.Add(specifiChanges);

                layout.Children.Add(samePart, 1, 2);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(layout, 0, index);

                index = index + 1;

                // Styled as an underlined link; tapping it opens the past appointments page.
                title = addElements.addLabels("Past Appointments", "#000000", 10);
                title.FontSize = title.FontSize + 3;
                title.TextDecorations = TextDecorations.Underline;
                title.FontAttributes = FontAttributes.Italic;
                title.Margin = new Thickness(10, 10, 10, 10);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(title, 0, index);

                index = index + 1;

                TapGestureRecognizer tapGestureAlertsChanges = new TapGestureRecognizer();
                tapGestureAlertsChanges.Tapped += TapGestureAlertsChanges_Tapped;
                title.GestureRecognizers.Add(tapGestureAlertsChanges);

                // SAVE button. Its handler Addbtn_Clicked reads back every control created above.
                Button addbtn = new Button
                {
                    Text = "SAVE",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                    BackgroundColor = Color.FromHex("#FF5A09"),
                    Margin = new Thickness(10, 10, 10, 10),
                    HorizontalOptions = LayoutOptions.Fill,
                };

                // Compares the runtime platform name, giving iOS the larger named font size.
                if (Device.RuntimePlatform == "iOS")
                    addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));

                addbtn.Clicked += Addbtn_Clicked;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(addbtn, 0, index);

                index = index + 1;

            }
            catch (Exception e12)
            {
            }

            // Shown even when the build stage threw part way; root then holds only the rows placed
            // before the failure.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Pushes the diagnoses page for the same clientIndex; the push is not awaited.
        /// </summary>
        private void BtnDiagnosis_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new QualaVio.Views.Assessments.Recurring_Assessments.Treatment.Diagnoses_Rec(clientIndex));
        }

        private void BtnMedication_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new QualaVio.Views.Assessments.Recurring_Assessments.Medication.List(clientIndex));
        }
        /// <summary>
        /// Shared DateSelected handler for all four pickers. A pick at or after the current moment
        /// is rejected: the alert is shown without waiting, and the picker is set back to OldDate.
        /// Any earlier pick is formatted as two-digit month, two-digit day and four-digit year, and
        /// written into temp_Entry, the Entry that last opened a picker.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                SelectedDate = e.NewDate;
                Format = "MM-dd-yyyy";
                if (string.IsNullOrEmpty(Format))
                {
                    e.NewDate.ToString("MM-dd-yyyy");
                }
                else
                {
                    e.NewDate.ToString(Format);
                }
                // The comparison includes the time of day. A DatePicker date carries no time part,
                // so today's date sorts before the current moment and is accepted, while
                // tomorrow's date is rejected.
                if (SelectedDate >= DateTime.Now)
                {
                    DisplayAlert("Alert", "Selected date should not be greater than to current date.", "Ok");
                    CustomPicker picker = (CustomPicker)sender;
                    // The handler is detached while Date is reset, so restoring OldDate does not
                    // raise DateSelected again and run this check a second time.
                    picker.DateSelected -= DatePicker_DateSelected;
                    picker.Date = e.OldDate;
                    picker.DateSelected += DatePicker_DateSelected;
                }
                else
                {
                    // temp_Entry is null until some date Entry has been focused. A null here
                    // throws, and the catch swallows it.
                    temp_Entry.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString("MM-dd-yyyy") : e.NewDate.ToString(Format);
                }
            }
            catch (Exception e1)
            {


            }
        }
        /// <summary>
        /// The date Entry that most recently handed focus to a picker; DatePicker_DateSelected
        /// writes the chosen date into it.
        /// </summary>
        Entry temp_Entry;

        /// <summary>
        /// Focus handler for each date Entry. It remembers the Entry, then moves focus to the
        /// hidden CustomPicker that is the first child of the same StackLayout, which opens the
        /// picker's date dialog. A layout where the Entry's parent is not such a StackLayout makes
        /// the casts throw into the empty catch.
        /// </summary>
        void Text_OnFocused(object sender, FocusEventArgs e)
        {
            try
            {
                temp_Entry = (Entry)sender;
                StackLayout parentStackLayout = (StackLayout)temp_Entry.Parent;

                CustomPicker picker = (CustomPicker)parentStackLayout.Children[0];
                // On iOS the focus switch is queued on the main thread rather than done inside the
                // focus event itself.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        temp_Entry.Unfocus();
                        picker.Focus();

                    });
                }
                else
                {
                    temp_Entry.Unfocus();
                    picker.Focus();
                }

                if (temp_Entry.Text.Equals(picker.Date.ToString("MM-dd-yyyy")))
                {
                    temp_Entry.Text = picker.Date.ToString("MM-dd-yyyy");
                }
            }
            catch (Exception e1)
            {


            }

        }
        /// <summary>
        /// Despite its name, this only opens the medication list page for this client; the push is
        /// awaited.
        /// </summary>
        private async void SaveBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new QualaVio.Views.Assessments.Recurring_Assessments.Medication.List(clientIndex));
        }

        /// <summary>
        /// Adds one auto-height row to root holding the two given views, stacked inside a plain
        /// white Frame, at row index, and then advances index. Both arguments must be Views, since
        /// the casts throw otherwise.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Frame frame1 = new Frame
            {
                HasShadow = false,
                BorderColor = Color.White,
                BackgroundColor = Color.White,
                CornerRadius = 0f,
                Padding = 2
            };

            StackLayout outer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(30, 20, 20, 0)
            };
            outer.Children.Add((View)child1);
            outer.Children.Add((View)child2);

            frame1.Content = outer;

            root.Children.Add(frame1, 0, index);
            index++;

            return frame1;
        }

        /// <summary>
        /// Tap handler for a radio option. The sender is the option's StackLayout, whose first
        /// child is its Image and whose second is its Label. Its parent Grid is the group, tagged
        /// by ClassId, and that Grid sits in a question StackLayout inside the section Grid.
        /// Tapping a checked option unchecks it and hides the detail part; tapping another option
        /// checks it, unchecks the rest, and shows or hides the detail part by its label.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout obj = (StackLayout)sender;

                Label temp_label = (Label)obj.Children[1];

                Grid tempParent = (Grid)obj.Parent;

                // Placeholders kept when the group is not nested in a StackLayout inside a Grid;
                // in that case indexOFParent comes out as -1.
                Grid parentParentGrid = new Grid();

                StackLayout parentStackLayout = new StackLayout();


                try
                {
                    parentStackLayout = (StackLayout)tempParent.Parent;
                    parentParentGrid = (Grid)parentStackLayout.Parent;

                }
                catch (Exception e1)
                {

                }

                int oldIndex = tempParent.Children.IndexOf(obj);
                // Position of the question block within the section Grid; the detail part is the
                // next child. In the appointment section the Any Changes block is child 4, so
                // child 5, the description part, is toggled.
                int indexOFParent = parentParentGrid.Children.IndexOf(parentStackLayout);
                Image imgRadio = (Image)obj.Children[0];
                // Checked state is read from the image source's string form; a match means the
                // tapped option was already selected.
                if (imgRadio.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    imgRadio.Source = "NU_radio_unchecked.png";
                    if (tempParent.ClassId.Equals("isFallen"))
                    {
                        StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                        bindLayout.IsVisible = false;

                    }
                    else if (tempParent.ClassId.Equals("isHospitalized"))
                    {
                        StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                        bindLayout.IsVisible = false;
                    }
                    else if (tempParent.ClassId.Equals("hospitChanges"))
                    {
                        StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                        bindLayout.IsVisible = false;
                    }
                    else if (tempParent.ClassId.Equals("medicationChanges"))
                    {
                        StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                        bindLayout.IsVisible = false;
                    }
                    else if (tempParent.ClassId.Equals("anyChangeApt"))
                    {
                        StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                        bindLayout.IsVisible = false;
                    }
                    else if (tempParent.ClassId.Equals("WNLAbnormal"))
                    {
                        // The WNLAbnormal branch walks up from the group Grid itself and toggles
                        // the child that follows the group in its parent Grid, not the next
                        // question-level block.
                        Grid dd = (Grid)tempParent.Parent;
                        int indexOfTemp = dd.Children.IndexOf(tempParent);
                        StackLayout bindLayout = (StackLayout)dd.Children[indexOfTemp + 1];
                        bindLayout.IsVisible = false;
                    }
                }
                else
                {
                    // Only the tapped option, at oldIndex, gets the checked image; every other
                    // option in the group is reset to unchecked.
                    for (int i = 0; i < tempParent.Children.Count; i++)
                    {
                        var boxImage2 = ((StackLayout)tempParent.Children[i]).Children[0] as Image;

                        if (i == oldIndex)
                        {
                            boxImage2.Source = "NU_checked_radio.png";
                            if (tempParent.ClassId.Equals("isFallen"))
                            {
                                StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                                // A Yes label shows the detail part and a No label hides it; any
                                // other label leaves it unchanged.
                                if (temp_label.Text == "Yes")
                                {
                                    bindLayout.IsVisible = true;
                                }
                                else if (temp_label.Text == "No")
                                {
                                    bindLayout.IsVisible = false;
                                }
                            }
                            else if (tempParent.ClassId.Equals("isHospitalized"))
                            {
                                StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                                if (temp_label.Text == "Yes")
                                {
                                    bindLayout.IsVisible = true;
                                }
                                else if (temp_label.Text == "No")
                                {
                                    bindLayout.IsVisible = false;
                                }
                            }
                            else if (tempParent.ClassId.Equals("hospitChanges"))
                            {
                                StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                                if (temp_label.Text == "Yes")
                                {
                                    bindLayout.IsVisible = true;
                                }
                                else if (temp_label.Text == "No")
                                {
                                    bindLayout.IsVisible = false;
                                }
                            }
                            else if (tempParent.ClassId.Equals("medicationChanges"))
                            {
                                StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                                if (temp_label.Text == "Yes")
                                {
                                    bindLayout.IsVisible = true;
                                }
                                else if (temp_label.Text == "No")
                                {
                                    bindLayout.IsVisible = false;
                                }
                            }
                            else if (tempParent.ClassId.Equals("anyChangeApt"))
                            {
                                StackLayout bindLayout = (StackLayout)parentParentGrid.Children[indexOFParent + 1];
                                if (temp_label.Text == "Yes")
                                {
                                    bindLayout.IsVisible = true;
                                }
                                else if (temp_label.Text == "No")
                                {
                                    bindLayout.IsVisible = false;
                                }
                            }
                            else if (tempParent.ClassId.Equals("WNLAbnormal"))
                            {
                                Grid dd = (Grid)tempParent.Parent;
                                int indexOfTemp = dd.Children.IndexOf(tempParent) + 1;
                                StackLayout bindLayout = (StackLayout)dd.Children[indexOfTemp];
                                // For this tag the detail shows only for the label Abnormal and is
                                // hidden for every other label.
                                if (temp_label.Text == "Abnormal")
                                {
                                    bindLayout.IsVisible = true;

                                }
                                else
                                {
                                    bindLayout.IsVisible = false;
                                }

                            }
                        }
                        else
                        {
                            boxImage2.Source = "NU_radio_unchecked.png";
                        }
                    }
                }

            }
            catch (Exception e1)
            {


            }
        }
        /// <summary>
        /// Opens the past appointments page for this client, passing the literal "physician". An
        /// exception thrown by the call is reported to analytics together with this method's name.
        /// </summary>
        private void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new PastPhysicianAppointments(clientIndex, "physician"));
            }
            catch (Exception er1)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() {
                { "User Email", Settings.Email },  { "Exception ", er1.StackTrace }, { "Exception Message ", er1.Message } , { "Exception Class", "Events_History/TapGestureAlertsChanges_Tapped" } });
            }
        }

        /// <summary>
        /// Shape of the events service reply, used for both the get and the add request: a response
        /// code string and an array of event records. When deserializing, Json.NET matches these
        /// names to the JSON keys without regard to case.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            /// <summary>
            /// Null when the reply carries no list; GetClientsEventsData iterates it only after a
            /// "102" code.
            /// </summary>
            public History_Event_Model[] list { get; set; }
        }
    }
}
