/*
 * Shows and saves a temperature vitals form for one client appointment. The constructor starts
 * ServiceCallGetData. That method posts the client, nurse and appointment ids and copies the
 * returned values into the string and bool fields. It then calls createUI, which builds the
 * controls from those fields, and SetPickersData, which fills the two diagnosis pickers. Tap
 * handlers on the checkbox and radio rows keep the refused, no-diagnosis and alert fields in step
 * with the screen, and show or hide dependent blocks by walking the view tree from the tapped row.
 * The Save button runs ServiceSaveData, which reads the radio groups, entries and pickers into one
 * request and posts it only when a monitoring schedule is chosen. On the success code it marks the
 * Vitals_Temperature tab in shared counters and the local database, then pops the page.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals
{
    public partial class Temperature : ContentPage
    {
        /// <summary>
        /// Start from the loaded alertMe and alertFamily values, follow the two CheckBox controls
        /// through their CheckedChanged handlers, and are copied into the save request as they
        /// stand.
        /// </summary>
        bool boolAlertMe, boolAlertFamily;

        /// <summary>
        /// Reason entry beside the Refused checkbox. It is visible only while the box is checked,
        /// and its text is cleared whenever the box is unchecked.
        /// </summary>
        Entry entry_Refused;
        /// <summary>
        /// Loaded refusal reason. createUI keeps it in entry_Refused only when the saved state is
        /// Refused; otherwise the entry text is reset to empty.
        /// </summary>
        string strRefusedReason = "";
        /// <summary>
        /// Static, so it is shared by every Temperature page in the process. It starts as "False"
        /// and is set to "Completed" by any checkbox tap and by deselecting a radio option.
        /// </summary>
        public static string isCompleted = "False";
        /// <summary>
        /// One indicator serves both the load and the save. Each request assigns it as the whole
        /// page Content, and each exit path puts a ScrollView around root back.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// Helpers that build labels, buttons and checkbox groups. radioGroup also reads the
        /// selected option text back out of a radio grid during save.
        /// </summary>
        private Models.OtherModels.AddElements addElements = new Models.OtherModels.AddElements();
        private Models.OtherModels.RadioGroup radioGroup = new Models.OtherModels.RadioGroup();
        /// <summary>
        /// Shared by every checkbox row on the page, so CheckBoxclicked_Tapped tells groups apart
        /// by the ClassId of the row's container.
        /// </summary>
        private TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Shared by every radio row. TappedRadio_Tapped keeps one selection per grid because it
        /// only walks the tapped row's own parent grid.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Created with the page rather than in createUI, so SetPickersData can fill them whether
        /// it runs before or after createUI places them in the diagnosis block.
        /// </summary>
        Picker dxPicker1 = new Picker() { Title = "Select" },
            dxPicker2 = new Picker() { Title = "Select" };
        /// <summary>
        /// otherLimitation holds the hidden free-text entry of the most recent group built with an
        /// Other option. highTemp and lowTemp hold the alert thresholds that save sends as typed.
        /// </summary>
        Entry otherLimitation, highTemp, lowTemp, temp;
        /// <summary>
        /// Current temperature reading entry. A checked Refused box disables and empties it, and
        /// unchecking enables it again.
        /// </summary>
        Entry mmBP;
        DatePicker dateLastBM;
        /// <summary>
        /// Values loaded from the service. createUI reads them as initial control states, and
        /// ServiceSaveData overwrites the radio-backed ones with the current selections before
        /// sending. An empty string means no value and leaves the matching control unselected or
        /// blank.
        /// </summary>
        string strRefused = "",
            strAbnormalWNL = "",
            strAbnormalType = "",
            strTempMonitor = "",
            strSplitShifts = "",
            strNoDX = "",
            strBodyTemp = "",
            strCurrentTemp = "",
            strCreateAlertGreaterThan = "",
            createAlertLessThan = "",
            strSecondDX = "",
            strFirstDX = "";
        /// <summary>
        /// root is the single-column grid holding the whole form. The other grids are kept here so
        /// ServiceSaveData can ask radioGroup for each group's selection.
        /// </summary>
        Grid gridReadingSpecific, gridAbnormalType, gridClientSitting,
            gridBodyTemp, girdBloodMonitoring, gridSplitShift,
            root = new Grid()
            {
                Margin = new Thickness(20, 10, 20, 5),
            };

        private Editor otherNotes;
        string strNotes = "";
        /// <summary>
        /// Scratch list reused by createUI: it is cleared before each checkbox or radio group and
        /// refilled with that group's options.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row of root. Each section of createUI adds one auto-height row definition,
        /// places its view at this row and then increments it, starting from 0.
        /// </summary>
        int index;
        /// <summary>
        /// Hidden by default and toggled only by an "isBowel" radio group in TappedRadio_Tapped.
        /// </summary>
        StackLayout woundLayout = new StackLayout
        {
            IsVisible = false
        };
        /// <summary>
        /// Position in the parallel Date_Shifts arrays. The same position gives the client uuid and
        /// the appointment id used by load, save and the checked-tab record.
        /// </summary>
        int clientIndex;
        DBConnection dBConnection;
        /// <summary>
        /// ServiceCallGetData is called without being awaited. The constructor therefore returns
        /// while the spinner is shown, and the form is built when the load finishes or fails.
        /// </summary>
        public Temperature(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();

            // Kept for the checked-tab write after a successful save.
            dBConnection = DBConnection.DefaultManager;
            // Handlers are wired once here; every checkbox and radio row created later adds these
            // same recognizers.
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            list = new List<string>();
            Analytics.Client.Screen(Settings.MobilePhone, "Temperature Screen",
                  new Properties { { "type", "QualaVio App" } });
            ServiceCallGetData();
        }

        /// <summary>
        /// Loads saved data for this client and appointment. The spinner replaces the form while
        /// the request runs. Field strings are filled before createUI, because every control takes
        /// its initial value from them. An exception here hides the spinner and builds the form
        /// blank if it was not built yet.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            string webURL = "https://api.vitals.example/WebServices-0.0.1-SNAPSHOT/api/VitalWS/getCareClientTemperatureInformation";
            try
            {
            using (var httpClient1 = new System.Net.Http.HttpClient())
            {
                string json_type = "application/json";
                JObject jo1 = new JObject();
                // The Date_Shifts arrays are read at clientIndex, and the nurse id must already be
                // in Application.Current.Properties. A missing key throws, and the catch builds a
                // blank form.
                jo1.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                jo1.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                jo1.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                // The body is a JSON object holding the three ids, sent as UTF-8 with the
                // application/json content type.
                var httpResponse = await httpClient1.PostAsync(webURL, new System.Net.Http.StringContent(jo1.ToString(), System.Text.Encoding.UTF8, json_type));

                // A non-success HTTP status throws here, so the catch below hides the spinner and
                // shows the form without any loaded values.
                httpResponse.EnsureSuccessStatusCode();

                var jsonResponse = await httpResponse.Content.ReadAsStringAsync();

                ResponseVitals_Temperature responsemodel = JsonConvert.DeserializeObject<ResponseVitals_Temperature>(jsonResponse);
                // A response without responseCode makes the Equals call below throw, which also
                // ends in the catch.
                string response_code = responsemodel.responseCode;

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is shown before createUI fills it, so the form grows in place as createUI
                // adds rows.
                Content = new ScrollView() { Content = root };

                //Analytics
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS VitalWS/getCareClientTemperatureInformation", new Properties() {
                    {"User Email",Settings.Email },
                    {"Response Code",responsemodel.responseCode },
                    {"Response Message",responsemodel.responseMessage },
                });

                #region List for checkboxes
                List<string> checkBoxSpeech = new List<string>();
                // Only the "102" code copies values. Any other code leaves every field at its
                // default, and the form is built blank.
                if (response_code.Equals("102"))
                {
                    checkBoxSpeech.Clear();

                    // Each item overwrites the fields, so with several items the last one wins.
                    // The guarded fields keep the last non-blank value. Situation, abnormal type,
                    // both schedules, body temperature method, no-DX flag and notes take the last
                    // item's value even when it is empty or null. Example: items with
                    // currentTemperatureReading "98.6" then "" leave strCurrentTemp at "98.6".
                    foreach (VitalsTempList lists in responsemodel.list)
                    {
                        if (!string.IsNullOrWhiteSpace(lists.refusedCurrentTemperatureReading))
                        {
                            strRefused = lists.refusedCurrentTemperatureReading;
                        }

                        strAbnormalWNL = lists.situation;
                        strAbnormalType = lists.abnormalTye;
                        strTempMonitor = lists.temperatureMonitoringSchedule;
                        strSplitShifts = lists.splitShifrMonitoring;
                        strNoDX = lists.noCurrespondingDXForTemperature;
                        strBodyTemp = lists.bodyTemperatureWays;
                        strNotes = lists.notes;
                        if (!string.IsNullOrWhiteSpace(lists.currentTemperatureReading))
                        {
                            strCurrentTemp = lists.currentTemperatureReading;
                        }
                        if (!string.IsNullOrWhiteSpace(lists.createAlertWhenTemperatureLessThan))
                        {
                            createAlertLessThan = lists.createAlertWhenTemperatureLessThan;
                        }
                        if (!string.IsNullOrWhiteSpace(lists.createAlertWhenTemperatureGreaterThan))
                        {
                            strCreateAlertGreaterThan = lists.createAlertWhenTemperatureGreaterThan;
                        }
                        if (!string.IsNullOrWhiteSpace(lists.firstCurrespondingDXForTemperature))
                        {
                            strFirstDX = lists.firstCurrespondingDXForTemperature;
                        }
                        if (!string.IsNullOrWhiteSpace(lists.secondCurrespondingDXForTemperature))
                        {
                            strSecondDX = lists.secondCurrespondingDXForTemperature;
                        }
                        boolAlertMe = lists.alertMe;
                        boolAlertFamily = lists.alertFamily;
                        if (!string.IsNullOrWhiteSpace(lists.refusedReason))
                        {
                            strRefusedReason = lists.refusedReason;
                        }
                    }
                }
                #endregion

                // createUI is async void, so this call returns at its first await, the diagnosis
                // lookup. SetPickersData then runs while the rest of the form is still being
                // added.
                createUI(checkBoxSpeech);

                // Performs its own diagnosis lookup and sets the saved selections; its failures
                // are swallowed there.
                await SetPickersData();
            }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView() { Content = root };
                // A rebuild runs only when createUI has not added any row yet, so a failure after
                // the form was built leaves it as it is.
                if (root.Children.Count == 0)
                {
                    createUI(new List<string>());
                    await SetPickersData();
                }
                // Only the analytics event records the failure; no message is shown to the user.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS VitalWS/getCareClientTemperatureInformation", new Properties() {
                        {"User Email",Settings.Email },
                        {"Exception Message",ex.Message },
                        {"Exception ",ex.StackTrace },
                    });
            }
        }

        /// <summary>
        /// Builds the form top to bottom into root, one row per section, using the loaded field
        /// strings as initial values. Order matters because the handlers find dependent blocks by
        /// their position next to the tapped control. The no-DX group must sit directly before the
        /// picker stack, and the WNL/Abnormal grid directly before the abnormality-type block. Rows
        /// are only appended and index is never reset, so the form is built once per page.
        /// </summary>
        async void createUI(List<string> checkBoxSpeech)
        {
            var currentTempStack = new StackLayout();
            var gridLastBowelMov = new Grid()
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 15, 0, 0),
            };
            gridLastBowelMov.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            gridLastBowelMov.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            var lbl_Monitoring = addElements.addLabels("Current Temperature Reading", "#000000", 8);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;

            var mmHg_mmFg = new StackLayout()
            {
                Margin = new Thickness(10, 0, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            // Starts with the loaded reading. Its enabled state changes only through the Refused
            // checkbox handler.
            mmBP = new Entry
            {
                Placeholder = "F",
                Text = strCurrentTemp,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            mmHg_mmFg.Children.Add(mmBP);
            var lbl_mmFg = addElements.addLabels(" in F ", "#000000", 8);
            mmHg_mmFg.Children.Add(lbl_mmFg);


            // From here the shared list holds only the Refused entry for this group.
            list.Clear();
            var startDate = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
            };
            entry_Refused = new Entry
            {
                Placeholder = "Enter reason",
                Margin = new Thickness(10, 0, 10, 0),
                Text = strRefusedReason,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Checkbox entries use the "label,State" form. The label text is what the tap handler
            // later stores in strRefused, so "Refused" here must match that label.
            if (strRefused.Equals("Refused"))
            {
                list.Add("Refused,Checked");
                entry_Refused.IsVisible = true;
            }
            else
            {
                list.Add("Refused,Unchecked");
                entry_Refused.IsVisible = false;
                // Clearing the text means a load that is not refused sends no stale reason back on
                // save.
                entry_Refused.Text = "";
            }

            // Built by the addElements helper with ClassId "refused". CheckBoxclicked_Tapped
            // reacts to that id by disabling the reading entry and showing the reason entry.
            var refusedCB = addElements.createCheckboxGroup(list, checkBoxclicked, "refused");
            refusedCB.VerticalOptions = LayoutOptions.Center;
            refusedCB.HorizontalOptions = LayoutOptions.Center;
            startDate.Children.Add(refusedCB);
            startDate.Children.Add(entry_Refused);
            currentTempStack.Children.Add(lbl_Monitoring);
            currentTempStack.Children.Add(mmHg_mmFg);
            currentTempStack.Children.Add(startDate);
            currentTempStack.Margin = new Thickness(10, 0, 0, 0);
            // gridLastBowelMov holds the reading block in row 0 and the alert thresholds in row 1
            // of its single column.
            gridLastBowelMov.Children.Add(currentTempStack, 0, 0);

            var alertTempGrid = new StackLayout();
            alertTempGrid.Margin = new Thickness(10, 0, 0, 0);

            var createAlert = addElements.addLabels("Create Alert When", "#000000", 8);
            createAlert.FontAttributes = FontAttributes.Bold;
            alertTempGrid.Children.Add(createAlert);

            var alertStack1 = new StackLayout()
            {
                Margin = new Thickness(10, 0, 0, 10),
                Orientation = StackOrientation.Horizontal
            };
            lbl_Monitoring = addElements.addLabels("Temperature   >   ", "#000000", 8);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            alertStack1.Children.Add(lbl_Monitoring);
            // Upper alert threshold as free text; ServiceSaveData sends the text exactly as typed.
            highTemp = new Entry
            {
                Placeholder = "F",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = strCreateAlertGreaterThan,
                Margin = new Thickness(10, 0, 10, 0)
            };
            alertStack1.Children.Add(highTemp);
            alertTempGrid.Children.Add(alertStack1);

            var alertStack2 = new StackLayout()
            {
                Margin = new Thickness(10, 0, 0, 8),
                Orientation = StackOrientation.Horizontal
            };

            lbl_Monitoring = addElements.addLabels("Temperature   <   ", "#000000", 8);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            alertStack2.Children.Add(lbl_Monitoring);
            lowTemp = new Entry
            {
                Placeholder = "F",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = createAlertLessThan,
                Margin = new Thickness(10, 0, 10, 0)
            };
            alertStack2.Children.Add(lowTemp);
            alertTempGrid.Children.Add(alertStack2);

            gridLastBowelMov.Children.Add(alertTempGrid, 0, 1);

            // Row 0 of root: the reading, refused and alert threshold block.
            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridLastBowelMov, 0, index);
            this.index = index + 1;
            #region Alert me
            var alertCheckBox = new StackLayout()
            {
                Margin = new Thickness(10, 0, 0, 0),
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
            };
            lbl_Monitoring = addElements.addLabels("Alert Me", "#000000", 8);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            lbl_Monitoring.VerticalOptions = LayoutOptions.Center;
            alertCheckBox.Children.Add(lbl_Monitoring);
            var checkBoxAlertMe = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertMe
            };
            // Keeps boolAlertMe in step with the box, so save does not need to read the control.
            checkBoxAlertMe.CheckedChanged += CheckBoxAlertMe_CheckedChanged;
            alertCheckBox.Children.Add(checkBoxAlertMe);
            // The Alert Me and Alert Family row is added to root below.

            lbl_Monitoring = addElements.addLabels("Alert Family", "#000000", 8);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            lbl_Monitoring.VerticalOptions = LayoutOptions.Center;
            alertCheckBox.Children.Add(lbl_Monitoring);
            var checkBoxAlertFamily = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertFamily
            };
            checkBoxAlertFamily.CheckedChanged += CheckBoxAlertFamily_CheckedChanged;
            alertCheckBox.Children.Add(checkBoxAlertFamily);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Row 1 of root: the Alert Me and Alert Family checkboxes.
            root.Children.Add(alertCheckBox, 0, index);
            this.index = index + 1;

            lbl_Monitoring = addElements.addLabels("Past Alerts", "#000000", 10);
            lbl_Monitoring.FontSize = lbl_Monitoring.FontSize + 3;
            lbl_Monitoring.TextDecorations = TextDecorations.Underline;
            lbl_Monitoring.FontAttributes = FontAttributes.Italic;
            lbl_Monitoring.Margin = new Thickness(10, 0, 10, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl_Monitoring, 0, index);
            this.index = index + 1;
            var tapGestureAlerts = new TapGestureRecognizer();
            // Tapping the underlined label opens the past temperature alerts for this client; this
            // is row 2 of root.
            tapGestureAlerts.Tapped += TapGestureAlertsChanges_Tapped;
            lbl_Monitoring.GestureRecognizers.Add(tapGestureAlerts);
            #endregion
             

            list.Clear();
            list.Add("WNL");
            list.Add("Abnormal");
            var lbl_Reading = addElements.addLabels("Reading Specifics", "#000000", 8);
            lbl_Reading.FontAttributes = FontAttributes.Bold;
            var response = new List<string>();
            if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
            {
                response.Add(strAbnormalWNL);
            }
            // The loaded situation is passed as the selection; an empty response list leaves every
            // option unselected. ClassId "WNLAbnormal" tells TappedRadio_Tapped to toggle the
            // abnormality-type block.
            gridReadingSpecific = radioGroup.createRadioGroupVertical(list, response, tappedRadioBtn, "WNLAbnormal");
            gridReadingSpecific.Margin = new Thickness(10, 0, 0, 0);
            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Only the heading goes in row 3. The WNL/Abnormal options sit in the left column of
            // row 4.
            root.Children.Add(lbl_Reading, 0, index);
            this.index = index + 1;

            var gridVitalLocSche = new Grid()
            {
                ColumnSpacing = 10,
                Margin = new Thickness(0, 15, 0, 0),
            };
            gridVitalLocSche.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            gridVitalLocSche.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            list.Clear();
            list.Add("Low");
            list.Add("High");
            var abnormalStack = new StackLayout();
            abnormalStack.Children.Add(gridReadingSpecific);
            // Starts hidden whatever was loaded, and TappedRadio_Tapped shows it when Abnormal is
            // picked. It must stay the child right after gridReadingSpecific in abnormalStack,
            // because the handler finds it at that index plus one.
            var gridAbnormal = new StackLayout { IsVisible = false, Margin = new Thickness(10, 0, 0, 10) };
            lbl_Monitoring = addElements.addLabels("Select Abnormality Type", "#000000", 8);
            response.Clear();
            if (!string.IsNullOrWhiteSpace(strAbnormalType))
            {
                response.Add(strAbnormalType);
            }
            gridAbnormalType = radioGroup.createRadioGroupVertical(list, response, tappedRadioBtn, "abnormalType");
            gridAbnormal.Children.Add(lbl_Monitoring);
            gridAbnormal.Children.Add(gridAbnormalType);
            abnormalStack.Children.Add(gridAbnormal);
            gridVitalLocSche.Children.Add(abnormalStack, 0, 0);

            list.Clear();

            list.Add("Oral");
            list.Add("Axillary");
            list.Add("Tympanic");
            list.Add("Rectal");
            response.Clear();
            if (!string.IsNullOrWhiteSpace(strBodyTemp))
            {
                response.Add(strBodyTemp);
            }
            // Right column of row 4: the body temperature method, one choice from four.
            gridBodyTemp = radioGroup.createRadioGroupVertical(list, response, tappedRadioBtn, "bodyTemperature");
            gridVitalLocSche.Children.Add(gridBodyTemp, 1, 0);
            gridBodyTemp.Margin = new Thickness(10, 0, 0, 10);

            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridVitalLocSche, 0, index);
            this.index = index + 1;

            var gridSleepingPositioning = new Grid()
            {
                ColumnSpacing = 10,
                Margin = new Thickness(0, 15, 0, 0),
            };
            gridSleepingPositioning.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            gridSleepingPositioning.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            var monitoringTimeStack = new StackLayout();
            lbl_Monitoring = addElements.addLabels("Temperature Monitoring Schedule", "#000000", 8);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("Waived/PRN");
            list.Add("Waived/Refused");
            list.Add("Not Required");
            response.Clear();
            if (!string.IsNullOrWhiteSpace(strTempMonitor))
            {
                response.Add(strTempMonitor);
            }

            // Read back on save as strTempMonitor. An empty selection there blocks the save
            // request.
            girdBloodMonitoring = radioGroup.createRadioGroupVertical(list, response, tappedRadioBtn, "TempMonSchedule");
            girdBloodMonitoring.Margin = new Thickness(10, 0, 0, 10);
            monitoringTimeStack.Children.Add(lbl_Monitoring);
            monitoringTimeStack.Children.Add(girdBloodMonitoring);
            gridSleepingPositioning.Children.Add(monitoringTimeStack, 0, 0);


            lbl_Monitoring = addElements.addLabels("Split Shift Monitoring", "#000000", 8);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            monitoringTimeStack = new StackLayout();
            monitoringTimeStack.Children.Add(lbl_Monitoring);
            list.Clear();
            list.Add("AM");
            list.Add("PM");
            list.Add("All Shifts");
            list.Add("Waived");
            list.Add("Not Required");
            response.Clear();
            if (!string.IsNullOrWhiteSpace(strSplitShifts))
            {
                response.Add(strSplitShifts);
            }
            // Uses the same ClassId as the monitoring schedule, and the radio handler takes no
            // extra action for that id. Selection stays exclusive within this grid because the
            // handler only walks the tapped row's parent.
            gridSplitShift = radioGroup.createRadioGroupVertical(list, response, tappedRadioBtn, "TempMonSchedule");
            gridSplitShift.Margin = new Thickness(10, 0, 0, 10);
            monitoringTimeStack.Children.Add(gridSplitShift);
            gridSleepingPositioning.Children.Add(monitoringTimeStack, 1, 0);

            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridSleepingPositioning, 0, index);
            this.index = index + 1;


            var gridDX = new Grid()
            {
                ColumnSpacing = 10,
                Margin = new Thickness(0, 15, 0, 0),
            };
            // One auto-width column holding the no-DX checkbox and the picker stack, placed as row
            // 6 of root.
            gridDX.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });


            var dxStack = new StackLayout();
            list.Clear();
            // Any non-blank loaded flag counts as checked.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                list.Add("No corresponding Diagnosis for Temperature,Checked");
            }
            else
            {
                list.Add("No corresponding Diagnosis for Temperature,Unchecked");
            }
            // The local createCheckboxGroup puts the row inside a Grid. Taps on it therefore go
            // through the Grid-parent branch of CheckBoxclicked_Tapped, which hides the pickers on
            // check and shows them on uncheck.
            var noDXChecked = createCheckboxGroup(list, checkBoxclicked, "noDX", false);

            StackLayout fakeViewStack;
            dxStack.Children.Add(noDXChecked);
            // Must be added to dxStack right after noDXChecked, because the tap handler reaches it
            // as the next sibling of the checkbox group's outer StackLayout.
            fakeViewStack = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 10),

            };
            // Pickers start hidden when no-DX was saved, and visible otherwise.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                fakeViewStack.IsVisible = false;
            }
            else
            {
                fakeViewStack.IsVisible = true;
            }
            lbl_Monitoring = addElements.addLabels("1st corresponding Diagnosis for Temperature", "#000000", 10);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            fakeViewStack.Children.Add(lbl_Monitoring);
            fakeViewStack.Children.Add(dxPicker1);
            lbl_Monitoring = addElements.addLabels("2nd corresponding Diagnosis for Temperature", "#000000", 10);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            fakeViewStack.Children.Add(lbl_Monitoring);
            fakeViewStack.Children.Add(dxPicker2);
            dxStack.Children.Add(fakeViewStack);

            gridDX.Children.Add(dxStack, 0, 0);


            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridDX, 0, index);
            this.index = index + 1;

            var dxData = new Models.OtherModels.GetClientsData();
            List<string> dxList = new List<string>();
            // When the client has no diagnoses, both the no-DX checkbox and the pickers are
            // hidden. Save then sends empty diagnosis names, because no picker item can be
            // selected.
            // A failed lookup (the load's catch also builds this form) counts as no diagnoses.
            try { dxList = await dxData.GetDiagnosisName(this.clientIndex); } catch (Exception) { }
            // Example: a client with no diagnoses returns an empty list, and both blocks are
            // hidden whatever the loaded no-DX flag was.
            if (dxList.Count <= 0)
            {
                noDXChecked.IsVisible = false;
                fakeViewStack.IsVisible = false;
            }

            Frame frame = new Frame
            {
                CornerRadius = 0,
                BackgroundColor = Color.White,
                Margin = new Thickness(10, 0, 10, 5)
            };
            // Notes editor that grows with its text. ServiceSaveData sends its text only when it
            // is not blank.
            otherNotes = new Editor
            {
                Text = strNotes,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            lbl_Monitoring = addElements.addLabels("Notes", "#000000", 8);
            lbl_Monitoring.FontAttributes = FontAttributes.Bold;
            // Rows 7 and 8 of root: the Notes heading and the framed editor.
            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl_Monitoring, 0, index);
            this.index = index + 1;
            frame.Content = otherNotes;
            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame, 0, index);
            this.index = index + 1;

            //View Notes
            lbl_Monitoring = addElements.addLabels("View Past Notes", "#000000", 10);
            lbl_Monitoring.FontSize = lbl_Monitoring.FontSize + 3;
            lbl_Monitoring.TextDecorations = TextDecorations.Underline;
            lbl_Monitoring.FontAttributes = FontAttributes.Italic;
            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl_Monitoring, 0, index);
            this.index = index + 1;
            var tapGestureNotes = new TapGestureRecognizer();
            // Row 9 opens the past notes for this client under the "Temperature" key.
            tapGestureNotes.Tapped += TapGestureNotes_Tapped;
            lbl_Monitoring.GestureRecognizers.Add(tapGestureNotes);

            var btnAdd = addElements.addButtons("Save", "#000000", 20);
            btnAdd.BackgroundColor = Color.FromHex("#FF5A09");
            btnAdd.FontAttributes = FontAttributes.Bold;
            // Row 10. While ServiceSaveData runs, the spinner replaces the form, so the button is
            // out of view until the request ends.
            btnAdd.Clicked += Addbtn_Clicked;
            this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(btnAdd, 0, index);
            this.index = index + 1;


            // Assigned again because the await above may finish after ServiceCallGetData has
            // already shown root; both assignments show the same root.
            this.Content = new ScrollView() { Content = root };
        }

        /// <summary>
        /// Navigation failures raised here are swallowed, and the page stays as it is.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new ViewPastNotes(this.clientIndex, "Temperature"));
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fetches the client's diagnosis names and gives the same list to both pickers. It then
        /// selects the loaded first and second names when they are not blank. Any failure,
        /// including a failed lookup, leaves the pickers as they were. The lookup is separate from
        /// the one in createUI that decides whether the diagnosis block is shown.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> diagnosis = new List<string>();
                Models.OtherModels.GetClientsData dxData = new Models.OtherModels.GetClientsData();
                diagnosis = await dxData.GetDiagnosisName(this.clientIndex);
                // Both pickers share one list, so the same diagnosis can be chosen in each.
                dxPicker1.ItemsSource = diagnosis;
                dxPicker2.ItemsSource = diagnosis;
                if (!string.IsNullOrWhiteSpace(strFirstDX))
                {
                    dxPicker1.SelectedItem = strFirstDX;
                }
                if (!string.IsNullOrWhiteSpace(strSecondDX))
                {
                    dxPicker2.SelectedItem = strSecondDX;
                }
            }
            catch (Exception ex)
            {
                return;
            }
        }

        /// <summary>
        /// ServiceSaveData catches its own errors and restores the form itself.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                ServiceSaveData();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Mirrors the box into boolAlertMe, which ServiceSaveData copies into the request.
        /// </summary>
        private void CheckBoxAlertMe_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var check = e.Value;
                boolAlertMe = e.Value;
            }
            catch (Exception ex)
            {
                return;
            }
        }
        /// <summary>
        /// Mirrors the box into boolAlertFamily for the save request.
        /// </summary>
        private void CheckBoxAlertFamily_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var check = e.Value;
                boolAlertFamily = e.Value;
            }
            catch (Exception ex)
            {
                return;
            }
        }

        /// <summary>
        /// Collects the form into one AddData entry and posts it when a monitoring schedule is
        /// chosen. Radio values are read first and written back into the string fields, so
        /// strTempMonitor reflects the current selection when the check below runs. On the "102"
        /// response code it shows a success message, bumps the shared vitals counters, records the
        /// Vitals_Temperature tab in memory and in the local database, and pops the page. Any other
        /// code, or a missing schedule, shows an alert and puts the form back.
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                string webURL;

                Req_Add_Vital_Temperature dataJson = new Req_Add_Vital_Temperature();

                AddData data = new AddData();
                // Uses the same clientIndex position as the load, so the save targets the client
                // the form was loaded for.
                data.CareClientUuid = Views.Home.Date_Shifts.careClientuuid[this.clientIndex];
                data.NurseUuid = Application.Current.Properties["nurseId"].ToString();

                try
                {
                    // radioGroup returns the selected option text for each grid. Blank results are
                    // not copied, so the request keeps AddData's own default for that field.
                    strAbnormalWNL = await radioGroup.GetSelectedValue(gridReadingSpecific);
                    strAbnormalType = await radioGroup.GetSelectedValue(gridAbnormalType);
                    strTempMonitor = await radioGroup.GetSelectedValue(girdBloodMonitoring);
                    strSplitShifts = await radioGroup.GetSelectedValue(gridSplitShift);
                    strBodyTemp = await radioGroup.GetSelectedValue(gridBodyTemp);

                    if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
                    {
                        data.Situation = strAbnormalWNL;
                    }
                    if (!string.IsNullOrWhiteSpace(strAbnormalType))
                    {
                        data.AbnormalType = strAbnormalType;
                    }
                    if (!string.IsNullOrWhiteSpace(strTempMonitor))
                    {
                        data.TemperatureMonitoringSchedule = strTempMonitor;
                    }
                    if (!string.IsNullOrWhiteSpace(strSplitShifts))
                    {
                        data.SplitShifrMonitoring = strSplitShifts;
                    }
                    if (!string.IsNullOrWhiteSpace(strBodyTemp))
                    {
                        data.BodyTemperatureWays = strBodyTemp;
                    }
                    // Each entry read has its own try, so one failure sends an empty string for
                    // that value only.
                    try
                    {
                        data.CurrentTemperatureReading = mmBP.Text;
                    }
                    catch (Exception ex)
                    {
                        data.CurrentTemperatureReading = "";
                    }
                    try
                    {
                        data.CreateAlertWhenTemperatureGreaterThan = highTemp.Text;
                    }
                    catch (Exception ex)
                    {
                        data.CreateAlertWhenTemperatureGreaterThan = "";
                    }
                    try
                    {
                        data.CreateAlertWhenTemperatureLessThan = lowTemp.Text;
                    }
                    catch (Exception ex)
                    {
                        data.CreateAlertWhenTemperatureLessThan = "";
                    }
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                        {
                            data.Notes = otherNotes.Text;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    // Both come from the checkbox handlers: strNoDX is the checked label text or
                    // empty, and strRefused is "Refused" or empty.
                    data.NoCurrespondingDXForTemperature = strNoDX;
                    data.RefusedCurrentTemperatureReading = strRefused;

                    #region DX
                    try
                    {
                        // With no selection, SelectedItem is null, ToString throws, and the catch
                        // sends an empty name. Example: a hidden picker for a client without
                        // diagnoses always sends an empty string.
                        data.FirstCurrespondingDXForTemperature = dxPicker1.SelectedItem.ToString();
                    }
                    catch (Exception dxEx)
                    {
                        data.FirstCurrespondingDXForTemperature = "";
                    }
                    try
                    {
                        data.SecondCurrespondingDXForTemperature = dxPicker2.SelectedItem.ToString();
                    }
                    catch (Exception dxEx)
                    {
                        data.SecondCurrespondingDXForTemperature = "";
                    }
                    #endregion

                    data.alertMe = boolAlertMe;
                    data.alertFamily = boolAlertFamily;
                }
                catch (Exception ex)
                {
                    // A failure in this block clears only Situation and AbnormalType; values
                    // already copied stay in the request.
                    data.Situation = "";
                    data.AbnormalType = "";
                }
                data.appointmentId = Views.Home.Date_Shifts.strAppointmentId[this.clientIndex];
                // The reason is read from the entry directly; a blank entry leaves refusedReason
                // unset.
                if (!string.IsNullOrWhiteSpace(entry_Refused.Text))
                {
                    data.refusedReason = entry_Refused.Text;
                }
                // The request carries a list with this single entry.
                dataJson.DataList.Add(data);

                // The monitoring schedule is the one required field; without it no request is
                // sent.
                if (!string.IsNullOrWhiteSpace(strTempMonitor))
                {
                    using (var httpClient = new System.Net.Http.HttpClient())
                    {
                        string json_type = "application/json";
                        webURL = "https://api.vitals.example/WebServices-0.0.1-SNAPSHOT/api/VitalWS/addCareClientTemperatureInformation";
                        var httpResponse = await httpClient.PostAsync(webURL, new System.Net.Http.StringContent(JsonConvert.SerializeObject(dataJson),
                            System.Text.Encoding.UTF8, json_type));
                        var deObj = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                        // A non-success status throws, and the outer catch restores the form
                        // without an alert.
                        httpResponse.EnsureSuccessStatusCode();
                        var jsonResponse = await httpResponse.Content.ReadAsStringAsync();
                        Response_Status responsemodel = JsonConvert.DeserializeObject<Response_Status>(jsonResponse);
                        string response_code = responsemodel.responseCode;

                        indicator.IsVisible = false;
                        indicator.IsRunning = false;
                        Content = new ScrollView() { Content = root };

                        //Analytics
                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS VitalWS/addCareClientTemperatureInformation", new Properties() {
                        {"User Email",Settings.Email },
                        {"Response Code",responsemodel.responseCode },
                        {"Response Message",responsemodel.responseMessage },
                    });

                        // Only "102" is treated as a completed save. Other codes show the
                        // not-found message and keep the page open.
                        if (response_code.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data added successfully.", "Ok");
                            #region Sqlite_Save_checkTab
                            try
                            {
                                // Static counters shared with the examination home and assessments
                                // pages. Each successful save adds one, so saving twice in a
                                // session counts twice.
                                QualaVio.Views.Assessments.Recurring_Assessments.HomePages.Examination_Home.vitalsCount++;
                                AssessmentsView.SkilledVitalsCount++;
                                Models.OtherModels.CheckTabsModel checkData = new Models.OtherModels.CheckTabsModel();
                                Models.OtherModels.AddCheckTabs addData = new Models.OtherModels.AddCheckTabs();
                                addData.appointemtnId = Views.Home.Date_Shifts.strAppointmentId[this.clientIndex];
                                addData.isTabChecked = true;
                                addData.tabName = "Vitals_Temperature";
                                addData.noOfexam_Vitals = QualaVio.Views.Assessments.Recurring_Assessments.HomePages.Examination_Home.vitalsCount;
                                checkData.DataList.Add(addData);
                                // The new record is appended to the shared AllTabsList, and that
                                // whole list is stored with the checked-tab row.
                                AssessmentsView.AllTabsList.Add(addData);

                                CheckedTabs_Table Items = new CheckedTabs_Table
                                {
                                    TabName = "Vitals_Temperature",
                                    AppointmentId = Views.Home.Date_Shifts.strAppointmentId[this.clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };
                                // A failure writing the local record is swallowed; the page still
                                // closes below.
                                await dBConnection.AddCheckedTabs(Items);
                            }
                            catch (Exception ex)
                            {

                            }
                            #endregion
                            // The page returns to the previous one only after a successful save.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                            indicator.IsVisible = false;
                            indicator.IsRunning = false;
                            Content = new ScrollView() { Content = root };
                        }
                    }
                }

                else
                {
                    // Shown when no schedule is set; the form comes back with every entered value
                    // intact.
                    await DisplayAlert("Alert", "Please select a monitoring schedule", "Ok");
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView() { Content = root };
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a network or parse failure, restores the form and
                // records the error in analytics only.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView() { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS VitalWS/addCareClientTemperatureInformation", new Properties() {
                        {"User Email",Settings.Email },
                        {"Exception Message",ex.Message },
                        {"Exception ",ex.StackTrace },
                    });
            }
        }

        /// <summary>
        /// Builds a radio grid in four equal columns with every option unselected; ClassId is what
        /// TappedRadio_Tapped branches on. Example: six items go to (0,0), (1,0), (2,0), (3,0),
        /// (0,1) and (1,1). A row definition is added only when a fourth item closes a row.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            var customGrid = new Grid()
            {
                ClassId = id,
                RowSpacing = 0,
                ColumnSpacing = 20
            };
            int index = 0;
            customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < list.Count; i++)
            {
                var stackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal
                };
                var lbl_radiobtn = addElements.addLabels(list[i], "#000000", 10);
                lbl_radiobtn.VerticalTextAlignment = TextAlignment.Center;
                var img_radiobtn = new Image()
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                stackLayout.Children.Add(img_radiobtn);
                // Every row shares the one recognizer passed in, so the handler works out the
                // group from the row's parent grid.
                stackLayout.GestureRecognizers.Add(radioBtn);
                stackLayout.Children.Add(lbl_radiobtn);
                if (i % 4 == 0)
                {
                    customGrid.Children.Add(stackLayout, 0, index);
                }
                else
                if (i % 4 == 1)
                {
                    customGrid.Children.Add(stackLayout, 1, index);
                }
                else
                if (i % 4 == 2)
                {
                    customGrid.Children.Add(stackLayout, 2, index);
                }
                else
                {
                    customGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    customGrid.Children.Add(stackLayout, 3, index);
                    index = index + 1;
                }
            }
            return customGrid;
        }
        /// <summary>
        /// Toggles a checkbox row by swapping its image and applies the side effect for its group's
        /// ClassId. The first attempt expects the row's container to be a StackLayout. When that
        /// cast fails, the catch repeats the work for a row inside a Grid, which is how the local
        /// createCheckboxGroup lays rows out. For "noDX" the two attempts differ. On check, the
        /// StackLayout path clears strNoDX and shows the pickers, while the Grid path stores the
        /// label text and hides them.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            Temperature.isCompleted = "Completed";
            try
            {
                var stackLayout = (StackLayout)sender;
                // gridMatter is the group container holding the ClassId. stackPapa is the outer
                // StackLayout returned by the group builder.
                var gridMatter = (StackLayout)stackLayout.Parent;
                var stackPapa = (StackLayout)gridMatter.Parent;
                Entry otherText = new Entry();
                try
                {
                    // The Other entry, when present, is the second child of the outer stack.
                    // Without it this cast or index fails, otherText stays a detached Entry, and
                    // changing its visibility has no effect.
                    otherText = (Entry)stackPapa.Children[1];
                }
                catch (Exception ex1)
                {

                }
                var image1 = (Image)stackLayout.Children[0];
                var label = (Label)stackLayout.Children[1];
                // The checkbox state lives only in the image. A file image source prints as "File:
                // " plus its name, so these comparisons must match the file names set in the
                // builders exactly. A row whose image matches none of them is left unchanged.
                if (image1.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image1.Source = "NU_check_box_Checked.png";

                    if (label.Text.Equals("Other"))
                    {
                        otherText.IsVisible = true;
                    }
                    else
                    if (gridMatter.ClassId.Equals("noDX"))
                    {
                        strNoDX = "";

                        var boxParent = (StackLayout)stackPapa.Parent;
                        int indexBox = boxParent.Children.IndexOf(stackPapa);
                        // The picker stack is the sibling right after the checkbox group's outer
                        // stack in dxStack.
                        var boxMatter = (StackLayout)boxParent.Children[indexBox + 1];
                        boxMatter.IsVisible = true;
                    }
                    else
                    if (gridMatter.ClassId.Equals("refused"))
                    {
                        // Stores the label text, which is the value save sends and load compares
                        // against "Refused".
                        strRefused = label.Text;
                        mmBP.IsEnabled = false;
                        mmBP.Text = "";
                        entry_Refused.IsVisible = true;
                    }
                }
                else
                if (image1.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image1.Source = "NU_check_box_Unchecked.png";
                    otherText.IsVisible = false;

                    if (gridMatter.ClassId.Equals("refused"))
                    {
                        strRefused = "";
                        mmBP.IsEnabled = true;
                        entry_Refused.IsVisible = false;
                        entry_Refused.Text = "";
                    }
                }
                else if (image1.Source.ToString().Equals("File: NU_arrowRight.png"))
                {
                    //Do Nothing
                }
            }
            catch (Exception ex)
            {
                Temperature.isCompleted = "Completed";
                try
                {
                    var stackLayout = (StackLayout)sender;
                    // Second attempt: rows built by the local createCheckboxGroup sit inside a
                    // Grid.
                    var gridMatter = (Grid)stackLayout.Parent;
                    var stackPapa = (StackLayout)gridMatter.Parent;
                    Entry otherText = new Entry();
                    try
                    {
                        otherText = (Entry)stackPapa.Children[1];
                    }
                    catch (Exception ex1)
                    {

                    }
                    var image1 = (Image)stackLayout.Children[0];
                    var label = (Label)stackLayout.Children[1];
                    if (image1.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        image1.Source = "NU_check_box_Checked.png";
                        if (label.Text.Contains("Other"))
                        {
                            otherText.IsVisible = true;
                        }
                        if (gridMatter.ClassId.Equals("noDX"))
                        {
                            // The no-DX flag becomes the checkbox label text, and save sends it as
                            // stored.
                            strNoDX = label.Text;
                            var boxParent = (StackLayout)stackPapa.Parent;
                            int indexBox = boxParent.Children.IndexOf(stackPapa);
                            var boxMatter = (StackLayout)boxParent.Children[indexBox + 1];
                            boxMatter.IsVisible = false;
                        }
                        if (gridMatter.ClassId.Equals("refused"))
                        {
                            strRefused = label.Text;
                            mmBP.IsEnabled = false;
                            mmBP.Text = "";
                            entry_Refused.IsVisible = true;
                        }
                    }
                    else
                    if (image1.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        image1.Source = "NU_check_box_Unchecked.png";
                        otherText.IsVisible = false;
                        if (gridMatter.ClassId.Equals("noDX"))
                        {
                            strNoDX = "";
                            var boxParent = (StackLayout)stackPapa.Parent;
                            int indexBox = boxParent.Children.IndexOf(stackPapa);
                            var boxMatter = (StackLayout)boxParent.Children[indexBox + 1];
                            boxMatter.IsVisible = true;
                        }
                        if (gridMatter.ClassId.Equals("refused"))
                        {
                            strRefused = "";
                            mmBP.IsEnabled = true;
                            entry_Refused.IsVisible = false;
                            entry_Refused.Text = "";
                        }
                    }
                    else if (image1.Source.ToString().Equals("File: NU_arrowRight.png"))
                    {
                        //Do Nothing
                    }
                }
                catch (Exception exx)
                {

                }
            }
        }

        /// <summary>
        /// Replaces the application's main page with profileHome instead of pushing onto the
        /// navigation stack, so back navigation does not return here.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            App.Current.MainPage = new QualaVio.Views.Home.profileHome();
        }

        /// <summary>
        /// Builds a radio grid with every option unselected, three items per row. Two column
        /// definitions and one row definition are added up front, and items go to columns 0, 1 and
        /// 2. Example: five items go to (0,0), (1,0), (2,0), (0,1) and (1,1).
        /// </summary>
        public Grid createRadioGroup3(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            var customGrid = new Grid()
            {
                ClassId = id,
                RowSpacing = 0,
                ColumnSpacing = 20
            };
            int index = 0;
            customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            customGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            for (int i = 0; i < list.Count; i++)
            {
                var stackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal
                };
                var lbl_radiobtn = addElements.addLabels(list[i], "#000000", 10);
                lbl_radiobtn.VerticalTextAlignment = TextAlignment.Center;
                var img_radiobtn = new Image()
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                stackLayout.Children.Add(img_radiobtn);
                stackLayout.GestureRecognizers.Add(radioBtn);
                stackLayout.Children.Add(lbl_radiobtn);
                if (i % 3 == 0)
                {
                    customGrid.Children.Add(stackLayout, 0, index);
                }
                else
                if (i % 3 == 1)
                {
                    customGrid.Children.Add(stackLayout, 1, index);
                }
                else
                if (i % 3 == 2)
                {
                    customGrid.Children.Add(stackLayout, 2, index);
                    index = index + 1;
                }
            }
            return customGrid;
        }
        /// <summary>
        /// Toggles a row built by createCheckboxSubGroup, showing its sub-option grid on check and
        /// hiding it on uncheck. The grid is found as the next sibling of the row in its parent
        /// StackLayout, which is where createCheckboxSubGroup puts it when isOther is false. If the
        /// parent cast fails, isOther is set and only the image changes.
        /// </summary>
        private void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                var stackLayout = (StackLayout)sender;
                int indexSubGrid = 0;
                StackLayout stackpapa = new StackLayout();
                bool isOther = false;
                try
                {
                    stackpapa = (StackLayout)stackLayout.Parent;
                    indexSubGrid = stackpapa.Children.IndexOf(stackLayout);
                }
                catch (Exception ex1)
                {
                    isOther = true;
                }
                
                var image1 = (Image)stackLayout.Children[0];
                var label = (Label)stackLayout.Children[1];
                if (image1.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image1.Source = "NU_check_box_Checked.png";
                    if (!isOther)
                    {
                        // If the next sibling is not a Grid, the cast throws into the outer catch
                        // after the image has already changed.
                        var gridSub1 = (Grid)stackpapa.Children[indexSubGrid + 1];
                        gridSub1.IsVisible = true;
                    }
                }
                else
                if (image1.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image1.Source = "NU_check_box_Unchecked.png";
                    if (!isOther)
                    {
                        var gridSub1 = (Grid)stackpapa.Children[indexSubGrid + 1];
                        gridSub1.IsVisible = false;
                    }

                }
                else if (image1.Source.ToString().Equals("File: NU_arrowRight.png"))
                {
                    //Do Nothing
                }
            }
            catch (Exception ex) { }
        }
     
        /// <summary>
        /// Gives radio rows single-choice behaviour: tapping the selected option clears it, and
        /// tapping another selects it and clears every other row in the same grid. Each child of
        /// the tapped row's parent grid must be a StackLayout with its image first and label
        /// second. "isBowel" toggles woundLayout for Yes and No, and "WNLAbnormal" shows the next
        /// sibling block only for Abnormal.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            var stackLayout = (StackLayout)sender;
            var label = (Label)stackLayout.Children[1];
            var grid = (Grid)stackLayout.Parent;
            int indexStack = grid.Children.IndexOf(stackLayout);
            var img_radiobtn = (Image)stackLayout.Children[0];

            // Selection state is the image alone, compared through the file image source's printed
            // form. Only this deselect path marks isCompleted.
            if (img_radiobtn.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                Temperature.isCompleted = "Completed";
                img_radiobtn.Source = "NU_radio_unchecked.png";
                if (grid.ClassId.Equals("isBowel")) { this.woundLayout.IsVisible = false; }
                else
                if (grid.ClassId.Equals("WNLAbnormal"))
                {
                    var papaStackForGrid = (StackLayout)grid.Parent;
                    // The abnormality-type block is the next child after the radio grid in their
                    // parent StackLayout; deselecting hides it.
                    var gridTocheck = (StackLayout)papaStackForGrid.Children[papaStackForGrid.Children.IndexOf(grid) + 1];
                    gridTocheck.IsVisible = false;
                }
                else
                if (grid.ClassId.Equals("abnormalType")
                    || grid.ClassId.Equals("bodyTemperature")
                    || grid.ClassId.Equals("TempMonSchedule")
                    || grid.ClassId.Equals("splitShift"))
                {

                }
            }
            else
            {
                // Example: with options WNL and Abnormal and Abnormal tapped, index 1 gets the
                // checked image, index 0 the unchecked one, and the abnormality-type block becomes
                // visible.
                for (int j = 0; j < grid.Children.Count; j++)
                {
                    var others = (StackLayout)grid.Children[j];
                    var img_others = (Image)others.Children[0];
                    if (j == indexStack)
                    {
                        img_others.Source = "NU_checked_radio.png";

                        if (grid.ClassId.Equals("isBowel"))
                        {
                            if (label.Text == "Yes")
                            {
                                this.woundLayout.IsVisible = true;
                            }
                            else if (label.Text == "No")
                            {
                                this.woundLayout.IsVisible = false;
                            }
                        }
                        else
                        if (grid.ClassId.Equals("WNLAbnormal"))
                        {
                            var papaStackForGrid = (StackLayout)grid.Parent;
                            var gridTocheck = (StackLayout)papaStackForGrid.Children[papaStackForGrid.Children.IndexOf(grid) + 1];
                            if (label.Text == "Abnormal")
                            {
                                gridTocheck.IsVisible = true;
                            }
                            else
                            {
                                gridTocheck.IsVisible = false;
                            }
                        }
                        else
                        if (grid.ClassId.Equals("abnormalType")
                        || grid.ClassId.Equals("bodyTemperature")
                        || grid.ClassId.Equals("TempMonSchedule")
                        || grid.ClassId.Equals("splitShift"))
                        {

                        }
                    }
                    else
                    {
                        img_others.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// Builds a checkbox group from "label,State" strings, and a State of "Checked" gives the
        /// checked image. The Grid carries the ClassId that CheckBoxclicked_Tapped branches on. It
        /// is wrapped in an outer StackLayout so an optional hidden Other entry can follow as the
        /// second child. Any failure, such as an entry with no comma, returns null instead of a
        /// group.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {
            try
            {
                StackLayout stackforGrid = new StackLayout();
                var customGrid = new Grid()
                {
                    ClassId = id,
                    ColumnSpacing = 15
                };
                int row = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    var stackLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal
                    };
                    // Splits on every comma: "A, B,Checked" yields "A" as the label and " B" as
                    // the state, which shows unchecked.
                    var imgSource = list[i].Split(',');
                    var lbl_radiobtn = addElements.addLabels(imgSource[0], "#000000", 10);
                    lbl_radiobtn.VerticalTextAlignment = TextAlignment.Center;
                    var FileName = "";
                    if (imgSource[1].Equals("Checked"))
                    {
                        FileName = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        FileName = "NU_check_box_Unchecked.png";
                    }
                    var img_radiobtn = new Image()
                    {
                        Source = FileName,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    stackLayout.Children.Add(img_radiobtn);
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(lbl_radiobtn);
                    customGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    customGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    // Rows hold three items each. Example: four items go to (0,0), (1,0), (2,0)
                    // and (0,1).
                    if (i % 3 == 0)
                    {
                        customGrid.Children.Add(stackLayout, 0, row);
                    }
                    else
                    if (i % 3 == 1)
                    {
                        customGrid.Children.Add(stackLayout, 1, row);
                    }
                    else
                    {
                        customGrid.Children.Add(stackLayout, 2, row);
                        row = row + 1;
                    }
                }
                stackforGrid.Children.Add(customGrid);
                if (includeOthers)
                {
                    // Stored in the shared field, replacing any entry from an earlier group. It is
                    // the second child that the tap handler shows when an Other row is checked.
                    otherLimitation = new Entry
                    {
                        Placeholder = "Enter Here",
                        IsVisible = false
                    };
                    stackforGrid.Children.Add(otherLimitation);
                }
                return stackforGrid;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a vertical checkbox list from "label,State" strings. When isOther is false, each
        /// row uses radioBtn and is followed by a hidden Grid that subCheckBoxclicked_Tapped shows
        /// on check. With addSubgroup, that grid holds one column per subList item. When isOther is
        /// true, rows use checkBoxclicked, the sub grids are not added, and a hidden Other entry
        /// follows the list. Any failure returns null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {
            try
            {
                StackLayout stackforGrid = new StackLayout();
                var customGrid = new StackLayout()
                {
                    ClassId = id
                };
                for (int i = 0; i < list.Count; i++)
                {
                    var stackLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal
                    };
                    var imgSource = list[i].Split(',');
                    var lbl_radiobtn = addElements.addLabels(imgSource[0], "#000000", 10);
                    lbl_radiobtn.VerticalTextAlignment = TextAlignment.Center;
                    var FileName = "";
                    if (imgSource[1].Equals("Checked"))
                    {
                        FileName = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        FileName = "NU_check_box_Unchecked.png";
                    }
                    var img_radiobtn = new Image()
                    {
                        Source = FileName,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    stackLayout.Children.Add(img_radiobtn);
                    if (!isOther)
                    {
                        stackLayout.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        stackLayout.GestureRecognizers.Add(checkBoxclicked);
                    }
                    stackLayout.Children.Add(lbl_radiobtn);

                    var gridSub1 = new Grid()
                    {
                        IsVisible = false
                    };
                    if (addSubgroup)
                    {
                        for (int j = 0; j < subList.Count; j++)
                        {
                            var stackLayoutSub = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(10, 0, 0, 0)
                            };
                            var subimgSource = subList[j].Split(',');
                            var lbl_radiobtnSub = addElements.addLabels(subimgSource[0], "#000000", 10);
                            lbl_radiobtnSub.VerticalTextAlignment = TextAlignment.Center;

                            if (subimgSource[1].Equals("Checked"))
                            {
                                FileName = "NU_check_box_Checked.png";
                            }
                            else
                            {
                                FileName = "NU_check_box_Unchecked.png";
                            }
                            var img_radiobtnSub = new Image()
                            {
                                Source = FileName,
                                WidthRequest = 20,
                                HeightRequest = 20
                            };
                            stackLayoutSub.Children.Add(img_radiobtnSub);
                            stackLayoutSub.GestureRecognizers.Add(radioBtn);
                            stackLayoutSub.Children.Add(lbl_radiobtnSub);
                            // Sub-options sit side by side in row 0, column j, of this row's sub
                            // grid.
                            gridSub1.Children.Add(stackLayoutSub, j, 0);
                        }
                    }
                    customGrid.Children.Add(stackLayout);
                    // Keeping the sub grid right after its row lets subCheckBoxclicked_Tapped find
                    // it at the row's index plus one.
                    if (!isOther)
                    {
                        customGrid.Children.Add(gridSub1);
                    }
                }
                stackforGrid.Children.Add(customGrid);

                if (isOther)
                {
                    otherLimitation = new Entry
                    {
                        Placeholder = "Enter Here",
                        IsVisible = false
                    };
                    stackforGrid.Children.Add(otherLimitation);
                }
                return stackforGrid;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Opens the past temperature alerts page for this client. A navigation exception raised
        /// here is recorded in analytics with the page type and method name.
        /// </summary>
        void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new Vitals.PastVitalAlerts.Past_TempAlerts(this.clientIndex));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception",
        new Properties
        {
            {"User Email", Settings.Email }
            ,{"Exception ", ex.StackTrace},
            {"Exception Message ",ex.Message },
            {"Exception Class",$"{GetType().Name}/{nameof(TapGestureAlertsChanges_Tapped)}" }
        });
            }
        }
    }
}
