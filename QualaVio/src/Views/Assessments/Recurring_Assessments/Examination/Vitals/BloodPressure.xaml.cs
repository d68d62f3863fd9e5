/*
 * Loads a client's stored blood-pressure vitals from a web service, builds the whole form in code
 * from them, and posts the edited values back. The constructor wires the tap handlers and starts
 * ServiceCallGetData. That method fills the str and bool fields, then calls createUI, which turns
 * those fields into preselected controls, and SetPickersData, which fills the diagnosis pickers.
 * Tap handlers find related controls by walking parents and sibling indexes, so they depend on the
 * exact nesting createUI builds. ServiceSaveData reads the controls and radio grids into a request
 * and, on a success code, records the tab locally and pops the page. While a request runs, the
 * page Content is swapped for a spinner and afterwards restored to a ScrollView around root.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals
{
    public partial class BloodPressure : ContentPage
    {
        /// <summary>
        /// The same instance builds every vertical radio grid in createUI and later reads their
        /// selections in ServiceSaveData through GetSelectedValue.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// Mirror the two alert checkboxes. They are seeded from the loaded record before createUI
        /// reads them, kept current by the CheckedChanged handlers, and copied into the save
        /// request.
        /// </summary>
        bool boolAlertMe = false; bool boolAlertFamily = false;
        /// <summary>
        /// Shared spinner that replaces the whole page Content while a load or save request is
        /// running.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator()
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        /// <summary>
        /// Static, so the value is shared by every instance of this page. It starts as "False" and
        /// is set to "Completed" by any checkbox tap, or by tapping an already-checked radio.
        /// Nothing in this class sets it back.
        /// </summary>
        public static string isCompleted = "False";

        /// <summary>
        /// Helper used to make labels and buttons and the refused checkbox group.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Attached to the refused and no-diagnosis checkbox rows. Its Tapped handler is wired in
        /// the constructor, before any row that uses it is built.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// One recognizer shared by every radio row of every group. TappedRadio_Tapped tells the
        /// groups apart by the ClassId of the row's parent grid.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Replaced each time createCheckboxGroup or createCheckboxSubGroup runs with its
        /// other-entry flag set, so it refers only to the most recently built entry.
        /// </summary>
        Entry otherLimitation;
        /// <summary>
        /// mmBP is the systolic reading, left of the slash, and hgBp is the diastolic reading. The
        /// four threshold entries feed the alert fields of the save request. All six are created in
        /// createUI, so they are null until it has run.
        /// </summary>
        Entry upperSystolic, lowerSystolic, upperDiastolic, lowerDiastolic, mmBP, hgBp;
        DatePicker dateLastBM;
        /// <summary>
        /// Form state as loaded from the service. createUI reads these to preselect controls, and
        /// ServiceSaveData overwrites several of them from the radio grids. Values copied without a
        /// guard can become null. createUI tests those with IsNullOrWhiteSpace, while strRefused
        /// only ever receives non-blank values, so its Equals call has a non-null receiver.
        /// </summary>
        string strRefused = "", strAbnormalWNL = "", strAbnormalType = "", strBloodPMonitor = "", strSplitShifts = "", strClientLevel = "", strNoDX = "", strArms="", strSecondDX = "", strFirstDX = "", strBpReadingDia = "", strBpReadingSys = "", strUpperSys = "", strLowerSys = "", strUpperDys = "", strLowerDis = "", strNotes = "";
        /// <summary>
        /// Kept as fields so ServiceSaveData can read the selected value of each group after the
        /// user has edited it.
        /// </summary>
        Grid gridReadingSpecific, gridAbnormalType, gridClientSitting, gridArms, girdBloodMonitoring, gridSplitShift;
        /// <summary>
        /// createUI replaces this instance. The tap handlers and the save path use whichever
        /// instance is current when they run.
        /// </summary>
        Entry entry_Refused = new Entry();
        /// <summary>
        /// Created once per page and placed inside the no-diagnosis section. SetPickersData gives
        /// both pickers the same item list.
        /// </summary>
        Picker dxPicker1 = new Picker()
        {
            Title = "Select"
        };
        Picker dxPicker2 = new Picker()
        {
            Title = "Select"
        };
        /// <summary>
        /// Every form section is added to this grid in its own Auto-height row, at the row number
        /// held by index.
        /// </summary>
        Grid root = new Grid()
        {
            Margin = new Thickness(20, 10, 20, 5)
        };
        /// <summary>
        /// Scratch list reused for each group's option labels and cleared before each group.
        /// Checkbox entries use the "label,state" form.
        /// </summary>
        List<string> list;
        /// <summary>
        /// The next free row of root. It starts at 0, goes up by one after each add, and is never
        /// reset in this class.
        /// </summary>
        int index;
        /// <summary>
        /// Notes editor. Its text is sent only when it is non-blank.
        /// </summary>
        Editor otherNotes;
        /// <summary>
        /// Starts hidden. Only TappedRadio_Tapped changes its visibility, and only for a grid whose
        /// ClassId is "isBowel".
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// Position of this client in the Date_Shifts arrays. It selects the client and appointment
        /// ids and is passed to the diagnosis lookup and to the pages opened from here.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Local database connection, used only after a successful save to store the checked-tab
        /// record.
        /// </summary>
        LocalDB.DBConnection dBConnection;
        /// <summary>
        /// Refused reason as loaded. createUI puts it into entry_Refused only when the record is
        /// marked "Refused"; otherwise it clears the entry's text.
        /// </summary>
        string strRefusedReason = "";


        /// <summary>
        /// Builds the page for one client and starts loading its data straight away.
        /// </summary>
        public BloodPressure(int clientIndex)
        {
            // Stored before ServiceCallGetData runs, because the request body and the diagnosis
            // lookup both index by it.
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = LocalDB.DBConnection.DefaultManager;
            // Handlers are attached before any control exists, because createUI adds these same
            // recognizer instances to the rows it builds.
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Blood Pressure Screen", new Properties()
            {
                {"type","QualaVio App"}
            });
            // Started without await, so the constructor returns while the request runs and the
            // spinner stays on screen until it finishes.
            ServiceCallGetData();
        }

        /// <summary>
        /// Posts the client, nurse and appointment ids and builds the form from the reply. Response
        /// code "102" copies each list entry into the state fields. Any other code leaves the
        /// defaults, and the form is still built from them.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            try
            {

                // The spinner replaces the whole page while loading. If anything below throws,
                // the spinner is stopped, the form is built from the empty defaults if it was not
                // built yet, the analytics event is sent and a message is shown.
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;

                using (HttpClient client = new HttpClient())
                {
                    var uri = "application/json";
                    JObject jObject = new JObject();
                    // The nurse id is read from the Application properties. If the "nurseId" key
                    // is absent, the indexer throws and control moves to the catch below.
                    jObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    jObject.Add("nurseUuid", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                    jObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                    var response = await client.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api/VitalWS/getCareClientBloodPressureInformation", new StringContent(jObject.ToString(), Encoding.UTF8, uri));

                    // A non-success HTTP status throws here, so the catch builds the form from the
                    // default field values.
                    response.EnsureSuccessStatusCode();

                    var content = JsonConvert.DeserializeObject<Response_Vitals_BP>(await response.Content.ReadAsStringAsync());

                    var responseStatus = content.responseCode;
                    // The scroll view around root is shown before the fields are filled. root has
                    // no rows until createUI runs below.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView()
                    {
                        Content = root
                    };
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS VitalWS/getCareClientBloodPressureInformation", new Properties()
                    {
                        { "User Email", Utils.Settings.Email },
                        { "Response Code", content.responseCode },
                        { "Response Message", content.responseMessage }

                    });


                    List<string> checkBoxSpeech = new List<string>();
                    // The loop runs over every entry, so later entries win. Guarded fields keep
                    // the last non-blank value, while unguarded fields take the last value even if
                    // it is null. Example: entries with bpreadingSys "120" then "" leave "120",
                    // but readingSpecifics "WNL" then null leaves null.
                    if (responseStatus.Equals("102"))
                    {
                        checkBoxSpeech.Clear();
                        foreach (var x in content.list)
                        {

                            // Guarded assignments replace the "" defaults only with non-blank
                            // values, so a blank field in the reply never erases one from an
                            // earlier entry.
                            if (!string.IsNullOrWhiteSpace(x.refused))
                            {
                                strRefused = x.refused;
                            }

                            // These assignments have no guard and can set a field to null.
                            // createUI checks each of them with IsNullOrWhiteSpace before use.
                            strAbnormalWNL = x.readingSpecifics;
                            strAbnormalType = x.abnormalTye;
                            strBloodPMonitor = x.bpmonitoringSchedule;
                            strSplitShifts = x.splitShiftMonitoring;
                            strNoDX = x.noCorrespondingDXForBP;
                            strArms = x.ArmReadingSpecifics;
                            strClientLevel = x.PositionReadingSpecifics;
                            strNotes = x.notes;

                            if (!string.IsNullOrWhiteSpace(x.bpreadingDia))
                            {
                                strBpReadingDia = x.bpreadingDia;
                            }
                            if (!string.IsNullOrWhiteSpace(x.bpreadingSys))
                            {
                                strBpReadingSys = x.bpreadingSys;

                            }

                            // Field mapping: createAlertAtBPDia fills the diastolic "<" entry and
                            // createAlertAtBPSys fills the systolic ">" entry. ServiceSaveData
                            // writes those same request names back from the same entries.
                            if (!string.IsNullOrWhiteSpace(x.createAlertAtBPDia))
                            {
                                strLowerDis = x.createAlertAtBPDia;
                            }
                            if (!string.IsNullOrWhiteSpace(x.createAlertAtBPSys))
                            {
                                strUpperSys = x.createAlertAtBPSys;
                            }
                            if (!string.IsNullOrWhiteSpace(x.firstCorrespondingDXForBP))
                            {
                                strFirstDX = x.firstCorrespondingDXForBP;
                            }
                            if (!string.IsNullOrWhiteSpace(x.secondCorrespondingDXForBP))
                            {
                                strSecondDX = x.secondCorrespondingDXForBP;
                            }

                            if (!string.IsNullOrWhiteSpace(x.refusedReason))
                            {
                                strRefusedReason = x.refusedReason;
                            }

                            // Overwritten by every entry, so the flags of the last entry are the
                            // ones used.
                            boolAlertMe = x.alertMe;
                            boolAlertFamily = x.alertFamily;

                            if (!string.IsNullOrWhiteSpace(x.secondCorrespondingDXForBP))
                            {
                                strSecondDX = x.secondCorrespondingDXForBP;
                            }
                            // The two remaining thresholds: createAlertAtBPSysLower feeds the
                            // systolic "<" entry and createAlertAtBPDiaHigher feeds the diastolic
                            // ">" entry.
                            if (!string.IsNullOrWhiteSpace(x.createAlertAtBPSysLower))
                            {
                                strLowerSys = x.createAlertAtBPSysLower;
                            }
                            if (!string.IsNullOrWhiteSpace(x.createAlertAtBPDiaHigher))
                            {
                                strUpperDys = x.createAlertAtBPDiaHigher;
                            }

                        }
                    }

                    // createUI is async void and is not awaited. Control comes back here at its
                    // first await, which happens after the diagnosis section is added but before
                    // the notes and Save rows. SetPickersData then runs while createUI's own
                    // lookup is still pending.
                    createUI(checkBoxSpeech);
                    // Items are set before the saved diagnoses are selected, so the selections can
                    // match entries in the list.
                    await SetPickersData();
                }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView() { Content = root };
                // Builds the form only when root has no rows yet, so a failure after the form
                // exists does not add a second copy of every section.
                if (root.Children.Count == 0)
                {
                    createUI(new List<string>());
                    await SetPickersData();
                }
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS VitalWS/getCareClientBloodPressureInformation", new Properties()
                {
                    { "User Email", Utils.Settings.Email },
                    { "Exception ", ex.StackTrace },
                    { "Exception Message", ex.Message }

                });
                // The form, built from defaults or from the values loaded so far, stays usable
                // behind this message.
                await DisplayAlert("Message", "Data could not be loaded, Please try again later.", "Ok");
            }
        }

        /// <summary>
        /// Fetches the client's diagnosis names and gives the same list to both pickers, then
        /// selects the stored first and second diagnoses when they are non-blank. Any failure is
        /// swallowed, which leaves the pickers with whatever items they already had.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> list1 = new List<string>();
                GetClientsData data = new GetClientsData();
                list1 = await data.GetDiagnosisName(clientIndex);

                // Both pickers share one list instance, so both offer the same choices.
                dxPicker1.ItemsSource = list1;
                dxPicker2.ItemsSource = list1;

                if (!string.IsNullOrWhiteSpace(strFirstDX))
                {
                    dxPicker1.SelectedItem = strFirstDX;

                }
                if (!string.IsNullOrWhiteSpace(strSecondDX))
                {
                    dxPicker2.SelectedItem = strSecondDX;

                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds every section of the form in a fixed order from the state fields, placing each
        /// section in the next row of root. The nesting created here (row stacks inside grids, and
        /// the sibling order inside parent stacks) is what the tap handlers navigate, so reordering
        /// children changes which control they show or hide.
        /// </summary>
        private async void createUI(List<string> checkBoxSpeech)
        {
            StackLayout speech = new StackLayout();
            #region read
            // Reused for every group below; each group clears it first.
            list = new List<string>();

            Grid rootGrid = new Grid()
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 15, 0, 0),
            };
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            Label knowslabel = addElements.addLabels("Blood Pressure Reading", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;
            StackLayout secondStack = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 10, 0) };

            // Text comes from the loaded readings. The "" defaults keep the entries empty when
            // nothing was loaded.
            mmBP = new Entry() { Placeholder = "mmHg", HorizontalOptions = LayoutOptions.FillAndExpand, Text = strBpReadingSys };
            hgBp = new Entry() { Placeholder = "mmHg", HorizontalOptions = LayoutOptions.FillAndExpand, Text = strBpReadingDia };

            Label label = addElements.addLabels(" / ", "#000000", 8);
            secondStack.Children.Add(mmBP);
            secondStack.Children.Add(label);

            secondStack.Children.Add(hgBp);
            label = addElements.addLabels(" mmHg ", "#000000", 8);
            secondStack.Children.Add(label);

            list.Clear();
            StackLayout refusedStack = new StackLayout() { Orientation = StackOrientation.Horizontal };

            // Recreated here, so the refused handlers and ServiceSaveData all work on this
            // instance.
            entry_Refused = new Entry()
            {
                Placeholder = "Enter reason",
                Margin = new Thickness(10, 0, 0, 0),
                Text = strRefusedReason
                ,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Only the exact text "Refused" checks the box and shows the reason entry. Any other
            // stored value shows it unchecked and clears the reason text, so a later save sends no
            // refusedReason.
            if (strRefused.Equals("Refused"))
            {
                list.Add("Refused,Checked");
                entry_Refused.IsVisible = true;

            }

            else
            {
                list.Add("Refused,Unchecked");

                entry_Refused.IsVisible = false;
                entry_Refused.Text = "";
            }
            // "refused" is the id that CheckBoxclicked_Tapped compares against the ClassId of the
            // tapped row's parent.
            StackLayout sub = addElements.createCheckboxGroup(list, checkBoxclicked, "refused");

            sub.VerticalOptions = LayoutOptions.Center;
            sub.HorizontalOptions = LayoutOptions.Center;
            refusedStack.Children.Add(sub);
            refusedStack.Children.Add(entry_Refused);

            speech.Children.Add(knowslabel);
            speech.Children.Add(secondStack);
            speech.Children.Add(refusedStack);
            speech.Margin = new Thickness(10, 0, 0, 0);
            // Row 0 of this inner grid holds the reading and the refused row; row 1 below holds
            // the four alert thresholds.
            rootGrid.Children.Add(speech, 0, 0);

            speech = new StackLayout();

            speech.Margin = new Thickness(10, 0, 0, 0);
            // Four threshold rows. The symbol in each label tells which request field the entry
            // feeds: ">" is an upper limit and "<" is a lower limit.
            knowslabel = addElements.addLabels("Create Alert When", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;

            speech.Children.Add(knowslabel);

            StackLayout subStack = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            knowslabel = addElements.addLabels("Blood Pressure Systolic  >   ", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;
            subStack.Children.Add(knowslabel);
            upperSystolic = new Entry() { Placeholder = "mmHg", Text = strUpperSys, HorizontalOptions = LayoutOptions.FillAndExpand };
            subStack.Children.Add(upperSystolic);

            speech.Children.Add(subStack);

            subStack = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            knowslabel = addElements.addLabels("Blood Pressure Systolic  <   ", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;
            subStack.Children.Add(knowslabel);
            lowerSystolic = new Entry() { Placeholder = "mmHg", Text = strLowerSys, HorizontalOptions = LayoutOptions.FillAndExpand };
            subStack.Children.Add(lowerSystolic);

            speech.Children.Add(subStack);

            subStack = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            knowslabel = addElements.addLabels("Blood Pressure Diastolic  >   ", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;
            subStack.Children.Add(knowslabel);
            upperDiastolic = new Entry() { Placeholder = "mmHg", Text = strUpperDys, HorizontalOptions = LayoutOptions.FillAndExpand };
            subStack.Children.Add(upperDiastolic);

            speech.Children.Add(subStack);

            subStack = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            knowslabel = addElements.addLabels("Blood Pressure Diastolic  <   ", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;
            subStack.Children.Add(knowslabel);
            lowerDiastolic = new Entry() { Placeholder = "mmHg", Text = strLowerDis, HorizontalOptions = LayoutOptions.FillAndExpand };
            subStack.Children.Add(lowerDiastolic);

            speech.Children.Add(subStack);

            rootGrid.Children.Add(speech, 0, 1);
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            // The first row of root holds both the reading block and the threshold block.
            root.Children.Add(rootGrid, 0, index);

            index += 1;

            // Each checkbox starts from its loaded flag and writes every change back to the
            // matching bool field.
            speech = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0), BackgroundColor = Color.White };
            knowslabel = addElements.addLabels("Alert Me", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;
            knowslabel.VerticalOptions = LayoutOptions.Center;
            speech.Children.Add(knowslabel);
            CheckBox check = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertMe
            };
            check.CheckedChanged += CheckBoxAlertMe_CheckedChanged;
            speech.Children.Add(check);
            knowslabel = addElements.addLabels("Alert Family", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;
            knowslabel.VerticalOptions = LayoutOptions.Center;
            speech.Children.Add(knowslabel);
            check = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertFamily
            };
            check.CheckedChanged += CheckBoxAlertFamily_CheckedChanged;
            speech.Children.Add(check);

            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(speech, 0, index);

            index += 1;

            // A tappable link row. The tap opens the past-alerts page for this client.
            knowslabel = addElements.addLabels("Past Alerts", "#000000", 10);
            knowslabel.FontSize += 3;
            knowslabel.TextDecorations = TextDecorations.Underline;
            knowslabel.FontAttributes = FontAttributes.Italic;
            knowslabel.Margin = new Thickness(10, 0, 10, 10);

            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(knowslabel, 0, index);

            index += 1;
            TapGestureRecognizer pastChanges = new TapGestureRecognizer();
            pastChanges.Tapped += TapGestureAlertsChanges_Tapped;
            knowslabel.GestureRecognizers.Add(pastChanges);






            // The WNL and Abnormal options of the reading-specifics group.
            list.Clear();
            list.Add("WNL");
            list.Add("Abnormal");
            knowslabel = addElements.addLabels("Reading Specifics", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;

            // Holds the value to preselect. An empty list means no radio starts checked. The list
            // is cleared and reused for each group below.
            List<string> li = new List<string>();

            if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
            {
                li.Add(strAbnormalWNL);
            }

            // The ClassId "WNLAbnormal" makes TappedRadio_Tapped show or hide the stack placed
            // right after this grid.
            gridReadingSpecific = radioGroup.createRadioGroupVertical(list, li, tappedRadioBtn, "WNLAbnormal");
            gridReadingSpecific.Margin = new Thickness(10, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            // Only the heading goes into this root row; the grid itself is placed inside
            // abnormalLayoutWNL in the next row.
            root.Children.Add(knowslabel, 0, index);

            index += 1;

            rootGrid = new Grid()
            {
                ColumnSpacing = 10,
                
            };
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.Margin = new Thickness(0, 15, 0, 0);

            list.Clear();
            list.Add("Low");
            list.Add("High");
            // The order here matters: gridReadingSpecific first, then moodLayoyt.
            // TappedRadio_Tapped finds the abnormal stack at the index after the grid.
            StackLayout abnormalLayoutWNL = new StackLayout();
            abnormalLayoutWNL.Children.Add(gridReadingSpecific);

            // Starts hidden whatever reading was loaded. Only tapping "Abnormal" shows it, and
            // tapping another option or unchecking hides it again.
            StackLayout moodLayoyt = new StackLayout() { IsVisible = false, Margin = new Thickness(10, 0, 0, 10) };

            abnormalLayoutWNL.Children.Add(moodLayoyt);

            knowslabel = addElements.addLabels("Select Abnormality Type", "#000000", 8);
            li.Clear();

            if (!string.IsNullOrWhiteSpace(strAbnormalType))
            {
                li.Add(strAbnormalType);
            }
            // The Low/High choice, shown only inside the hidden abnormal stack.
            gridAbnormalType = radioGroup.createRadioGroupVertical(list, li, tappedRadioBtn, "abnormalType");
            moodLayoyt.Children.Add(knowslabel);
            moodLayoyt.Children.Add(gridAbnormalType);
            rootGrid.Children.Add(abnormalLayoutWNL, 0, 0);

            list.Clear();
            list.Add("Client Sitting");
            list.Add("Client Standing");
            list.Add("Client Lying Down");
            li.Clear();

            if (!string.IsNullOrWhiteSpace(strClientLevel))
            {
                li.Add(strClientLevel);
            }
            // Client position group, placed in column 1 of the same row.
            gridClientSitting = radioGroup.createRadioGroupVertical(list, li, tappedRadioBtn, "assistLevel1");
            rootGrid.Children.Add(gridClientSitting, 1, 0);
            gridClientSitting.Margin = new Thickness(10, 0, 0, 10);

            list.Clear();
            list.Add("Right Arm");
            list.Add("Left Arm");



            li.Clear();
            if (!string.IsNullOrWhiteSpace(strArms))
            {
                li.Add(strArms);
            }
            // Arm group, placed in column 2 next to the position group.
            gridArms = radioGroup.createRadioGroupVertical(list, li, tappedRadioBtn, "armsLevel");
            gridArms.Margin = new Thickness(10, 0, 0, 10);
            gridArms.Margin = new Thickness(10, 0, 0, 10);
            rootGrid.Children.Add(gridArms, 2, 0);

            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(rootGrid, 0, index);

            index += 1;

             // The next row holds the monitoring schedule and the split-shift groups side by side.
             rootGrid = new Grid()
            {
                ColumnSpacing = 10,
                
            };
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.Margin = new Thickness(0, 15, 0, 0);

            speech = new StackLayout();
            knowslabel = addElements.addLabels("Blood Pressure Monitoring Schedule", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("Waived/PRN");
            list.Add("Waived/Refused");
            list.Add("Not Required");
            li.Clear();

            if (!string.IsNullOrWhiteSpace(strBloodPMonitor))
            {
                li.Add(strBloodPMonitor);
            }
            // A selection in this group is required: ServiceSaveData posts nothing and shows an
            // alert when it reads no value here.
            girdBloodMonitoring = radioGroup.createRadioGroupVertical(list, li, tappedRadioBtn, "bloodMonitoring");
            girdBloodMonitoring.Margin = new Thickness(10, 0, 0, 10);
            speech.Children.Add(knowslabel);
            speech.Children.Add(girdBloodMonitoring);
            rootGrid.Children.Add(speech, 0, 0);

            knowslabel = addElements.addLabels("Split Shift Monitoring", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;
            speech = new StackLayout();
            speech.Children.Add(knowslabel);

            list.Clear();
            list.Add("AM");
            list.Add("PM");
            list.Add("All Shifts");
            list.Add("Waived");
            list.Add("Not Required");

            li.Clear();

            if (!string.IsNullOrWhiteSpace(strSplitShifts))
            {
                li.Add(strSplitShifts);

            }
            // Split-shift monitoring group, in column 1 beside the schedule.
            gridSplitShift = radioGroup.createRadioGroupVertical(list, li, tappedRadioBtn, "splitShifts");
            gridSplitShift.Margin = new Thickness(10, 0, 0, 10);
            speech.Children.Add(gridSplitShift);

            rootGrid.Children.Add(speech, 1, 0);
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(rootGrid, 0, index);

            index += 1;

             rootGrid = new Grid()
            {
                ColumnSpacing = 10,
                
            };
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            rootGrid.Margin = new Thickness(0, 15, 0, 0);
            speech = new StackLayout();


            // A non-blank strNoDX starts the no-diagnosis box checked and hides the picker section
            // below it.
            list.Clear();

            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                list.Add("No corresponding Diagnosis for Blood Pressure,Checked");
            }
            else
            {
                list.Add("No corresponding Diagnosis for Blood Pressure,Unchecked");

            }
            // Built with this class's createCheckboxGroup, so the row's parent is a Grid with
            // ClassId "noDX" inside the returned stack. That Grid parent is why
            // CheckBoxclicked_Tapped reaches this row through its fallback path.
            StackLayout subStackNoDX = createCheckboxGroup(list, checkBoxclicked, "noDX", false);

            speech.Children.Add(subStackNoDX);
            // Must directly follow subStackNoDX inside speech. The checkbox handler hides or shows
            // the child at the index after the checkbox stack.
            StackLayout nodxlayout = new StackLayout() { Margin = new Thickness(10, 0, 0, 10) };
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                nodxlayout.IsVisible = false;
            }
            else
            {
                nodxlayout.IsVisible = true;
            }
            knowslabel = addElements.addLabels("1st corresponding Diagnosis for Blood Pressure", "#000000", 10);
            knowslabel.FontAttributes = FontAttributes.Bold;

            nodxlayout.Children.Add(knowslabel);
            // The picker fields are single instances, so this layout is their only parent.
            nodxlayout.Children.Add(dxPicker1);

            knowslabel = addElements.addLabels("2nd corresponding Diagnosis for Blood Pressure", "#000000", 10);
            knowslabel.FontAttributes = FontAttributes.Bold;

            nodxlayout.Children.Add(knowslabel);
            nodxlayout.Children.Add(dxPicker2);


            speech.Children.Add(nodxlayout);
           

            rootGrid.Children.Add(speech, 0, 0);
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(rootGrid, 0, index);

            index += 1;

            // A second diagnosis lookup, separate from SetPickersData, used only to decide whether
            // the diagnosis section is shown at all.
            List<string> list1 = new List<string>();
            GetClientsData data = new GetClientsData();
            // A failed lookup (the load's catch also builds this form) counts as no diagnoses.
            try { list1 = await data.GetDiagnosisName(clientIndex); } catch (Exception) { }

            // With no diagnoses, the checkbox and both pickers are hidden. A save then sends
            // strNoDX as loaded and "" for both diagnoses, because a null SelectedItem makes
            // ToString throw into the fallback.
            if (list1.Count <= 0)
            {
                subStackNoDX.IsVisible = false;
                nodxlayout.IsVisible = false;
            }

  
            Frame noteFrame = new Frame() { CornerRadius = 0 };
            noteFrame.BorderColor = Color.White;
            noteFrame.Margin = new Thickness(10, 0, 10, 5);

            // Grows with its text. It starts from the loaded notes.
            otherNotes = new Editor()
            {
                Text = strNotes,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            knowslabel = addElements.addLabels("Notes", "#000000", 8);
            knowslabel.FontAttributes = FontAttributes.Bold;

            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(knowslabel, 0, index);

            index += 1;
            noteFrame.Content = otherNotes;

            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(noteFrame, 0, index);

            index += 1;

            // A tappable link row. The tap opens past notes with the "BloodPressure" key.
            knowslabel = addElements.addLabels("View Past Notes", "#000000", 10);
            knowslabel.FontSize += 3;
            knowslabel.TextDecorations = TextDecorations.Underline;
            knowslabel.FontAttributes = FontAttributes.Italic;

            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(knowslabel, 0, index);

            index += 1;

            TapGestureRecognizer pastNotes = new TapGestureRecognizer();
            pastNotes.Tapped += TapGestureNotes_Tapped;
            knowslabel.GestureRecognizers.Add(pastNotes);



            // Save starts ServiceSaveData without awaiting it.
            Button saveBtn = addElements.addButtons("Save", "#000000", 20);
            saveBtn.BackgroundColor = Color.FromHex("#FF5A09");
            saveBtn.FontAttributes = FontAttributes.Bold;

            saveBtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(saveBtn, 0, index);

            index += 1;
            // Shows the finished form. This also covers the case where createUI was reached from
            // the load's catch.
            Content = new ScrollView()
            {
                Content = root
            };

            #endregion
        }




        /// <summary>
        /// PushAsync is not awaited, so this try only catches failures raised before the push
        /// starts, such as one thrown while constructing the page. Those failures are reported to
        /// analytics.
        /// </summary>
        private void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new PastVitalAlerts.PastBPAlerts(clientIndex));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties()
                {
                    { "User Email", Utils.Settings.Email },
                    { "Exception ", ex.StackTrace },
                    { "Exception Message ", ex.Message },
                    { "Exception Class", "BloodPressure/TapGestureAlertsChanges_Tapped" },

                });
            }
        }

        /// <summary>
        /// Opens past notes for this client under the "BloodPressure" key. The same limits on
        /// catching apply as for the alerts link.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "BloodPressure"));

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// e.Value is the box's new state, copied so the save request carries the latest choice.
        /// </summary>
        private void CheckBoxAlertMe_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var check = e.Value;
                boolAlertMe = check;
            }
            catch (Exception)
            {

            }
        }

        private void CheckBoxAlertFamily_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var check = e.Value;
                boolAlertFamily = check;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// ServiceSaveData is an async method started without await. Its failures stay inside its
        /// returned task and are handled by its own catch, not by this try.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                ServiceSaveData();

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Toggles a checkbox row by comparing the image source's string form against the checked
        /// and unchecked file names. It first assumes the row's parent is a StackLayout; when that
        /// cast throws, the catch repeats the work with a Grid parent. Trace for the noDX row: the
        /// parent is a Grid, so the fallback runs. innerLayout is subStackNoDX, and its missing
        /// child at index 1 leaves a detached Entry. shift is the speech stack, so index 0 + 1
        /// selects nodxlayout.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            isCompleted = "Completed";

            try
            {
                StackLayout sLayout = (StackLayout)sender;
                StackLayout outerLayout = (StackLayout)sLayout.Parent;
                StackLayout innerLayout = (StackLayout)outerLayout.Parent;

                Entry entry = new Entry();
                try
                {
                    // If the second child is missing or is not an Entry, a new Entry attached to
                    // nothing is kept, and later visibility changes on it have no effect on
                    // screen.
                    entry = (Entry)innerLayout.Children[1];
                }
                catch (Exception)
                {

                }
                Image image = (Image)sLayout.Children[0];
                Label label = (Label)sLayout.Children[1];

                // From unchecked to checked.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    if (label.Text.Equals("Other"))
                    {
                        entry.IsVisible = true;
                    }
                    // Checking refused disables and clears both reading entries, so a save sends
                    // empty readings, and stores the label text in strRefused.
                    if (outerLayout.ClassId.Equals("refused"))
                    {
                        hgBp.IsEnabled = false;
                        mmBP.IsEnabled = false;
                        strRefused = label.Text;
                        mmBP.Text = "";
                        hgBp.Text = "";
                        entry_Refused.IsVisible = true;
                    }
                    else if (outerLayout.ClassId.Equals("noDX"))
                    {
                        // Hides the diagnosis section, which is the sibling right after the
                        // checkbox stack.
                        StackLayout shift = (StackLayout)innerLayout.Parent;
                        var index = shift.Children.IndexOf(innerLayout);
                        ((StackLayout)shift.Children[index + 1]).IsVisible = false;
                    }

                }

                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // From checked to unchecked.
                    image.Source = "NU_check_box_Unchecked.png";
                    entry.IsVisible = false;
                    // Unchecking refused re-enables the readings, and empties strRefused and the
                    // reason so neither is sent on save.
                    if (outerLayout.ClassId.Equals("refused"))
                    {
                        strRefused = "";

                        hgBp.IsEnabled = true;
                        mmBP.IsEnabled = true;
                        entry_Refused.IsVisible = false;
                        entry_Refused.Text = "";
                    }

                    else if (outerLayout.ClassId.Equals("noDX"))
                    {
                        StackLayout shift = (StackLayout)innerLayout.Parent;
                        // Clearing strNoDX makes the save send "" and makes a reload show the box
                        // unchecked.
                        strNoDX = "";
                        var index = shift.Children.IndexOf(innerLayout);
                        ((StackLayout)shift.Children[index + 1]).IsVisible = true;
                    }

                }

                else if (image.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }
            }

            catch (Exception)
            {
                // Fallback for rows whose parent is a Grid, which is how createCheckboxGroup lays
                // them out.
                isCompleted = "Completed";

                try
                {
                    StackLayout sLayout = (StackLayout)sender;
                    Grid outerLayout = (Grid)sLayout.Parent;
                    StackLayout innerLayout = (StackLayout)outerLayout.Parent;

                    Entry entry = new Entry();
                    try
                    {
                        entry = (Entry)innerLayout.Children[1];
                    }
                    catch (Exception)
                    {

                    }
                    Image image = (Image)sLayout.Children[0];
                    Label label = (Label)sLayout.Children[1];

                    if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        image.Source = "NU_check_box_Checked.png";
                        if (label.Text.Contains("Other"))
                        {
                            entry.IsVisible = true;
                        }
                        if (outerLayout.ClassId.Equals("refused"))
                        {
                            strRefused = label.Text;
                            hgBp.IsEnabled = false;
                            mmBP.IsEnabled = false;
                        }
                        else if (outerLayout.ClassId.Equals("noDX"))
                        {
                            StackLayout shift = (StackLayout)innerLayout.Parent;
                            // Storing the label text makes strNoDX non-blank, so the save sends
                            // that text and a reload starts the box checked with the pickers
                            // hidden.
                            strNoDX = label.Text;
                            var index = shift.Children.IndexOf(innerLayout);
                            ((StackLayout)shift.Children[index + 1]).IsVisible = false;
                        }

                    }

                    else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        image.Source = "NU_check_box_Unchecked.png";
                        entry.IsVisible = false;
                        if (outerLayout.ClassId.Equals("refused"))
                        {
                            strRefused = "";
                            hgBp.IsEnabled = true;
                            mmBP.IsEnabled = true;
                            strRefused = label.Text;
                            entry_Refused.IsVisible = false;
                            entry_Refused.Text = "";
                        }

                        else if (outerLayout.ClassId.Equals("noDX"))
                        {
                            StackLayout shift = (StackLayout)innerLayout.Parent;
                            // Clears the no-diagnosis value and shows the picker section again.
                            strNoDX = "";
                            var index = shift.Children.IndexOf(innerLayout);
                            ((StackLayout)shift.Children[index + 1]).IsVisible = true;
                        }
                    }

                    else if (image.Source.ToString().Equals("File: NU_arrowRight.png"))
                    {

                    }
                }

                catch (Exception)
                {

                }
            }

        }



        /// <summary>
        /// Replaces the application's main page with profileHome, leaving this navigation stack
        /// behind.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }

        /// <summary>
        /// Reads every control into a Req_Vitals_BP and posts it. The post happens only when a
        /// monitoring schedule is selected. Code "102" records the tab as checked and pops the
        /// page; any other code shows a failure message and keeps the form. Exceptions restore the
        /// form and are tracked without a message.
        /// </summary>
        public async Task ServiceSaveData()
        {

            // The spinner replaces the form until one of the branches below puts root back.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {

                Req_Vitals_BP dataJson = new Req_Vitals_BP();
                // The same client and appointment lookups as the load, so the record saved matches
                // the one loaded.
                dataJson.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                dataJson.nurseUuid = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();
                // The reading entries are null if createUI never ran. The try then sends ""
                // instead.
                try
                {
                    dataJson.bPReadingSys = mmBP.Text;
                }
                catch (Exception)
                {
                    dataJson.bPReadingSys = "";
                }
                try
                {
                    dataJson.bPReadingDia = hgBp.Text;
                }
                catch (Exception)
                {
                    dataJson.bPReadingDia = "";
                }


                try
                {
                    // Blank notes are left out of the request.
                    if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                    {
                        dataJson.notes = otherNotes.Text;
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    // Each threshold is copied only when non-blank.
                    if (!string.IsNullOrWhiteSpace(upperSystolic.Text))
                    {
                        dataJson.createAlertAtBPSys = upperSystolic.Text;
                    }
                    if (!string.IsNullOrWhiteSpace(lowerSystolic.Text))
                    {
                        dataJson.createAlertAtBPSysLower = lowerSystolic.Text;
                    }

                }
                catch (Exception)
                {
                    dataJson.createAlertAtBPSys = "";

                }
                try
                {

                    if (!string.IsNullOrWhiteSpace(lowerDiastolic.Text))
                    {
                        dataJson.createAlertAtBPDia = lowerDiastolic.Text;
                    }
                    if (!string.IsNullOrWhiteSpace(upperDiastolic.Text))
                    {
                        dataJson.createAlertAtBPDiaHigher = upperDiastolic.Text;
                    }
                }
                catch (Exception)
                {
                    dataJson.createAlertAtBPDia = "";
                }

                // A null SelectedItem makes ToString throw, and the catch sends "". Both pickers
                // are read again below with the same result.
                try
                {
                    dataJson.firstCorrespondingDXForBP = dxPicker1.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.firstCorrespondingDXForBP = "";
                }
                try
                {
                    dataJson.secondCorrespondingDXForBP = dxPicker2.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.secondCorrespondingDXForBP = "";
                }

                // The selections overwrite the loaded state fields. Only non-blank results are
                // copied into the request below.
                strAbnormalWNL = await radioGroup.GetSelectedValue(gridReadingSpecific);
                strClientLevel = await radioGroup.GetSelectedValue(gridClientSitting);
                strArms = await radioGroup.GetSelectedValue(gridArms);
                strBloodPMonitor = await radioGroup.GetSelectedValue(girdBloodMonitoring);
                strSplitShifts = await radioGroup.GetSelectedValue(gridSplitShift);
                strAbnormalType = await radioGroup.GetSelectedValue(gridAbnormalType);
                dataJson.alertMe = boolAlertMe;
                dataJson.alertFamily = boolAlertFamily;

                if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
                {
                    dataJson.readingSpecifics = strAbnormalWNL;
                }
                if (!string.IsNullOrWhiteSpace(strClientLevel))
                {
                    dataJson.PositionReadingSpecifics = strClientLevel;
                }
                if (!string.IsNullOrWhiteSpace(strArms))
                {
                    dataJson.ArmReadingSpecifics = strArms;
                }
                if (!string.IsNullOrWhiteSpace(strBloodPMonitor))
                {
                    dataJson.bPMonitoringSchedule = strBloodPMonitor;
                }

                if (!string.IsNullOrWhiteSpace(strSplitShifts))
                {
                    dataJson.splitShiftMonitoring = strSplitShifts;
                }

                if (!string.IsNullOrWhiteSpace(strAbnormalType))
                {
                    dataJson.abnormalTye = strAbnormalType;
                }



                // Refused and no-diagnosis are sent as the fields hold them, which may be "".
                dataJson.refused = strRefused;


                dataJson.noCorrespondingDXForBP = strNoDX;
                try
                {
                    dataJson.firstCorrespondingDXForBP = dxPicker1.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.firstCorrespondingDXForBP = "";
                }
                // The reason is sent only when non-blank. Unchecking refused clears it first.
                if (!string.IsNullOrWhiteSpace(entry_Refused.Text))
                {
                    dataJson.refusedReason = entry_Refused.Text;
                }
                try
                {
                    dataJson.secondCorrespondingDXForBP = dxPicker2.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.secondCorrespondingDXForBP = "";
                }

                // Appointment id taken from the same Date_Shifts index as the client id.
                dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];

                // Without a monitoring schedule nothing is posted; the else branch alerts and
                // restores the form.
                if (!string.IsNullOrWhiteSpace(strBloodPMonitor))
                {

                    using (HttpClient client = new HttpClient())
                    {
                        var uri = "application/json";

                        var url = "";
                        url = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/VitalWS/addCareClientBloodPressureInformation";

                        var response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, uri));

                        var json = JObject.Parse(JsonConvert.SerializeObject(dataJson));

                        // A non-success status throws here. The catch restores the form and
                        // records the exception.
                        response.EnsureSuccessStatusCode();

                        var content = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());

                        var responseStatus = content.responseCode;

                        Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS VitalWS/addCareClientBloodPressureInformation", new Properties()
                {
                    { "User Email", Utils.Settings.Email },
                    { "Response Code", content.responseCode },
                    { "Response Message", content.responseMessage }

                });
                        indicator.IsVisible = false;
                        indicator.IsRunning = false;
                        Content = new ScrollView()
                        {
                            Content = root
                        };

                        // "102" is the only code this method treats as saved.
                        if (responseStatus.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data added successfully.", "Ok");
                            // Tab bookkeeping. Each successful save increments the static vitals
                            // counters, so saving twice counts twice. The record is added to
                            // AssessmentsView.AllTabsList and the whole list is stored locally.
                            // Failures here are swallowed so the page still pops.
                            try
                            {
                                CheckTabsModel checkTabs = new CheckTabsModel();
                                AddCheckTabs list1 = new AddCheckTabs();
                                list1.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                list1.isTabChecked = true;
                                Examination_Home.vitalsCount += 1;
                                AssessmentsView.SkilledVitalsCount++;
                                list1.noOfexam_Vitals = Examination_Home.vitalsCount;
                                list1.tabName = "Vitals_BloodPressure";
                                checkTabs.DataList.Add(list1);
                                AssessmentsView.AllTabsList.Add(list1);
                                LocalDB.Tables.CheckedTabs_Table updateCheckTabs = new LocalDB.Tables.CheckedTabs_Table()
                                {
                                    TabName = "Vitals_BloodPressure",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList,
                                };
                                await dBConnection.AddCheckedTabs(updateCheckTabs);

                            }
                            catch (Exception)
                            {
                            }
                            // Returns to the previous page after the bookkeeping.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            // The form stays on screen with the user's edits for another attempt.
                            await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");

                        }


                    }
                }
                else
                {
                    await DisplayAlert("Alert", "Please select a monitoring schedule", "Ok" );
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView()
                    {
                        Content = root
                    };

                }
            }
            catch (Exception ex)
            {
                // Restores the form after any failure, including the spinner state, then tracks
                // the exception. No message is shown.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView()
                {
                    Content = root
                };
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS VitalWS/addCareClientBloodPressureInformation", new Properties()
                {
                    { "User Email", Utils.Settings.Email },
                    { "Exception ", ex.StackTrace },
                    { "Exception Message", ex.Message }

                });
            }
        }

        /// <summary>
        /// Lays radio rows out three per line: item i goes to column i % 3, and the row advances
        /// after column 2. For 5 items that gives row 0 columns 0, 1, 2 and row 1 columns 0, 1.
        /// Each row is an Image then a Label sharing the given recognizer, the shape
        /// TappedRadio_Tapped expects.
        /// </summary>
        public Grid createRadioGroup3(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid layout = new Grid()
            {
                ClassId = id,
                RowSpacing = 0,
                ColumnSpacing = 5
            };
            layout.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            int row = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout stack = new StackLayout() { Orientation = StackOrientation.Horizontal };
                Label label = addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                Image topcall = new Image() { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20};
                stack.Children.Add(topcall);

                stack.GestureRecognizers.Add(radioBtn);
                stack.Children.Add(label);
                // Column choice by remainder; only the third item of each line moves on to a new
                // row.
                if (i % 3 == 0)
                {
                    layout.Children.Add(stack, 0, row);
                }
                else if (i % 3 == 1)
                {
                    layout.Children.Add(stack, 1, row);

                }
                else if (i % 3 == 2)
                {
                    layout.Children.Add(stack, 2, row);
                    row += 1;

                }
            }

            return layout;
        }

        /// <summary>
        /// Toggles a checkbox row and shows or hides the Grid that directly follows it in its
        /// parent StackLayout, the shape createCheckboxSubGroup builds. If the parent is not a
        /// StackLayout, only the image toggles. A missing following child throws into the outer
        /// catch.
        /// </summary>
        private void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {

            try
            {
                StackLayout sLayout = (StackLayout)sender;
                StackLayout sLayoutParent = new StackLayout();
                int index = 0;
                bool notFound = false;
                try
                {
                    sLayoutParent = (StackLayout)sLayout.Parent;
                    index = sLayoutParent.Children.IndexOf(sLayout);

                }
                catch (Exception)
                {
                    notFound = true;
                }
                // Expects the row to hold the Image first and the Label second.
                Image image = (Image)sLayout.Children[0];
                Label label = (Label)sLayout.Children[1];

                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    if (!notFound)
                    {
                        ((Grid)sLayoutParent.Children[index + 1]).IsVisible = true;
                    }


                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    if (!notFound)
                    {

                        ((Grid)sLayoutParent.Children[index + 1]).IsVisible = false;
                    }
                }

                else if (image.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Handles every radio row. A row must be a StackLayout holding an Image then a Label,
        /// placed directly in a Grid whose ClassId names the group. Tapping a checked radio
        /// unchecks it, which lets a group return to no selection. Tapping any other radio checks
        /// it and unchecks every other child of the grid. The loop casts every child to that row
        /// shape.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            var wnlStack = (StackLayout)sender;
            var wnlOuter = (Label)wnlStack.Children[1];
            var wnlParentGrid = (Grid)wnlStack.Parent;
            // The row's position in Children, compared with the loop counter below, not its grid
            // row number.
            var index = wnlParentGrid.Children.IndexOf(wnlStack);
            Image image = (Image)wnlStack.Children[0];

            // Tapping the checked radio leaves the whole group unchecked.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                isCompleted = "Completed";


                image.Source = "NU_radio_unchecked.png";

                if (wnlParentGrid.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
                else if (wnlParentGrid.ClassId.Equals("WNLAbnormal"))
                {
                    // Unchecking in the reading group hides the abnormal stack that follows the
                    // grid in its parent.
                    StackLayout parent = (StackLayout)wnlParentGrid.Parent;
                    var abnormalStack = (StackLayout)parent.Children[parent.Children.IndexOf(wnlParentGrid) + 1];

                    abnormalStack.IsVisible = false;
                }


                else if (wnlParentGrid.ClassId.Equals("abnormalType"))
                {


                }

                else if (wnlParentGrid.ClassId.Equals("bloodMonitoring"))
                {
                }


                else if (wnlParentGrid.ClassId.Equals("splitShifts"))
                {
                }
            }


            else
            {
                // Walks every row of the group, checking the tapped one and unchecking the rest.
                for (int row = 0; row < wnlParentGrid.Children.Count; row++)
                {

                    Image imageSubChild = (Image)(((StackLayout)wnlParentGrid.Children[row])).Children[0];
                    if (row == index)
                    {
                        imageSubChild.Source = "NU_checked_radio.png";


                        if (wnlParentGrid.ClassId.Equals("isBowel"))
                        {

                            if (wnlOuter.Text == "Yes")
                            {

                                woundLayout.IsVisible = true;
                            }
                            else if (wnlOuter.Text == "No")
                            {
                                woundLayout.IsVisible = false;

                            }
                        }
                        else if (wnlParentGrid.ClassId.Equals("WNLAbnormal"))
                        {

                            StackLayout parent = (StackLayout)wnlParentGrid.Parent;
                            var abnormalStack = (StackLayout)parent.Children[parent.Children.IndexOf(wnlParentGrid) + 1];
                            // Only "Abnormal" shows the stack; "WNL" or any other label hides it.
                            if (wnlOuter.Text == "Abnormal")
                            {

                                abnormalStack.IsVisible = true;
                            }
                            else
                            {
                                abnormalStack.IsVisible = false;
                            }
                        }




                        else if (wnlParentGrid.ClassId.Equals("abnormalType"))
                        {
                            

                        }

                        else if (wnlParentGrid.ClassId.Equals("bloodMonitoring"))
                        {  

                        }


                        else if (wnlParentGrid.ClassId.Equals("splitShifts"))
                        {
                        }



                    }
                    else
                    {
                        // Every row other than the tapped one is unchecked, so at most one row per
                        // group shows as checked.
                        imageSubChild.Source = "NU_radio_unchecked.png";
                    }
                }
            }


        }

        /// <summary>
        /// Builds checkbox rows from "label,state" entries inside a Grid with the given ClassId,
        /// three per line, and wraps the grid in a StackLayout. "Checked" selects the checked
        /// image; any other state selects the unchecked one. With includeOthers, a hidden entry is
        /// added after the grid and replaces otherLimitation. Any failure returns null.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {
            try
            {
                StackLayout mainLayout = new StackLayout();

                Grid layout = new Grid()
                {
                    ClassId = id,
                    ColumnSpacing = 15,

                };
                int row = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stack = new StackLayout() { Orientation = StackOrientation.Horizontal };
                    // Splits at every comma. "A, B,Checked" gives the label "A" and the state "
                    // B", which shows as unchecked. An entry with no comma throws on val[1], so
                    // the method returns null.
                    var val = list[i].Split(',');
                    Label label = addElements.addLabels(val[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    string image = "";
                    if (val[1].Equals("Checked"))
                    {
                        image = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        image = "NU_check_box_Unchecked.png";
                    }
                    Image topcall = new Image() { Source = image, WidthRequest = 20, HeightRequest = 20};
                    stack.Children.Add(topcall);

                    stack.GestureRecognizers.Add(radioBtn);
                    stack.Children.Add(label);
                    layout.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                    layout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                    layout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                    layout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                    // Same three-per-line placement as createRadioGroup3: items 0, 1, 2 fill row
                    // 0, and item 3 starts row 1.
                    if (i % 3 == 0)
                    {
                        layout.Children.Add(stack, 0, row);

                    }
                    else if (i % 3 == 1)
                    {
                        layout.Children.Add(stack, 1, row);

                    }
                    else
                    {
                        layout.Children.Add(stack, 2, row);
                        row += 1;
                    }
                }

                mainLayout.Children.Add(layout);
                if (includeOthers)
                {
                    otherLimitation = new Entry()
                    {
                        Placeholder = "Enter Here",
                        IsVisible = false

                    };
                    mainLayout.Children.Add(otherLimitation);
                }
                return mainLayout;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Stacks checkbox rows vertically in a StackLayout with the given ClassId. Unless isOther,
        /// each row is followed by a hidden Grid of sub-items placed side by side in column j,
        /// which subCheckBoxclicked_Tapped shows or hides. With isOther, rows use checkBoxclicked,
        /// no sub-grids are added, and a hidden entry replaces otherLimitation. Any failure returns
        /// null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {
            try
            {
                StackLayout mainLayout = new StackLayout();

                StackLayout layout = new StackLayout()
                {
                    ClassId = id,


                };

                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stack = new StackLayout() { Orientation = StackOrientation.Horizontal };
                    var val = list[i].Split(',');
                    Label label = addElements.addLabels(val[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    string image = "";
                    if (val[1].Equals("Checked"))
                    {
                        image = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        image = "NU_check_box_Unchecked.png";
                    }
                    Image topcall = new Image() { Source = image, WidthRequest = 20, HeightRequest = 20};
                    stack.Children.Add(topcall);
                    // isOther routes the row's taps to checkBoxclicked instead of the given
                    // recognizer.
                    if (!isOther)
                    {
                        stack.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        stack.GestureRecognizers.Add(checkBoxclicked);
                    }
                    stack.Children.Add(label);
                    Grid subLayout = new Grid() { IsVisible = false };
                    if (addSubgroup)
                    {
                        for (int j = 0; j < subList.Count; j++)
                        {
                            StackLayout stack1 = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };
                            var val1 = subList[j].Split(',');
                            Label label1 = addElements.addLabels(val1[0], "#000000", 10);
                            label1.VerticalTextAlignment = TextAlignment.Center;
                            if (val1[1].Equals("Checked"))
                            {

                            }
                            else
                            {

                            }

                            Image topcall1 = new Image() { Source = image, WidthRequest = 20, HeightRequest = 20};
                            stack1.Children.Add(topcall1);
                            stack1.GestureRecognizers.Add(radioBtn);
                            stack1.Children.Add(label1);

                            // Sub-items sit on one row, one column each.
                            subLayout.Children.Add(stack1, j, 0);
                        }
                    }

                    layout.Children.Add(stack);
                    if (!isOther)
                    {
                        // Adding the sub-grid right after its row is what lets the handler find it
                        // at index + 1.
                        layout.Children.Add(subLayout);
                    }
                }

                mainLayout.Children.Add(layout);
                if (isOther)
                {
                    otherLimitation = new Entry()
                    {
                        Placeholder = "Enter Here",
                        IsVisible = false

                    };
                    mainLayout.Children.Add(otherLimitation);
                }

                return mainLayout;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
