/*
 * Shows and saves the recent-events answers of a supervisory visit for one client appointment,
 * chosen by an index into the Date_Shifts arrays. The constructor starts ServiceCallGetData, which
 * posts the client and appointment ids, copies the returned answers into the str* fields, wraps
 * root in a ScrollView and then calls createUI to build every question row from those fields.
 * Every radio button reports to one shared recognizer. Its handler, TappedRadio_Tapped, swaps the
 * check images and shows or hides the detail section picked by the group's ClassId. The date Entry
 * passes focus to a hidden picker, whose DateSelected event writes the text back. SaveBtn_Clicked
 * runs ServiceSaveData, which reads the grids and controls and posts them; on the success code it
 * also records the tab in the local database and closes the page.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Views.Home;
using SignaturePad.Forms;
using QualaVio.Views.Assessments;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;
using QualaVio.Views.Assessments.Recurring_Assessments.History;
using QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies;

namespace QualaVio.Views.Supervisory_Visit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Recent_Events : ContentPage
    {
        /// <summary>
        /// clientIndex selects this client's entries in Date_Shifts.careClientuuid and
        /// strAppointmentId. Both requests read them, so the index must be valid for both arrays.
        /// </summary>
        public Recent_Events(int clientIndex)
        {
            // Must be set before ServiceCallGetData, which reads it before its first await.
            this.clientIndex = clientIndex;

            InitializeComponent();
            // Logs the screen view once for each page instance, before the load starts.
            // Settings.MobilePhone is the first argument of every analytics call in this class, so
            // the screen event and the later track events carry the same identifier.
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Recent Events Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });

            // Needed only at the end of a successful save, where it stores the checked-tab row. No
            // other method in this class touches it.
            dBConnection = DBConnection.DefaultManager;

            // Not awaited. The constructor returns while the load runs, and the result arrives
            // later on the page.
            ServiceCallGetData();
        }

        /// <summary>
        /// DatePicker_DateSelected sets this to MM-dd-yyyy on every date change. Any value set from
        /// outside the class is therefore replaced at the first pick.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// One spinner instance serves both the load and the save. Each makes it the page content
        /// while its request runs, then puts the ScrollView around root back in its place.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {

            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        /// <summary>
        /// Stays null until the hidden picker raises DateSelected. ServiceSaveData checks HasValue
        /// to decide whether to send the picker date when no appointment date came from the load.
        /// </summary>
        public DateTime? SelectedDate = null;
        /// <summary>
        /// index is the next free row of root. Every section placed in root advances it by one.
        /// </summary>
        int clientIndex,  index;

        /// <summary>
        /// Saved yes/no answers and the appointment date as text. Empty means there is nothing to
        /// pre-check in createUI. ServiceSaveData later overwrites the answer fields with whatever
        /// is checked at save time.
        /// </summary>
        string strLastVisit = "", strHospitalVisit = "", strPapers = "", strAppointmentDate = "";
        /// <summary>
        /// Radio grids returned by createRadioGroup for the falls, hospitalization and discharge
        /// papers questions. They sit directly in root, not in a StackLayout, which decides the
        /// path their taps take through TappedRadio_Tapped. ServiceSaveData reads the checked
        /// answer back from each one.
        /// </summary>
        Grid gridLastVisit, gridHospitalVisit, gridPapers;
        /// <summary>
        /// The hidden picker that holds the appointment date. ServiceSaveData formats its Date into
        /// the request and ignores the visible Entry text.
        /// </summary>
        CustomPicker dateOfApt;
        /// <summary>
        /// Passed to all eleven createRadioGroup calls in createUI, so one handler,
        /// TappedRadio_Tapped, serves every radio group on the page.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();

        /// <summary>
        /// Free-text fields for the appointment reason and the physician name. createUI fills them
        /// from the loaded strings, and ServiceSaveData sends their Text as typed.
        /// </summary>
        Entry entryReasonApt, phyName;
        string strPhyName = "", strAptReason = "";
        DBConnection dBConnection;
        /// <summary>
        /// Read-only value from the load. createUI shows it only when it is non-blank, and
        /// ServiceSaveData never sends it back.
        /// </summary>
        string currentDisasterLevel = "";

        /// <summary>
        /// Grids for the questions nested inside gridAppointment. gridLevel and gridClientChanged
        /// are both built with the ClassId ClientChanged, so TappedRadio_Tapped cannot tell them
        /// apart. No branch there matches that name, so a tap on either only changes the images.
        /// </summary>
        Grid gridPhyChanges, gridOtherIncident, gridMedTreat, gridProcedures, gridRehab, gridPCPChanged, gridClientChanged, gridLevel;
        /// <summary>
        /// The answer fields are overwritten by each loaded entry, while the detail fields are
        /// replaced only by non-blank text. Both supply the initial text and the checked state of
        /// the controls createUI builds.
        /// </summary>
        string strPhyChanges = "", strOtherIncident = "", strUpdateMedTreat = "", strProcedures = "", strRehab = "", strPCPChanged = "", strClientChanged = "", strIncidentVisit = "", strProceduresDetails = "", strRehabDetails = "", strLevel = "", strVisitDetails = "", strHospitalDetail = "", strPhySpeciality = "", strPhyChangeDetails = "";
        Entry entryPCP, phySpeciality;
        /// <summary>
        /// Current PCP, new PCP name and new PCP phone as loaded. createUI copies them into
        /// entryPCP, entryPCPName and entryPhoneNo.
        /// </summary>
        string strPCPDetails = "", strPCPName = "", strPCPNo = "";
        /// <summary>
        /// Section containers for the detail rows. They are fields rather than locals because
        /// TappedRadio_Tapped flips their IsVisible after createUI has placed them. createUI
        /// appends children to these same instances instead of creating new ones.
        /// </summary>
        StackLayout stackHasHospital = new StackLayout();
        StackLayout stackAnyChanges = new StackLayout();
        StackLayout stackFalls = new StackLayout();
        StackLayout stackIncidentsVisit = new StackLayout();
        StackLayout stackUpEvents = new StackLayout();
        StackLayout stackRehabEvents = new StackLayout();
        StackLayout stackChangedPCP = new StackLayout();
        StackLayout stackUpdateTreatment = new StackLayout();
        Entry entryPCPName, entryPhoneNo;
        /// <summary>
        /// Each editor on this line is the Content of the frame in the same position on the next
        /// line. TappedRadio_Tapped sets the editor, its frame and the enclosing section stack
        /// together.
        /// </summary>
        Editor entryVisitDetails, entryHospitalVisit, phyChangeDetails, incidentVisits, entryProcedures, entryRehab;
        Frame fmVisitDetails, fmHospitalizations, fmPhysicianDetails, fmIncidentVisits, fmProcedures, fmRehab;
        /// <summary>
        /// The single-column grid that is wrapped in a ScrollView on every path. It is created once
        /// with the page and put back as the page content each time the spinner is removed, so the
        /// user's input in its controls survives a save attempt.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5)  };
        /// <summary>
        /// Builds every heading label from its text and a hex colour. createUI then adds 3 to
        /// whatever font size it returns.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Builds each radio grid in createUI and reads the checked answer back in ServiceSaveData.
        /// Both calls must receive the same grid objects, which is why those grids are kept as
        /// fields.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// The Entry most recently focused through Text_OnFocused. DatePicker_DateSelected writes
        /// the formatted date into it.
        /// </summary>
        Entry temp_Entry;
        /// <summary>
        /// Loads the saved answers into the str* fields, then builds the form from them with
        /// createUI. The constructor does not await this, so the page shows the spinner until the
        /// request ends.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            List<string> getIssues = new List<string>();
            try
            {
                // The spinner replaces whatever the page showed. The form only appears once the
                // request ends, on either the success path or the catch path.
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;

                // A new HttpClient is created for this single request and disposed when the using
                // block ends.
                using (var cl = new HttpClient())
                {
                    var contentType = "application/json";
                    var requestObject = new JObject();

                    // An index outside either array throws here, before any request is sent. The
                    // catch then builds a blank form and shows the load-failure alert.
                    requestObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    requestObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                    // The body is the two-field JSON object built above, sent as UTF-8 with an
                    // application/json content type.
                    var Response = await cl.PostAsync("https://api.visitcare.example/WebServices-0.0.1-SNAPSHOT/api/RecentEventsWS/getRecentEvents", new StringContent(requestObject.ToString(), Encoding.UTF8, contentType));
                    // A non-2xx status throws here, so the body is never parsed. The catch then
                    // builds a blank form and shows the message.
                    Response.EnsureSuccessStatusCode();


                    var json = await Response.Content.ReadAsStringAsync();
                    // If the body deserializes to null, reading responseCode below throws and the
                    // catch path runs. The same happens when responseCode itself comes back null.
                    var jsonObjects = JsonConvert.DeserializeObject<Response_RecentEvents>(json);

                    string statusCode = jsonObjects.responseCode;
                    // Logs the server's code and message before the code is checked, so failed
                    // loads are tracked as well.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS RecentEventsWS/getRecentEvents", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code", jsonObjects.responseCode }, { "Response Message", jsonObjects.responseMessage } });

                    // "102" is the success code for both calls on this page. Any other code still
                    // builds the form, but with every field at its empty default.
                    if (statusCode.Equals("102"))
                    {
                        // A null dataList throws into the catch, which builds a blank form and
                        // says the answers could not be loaded. An empty dataList builds a
                        // blank form. With several entries, later ones overwrite earlier ones.
                        foreach (var info in jsonObjects.dataList)
                        {

                            // Overwritten on every entry, null included, so the last entry decides
                            // whether createUI adds the disaster-level row.
                            currentDisasterLevel = info.currentDisasterLevel;

                            // These answers are overwritten on every pass, even with null.
                            // createUI treats null and blank alike as "no saved answer".
                            strLastVisit = info.fallsSinceLastVisit;
                            strHospitalVisit = info.hospitalizationSinceLastVisit;
                            strPapers = info.dXPaperReceived;
                            strPapers = info.dXPaperReceived;
                            string tempAptDate = info.physicianAppointment;
                            strPhyChanges = info.anyChanges;
                            // The physician name is one of the answers that is overwritten on
                            // every pass. Unlike the reason and speciality below, a later entry
                            // without a name clears an earlier one.
                            strPhyName = info.physicianName;

                            strOtherIncident = info.incidentsSinceLastVisits;
                            strUpdateMedTreat = info.anyNewMedicalTreatment;
                            strProcedures = info.anyUpcomingProcedure;
                            strRehab = info.hasBeenRehab;
                            strClientChanged = info.hasDiasasterLevelChanged;
                            strPCPChanged = info.hasPCPChanged;
                            // currentLevel fills strLevel, which createUI passes to the
                            // four-option New Level group.
                            strLevel = info.currentLevel;

                            // Detail texts are only replaced when non-blank, so a blank detail in
                            // a later list entry keeps the text from an earlier one.
                            if (!string.IsNullOrWhiteSpace(info.fallDetails))
                            {
                                strVisitDetails = info.fallDetails;
                            }

                            if (!string.IsNullOrWhiteSpace(info.hospitalizationDetail))
                            {
                                strHospitalDetail = info.hospitalizationDetail;
                            }

                            if (!string.IsNullOrWhiteSpace(info.reasonForAppt))
                            {
                                strAptReason = info.reasonForAppt;
                            }
                            if (!string.IsNullOrWhiteSpace(info.speciality))
                            {
                                strPhySpeciality = info.speciality;
                            }
                            if (!string.IsNullOrWhiteSpace(info.changesDetails))
                            {
                                strPhyChangeDetails = info.changesDetails;
                            }
                            if (!string.IsNullOrWhiteSpace(info.incidentDetail))
                            {
                                strIncidentVisit = info.incidentDetail;
                            }
                            if (!string.IsNullOrWhiteSpace(info.procedureDetails))
                            {
                                strProceduresDetails = info.procedureDetails;
                            }
                            if (!string.IsNullOrWhiteSpace(info.rehabDetails))
                            {
                                strRehabDetails = info.rehabDetails;
                            }
                            if (!string.IsNullOrWhiteSpace(info.currentPCP))
                            {
                                strPCPDetails = info.currentPCP;
                            }
                            if (!string.IsNullOrWhiteSpace(info.nameOfNewPCP))
                            {
                                strPCPName = info.nameOfNewPCP;
                            }
                            if (!string.IsNullOrWhiteSpace(info.phoneOfNewPCP))
                            {
                                strPCPNo = info.phoneOfNewPCP;
                            }
                            // Also feeds the date picker, which parses it in createUI, so whatever
                            // the server returns here must be a parseable date.
                            if (!string.IsNullOrWhiteSpace(info.physicianAppointment))
                            {
                                strAppointmentDate = info.physicianAppointment;
                            }
                        }
                    }
                    // Stopped before the ScrollView takes over the content, so the spinner does
                    // not keep running off screen.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;

                    // root is shown before createUI fills it. Rows added afterwards appear in the
                    // same ScrollView, so root must be the one grid every section goes into.
                    Content = new ScrollView
                    {
                        Content = root
                    };

                    // Builds every row from the str* fields filled above. An exception here, for
                    // instance from the date parse, goes to the catch below.
                    createUI();
                }
            }
            catch (Exception ex)
            {
                // Reached by request, parse and createUI failures alike. The spinner is stopped
                // and root is shown, whatever stage failed.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };
                // Tracks the stack trace and message of the failure before any blank rows are
                // built.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS RecentEventsWS/getRecentEvents", new
                    Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
                // index is still 0 only when createUI has not placed a row yet. Worked case: if
                // the saved appointment date fails to parse, falls, hospitalization and discharge
                // papers have already taken rows 0 to 7 and index is 8. createUI is not run again,
                // so those eight rows remain the whole form.
                if (index == 0)
                {
                    createUI();
                }
                // Shown on every failure, after the form is on screen. It is awaited, so
                // ServiceCallGetData finishes only when the user dismisses it.
                await DisplayAlert("Message", "Earlier answers could not be loaded.", "Ok");
            }
        }

        /// <summary>
        /// Must run only once per page. The section StackLayouts are fields that get children
        /// appended, and the shared tap recognizer gets another handler on every call. Two handlers
        /// would toggle each tap twice.
        /// </summary>
        void createUI()
        {
            // Wraps the same root again. When called from ServiceCallGetData, this swaps one
            // ScrollView around root for another, and root stays the page content either way.
            Content = new ScrollView
            {
                Content = root
            };

            // One recognizer is shared by every radio button on the page, so TappedRadio_Tapped
            // tells the groups apart by the ClassId of the tapped button's parent grid.
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

            // Every question heading follows this pattern: addLabels builds it from text and a hex
            // colour, then the size is raised by 3 and the text made bold.
            Label lblLastVisit = addElements.addLabels("Falls since Last Visit?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            // Options for a yes/no group. The list is cleared and refilled before each
            // createRadioGroup call below, and the New Level group is the only one given other
            // options.
            List<string> listRadio = new List<string>();
            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            // Holds the saved answer for the group being built, or stays empty when the server had
            // none. It is cleared and refilled for each question below.
            List<string> list = new List<string>();
            list.Clear();
            if (!string.IsNullOrWhiteSpace(strLastVisit))
            {
                list.Add(strLastVisit);
            }

            // list carries the saved answer, or nothing, into the group. LastVisit is the ClassId
            // that TappedRadio_Tapped compares against to show or hide the falls details.
            gridLastVisit = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "LastVisit");
            gridLastVisit.Margin = new Thickness(6, 0, 0, 0);

            // Each root row must be defined before a child is placed at index. index is then
            // advanced by one per child, so the row count keeps pace with index.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // The heading takes row 0 and the group takes row 1, both defined just above.
            root.Children.Add(lblLastVisit, 0, index);
            index++;
            root.Children.Add(gridLastVisit, 0, index);
            index++;



            // lblLastVisit is reused as a variable for each new heading. The label already placed
            // in root keeps its own object.
            lblLastVisit = addElements.addLabels("If yes, Details", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            stackFalls.Children.Add(lblLastVisit);

            // Detail sections start hidden and are shown only when saved detail text exists. The
            // saved yes/no answer does not decide this. A "Yes" with no details stays hidden until
            // the button is tapped again.
            fmVisitDetails = new Frame() { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false, IsVisible = false };

            // Starts with the loaded fall details, so text saved earlier is back in the editor
            // whether or not the section is shown.
            entryVisitDetails = new Editor { Placeholder = "Enter Here", Text = strVisitDetails, IsVisible = false, AutoSize = EditorAutoSizeOption.TextChanges };

            fmVisitDetails.Content = entryVisitDetails;

            stackFalls.Children.Add(fmVisitDetails);
            if (!string.IsNullOrWhiteSpace(strVisitDetails))
            {
                entryVisitDetails.IsVisible = true;
                stackFalls.IsVisible = true;
                fmVisitDetails.IsVisible = true;
            }
            else
            {
                fmVisitDetails.IsVisible = false;
                entryVisitDetails.IsVisible = false;
                stackFalls.IsVisible = false;
            }

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // stackFalls takes row 2 whether it is visible or not, so the hospitalization question
            // still lands on rows 3 and 4.
            root.Children.Add(stackFalls, 0, index);
            index++;



            lblLastVisit = addElements.addLabels("Hospitalization since last visit?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strHospitalVisit))
            {
                list.Clear();
                list.Add(strHospitalVisit);
            }

            // HospitalLastVisit must match the string TappedRadio_Tapped tests for the
            // hospitalization details.
            gridHospitalVisit = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "HospitalLastVisit");
            gridHospitalVisit.Margin = new Thickness(6, 0, 0, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            root.Children.Add(lblLastVisit, 0, index);
            index++;
            root.Children.Add(gridHospitalVisit, 0, index);
            index++;



            lblLastVisit = addElements.addLabels("If yes, Details:", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            stackHasHospital.Children.Add(lblLastVisit);

            fmHospitalizations = new Frame() { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false, IsVisible = false };

            entryHospitalVisit = new Editor { Placeholder = "Enter Here", Text = strHospitalDetail, IsVisible = false, AutoSize = EditorAutoSizeOption.TextChanges };

            fmHospitalizations.Content = entryHospitalVisit;


            if (!string.IsNullOrWhiteSpace(strHospitalDetail))
            {
                entryHospitalVisit.IsVisible = true;
                stackHasHospital.IsVisible = true;
                fmHospitalizations.IsVisible = true;
            }
            else
            {
                fmHospitalizations.IsVisible = false;
                entryHospitalVisit.IsVisible = false;
                stackHasHospital.IsVisible = false;
            }
            stackHasHospital.Children.Add(fmHospitalizations);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 5, under the hospitalization group in rows 3 and 4.
            root.Children.Add(stackHasHospital, 0, index);
            index++;




            lblLastVisit = addElements.addLabels("Discharge Papers Received?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strPapers))
            {
                list.Add(strPapers);
            }

            // No branch in TappedRadio_Tapped tests papersReceived, so tapping this group only
            // swaps the check images.
            gridPapers = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "papersReceived");
            gridPapers.Margin = new Thickness(6, 0, 0, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            root.Children.Add(lblLastVisit, 0, index);
            index++;
            root.Children.Add(gridPapers, 0, index);
            // The discharge papers group ends on row 7, which leaves index at 8 for the
            // gridAppointment block added further down.
            index++;


            // gridAppointment is a two-column grid. Column 0 holds the questions and column 1
            // their details or the paired field. Rows 0 to 9 are fixed, row 10 is used only when a
            // disaster level is known, and row 11 holds the two plan buttons.
            StackLayout stackLayout = new StackLayout();
            // No ColumnDefinitions are set. The second column comes into being from the children
            // placed at column 1.
            Grid gridAppointment = new Grid { ColumnSpacing = 5 };


            lblLastVisit = addElements.addLabels("Last Physician Appointment", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            // Row 0, column 0 of gridAppointment: the heading above a horizontal pair made of the
            // hidden picker and the visible Entry.
            StackLayout stackLayoutAppt = new StackLayout { Orientation = StackOrientation.Horizontal };

            // Kept invisible. The user picks a date through the Entry next to it, and the save
            // reads the date from this picker.
            dateOfApt = new CustomPicker() { IsVisible = false };
            // Wired before Date is set below. If that assignment raises DateSelected, the handler
            // still records SelectedDate, even though temp_Entry is null and its text write fails
            // inside its own catch.
            dateOfApt.DateSelected += DatePicker_DateSelected;

            // The picker must be added before the Entry, since Text_OnFocused finds it as child 0
            // of this StackLayout.
            stackLayoutAppt.Children.Add(dateOfApt);

            Entry entApt = new Entry { Placeholder = "Select date", HorizontalOptions = LayoutOptions.FillAndExpand };
            var dateApt = entApt;
            // The Entry text is written here directly. Setting dateOfApt.Date below can raise
            // DateSelected while temp_Entry is still null, and that handler would then write
            // nothing.
            if (!string.IsNullOrWhiteSpace(strAppointmentDate))
            {
                dateApt.Text = strAppointmentDate;
                // The saved appointment string must parse with the invariant culture. If it does
                // not, the exception leaves createUI part-way through. The catch in
                // ServiceCallGetData then shows only the rows built so far, with a message.
                dateOfApt.Date = DateTime.Parse(strAppointmentDate, System.Globalization.CultureInfo.InvariantCulture);
            }
            // Focusing this Entry runs Text_OnFocused, which moves focus to the picker at child 0
            // of stackLayoutAppt.
            dateApt.Focused += Text_OnFocused;

            stackLayoutAppt.Children.Add(dateApt);


            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(stackLayoutAppt);
            // Column 0 of row 0. The reason field goes beside it in column 1.
            gridAppointment.Children.Add(stackLayout, 0, 0);


            lblLastVisit = addElements.addLabels("Reason for Appt", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            stackLayout = new StackLayout();
            // Starts with the loaded reason. ServiceSaveData sends whatever Text holds at save
            // time.
            entryReasonApt = new Entry { Placeholder = "Enter Here", Text = strAptReason };


            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(entryReasonApt);
            gridAppointment.Children.Add(stackLayout, 1, 0);


            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Physician Name", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;
            // Row 1, column 0, beside the Any Changes group.
            phyName = new Entry { Placeholder = "Enter Here", Text = strPhyName };

            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(phyName);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridAppointment.Children.Add(stackLayout, 0, 1);


            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Any Changes?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strPhyChanges))
            {
                list.Add(strPhyChanges);
            }

            // phyChanges is the ClassId that ties this group to stackAnyChanges in
            // TappedRadio_Tapped.
            gridPhyChanges = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "phyChanges");

            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(gridPhyChanges);
            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridAppointment.Children.Add(stackLayout, 1, 1);


            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Speciality", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;
            // Row 2, column 0. The physician change details take column 1 of the same row.
            phySpeciality = new Entry { Placeholder = "Enter Here", Text = strPhySpeciality };

            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(phySpeciality);


            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridAppointment.Children.Add(stackLayout, 0, 2);

            lblLastVisit = addElements.addLabels("If yes, details", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            // Built hidden. The check below turns on the frame, the editor and stackAnyChanges
            // together when change details were loaded.
            fmPhysicianDetails = new Frame() { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false, IsVisible = false };

            phyChangeDetails = new Editor { Placeholder = "Enter Here", Text = strPhyChangeDetails, IsVisible = false, AutoSize = EditorAutoSizeOption.TextChanges };

            fmPhysicianDetails.Content = phyChangeDetails;

            if (!string.IsNullOrWhiteSpace(strPhyChangeDetails))
            {
                phyChangeDetails.IsVisible = true;
                stackAnyChanges.IsVisible = true;
                fmPhysicianDetails.IsVisible = true;
            }
            else
            {
                phyChangeDetails.IsVisible = false;
                stackAnyChanges.IsVisible = false;
                fmPhysicianDetails.IsVisible = false;
            }

            // The label and frame are added after visibility was set. Hiding stackAnyChanges hides
            // both, whatever their own flags say.
            stackAnyChanges.Children.Add(lblLastVisit);
            stackAnyChanges.Children.Add(fmPhysicianDetails);
            stackAnyChanges.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Column 1 of row 2, under the Any Changes group in row 1.
            gridAppointment.Children.Add(stackAnyChanges, 1, 2);



            stackLayout = new StackLayout();

            lblLastVisit = addElements.addLabels("Other incidents since last visits?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strOtherIncident))
            {
                list.Add(strOtherIncident);
            }

            // otherIncidents ties this group to stackIncidentsVisit in TappedRadio_Tapped.
            gridOtherIncident = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "otherIncidents");

            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(gridOtherIncident);

            stackLayout.Margin = new Thickness(0, 15, 5, 0);

            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridAppointment.Children.Add(stackLayout, 0, 3);


            lblLastVisit = addElements.addLabels("If yes, details", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            fmIncidentVisits = new Frame() { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false, IsVisible = false };
            // The editor starts with the loaded incident detail text, which is kept even while the
            // section is hidden.
            incidentVisits = new Editor { Placeholder = "Enter Here", Text = strIncidentVisit, IsVisible = false, AutoSize = EditorAutoSizeOption.TextChanges };

            fmIncidentVisits.Content = incidentVisits;

            if (!string.IsNullOrWhiteSpace(strIncidentVisit))
            {
                incidentVisits.IsVisible = true;
                stackIncidentsVisit.IsVisible = true;
                fmIncidentVisits.IsVisible = true;

            }
            else
            {
                incidentVisits.IsVisible = false;
                stackIncidentsVisit.IsVisible = false;
                fmIncidentVisits.IsVisible = false;
            }

            stackIncidentsVisit.Children.Add(lblLastVisit);
            stackIncidentsVisit.Margin = new Thickness(0, 15, 5, 0);
            stackIncidentsVisit.Children.Add(fmIncidentVisits);

            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 3 holds the incidents question in column 0 and its details in column 1.
            gridAppointment.Children.Add(stackIncidentsVisit, 1, 3);



            stackLayout = new StackLayout();

            lblLastVisit = addElements.addLabels("Has client started any new medical treatments?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strUpdateMedTreat))
            {
                list.Add(strUpdateMedTreat);
                stackUpdateTreatment.IsVisible = true;
            }
            else
            {
                stackUpdateTreatment.IsVisible = false;
            }

            // medicalTreat ties this group to stackUpdateTreatment, the label-and-button section
            // in column 1.
            gridMedTreat = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "medicalTreat");

            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(gridMedTreat);
            stackLayout.Margin = new Thickness(0, 15, 5, 0);

            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridAppointment.Children.Add(stackLayout, 0, 4);

            // Medical treatments are edited on their own page. A "Yes" here only reveals the
            // button that opens it.
            lblLastVisit = addElements.addLabels("If yes, please update the medical treatments page", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            Button btnUpdateMT = new Button { Text = "Update Medical Treatments", BorderColor = Color.FromHex("#FF5A09"), BorderWidth = 1, TextColor = Color.FromHex("#FF5A09"), BackgroundColor = Color.White };
            // UpdateMedical_Clicked opens the treatments page for the same client index.
            btnUpdateMT.Clicked += UpdateMedical_Clicked;

            stackUpdateTreatment.Children.Add(lblLastVisit);
            stackUpdateTreatment.Children.Add(btnUpdateMT);

            stackUpdateTreatment.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 4, column 1, beside the medical treatment question.
            gridAppointment.Children.Add(stackUpdateTreatment, 1, 4);


            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Does the client have any upcoming procedures or other medical events?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strProcedures))
            {
                list.Add(strProcedures);
            }

            // procedures ties this group to stackUpEvents in TappedRadio_Tapped.
            gridProcedures = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "procedures");

            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(gridProcedures);
            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridAppointment.Children.Add(stackLayout, 0, 5);


            lblLastVisit = addElements.addLabels("If yes, list the details", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            // This heading, the rehab details heading and the PCP-changed heading are the only
            // ones given a top margin of 20.
            lblLastVisit.Margin = new Thickness(0, 20, 0, 0);
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            fmProcedures = new Frame() { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false, IsVisible = false };

            entryProcedures = new Editor { Placeholder = "Enter Here", Text = strProceduresDetails, IsVisible = false, AutoSize = EditorAutoSizeOption.TextChanges };

            fmProcedures.Content = entryProcedures;

            if (!string.IsNullOrWhiteSpace(strProceduresDetails))
            {
                entryProcedures.IsVisible = true;
                stackUpEvents.IsVisible = true;
                fmProcedures.IsVisible = true;
            }
            else
            {
                entryProcedures.IsVisible = false;
                stackUpEvents.IsVisible = false;
                fmProcedures.IsVisible = false;
            }

            stackUpEvents.Children.Add(lblLastVisit);

            stackUpEvents.Margin = new Thickness(0, 15, 5, 0);

            stackUpEvents.Children.Add(fmProcedures);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 5 holds the procedures question and its details.
            gridAppointment.Children.Add(stackUpEvents, 1, 5);


            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Has client been in rehab since last visit?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strRehab))
            {
                list.Add(strRehab);
            }

            // Rehab ties this group to stackRehabEvents in TappedRadio_Tapped.
            gridRehab = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "Rehab");
            stackLayout.Children.Add(lblLastVisit);

            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            stackLayout.Children.Add(gridRehab);

            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridAppointment.Children.Add(stackLayout, 0, 6);

            lblLastVisit = addElements.addLabels("If yes, list the details", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.Margin = new Thickness(0, 20, 0, 0);
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            fmRehab = new Frame() { Padding = 5, BorderColor = Color.LightGray, BackgroundColor = Color.White, HasShadow = false, IsVisible = false };
            entryRehab = new Editor { Placeholder = "Enter Here", Text = strRehabDetails, IsVisible = false, AutoSize = EditorAutoSizeOption.TextChanges };

            fmRehab.Content = entryRehab;

            if (!string.IsNullOrWhiteSpace(strRehabDetails))
            {
                entryRehab.IsVisible = true;
                stackRehabEvents.IsVisible = true;
                fmRehab.IsVisible = true;
            }
            else
            {
                fmRehab.IsVisible = false;
                entryRehab.IsVisible = false;
                stackRehabEvents.IsVisible = false;

            }
            stackRehabEvents.Children.Add(lblLastVisit);

            stackRehabEvents.Margin = new Thickness(0, 15, 5, 0);

            stackRehabEvents.Children.Add(fmRehab);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 6 holds the rehab question and its details.
            gridAppointment.Children.Add(stackRehabEvents, 1, 6);


            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Current PCP on Record", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;
            // The current PCP on record, prefilled from the load and never hidden by any answer.
            entryPCP = new Entry { Placeholder = "Enter Here", Text = strPCPDetails };

            stackLayout.Children.Add(lblLastVisit);

            stackLayout.Children.Add(entryPCP);
            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 7, column 0. The Has PCP Changed group goes beside it.
            gridAppointment.Children.Add(stackLayout, 0, 7);




            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Has the disaster level for this client changed?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strClientChanged))
            {
                list.Add(strClientChanged);
            }

            // No branch in TappedRadio_Tapped handles ClientChanged, so this group shows or hides
            // nothing when tapped.
            gridClientChanged = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "ClientChanged");
            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(gridClientChanged);
            stackLayout.Margin = new Thickness(0, 15, 5, 0);

            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 8, column 0, across from the new PCP name in column 1.
            gridAppointment.Children.Add(stackLayout, 0, 8);


            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Has PCP Changed?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.Margin = new Thickness(0, 20, 0, 0);
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            listRadio.Clear();
            listRadio.Add("Yes");
            listRadio.Add("No");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strPCPChanged))
            {
                list.Add(strPCPChanged);
            }

            // PCPChanged ties this group to stackChangedPCP and entryPCPName in
            // TappedRadio_Tapped.
            gridPCPChanged = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "PCPChanged");
            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(gridPCPChanged);
            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Placed at row 7 beside "Current PCP on Record"; the new PCP name and phone follow in
            // rows 8 and 9 of the same column.
            gridAppointment.Children.Add(stackLayout, 1, 7);




            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("New Level", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;

            // The only group with four options. Its checked text is read back as strLevel and sent
            // as currentLevel.
            listRadio.Clear();
            listRadio.Add("Level 1");
            listRadio.Add("Level 2");
            listRadio.Add("Level 3");
            listRadio.Add("Level 4");

            list.Clear();
            if (!string.IsNullOrWhiteSpace(strLevel))

            {
                list.Add(strLevel);
            }

            // Built with the same ClassId as the disaster-changed group above, so a tap on either
            // only swaps images.
            gridLevel = radioGroup.createRadioGroup(listRadio, list, tappedRadioBtn, "ClientChanged");
            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(gridLevel);
            stackLayout.Margin = new Thickness(0, 15, 5, 0);

            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 9, column 0.
            gridAppointment.Children.Add(stackLayout, 0, 9);




            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("If yes, name of new PCP?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;
            // Only the name entry follows the "Has PCP Changed?" answer. The phone entry below is
            // always visible.
            entryPCPName = new Entry { Placeholder = "Enter PCP Name", Text = strPCPName, IsVisible = false };


            // Shown at load only when a new PCP name was saved. A saved Yes without a name stays
            // hidden until the group is tapped again.
            if (!string.IsNullOrWhiteSpace(strPCPName))
            {
                entryPCPName.IsVisible = true;
                stackChangedPCP.IsVisible = true;
            }
            else
            {
                entryPCPName.IsVisible = false;
                stackChangedPCP.IsVisible = false;

            }
            stackChangedPCP.Children.Add(lblLastVisit);
            stackChangedPCP.Children.Add(entryPCPName);
            stackChangedPCP.Margin = new Thickness(0, 15, 5, 0);

            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 8, column 1.
            gridAppointment.Children.Add(stackChangedPCP, 1, 8);


            stackLayout = new StackLayout();
            lblLastVisit = addElements.addLabels("Phone of new PCP?", "#000000", 10);
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.FontAttributes = FontAttributes.Bold;
            // Prefilled from the loaded phone and sent back as typed.
            entryPhoneNo = new Entry { Placeholder = "Enter Here", Text = strPCPNo };

            stackLayout.Children.Add(lblLastVisit);
            stackLayout.Children.Add(entryPhoneNo);
            stackLayout.Margin = new Thickness(0, 15, 5, 0);

            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 9, column 1, beside the level group.
            gridAppointment.Children.Add(stackLayout, 1, 9);



            // The current level is shown read-only and only when the server sent one. Row 10 then
            // spans both columns so the label and value sit on one line.
            if (!string.IsNullOrWhiteSpace(currentDisasterLevel))
            {
                // Two labels side by side: the fixed heading, then the level text exactly as it
                // was loaded.
                StackLayout stackDisaster = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 10, 0, 0) };
                lblLastVisit = addElements.addLabels("Current Disaster Level: ", "#000000", 10);
                lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
                lblLastVisit.FontAttributes = FontAttributes.Bold;
                stackDisaster.Children.Add(lblLastVisit);

                lblLastVisit = addElements.addLabels(currentDisasterLevel, "#000000", 10);
                lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
                stackDisaster.Children.Add(lblLastVisit);

                gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                gridAppointment.Children.Add(stackDisaster, 0, 10);
                // Spanning both columns keeps the value on the same line as its heading.
                Grid.SetColumnSpan(stackDisaster, 2);
                index++;
            }

            stackLayout = new StackLayout();
            Button btnDisasterPlan = new Button { Text = "Update Disaster Plan", BorderColor = Color.FromHex("#FF5A09"), BackgroundColor = Color.White, TextColor = Color.FromHex("#FF5A09"), BorderWidth = 1 };
            // UpdateDisaster tracks the click and then pushes the disaster level page.
            btnDisasterPlan.Clicked += UpdateDisaster;

            stackLayout.Children.Add(btnDisasterPlan);



            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Row 11, column 0. The discharge plan button sits in column 1.
            gridAppointment.Children.Add(stackLayout, 0, 11);

            stackLayout = new StackLayout();

            Button btnDischargePlan = new Button { Text = "Update Discharge Plan", BorderColor = Color.FromHex("#FF5A09"), BackgroundColor = Color.White, TextColor = Color.FromHex("#FF5A09"), BorderWidth = 1 };
            // UpdateDischarge_Clicked tracks the click and then pushes the discharge planning
            // page.
            btnDischargePlan.Clicked += UpdateDischarge_Clicked;

            stackLayout.Children.Add(btnDischargePlan);

            stackLayout.Margin = new Thickness(0, 15, 5, 0);
            gridAppointment.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridAppointment.Children.Add(stackLayout, 1, 11);

            // The whole two-column block takes a single row of root.
            root.Children.Add(gridAppointment, 0, index);
            index++;

            // This label also works as a link: the tap recognizer added below opens the past
            // appointments page.
            lblLastVisit = addElements.addLabels("Past Appointments", "#000000", 10);
            // Underlined and italic so the label reads as a link, with a margin of 10 on every
            // side.
            lblLastVisit.FontSize = lblLastVisit.FontSize + 3;
            lblLastVisit.TextDecorations = TextDecorations.Underline;
            lblLastVisit.FontAttributes = FontAttributes.Italic;
            lblLastVisit.Margin = new Thickness(10, 10, 10, 10);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblLastVisit, 0, index);
            index++;

            // A separate recognizer for this label, so its taps never reach TappedRadio_Tapped.
            var tapGestureAlertsChanges = new TapGestureRecognizer();
            tapGestureAlertsChanges.Tapped += TapGestureAlertsChanges_Tapped;
            lblLastVisit.GestureRecognizers.Add(tapGestureAlertsChanges);


            // On iOS the button uses the large named font and a 40 height instead of medium and
            // 50.
            Button btnActSave = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold, TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)), BackgroundColor = Color.FromHex("#FF5A09"), Margin = new Thickness(0, 10, 0, 5), HeightRequest = 50 };
            if (Device.RuntimePlatform == "iOS")
            {
                btnActSave.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                btnActSave.HeightRequest = 40;
            }
            // Save runs through SaveBtn_Clicked into ServiceSaveData.
            btnActSave.Clicked += SaveBtn_Clicked;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // The save button is the last row createUI adds to root.
            root.Children.Add(btnActSave, 0, index);
            index++;
        }

        /// <summary>
        /// PushAsync is not awaited, so the catch only sees errors thrown before it returns its
        /// task.
        /// </summary>
        void UpdateMedical_Clicked(object sender, EventArgs e)
        {
            // Empty catch: a failure before the push returns leaves this page as it was, with no
            // message.
            try
            {
                // Opens treatments for the same client index, with this page left beneath it on
                // the navigation stack.
                Navigation.PushAsync(new Treatments_Treat(clientIndex));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the Entry last focused through Text_OnFocused. If the date changes before any
        /// focus, temp_Entry is null and the empty catch absorbs the error.
        /// </summary>
        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                // Set first, so SelectedDate still holds the picked date even when the text write
                // below fails. ServiceSaveData then sends the picker date.
                SelectedDate = e.NewDate;

                Format = "MM-dd-yyyy";
                if (!string.IsNullOrEmpty(Format))
                {
                    e.NewDate.ToString("MM-dd-yyyy");
                }
                else
                {
                    e.NewDate.ToString(Format);
                }

                // Format is set just above, so the entry always gets MM-dd-yyyy text, the same
                // pattern the save sends as physicianAppointment.
                this.temp_Entry.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString(Format) : e.NewDate.ToString("MM-dd-yyyy");


            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// The visible Entry only stands in for the date. Focusing it moves focus to the hidden
        /// picker, which must be child 0 of the same horizontal StackLayout, as createUI adds it
        /// before the Entry.
        /// </summary>
        void Text_OnFocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Remembered so DatePicker_DateSelected knows which Entry to fill. It stays null
                // until the user has focused the entry once.
                temp_Entry = (Entry)sender;
                // The Entry's parent must be the horizontal StackLayout from createUI, with the
                // picker as child 0. If either cast fails, the empty catch ends the focus event
                // and no picker opens.
                StackLayout temp_StackLayout = (StackLayout)temp_Entry.Parent;
                DatePicker picker = (DatePicker)temp_StackLayout.Children[0];
                // On iOS, the unfocus and picker focus are posted to the main thread to run after
                // the Focused event returns, rather than inside it.
                if (Device.RuntimePlatform == Device.iOS)
                {

                    Device.BeginInvokeOnMainThread(() =>
                    {

                        this.temp_Entry.Unfocus();
                        picker.Focus();
                    });
                }
                else
                {

                    // The Entry is unfocused before the picker gets focus, the same order as the
                    // iOS branch.
                    this.temp_Entry.Unfocus();
                    picker.Focus();
                }

            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// async void, as the Clicked event requires. ServiceSaveData catches its own errors, so
        /// nothing escapes into the event.
        /// </summary>
        async void SaveBtn_Clicked(object sender, EventArgs e)
        {

            // While the save runs, the spinner is the page content, so the save button is off
            // screen until one of the endings puts root back.
            await ServiceSaveData();
        }

        /// <summary>
        /// Opens the disaster level page for the same client index. Answers not yet saved here stay
        /// on this page underneath.
        /// </summary>
        async void UpdateDisaster(object sender, EventArgs e)
        {
            // Tracks the click with the user's email before navigating.
            Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Update Disaster Plan", new Segment.Model.Properties() { { "User Email", Settings.Email } });
            await Navigation.PushAsync(new Disaster_Level(clientIndex));
        }
        /// <summary>
        /// Opens discharge planning for the same client index after tracking the click. Like
        /// UpdateDisaster, it leaves unsaved answers on this page.
        /// </summary>
        async void UpdateDischarge_Clicked(object sender, EventArgs e)
        {
            Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Update Discharge Plan", new Segment.Model.Properties() { { "User Email", Settings.Email } });
            await Navigation.PushAsync(new Discharge_Planning(clientIndex));
        }

        /// <summary>
        /// Collects every answer and detail into Req_RecentEvents and posts it. Only a success code
        /// closes the page. Other codes show "Data not saved" and keep the entries. Exceptions,
        /// including a non-2xx status or a missing nurseId, restore the form and show "Data not saved".
        /// </summary>
        public async Task ServiceSaveData()
        {
            // The spinner replaces the form while saving. root and its controls are kept, so every
            // path that ends here puts the same form back with the user's input intact.
            Content = indicator;
            // Stays on until one of the endings below restores root.
            indicator.IsVisible = true;
            indicator.IsRunning = true;


            try
            {
                // Fields are filled one by one below. Any that are left unset keep the defaults of
                // Req_RecentEvents.
                Req_RecentEvents dataJson = new Req_RecentEvents();
                // Uses the same clientIndex slot as the load. An out-of-range index throws to the
                // outer catch.
                dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                // Application properties must hold "nurseId" by now. Without it the indexer throws
                // and the save goes to the outer catch.
                dataJson.nurseUUID = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();

                // Radio answers are read back from the grids at save time. The str* fields loaded
                // earlier are replaced by what is checked now.
                strLastVisit = await radioGroup.GetSelectedValue(gridLastVisit);
                // Each await reads one grid in turn. The returned text replaces the loaded answer
                // field, so a group the user cleared drops out of the request below.
                strHospitalVisit = await radioGroup.GetSelectedValue(gridHospitalVisit);
                strPapers = await radioGroup.GetSelectedValue(gridPapers);
                strPhyChanges = await radioGroup.GetSelectedValue(gridPhyChanges);
                strOtherIncident = await radioGroup.GetSelectedValue(gridOtherIncident);
                strUpdateMedTreat = await radioGroup.GetSelectedValue(gridMedTreat);
                strProcedures = await radioGroup.GetSelectedValue(gridProcedures);
                strRehab = await radioGroup.GetSelectedValue(gridRehab);
                // The level group's checked text goes into strLevel and is sent as currentLevel.
                strLevel = await radioGroup.GetSelectedValue(gridLevel);
                strClientChanged = await radioGroup.GetSelectedValue(gridClientChanged);
                strPCPChanged = await radioGroup.GetSelectedValue(gridPCPChanged);

                // Unanswered questions are left unset on the request rather than sent as blank.
                if (!string.IsNullOrWhiteSpace(strLastVisit))
                {
                    dataJson.fallsSinceLastVisit = strLastVisit;
                }

                // An error while formatting the date is swallowed here, so the rest of the request
                // is still sent without physicianAppointment.
                try
                {
                    // Reads the hidden picker, not the Entry text. It is sent only when a date was
                    // loaded or chosen, so the picker's default date is never sent.
                    if (SelectedDate.HasValue || !string.IsNullOrWhiteSpace(strAppointmentDate))
                    {
                        // Formatted with literal hyphens, month first. Day 5 of month 3 becomes
                        // 03-05 followed by the four-digit year, the same layout
                        // DatePicker_DateSelected writes into the Entry.
                        strAppointmentDate = dateOfApt.Date.ToString("MM-dd-yyyy");
                        dataJson.physicianAppointment = strAppointmentDate;
                    }
                }
                catch (Exception ee)
                {

                }
                // The remaining answers follow the same rule: a blank or null reading leaves the
                // request field unset.
                if (!string.IsNullOrWhiteSpace(strHospitalVisit))
                {
                    dataJson.hospitalizationSinceLastVisit = strHospitalVisit;
                }
                if (!string.IsNullOrWhiteSpace(strPapers))
                {
                    dataJson.dXPaperReceived = strPapers;
                }
                if (!string.IsNullOrWhiteSpace(strPhyChanges))
                {
                    dataJson.anyChanges = strPhyChanges;
                }
                if (!string.IsNullOrWhiteSpace(strOtherIncident))
                {
                    dataJson.incidentsSinceLastVisits = strOtherIncident;
                }
                if (!string.IsNullOrWhiteSpace(strPCPChanged))
                {
                    dataJson.hasPCPChanged = strPCPChanged;
                }
                if (!string.IsNullOrWhiteSpace(strUpdateMedTreat))
                {
                    dataJson.anyNewMedicalTreatment = strUpdateMedTreat;
                }
                if (!string.IsNullOrWhiteSpace(strProcedures))
                {
                    dataJson.anyUpcomingProcedure = strProcedures;
                }
                if (!string.IsNullOrWhiteSpace(strRehab))
                {
                    dataJson.hasBeenRehab = strRehab;
                }
                if (!string.IsNullOrWhiteSpace(strLevel))
                {
                    dataJson.currentLevel = strLevel;
                }
                if (!string.IsNullOrWhiteSpace(strClientChanged))
                {
                    dataJson.hasDiasasterLevelChanged = strClientChanged;
                }
                // Detail texts are read even when their sections are hidden by a "No" answer, so
                // hidden text is still sent. Each catch falls back to "" if reading the control
                // throws.
                try
                {
                    // Read even while stackChangedPCP is hidden by a No answer.
                    dataJson.nameOfNewPCP = entryPCPName.Text;
                }
                catch (Exception ex)
                {
                    dataJson.nameOfNewPCP = "";
                }
                try
                {
                    // The current PCP text is read on every save, since its entry is never hidden.
                    dataJson.currentPCP = entryPCP.Text;
                }
                catch (Exception ex)
                {
                    dataJson.currentPCP = "";
                }
                try
                {
                    dataJson.phoneOfNewPCP = entryPhoneNo.Text;
                }
                catch (Exception ex)
                {
                    dataJson.phoneOfNewPCP = "";
                }

                try
                {
                    dataJson.procedureDetails = entryProcedures.Text;

                }
                catch (Exception ex)
                {
                    dataJson.procedureDetails = "";

                }
                try
                {
                    dataJson.fallDetails = entryVisitDetails.Text;

                }
                catch (Exception ex)
                {
                    dataJson.fallDetails = "";
                }

                try
                {
                    dataJson.reasonForAppt = entryReasonApt.Text;

                }
                catch (Exception ex)
                {
                    dataJson.reasonForAppt = "";
                }

                try
                {
                    dataJson.physicianName = phyName.Text;

                }
                catch (Exception ex)
                {
                    dataJson.physicianName = "";
                }

                try
                {
                    dataJson.changesDetails = phyChangeDetails.Text;

                }
                catch (Exception ex)
                {
                    dataJson.changesDetails = "";
                }

                try
                {
                    dataJson.speciality = phySpeciality.Text;

                }
                catch (Exception ex)
                {
                    dataJson.speciality = "";
                }

                try
                {
                    dataJson.incidentDetail = incidentVisits.Text;

                }
                catch (Exception ex)
                {
                    dataJson.incidentDetail = "";
                }

                try
                {
                    dataJson.hospitalizationDetail = entryHospitalVisit.Text;

                }
                catch (Exception ex)
                {
                    dataJson.hospitalizationDetail = "";
                }

                // Unlike the other detail editors, rehab details are only sent when non-blank, and
                // strRehabDetails is kept in step with them.
                if (!string.IsNullOrWhiteSpace(entryRehab.Text))
                {
                    // Blank rehab text leaves rehabDetails unset and keeps the old
                    // strRehabDetails.
                    dataJson.rehabDetails = entryRehab.Text;
                    strRehabDetails = entryRehab.Text;
                }

                // Both calls on this page key the record by the same clientIndex entries in
                // Date_Shifts.
                dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];

                using (var cl = new HttpClient())
                {
                    var contentType = "application/json";
                    // Posts the serialized request as UTF-8 JSON. EnsureSuccessStatusCode turns
                    // any non-2xx status into an exception handled by the outer catch.
                    string adduserWS = "";
                    // The add endpoint on the same service as the load call.
                    adduserWS = "https://api.visitcare.example/WebServices-0.0.1-SNAPSHOT/api/RecentEventsWS/addRecentEvents";


                    // Serializes dataJson once for the body. The status is checked only after the
                    // call returns.
                    var Response = await cl.PostAsync(adduserWS, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                    var requestObject = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    Response.EnsureSuccessStatusCode();

                    var json = await Response.Content.ReadAsStringAsync();
                    // Only responseCode and responseMessage are read from the parsed reply.
                    var jsonObjects = JsonConvert.DeserializeObject<Response_Status>(json);

                    string statusCode = jsonObjects.responseCode;

                    // The form is put back before any alert, so the user sees their entries behind
                    // the message.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView
                    {
                        Content = root
                    };
                    // Tracks the response before the code is checked, so failed saves are logged
                    // too.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS RecentEventsWS/addRecentEvents", new
                        Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code", jsonObjects.responseCode }, { "Response Message", jsonObjects.responseMessage } });

                    // Same "102" success code as the load call.
                    if (statusCode.Equals("102"))
                    {
                        // Awaited, so the tab is recorded and the page closed only after the user
                        // dismisses the alert.
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        // Marks the "SV_Recents" tab as done for this appointment. A failure here
                        // is swallowed so the page still closes after a successful save.
                        try
                        {
                            // Each successful save raises the count again and appends another
                            // entry to AllTabsList, even for a tab already marked.
                            AssessmentsView.SupervisoryCount = AssessmentsView.SupervisoryCount + 1;
                            var checkTabsDB = new CheckTabsModel();
                            var checkTab = new AddCheckTabs();

                            // Keyed by the same appointment id the request used.
                            checkTab.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            checkTab.isTabChecked = true;
                            // Holds the count after the increment just above.
                            checkTab.supervisoryTabCount = AssessmentsView.SupervisoryCount;
                            checkTab.tabName = "SV_Recents";

                            checkTabsDB.DataList.Add(checkTab);
                            AssessmentsView.AllTabsList.Add(checkTab);
                            // The stored row carries the whole AllTabsList, including entries from
                            // earlier tabs and earlier saves.
                            CheckedTabs_Table tabsData = new CheckedTabs_Table
                            {
                                TabName = "SV_Recents",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList

                            };
                            // Awaited inside the try. A database error is swallowed, and PopAsync
                            // still runs.
                            await dBConnection.AddCheckedTabs(tabsData);
                        }
                        catch (Exception )
                        {
                        }
                        // The page closes only after a successful save. On "Data not saved" the
                        // user stays on the filled-in form.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        // The form is already back on screen, so the user can change answers and
                        // save again.
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }


                }
            }
            catch (Exception ex)
            {
                // Any exception ends here with the form restored, including a request failure or a
                // missing id.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };
                // Tracks the stack trace and message, then tells the user the data was not saved.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS RecentEventsWS/addRecentEvents", new
                        Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// Handles a tap on any radio button created by createRadioGroup. A checked image means the
        /// tap unchecks that button. Otherwise the tapped button is checked and its siblings
        /// unchecked. After the image change, the group's ClassId picks which detail section to
        /// show or hide, and a button's label text picks which way. Groups nested in
        /// gridAppointment finish in the try path. Groups placed directly in root fail the
        /// StackLayout cast and are handled in the catch path.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                // sender is one radio button: a StackLayout with an Image at child 0 and a Label
                // at child 1, inside a Grid whose ClassId names the question. All the casts below
                // depend on that shape.
                StackLayout tappedLayout = (StackLayout)sender;
                // The radio grid. Its ClassId is the name passed to createRadioGroup.
                Grid gridParent = (Grid)tappedLayout.Parent;
                // The tapped button's position in its group, compared with each loop index below
                // to find the one to check.
                var childIndex = gridParent.Children.IndexOf(tappedLayout);
                Image child = (Image)((StackLayout)gridParent.Children[childIndex]).Children[0];
                // Holds only for groups nested in a StackLayout inside gridAppointment. A group
                // added straight to root has a Grid parent, and the cast throws into the catch
                // below.
                StackLayout parentLayout = (StackLayout)gridParent.Parent;
                int parentIndex = parentLayout.Children.IndexOf(gridParent);

                // The title label must be the child just before the group in its StackLayout.
                // Every nested section adds its label before its radio grid, and the index would
                // be -1 if that order were reversed.
                Label labelTitle = (Label)parentLayout.Children[parentIndex - 1];
                Image image = (Image)tappedLayout.Children[0];
                // The label text, such as Yes, No or a level, is what the visibility branches
                // compare.
                Label labelNo = (Label)tappedLayout.Children[1];

                // A string assigned to Image.Source becomes a FileImageSource, which prints as
                // "File: " followed by the file name. This comparison is the only way a checked
                // button is recognised, so the image file names here and at the assignments must
                // stay in step.
                if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    // Tapping a button that is already checked unchecks it, so a group can end
                    // with no button checked at all.
                    image.Source = "NU_radio_unchecked.png";


                    // With nothing left checked, the falls and hospitalization details are hidden.
                    // Their editors keep their text, and it is still sent on save.
                    if (gridParent.ClassId.Equals("LastVisit"))
                    {
                        entryVisitDetails.IsVisible = false;
                        stackFalls.IsVisible = false;
                        fmVisitDetails.IsVisible = false;
                    }

                    else if (gridParent.ClassId.Equals("HospitalLastVisit"))
                    {
                        entryHospitalVisit.IsVisible = false;
                        stackHasHospital.IsVisible = false;
                        fmHospitalizations.IsVisible = false;
                    }

                    else if (gridParent.ClassId.Equals("phyChanges"))
                    {
                        // The section follows the button just cleared: clearing Yes leaves the
                        // change details shown, and clearing No leaves them hidden.
                        if (labelNo.Text.Equals("Yes"))
                        {
                            phyChangeDetails.IsVisible = true;
                            stackAnyChanges.IsVisible = true;
                            fmPhysicianDetails.IsVisible = true;
                        }
                        else
                        {
                            phyChangeDetails.IsVisible = false;
                            stackAnyChanges.IsVisible = false;
                            fmPhysicianDetails.IsVisible = false;
                        }
                    }

                    else if (gridParent.ClassId.Equals("procedures"))
                    {
                        // Clearing No hides the procedure details, and clearing any other button
                        // shows them.
                        if (labelNo.Text.Equals("No"))
                        {
                            entryProcedures.IsVisible = false;
                            stackUpEvents.IsVisible = false;
                            fmProcedures.IsVisible = false;
                        }
                        else
                        {
                            fmProcedures.IsVisible = true;
                            entryProcedures.IsVisible = true;
                            stackUpEvents.IsVisible = true;
                        }
                    }
                    else if (gridParent.ClassId.Equals("Rehab"))
                    {
                        if (labelNo.Text.Equals("No"))
                        {
                            entryRehab.IsVisible = false;
                            stackRehabEvents.IsVisible = false;
                            fmRehab.IsVisible = false;
                        }
                        else
                        {
                            fmRehab.IsVisible = true;
                            entryRehab.IsVisible = true;
                            stackRehabEvents.IsVisible = true;
                        }
                    }
                    else if (gridParent.ClassId.Equals("PCPChanged"))
                    {
                        // Clearing No hides the new PCP name, and clearing any other button shows
                        // it.
                        if (labelNo.Text.Equals("No"))
                        {
                            entryPCPName.IsVisible = false;
                            stackChangedPCP.IsVisible = false;
                        }
                        else
                        {
                            entryPCPName.IsVisible = true;
                            stackChangedPCP.IsVisible = true;
                        }
                    }
                    else if (gridParent.ClassId.Equals("otherIncidents"))
                    {
                        if (labelNo.Text.Equals("No"))
                        {
                            incidentVisits.IsVisible = false;
                            stackIncidentsVisit.IsVisible = false;
                            fmIncidentVisits.IsVisible = false;
                        }
                        else
                        {
                            incidentVisits.IsVisible = true;
                            stackIncidentsVisit.IsVisible = true;
                            fmIncidentVisits.IsVisible = true;
                        }
                    }
                    else if (gridParent.ClassId.Equals("medicalTreat"))
                    {
                        // Clearing No hides the update-treatments section, and clearing any other
                        // button shows it.
                        if (labelNo.Text.Equals("No"))
                        {
                            stackUpdateTreatment.IsVisible = false;
                        }
                        else
                        {
                            stackUpdateTreatment.IsVisible = true;
                        }
                    }
                }
                else
                {
                    // Checks the tapped button and unchecks every other button in the same group,
                    // so at most one answer per question is checked.
                    for (int i = 0; i < gridParent.Children.Count; i++)
                    {
                        // Each child of the group grid must be a StackLayout holding an image and
                        // then a label, or this cast throws.
                        StackLayout radio = (StackLayout)gridParent.Children[i];
                        Image image1 = (Image)radio.Children[0];
                        Label labelNo1 = (Label)radio.Children[1];
                        // Only the tapped position gets the checked image. Every other button in
                        // the group is unchecked in the else branch.
                        if (i == childIndex)
                        {
                            image1.Source = "NU_checked_radio.png";

                            if (gridParent.ClassId.Equals("LastVisit"))
                            {
                                if (labelNo1.Text.Equals("Yes"))
                                {
                                    entryVisitDetails.IsVisible = true;
                                    stackFalls.IsVisible = true;
                                    fmVisitDetails.IsVisible = true;
                                }
                                else
                                {
                                    stackFalls.IsVisible = false;
                                    entryVisitDetails.IsVisible = false;
                                    fmVisitDetails.IsVisible = false;
                                }
                            }

                            else if (gridParent.ClassId.Equals("HospitalLastVisit"))
                            {
                                if (labelNo1.Text.Equals("Yes"))
                                {
                                    entryHospitalVisit.IsVisible = true;
                                    stackHasHospital.IsVisible = true;
                                    fmHospitalizations.IsVisible = true;
                                }
                                else
                                {
                                    fmHospitalizations.IsVisible = false;
                                    entryHospitalVisit.IsVisible = false;
                                    stackHasHospital.IsVisible = false;
                                }
                            }
                            else if (gridParent.ClassId.Equals("phyChanges"))
                            {
                                // The tapped button's own label decides: Yes shows the change
                                // details, and anything else hides them.
                                if (labelNo1.Text.Equals("Yes"))
                                {
                                    phyChangeDetails.IsVisible = true;
                                    stackAnyChanges.IsVisible = true;
                                    fmPhysicianDetails.IsVisible = true;
                                }
                                else
                                {
                                    phyChangeDetails.IsVisible = false;
                                    stackAnyChanges.IsVisible = false;
                                    fmPhysicianDetails.IsVisible = false;
                                }
                            }
                            else if (gridParent.ClassId.Equals("procedures"))
                            {
                                if (labelNo1.Text.Equals("No"))
                                {
                                    entryProcedures.IsVisible = false;
                                    stackUpEvents.IsVisible = false;
                                    fmProcedures.IsVisible = false;
                                }
                                else
                                {
                                    fmProcedures.IsVisible = true;
                                    entryProcedures.IsVisible = true;
                                    stackUpEvents.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("Rehab"))
                            {
                                if (labelNo1.Text.Equals("No"))
                                {
                                    entryRehab.IsVisible = false;
                                    stackRehabEvents.IsVisible = false;
                                    fmRehab.IsVisible = false;
                                }
                                else
                                {
                                    fmRehab.IsVisible = true;
                                    entryRehab.IsVisible = true;
                                    stackRehabEvents.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("PCPChanged"))
                            {
                                if (labelNo1.Text.Equals("No"))
                                {
                                    entryPCPName.IsVisible = false;
                                    stackChangedPCP.IsVisible = false;
                                }
                                else
                                {
                                    entryPCPName.IsVisible = true;
                                    stackChangedPCP.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("otherIncidents"))
                            {
                                if (labelNo1.Text.Equals("No"))
                                {
                                    incidentVisits.IsVisible = false;
                                    stackIncidentsVisit.IsVisible = false;
                                    fmIncidentVisits.IsVisible = false;
                                }
                                else
                                {
                                    incidentVisits.IsVisible = true;
                                    stackIncidentsVisit.IsVisible = true;
                                    fmIncidentVisits.IsVisible = true;
                                }

                            }
                            else if (gridParent.ClassId.Equals("medicalTreat"))
                            {
                                if (labelNo1.Text.Equals("No"))
                                {
                                    stackUpdateTreatment.IsVisible = false;
                                }
                                else
                                {
                                    stackUpdateTreatment.IsVisible = true;
                                }

                            }
                        }
                        else
                        {
                            image1.Source = "NU_radio_unchecked.png";


                            if (gridParent.ClassId.Equals("LastVisit"))
                            {
                                stackFalls.IsVisible = false;
                                entryVisitDetails.IsVisible = false;
                                fmVisitDetails.IsVisible = false;
                            }

                            else if (gridParent.ClassId.Equals("HospitalLastVisit"))
                            {
                                entryHospitalVisit.IsVisible = false;
                                stackHasHospital.IsVisible = false;
                                fmHospitalizations.IsVisible = false;
                            }

                            else if (gridParent.ClassId.Equals("phyChanges"))
                            {
                                // For the other buttons, the test reads labelNo, the tapped
                                // button's label, not labelNo1, so every pass agrees with the
                                // tapped branch. With Yes then No, tapping Yes shows the details
                                // at position 0, and position 1 shows them again. Tapping No hides
                                // them at both positions.
                                if (labelNo.Text.Equals("Yes"))
                                {
                                    phyChangeDetails.IsVisible = true;
                                    stackAnyChanges.IsVisible = true;
                                    fmPhysicianDetails.IsVisible = true;
                                }
                                else
                                {
                                    fmPhysicianDetails.IsVisible = false;
                                    phyChangeDetails.IsVisible = false;
                                    stackAnyChanges.IsVisible = false;
                                }
                            }

                            else if (gridParent.ClassId.Equals("procedures"))
                            {
                                // As above, the tapped label decides, so the section ends in the
                                // state the tapped button set, whatever its position.
                                if (labelNo.Text.Equals("No"))
                                {
                                    entryProcedures.IsVisible = false;
                                    stackUpEvents.IsVisible = false;
                                    fmProcedures.IsVisible = false;
                                }
                                else
                                {
                                    fmProcedures.IsVisible = true;
                                    entryProcedures.IsVisible = true;
                                    stackUpEvents.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("Rehab"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    entryRehab.IsVisible = false;
                                    stackRehabEvents.IsVisible = false;
                                    fmRehab.IsVisible = false;
                                }
                                else
                                {
                                    entryRehab.IsVisible = true;
                                    fmRehab.IsVisible = true;
                                    stackRehabEvents.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("PCPChanged"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    entryPCPName.IsVisible = false;
                                    stackChangedPCP.IsVisible = false;
                                }
                                else
                                {
                                    entryPCPName.IsVisible = true;
                                    stackChangedPCP.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("otherIncidents"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    incidentVisits.IsVisible = false;
                                    stackIncidentsVisit.IsVisible = false;
                                    fmIncidentVisits.IsVisible = false;
                                }
                                else
                                {
                                    incidentVisits.IsVisible = true;
                                    stackIncidentsVisit.IsVisible = true;
                                    fmIncidentVisits.IsVisible = true;
                                }

                            }
                            else if (gridParent.ClassId.Equals("medicalTreat"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    stackUpdateTreatment.IsVisible = false;
                                }
                                else
                                {
                                    stackUpdateTreatment.IsVisible = true;
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // The radio groups for falls, hospitalization and discharge papers sit directly in
                // root, a Grid, so the cast to StackLayout in the try block throws for them. This
                // block then redoes the toggle without the title lookup, and it is the path those
                // three groups always take.
                StackLayout tappedLayout = (StackLayout)sender;
                Grid gridParent = (Grid)tappedLayout.Parent;
                var childIndex = gridParent.Children.IndexOf(tappedLayout);
                Image child = (Image)((StackLayout)gridParent.Children[childIndex]).Children[0];
                Image image = (Image)tappedLayout.Children[0];
                Label labelNo = (Label)tappedLayout.Children[1];
                // Same unchecking rule as in the try block: a second tap on the checked button
                // clears the answer.
                if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    // For a root-level group, clearing a button hides the falls or hospitalization
                    // details, whichever button was cleared.
                    image.Source = "NU_radio_unchecked.png";


                    if (gridParent.ClassId.Equals("LastVisit"))
                    {
                        entryVisitDetails.IsVisible = false;
                        stackFalls.IsVisible = false;
                        fmVisitDetails.IsVisible = false;
                    }

                    else if (gridParent.ClassId.Equals("HospitalLastVisit"))
                    {
                        entryHospitalVisit.IsVisible = false;
                        stackHasHospital.IsVisible = false;
                        fmHospitalizations.IsVisible = false;
                    }

                    else if (gridParent.ClassId.Equals("phyChanges"))
                    {
                        if (labelNo.Text.Equals("Yes"))
                        {
                            phyChangeDetails.IsVisible = true;
                            stackAnyChanges.IsVisible = true;
                            fmPhysicianDetails.IsVisible = true;
                        }
                        else
                        {
                            phyChangeDetails.IsVisible = false;
                            stackAnyChanges.IsVisible = false;
                            fmPhysicianDetails.IsVisible = false;
                        }
                    }

                    else if (gridParent.ClassId.Equals("procedures"))
                    {
                        if (labelNo.Text.Equals("No"))
                        {
                            entryProcedures.IsVisible = false;
                            stackUpEvents.IsVisible = false;
                            fmProcedures.IsVisible = false;
                        }
                        else
                        {
                            fmProcedures.IsVisible = true;
                            entryProcedures.IsVisible = true;
                            stackUpEvents.IsVisible = true;
                        }
                    }
                    else if (gridParent.ClassId.Equals("Rehab"))
                    {
                        if (labelNo.Text.Equals("No"))
                        {
                            entryRehab.IsVisible = false;
                            stackRehabEvents.IsVisible = false;
                            fmRehab.IsVisible = false;
                        }
                        else
                        {
                            entryRehab.IsVisible = true;
                            fmRehab.IsVisible = true;
                            stackRehabEvents.IsVisible = true;
                        }
                    }
                    else if (gridParent.ClassId.Equals("PCPChanged"))
                    {
                        if (labelNo.Text.Equals("No"))
                        {
                            entryPCPName.IsVisible = false;
                            stackChangedPCP.IsVisible = false;
                        }
                        else
                        {
                            entryPCPName.IsVisible = true;
                            stackChangedPCP.IsVisible = true;
                        }
                    }
                    else if (gridParent.ClassId.Equals("otherIncidents"))
                    {
                        if (labelNo.Text.Equals("No"))
                        {
                            incidentVisits.IsVisible = false;
                            stackIncidentsVisit.IsVisible = false;
                            fmIncidentVisits.IsVisible = false;
                        }
                        else
                        {
                            incidentVisits.IsVisible = true;
                            stackIncidentsVisit.IsVisible = true;
                            fmIncidentVisits.IsVisible = true;
                        }

                    }
                    else if (gridParent.ClassId.Equals("medicalTreat"))
                    {
                        if (labelNo.Text.Equals("No"))
                        {
                            stackUpdateTreatment.IsVisible = false;
                        }
                        else
                        {
                            stackUpdateTreatment.IsVisible = true;
                        }
                    }
                }
                else
                {
                    // Checks the tapped button and unchecks the others. Unlike the try block, the
                    // unchecked buttons below only swap their image. The visibility set for the
                    // tapped button therefore stands whether "Yes" comes before or after "No".
                    for (int i = 0; i < gridParent.Children.Count; i++)
                    {
                        // The same image-then-label shape is required of each group child as in
                        // the try block.
                        StackLayout radio = (StackLayout)gridParent.Children[i];
                        Image image1 = (Image)radio.Children[0];
                        Label labelNo1 = (Label)radio.Children[1];
                        if (i == childIndex)
                        {
                            image1.Source = "NU_checked_radio.png";

                            // ClassId is the fourth argument given to createRadioGroup in
                            // createUI. These strings must match those exactly, or the tap changes
                            // the image and nothing else.
                            if (gridParent.ClassId.Equals("LastVisit"))
                            {
                                // Falls details follow the tapped button: Yes shows them and No
                                // hides them. Worked case: tapping No after Yes hides stackFalls,
                                // and the now-unchecked Yes button below leaves that as set.
                                if (labelNo1.Text.Equals("Yes"))
                                {
                                    entryVisitDetails.IsVisible = true;
                                    stackFalls.IsVisible = true;
                                    fmVisitDetails.IsVisible = true;
                                }
                                else
                                {
                                    entryVisitDetails.IsVisible = false;
                                    stackFalls.IsVisible = false;
                                    fmVisitDetails.IsVisible = false;
                                }
                            }

                            else if (gridParent.ClassId.Equals("HospitalLastVisit"))
                            {
                                // Hospitalization details follow the same Yes/No rule as the falls
                                // details.
                                if (labelNo1.Text.Equals("Yes"))
                                {
                                    entryHospitalVisit.IsVisible = true;
                                    stackHasHospital.IsVisible = true;
                                    fmHospitalizations.IsVisible = true;
                                }
                                else
                                {
                                    entryHospitalVisit.IsVisible = false;
                                    stackHasHospital.IsVisible = false;
                                    fmHospitalizations.IsVisible = false;
                                }
                            }
                            else if (gridParent.ClassId.Equals("phyChanges"))
                            {
                                // In this branch, labelNo and labelNo1 refer to the same button,
                                // so either gives the tapped answer.
                                if (labelNo.Text.Equals("Yes"))
                                {
                                    phyChangeDetails.IsVisible = true;
                                    stackAnyChanges.IsVisible = true;
                                    fmPhysicianDetails.IsVisible = true;
                                }
                                else
                                {
                                    phyChangeDetails.IsVisible = false;
                                    stackAnyChanges.IsVisible = false;
                                    fmPhysicianDetails.IsVisible = false;
                                }
                            }
                            else if (gridParent.ClassId.Equals("procedures"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    entryProcedures.IsVisible = false;
                                    stackUpEvents.IsVisible = false;
                                    fmProcedures.IsVisible = false;
                                }
                                else
                                {
                                    entryProcedures.IsVisible = true;
                                    stackUpEvents.IsVisible = true;
                                    fmProcedures.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("Rehab"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    entryRehab.IsVisible = false;
                                    stackRehabEvents.IsVisible = false;
                                    fmRehab.IsVisible = false;
                                }
                                else
                                {
                                    entryRehab.IsVisible = true;
                                    fmRehab.IsVisible = true;
                                    stackRehabEvents.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("PCPChanged"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    entryPCPName.IsVisible = false;
                                    stackChangedPCP.IsVisible = false;
                                }
                                else
                                {
                                    entryPCPName.IsVisible = true;
                                    stackChangedPCP.IsVisible = true;
                                }
                            }
                            else if (gridParent.ClassId.Equals("otherIncidents"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    incidentVisits.IsVisible = false;
                                    stackIncidentsVisit.IsVisible = false;
                                    fmIncidentVisits.IsVisible = false;
                                }
                                else
                                {
                                    incidentVisits.IsVisible = true;
                                    stackIncidentsVisit.IsVisible = true;
                                    fmIncidentVisits.IsVisible = true;
                                }

                            }
                            else if (gridParent.ClassId.Equals("medicalTreat"))
                            {
                                if (labelNo.Text.Equals("No"))
                                {
                                    stackUpdateTreatment.IsVisible = false;
                                }
                                else
                                {
                                    stackUpdateTreatment.IsVisible = true;
                                }
                            }
                        }
                        else
                        {
                            // Only the image changes here, so the details shown or hidden above
                            // for the tapped button are left as set.
                            image1.Source = "NU_radio_unchecked.png";
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Opens the past appointments list for this client in the "sv_physician" mode. As
        /// PushAsync is not awaited, only errors thrown before it returns reach the analytics
        /// event.
        /// </summary>
        void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The client index and the mode string are passed as they stand to
                // PastPhysicianAppointments.
                Navigation.PushAsync(new PastPhysicianAppointments(clientIndex,"sv_physician"));
            }
            catch (Exception ex)
            {
                // Tracks the error with a fixed class tag string, then returns with this page
                // unchanged.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class", "Events_History/TapGestureAlertsChanges_Tapped" } });
            }
        }
    }
}
