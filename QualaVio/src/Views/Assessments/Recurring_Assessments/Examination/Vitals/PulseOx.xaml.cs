/*
 * Builds and runs a pulse-oximetry vitals form for one client appointment. It posts the client,
 * nurse and appointment identifiers to a web service, copies the returned record into string and
 * bool fields, and then builds the whole form in code on the root grid from those fields. While a
 * request is in flight the page content is the activity indicator; afterwards it is a ScrollView
 * around root, which is reused rather than rebuilt. Tap handlers on checkbox and radio rows swap
 * image sources and show or hide the layout that directly follows in the same parent, so the child
 * order built in createUI must be kept. Save reads the entries, radio grids, pickers and alert
 * flags back into a request object and posts it; on the expected response code it records the
 * vitals tab as done in the local database and pops the page.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals
{
    public partial class PulseOx : ContentPage
    {
        /// <summary>
        /// Shown as the entire page content while a load or save request runs. Each request path
        /// hides it and puts the ScrollView around root back.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

        /// <summary>
        /// Shared builders for labels, buttons and the refused checkbox group. radioGroup builds
        /// the vertical radio grids, and ServiceSaveData later reads their selections back through
        /// it.
        /// </summary>
        AddElements addElements = new AddElements();
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// One recognizer is attached to every checkbox row, so CheckBoxclicked_Tapped tells the
        /// groups apart by the parent's ClassId rather than by which recognizer fired.
        /// tappedRadioBtn plays the same role for every radio row.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();

        /// <summary>
        /// Both diagnosis pickers are created once with the page and get their items from
        /// SetPickersData. createUI only places them in the layout, so filling and placing can
        /// happen in either order.
        /// </summary>
        Picker dxPicker1 = new Picker { Title = "Select" };
        Picker dxPicker2 = new Picker { Title = "Select" };
        /// <summary>
        /// Saved diagnosis names from the load, applied as picker selections only when they are
        /// non-blank.
        /// </summary>
        string strSecondDX = "", strFirstDX = "";
        Entry otherLimitation;
        /// <summary>
        /// mmBP holds the reading. highPulseOx and lowPulseOx hold the upper and lower alert
        /// limits, which map to the Sys and Dia fields of the service model on both load and save.
        /// </summary>
        Entry highPulseOx, lowPulseOx, mmBP;

        /// <summary>
        /// Single-column page grid. createUI appends one Auto row per section and places each
        /// section at the row given by index.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };

        Entry entry_Refused;
        bool boolAlertMe, boolAlertFamily;
        /// <summary>
        /// Loaded values seed the form in createUI, and ServiceSaveData overwrites the radio-backed
        /// ones with the current selections. strRefused is "Refused" when it loads as checked, the
        /// tapped label text after a tap, or empty.
        /// </summary>
        string strRefused = "", strAbnormalWNL = "", strAbnormalType = "", strRefusedReason = "", strArms = "", strUpperSys = "", strLowerDis = "", strLocation = "", strClientLevel = "", strPulseReadingDia = "";
        /// <summary>
        /// Kept as fields so that ServiceSaveData can read each radio grid's selection after the
        /// user has changed it.
        /// </summary>
        Grid gridReadingSpecific, gridAbnormalType, gridClientSitting, gridArms, gridLocation;
        /// <summary>
        /// Static, so it is shared by every instance of this page. The tap handlers set it to
        /// "Completed".
        /// </summary>
        public static string isCompleted = "False";
        /// <summary>
        /// Non-blank means the no-diagnosis checkbox is checked. In that case it holds the checkbox
        /// label text, and the diagnosis pickers are hidden.
        /// </summary>
        string strNoDX = "";
        Editor otherNotes;
        string strNotes = "";
        /// <summary>
        /// Scratch list reused to feed each checkbox and radio builder. It is cleared before each
        /// new group, except on its first use in createUI, which appends to the empty list made in
        /// the constructor.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row in root. Every section that createUI adds takes this row and then
        /// increments it.
        /// </summary>
        int index;
        /// <summary>
        /// Shown or hidden only by the "isBowel" branch in TappedRadio_Tapped.
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// Position of this client in the Date_Shifts arrays, used for the client uuid, the
        /// appointment id and the diagnosis lookup.
        /// </summary>
        int clientIndex;
        DBConnection dBConnection;

        public PulseOx(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();

            dBConnection = DBConnection.DefaultManager;
            // The handlers are attached before LoadData so that rows built during the load already
            // fire them.
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

            list = new List<string>();
            // LoadData is async void, so the constructor returns before any data arrives and the
            // page shows the indicator until the request finishes.
            LoadData();
        }

        /// <summary>
        /// Any exception from the fetch lands in the catch: a network error, a non-success status,
        /// a missing nurseId property or a null list. The catch still builds a usable form from
        /// whatever the fields hold, usually their empty defaults, and then tells the user that no
        /// data was found.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                await ServiceCallGetData();
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };
                // The form is built before the alert, so the page behind the dialog is already
                // usable.
                createUI(new List<string>());
                await SetPickersData();
                await DisplayAlert("Message", "Data not found", "Ok");
            }
        }

        /// <summary>
        /// The task from ServiceSaveData is not awaited, so this try only sees exceptions thrown
        /// before its first await. Later errors are handled inside ServiceSaveData, which restores
        /// the form and shows an alert.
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
        /// Fetches the saved pulse-ox record for this client and appointment, copies it into the
        /// fields, then builds the form and fills the pickers. The request body is a JSON object
        /// carrying careClientUuid, nurseUuid and appointmentId.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // The indicator replaces the whole page until the response is handled. If anything
            // throws first, LoadData's catch hides it again.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            using (HttpClient client = new HttpClient())
            {
                string contentType = "application/json";

                var dataJson = new JObject();
                dataJson.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                // Throws KeyNotFoundException when "nurseId" was never stored in the application
                // properties, which ends the load in LoadData's catch.
                dataJson.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                dataJson.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                var response = await client.PostAsync("https://api.care-records.example/WebServices-0.0.1-SNAPSHOT/api/VitalWS/getCareClientPulseOxygenInformation", new StringContent(dataJson.ToString(), Encoding.UTF8, contentType));
                // A non-success HTTP status throws here, before the indicator is hidden, so hiding
                // it is left to LoadData's catch.
                response.EnsureSuccessStatusCode();
                string res = await response.Content.ReadAsStringAsync();
                Response_OXPulse resBP = JsonConvert.DeserializeObject<Response_OXPulse>(res);
                string status = resBP.responseCode;

                // The same root grid is wrapped in a new ScrollView each time the content is
                // restored.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };

                List<string> checkBoxSpeech = new List<string>();
                // Fields are copied only when responseCode is "102". Any other code builds the
                // form with the default empty values.
                if (status.Equals("102"))
                {
                    checkBoxSpeech.Clear();
                    // Each item overwrites the fields, so the last item wins for the plain
                    // assignments. Fields guarded by IsNullOrWhiteSpace keep an earlier non-blank
                    // value. For example, with two items whose readings are "97" and then "",
                    // strPulseReadingDia stays "97" while strNotes takes the second item's notes.
                    foreach (VitalsOXPulseList item in resBP.list)
                    {
                        strRefused = item.refusedOxygenReading;
                        strAbnormalWNL = item.situationName;
                        strAbnormalType = item.abnormalType;
                        // The location value later preselects the Finger/Toe grid, and the
                        // appendage value preselects the Right/Left grid.
                        strArms = item.location;
                        strClientLevel = item.positionType;
                        strLocation = item.appendageType;
                        if (!string.IsNullOrWhiteSpace(item.refusedReason))
                            strRefusedReason = item.refusedReason;
                        strNotes = item.notes;
                        if (!string.IsNullOrWhiteSpace(item.pulseOxygenReading))
                            strPulseReadingDia = item.pulseOxygenReading;
                        if (!string.IsNullOrWhiteSpace(item.createAlertWhenPulseOxDia))
                            strLowerDis = item.createAlertWhenPulseOxDia;
                        if (!string.IsNullOrWhiteSpace(item.createAlertWhenPulseOxSys))
                            strUpperSys = item.createAlertWhenPulseOxSys;
                        if (!string.IsNullOrWhiteSpace(item.firstCorrespondingDxForPulse))
                            strFirstDX = item.firstCorrespondingDxForPulse;
                        if (!string.IsNullOrWhiteSpace(item.secondCorrespondingDxForPulse))
                            strSecondDX = item.secondCorrespondingDxForPulse;
                        strNoDX = item.noCorrespondingDxForPulse;
                        boolAlertMe = item.alertMe;
                        boolAlertFamily = item.alertFamily;
                    }
                }
                // createUI is async void and not awaited, so SetPickersData may run while createUI
                // waits on its own diagnosis lookup. The pickers are fields, so this does not
                // change what they end up showing.
                createUI(checkBoxSpeech);
                await SetPickersData();
            }
        }

        /// <summary>
        /// Builds every section of the form from the current field values and appends them to root
        /// in this order: reading and refusal with alert limits, alert flags, the past alerts link,
        /// reading specifics, diagnosis pickers, notes, the past notes link and the Save button.
        /// </summary>
        private async void createUI(List<string> checkBoxSpeech)
        {
            Grid grd = new Grid { ColumnSpacing = 5, Margin = new Thickness(0, 15, 0, 0) };
            grd.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grd.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grd.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            Label lbl_PulseOxReading = addElements.addLabels("Pulse Oxygen Reading", "#000000", 10);
            lbl_PulseOxReading.FontSize = lbl_PulseOxReading.FontSize + 3;
            lbl_PulseOxReading.FontAttributes = FontAttributes.Bold;
            StackLayout sl_reading = new StackLayout { Margin = new Thickness(10, 0, 0, 0), Orientation = StackOrientation.Horizontal };
            // Prefilled with the loaded reading, or empty when nothing was loaded.
            mmBP = new Entry { Placeholder = "Pulse", HorizontalOptions=LayoutOptions.FillAndExpand, Text = strPulseReadingDia };
            sl_reading.Children.Add(mmBP);

            StackLayout sl_pac = new StackLayout { Orientation = StackOrientation.Horizontal };
            entry_Refused = new Entry { Placeholder = "Enter reason", Margin = new Thickness(10, 0, 0, 0), Text = strRefusedReason, HorizontalOptions = LayoutOptions.FillAndExpand };
            // Only the exact text "Refused" loads as checked. Any other value, including empty,
            // clears the reason entry and hides it.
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

            // Items use the "label,state" form, which the checkbox builders split on the comma.
            // Tapping the row runs CheckBoxclicked_Tapped with ClassId "refused".
            StackLayout sl2 = addElements.createCheckboxGroup(list, checkBoxclicked, "refused");
            sl2.VerticalOptions = LayoutOptions.Center;
            sl2.HorizontalOptions = LayoutOptions.Center;
            sl_pac.Children.Add(sl2);
            // The tap handler reaches the reason entry through the entry_Refused field, not
            // through this layout.
            sl_pac.Children.Add(entry_Refused);

            StackLayout sl_assesment = new StackLayout();
            sl_assesment.Children.Add(lbl_PulseOxReading);
            sl_assesment.Children.Add(sl_reading);
            sl_assesment.Children.Add(sl_pac);

            sl_assesment.Margin = new Thickness(10, 0, 0, 0);

            // The reading block sits in the left column of this two-column row, and the
            // alert-limit block goes in the right column.
            grd.Children.Add(sl_assesment, 0, 0);

            sl_assesment = new StackLayout { Margin = new Thickness(10, 0, 0, 0) };
            Label lbl = addElements.addLabels("Create Alert When", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.FontAttributes = FontAttributes.Bold;
            sl_assesment.Children.Add(lbl);

            StackLayout hl_HbA1c = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            lbl = addElements.addLabels("Pulse Ox   >   ", "#000000", 10);
            lbl.FontAttributes = FontAttributes.Bold;
            hl_HbA1c.Children.Add(lbl);
            // The upper limit entry; its text is saved as CreateAlertWhenPulseOxSys.
            highPulseOx = new Entry { Placeholder = "unit of measure", Text = strUpperSys, HorizontalOptions = LayoutOptions.FillAndExpand };
            hl_HbA1c.Children.Add(highPulseOx);
            sl_assesment.Children.Add(hl_HbA1c);

            hl_HbA1c = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10) };
            lbl = addElements.addLabels("Pulse Ox   <   ", "#000000", 10);
            lbl.FontAttributes = FontAttributes.Bold;
            hl_HbA1c.Children.Add(lbl);
            // The lower limit entry; its text is saved as CreateAlertWhenPulseOxDia.
            lowPulseOx = new Entry { Placeholder = "unit of measure", Text = strLowerDis, HorizontalOptions = LayoutOptions.FillAndExpand };
            hl_HbA1c.Children.Add(lowPulseOx);
            sl_assesment.Children.Add(hl_HbA1c);

            grd.Children.Add(sl_assesment, 1, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // The post-increment puts this row at the current index and advances index for the
            // next section.
            root.Children.Add(grd, 0, index++);

            StackLayout sl_alert = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 10), BackgroundColor = Color.White };
            lbl = addElements.addLabels("Alert Me", "#000000", 8);
            lbl.FontAttributes = FontAttributes.Bold;
            lbl.VerticalOptions = LayoutOptions.Center;
            sl_alert.Children.Add(lbl);

            CheckBox checkBox;
            checkBox = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertMe
            };
            // The handler is subscribed after the initializer set IsChecked, so the loaded value
            // does not trigger it. Later changes update boolAlertMe for saving.
            checkBox.CheckedChanged += CheckBoxAlertMe_CheckedChanged;


            sl_alert.Children.Add(checkBox);
            lbl = addElements.addLabels("Alert Family", "#000000", 8);
            lbl.FontAttributes = FontAttributes.Bold;
            lbl.VerticalOptions = LayoutOptions.Center;
            sl_alert.Children.Add(lbl);

            checkBox = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertFamily
            };
            // Same pattern for the family flag: the loaded value is set first, and only later
            // changes reach boolAlertFamily.
            checkBox.CheckedChanged += CheckBoxAlertFamily_CheckedChanged;

            sl_alert.Children.Add(checkBox);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(sl_alert, 0, index++);

            lbl = addElements.addLabels("Past Alerts", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.TextDecorations = Xamarin.Forms.TextDecorations.Underline;
            lbl.FontAttributes = FontAttributes.Italic;
            lbl.Margin = new Thickness(10, 0, 10, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl, 0, index++);

            // Tapping "Past Alerts" opens the alert history page for this client.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += TapGestureAlertsChanges_Tapped;
            lbl.GestureRecognizers.Add(tapGesture);

            list.Clear();
            list.Add("WNL");
            list.Add("Abnormal");
            lbl = addElements.addLabels("Reading Specifics", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.FontAttributes = FontAttributes.Bold;

            List<string> checkBoxAbnormalType = new List<string>();
            // The loaded choice, when non-blank, is passed as the preselected value for the
            // WNL/Abnormal grid.
            if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
                checkBoxAbnormalType.Add(strAbnormalWNL);
            gridReadingSpecific = radioGroup.createRadioGroupVertical(list, checkBoxAbnormalType, tappedRadioBtn, "WNLAbnormal");
            gridReadingSpecific.Margin = new Thickness(10, 0, 0, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Only the heading goes into root here. The radio grid itself is placed inside
            // mainSL3, within the grid of the next row.
            root.Children.Add(lbl, 0, index++);


            grd = new Grid { ColumnSpacing = 10 };
            grd.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grd.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            grd.Margin = new Thickness(0, 15, 0, 0);
            list.Clear();
            list.Add("Low");
            list.Add("High");

            // mainSL3 holds the WNL/Abnormal grid followed directly by the hidden abnormality
            // panel. TappedRadio_Tapped finds the panel as the child right after the grid, so this
            // order must stay.
            StackLayout mainSL3 = new StackLayout();
            mainSL3.Children.Add(gridReadingSpecific);
            StackLayout mainSL4 = new StackLayout { IsVisible = false, Margin = new Thickness(10, 0, 0, 10) };
            mainSL3.Children.Add(mainSL4);

            lbl = addElements.addLabels("Select Abnormality Type", "#000000", 10);

            checkBoxAbnormalType.Clear();
            // The abnormality panel loads visible only when a type was saved and the reading
            // specific is "Abnormal". For example, "Abnormal" with "High" shows the panel with
            // High selected. "WNL" with "High" still preselects High but keeps the panel hidden.
            if (!string.IsNullOrWhiteSpace(strAbnormalType))
            {
                if ("Abnormal".Equals(strAbnormalWNL))
                    mainSL4.IsVisible = true;
                checkBoxAbnormalType.Add(strAbnormalType);
            }
            gridAbnormalType = radioGroup.createRadioGroupVertical(list, checkBoxAbnormalType, tappedRadioBtn, "abnormalType");
            mainSL4.Children.Add(lbl);
            mainSL4.Children.Add(gridAbnormalType);
            // This row's grid is two by two: reading specifics at column 0 row 0, client position
            // at column 1 row 0, Finger/Toe at column 0 row 1 and Right/Left at column 1 row 1.
            grd.Children.Add(mainSL3, 0, 0);

            list.Clear();
            list.Add("Client Sitting");
            list.Add("Client Standing");
            list.Add("Client Lying Down");

            checkBoxAbnormalType.Clear();
            if (!string.IsNullOrWhiteSpace(strClientLevel))
            {
                checkBoxAbnormalType.Add(strClientLevel);
            }
            gridClientSitting = radioGroup.createRadioGroupVertical(list, checkBoxAbnormalType, tappedRadioBtn, "assistLevel");
            grd.Children.Add(gridClientSitting, 1, 0);
            gridClientSitting.Margin = new Thickness(10, 0, 0, 10);




            list.Clear();
            list.Add("Finger");
            list.Add("Toe");

            checkBoxAbnormalType.Clear();
            if (!string.IsNullOrWhiteSpace(strArms))
            {
                checkBoxAbnormalType.Add(strArms);
            }
            // The Finger/Toe choices are preselected from strArms, which the load filled from the
            // record's location.
            gridLocation = radioGroup.createRadioGroupVertical(list, checkBoxAbnormalType, tappedRadioBtn, "location");
            gridLocation.Margin = new Thickness(10, 0, 0, 10);
            grd.Children.Add(gridLocation, 0, 1);

            list.Clear();
            list.Add("Right Appendage");
            list.Add("Left Appendage");

            checkBoxAbnormalType.Clear();
            if (!string.IsNullOrWhiteSpace(strLocation))
            {
                checkBoxAbnormalType.Add(strLocation);
            }
            // The Right/Left choices are preselected from strLocation, which the load filled from
            // the record's appendage type.
            gridArms = radioGroup.createRadioGroupVertical(list, checkBoxAbnormalType, tappedRadioBtn, "assistLevel");
            gridArms.Margin = new Thickness(10, 0, 0, 10);
            grd.Children.Add(gridArms, 1, 1);


            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(grd, 0, index++);

            grd = new Grid { ColumnSpacing = 10 };
            grd.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            grd.Margin = new Thickness(0, 5, 0, 0);
            StackLayout mainSL2 = new StackLayout();
            list.Clear();
            // The no-diagnosis checkbox loads checked whenever strNoDX is non-blank, whatever its
            // text.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                list.Add("No corresponding Diagnosis for Pulse Oxygen,Checked");
            }
            else
            {
                list.Add("No corresponding Diagnosis for Pulse Oxygen,Unchecked");
            }
            // Built with this page's own createCheckboxGroup, so the tapped row's parent is a Grid
            // with ClassId "noDX". CheckBoxclicked_Tapped therefore handles it in its catch
            // branch.
            var noDxSL = createCheckboxGroup(list, checkBoxclicked, "noDX", false);

            // mainSL2 holds the checkbox group followed by the picker block sl11. The checkbox
            // handler shows or hides sl11 as the child right after the group, so this order must
            // stay.
            mainSL2.Children.Add(noDxSL);
            StackLayout sl11 = new StackLayout { Margin = new Thickness(10, 0, 0, 10) };
            // The pickers start hidden when the no-diagnosis box loaded as checked.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                sl11.IsVisible = false;
            }
            else
            {
                sl11.IsVisible = true;
            }
            lbl = addElements.addLabels("1st corresponding Diagnosis for Pulse Oxygen", "#000000", 10);
            lbl.FontAttributes = FontAttributes.Bold;
            sl11.Children.Add(lbl);

            sl11.Children.Add(dxPicker1);


            lbl = addElements.addLabels("2nd corresponding Diagnosis for Pulse Oxygen", "#000000", 10);
            lbl.FontAttributes = FontAttributes.Bold;
            sl11.Children.Add(lbl);
            sl11.Children.Add(dxPicker2);

            mainSL2.Children.Add(sl11);

            grd.Children.Add(mainSL2, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(grd, 0, index++);


            // With no diagnoses for the client, both the checkbox and the pickers are hidden, so
            // strNoDX keeps whatever was loaded.
            // A failed lookup (the load's catch also builds this form) counts as no diagnoses.
            var list1 = new List<string>();
            try { list1 = await new GetClientsData().GetDiagnosisName(clientIndex); } catch (Exception) { }
            if (list1.Count <= 0)
            {
                noDxSL.IsVisible = false;
                sl11.IsVisible = false;
            }

            Frame frame_Other = new Frame { CornerRadius = 0 };
            frame_Other.BorderColor = Color.FromHex("#f0efed");
            frame_Other.Margin = new Thickness(10, 0, 10, 5);
            // The editor starts with the loaded notes; only non-blank text is sent on save.
            otherNotes = new Editor { Text = strNotes, AutoSize = EditorAutoSizeOption.TextChanges };
            lbl = addElements.addLabels("Notes", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl, 0, index++);
            frame_Other.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame_Other, 0, index++);

            lbl = addElements.addLabels("View Past Notes", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.TextDecorations = Xamarin.Forms.TextDecorations.Underline;
            lbl.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl, 0, index++);

            // Tapping "View Past Notes" opens the notes history with the "PulseOX" key.
            var tapGestureNotes = new TapGestureRecognizer();
            tapGestureNotes.Tapped += TapGestureNotes_Tapped;
            lbl.GestureRecognizers.Add(tapGestureNotes);

            Button btnAdd = addElements.addButtons("Save", "#000000", 20);
            btnAdd.BackgroundColor = Color.FromHex("#FF5A09");
            btnAdd.FontAttributes = FontAttributes.Bold;
            btnAdd.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(btnAdd, 0, index++);

            // Replaces the content again at the end, so the finished form is shown even when
            // createUI runs from the load's catch path.
            Content = new ScrollView
            {
                Content = root
            };
        }

        /// <summary>
        /// PushAsync is not awaited, so this try only sees exceptions thrown before the navigation
        /// task starts.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "PulseOX"));
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Lays out radio rows four per grid row, each row starting with the unchecked radio image.
        /// Items 0 to 3 go into columns 0 to 3 of row 0, and index advances only after column 3.
        /// For example, with 6 items, items 4 and 5 land in row 1 at columns 0 and 1. A row
        /// definition is added only when a fourth column is filled.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid grid = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 20 };
            int index = 0;
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });

            for (int i = 0; i < list.Count; i++)
            {
                StackLayout sl = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label lbl = addElements.addLabels(list[i], "#000000", 10);
                lbl.VerticalTextAlignment = TextAlignment.Center;
                Image img = new Image
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                sl.Children.Add(img);
                sl.GestureRecognizers.Add(radioBtn);
                sl.Children.Add(lbl);
                if (i % 4 == 0)
                    grid.Children.Add(sl, 0, index);
                else if (i % 4 == 1)
                    grid.Children.Add(sl, 1, index);
                else if (i % 4 == 2)
                    grid.Children.Add(sl, 2, index);
                else
                {
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    });
                    grid.Children.Add(sl, 3, index);
                    index++;
                }
            }
            return grid;
        }

        /// <summary>
        /// Toggles a checkbox row between its checked and unchecked images and applies the group's
        /// side effects, chosen by the parent's ClassId. For "refused", checking stores the label
        /// text in strRefused, clears and disables the reading entry and shows the reason entry;
        /// unchecking reverses this. For "noDX", it stores or clears strNoDX and hides or shows the
        /// layout right after the group in mainSL2.
        /// </summary>
        void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            // Any tap marks the page as touched, before any cast can fail.
            isCompleted = "Completed";
            try
            {
                // Expected shape: the row's parent is the group container, whose own parent holds
                // the group, optionally followed by an "Other" entry.
                StackLayout sl = (StackLayout)sender;
                StackLayout parentLayout = (StackLayout)sl.Parent;
                StackLayout parentLayout1 = (StackLayout)parentLayout.Parent;
                Entry entryOther = new Entry();
                try
                {
                    // Groups without an "Other" entry have only one child, so this index fails.
                    // entryOther then stays a detached Entry, and its visibility changes have no
                    // effect on screen.
                    entryOther = (Entry)parentLayout1.Children[1];
                }
                catch (Exception ex)
                {

                }
                Image image = (Image)sl.Children[0];
                Label lbl = (Label)sl.Children[1];
                // The checked state is read from the image source's string form, which for file
                // sources carries the "File: " prefix. A source of any other form matches neither
                // branch, and the tap does nothing beyond setting isCompleted.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    if (lbl.Text.Equals("Other"))
                    {
                        entryOther.IsVisible = true;
                    }
                    if (parentLayout.ClassId.Equals("refused"))
                    {
                        strRefused = lbl.Text;
                        mmBP.IsEnabled = false;
                        mmBP.Text = "";
                        entry_Refused.IsVisible = true;
                    }
                    else if (parentLayout.ClassId.Equals("noDX"))
                    {
                        strNoDX = lbl.Text;
                        StackLayout sl_temp = (StackLayout)parentLayout1.Parent;
                        int Pos = sl_temp.Children.IndexOf(parentLayout1);
                        // The picker block is taken as the next sibling of the group container,
                        // which relies on the order built in createUI.
                        StackLayout sl2 = (StackLayout)sl_temp.Children[Pos + 1];
                        sl2.IsVisible = false;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    entryOther.IsVisible = false;
                    if (parentLayout.ClassId.Equals("refused"))
                    {
                        strRefused = "";
                        mmBP.IsEnabled = true;
                        entry_Refused.IsVisible = false;
                        entry_Refused.Text = "";
                    }
                    else if (parentLayout.ClassId.Equals("noDX"))
                    {
                        StackLayout sl_temp = (StackLayout)parentLayout1.Parent;

                        strNoDX = "";
                        int Pos = sl_temp.Children.IndexOf(parentLayout1);
                        StackLayout sl2 = (StackLayout)sl_temp.Children[Pos + 1];
                        sl2.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the row's parent is not a StackLayout, such as the Grid built by
                // this page's createCheckboxGroup. This block repeats the same toggling with a
                // Grid parent, but it shows the "Other" entry for any label containing "Other". If
                // this second attempt also fails, the tap is ignored.
                isCompleted = "Completed";
                try
                {
                    StackLayout sl = (StackLayout)sender;
                    Grid parentLayout = (Grid)sl.Parent;
                    StackLayout parentLayout1 = (StackLayout)parentLayout.Parent;
                    Entry entryOther = new Entry();
                    try
                    {
                        entryOther = (Entry)parentLayout1.Children[1];
                    }
                    catch (Exception myex)
                    {

                    }
                    Image image = (Image)sl.Children[0];
                    Label lbl = (Label)sl.Children[1];
                    if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        image.Source = "NU_check_box_Checked.png";
                        if (lbl.Text.Contains("Other"))
                        {
                            entryOther.IsVisible = true;
                        }
                        if (parentLayout.ClassId.Equals("refused"))
                        {
                            strRefused = lbl.Text;
                            mmBP.IsEnabled = false;
                            mmBP.Text = "";
                            entry_Refused.IsVisible = true;
                        }
                        else if (parentLayout.ClassId.Equals("noDX"))
                        {
                            strNoDX = lbl.Text;
                            StackLayout sl_temp = (StackLayout)parentLayout1.Parent;
                            int Pos = sl_temp.Children.IndexOf(parentLayout1);
                            StackLayout sl2 = (StackLayout)sl_temp.Children[Pos + 1];
                            sl2.IsVisible = false;
                        }
                    }
                    else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        image.Source = "NU_check_box_Unchecked.png";
                        entryOther.IsVisible = false;
                        if (parentLayout.ClassId.Equals("refused"))
                        {
                            strRefused = "";
                            mmBP.IsEnabled = true;
                            entry_Refused.IsVisible = false;
                            entry_Refused.Text = "";
                        }
                        else if (parentLayout.ClassId.Equals("noDX"))
                        {
                            StackLayout sl_temp = (StackLayout)parentLayout1.Parent;

                            strNoDX = "";
                            int Pos = sl_temp.Children.IndexOf(parentLayout1);
                            StackLayout sl2 = (StackLayout)sl_temp.Children[Pos + 1];
                            sl2.IsVisible = true;
                        }
                    }
                }
                catch (Exception exx)
                {

                }
            }
        }
        /// <summary>
        /// Replaces the app's whole main page with the profile home page instead of pushing onto
        /// the navigation stack.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }

        /// <summary>
        /// Same radio row shape as createRadioGroup4, but three per grid row, starting with one
        /// Auto row. With 5 items, items 0 to 2 fill row 0, and items 3 and 4 go to row 1 at
        /// columns 0 and 1. After each third item only index advances; no further row definitions
        /// are added.
        /// </summary>
        public Grid createRadioGroup3(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid grid = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 20 };
            int index = 0;
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            for (int i = 0; i < list.Count; i++)
            {
                StackLayout sl = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label lbl = addElements.addLabels(list[i], "#000000", 10);
                lbl.VerticalTextAlignment = TextAlignment.Center;
                Image img = new Image
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                sl.Children.Add(img);
                sl.GestureRecognizers.Add(radioBtn);
                sl.Children.Add(lbl);
                if (i % 3 == 0)
                    grid.Children.Add(sl, 0, index);
                else if (i % 3 == 1)
                    grid.Children.Add(sl, 1, index);
                else if (i % 3 == 2)
                {
                    grid.Children.Add(sl, 2, index);
                    index++;
                }
            }
            return grid;
        }

        /// <summary>
        /// Toggles a checkbox row built by createCheckboxSubGroup. When the row's parent is a
        /// StackLayout, the Grid directly after the row holds its sub-options; it is shown on check
        /// and hidden on uncheck. If the parent cast fails, isOther is set and only the image
        /// flips.
        /// </summary>
        void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout sl = (StackLayout)sender;
                StackLayout parentLayout = new StackLayout();
                int position = 0;
                bool isOther = false;
                try
                {
                    parentLayout = (StackLayout)sl.Parent;
                    position = parentLayout.Children.IndexOf(sl);
                }
                catch (Exception ex)
                {
                    isOther = true;
                }


                Image image = (Image)sl.Children[0];
                Label lbl = (Label)sl.Children[1];

                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    if (!isOther)
                        ((Grid)parentLayout.Children[position + 1]).IsVisible = true;
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    if (!isOther)
                        ((Grid)parentLayout.Children[position + 1]).IsVisible = false;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Handles a tap on any radio row. Tapping the selected row deselects it; otherwise the
        /// tapped row gets the checked image and every other row in the same grid gets the
        /// unchecked one. The grid's ClassId picks extra effects: "isBowel" shows woundLayout on
        /// "Yes" and hides it on "No", and "WNLAbnormal" shows the abnormality panel only for
        /// "Abnormal". No exception is caught, so every child of the grid must be a StackLayout
        /// whose first child is an Image.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {

            StackLayout sl = (StackLayout)sender;
            Label lbl = (Label)sl.Children[1];
            Grid parentGrid = (Grid)sl.Parent;
            int index = parentGrid.Children.IndexOf(sl);
            Image image = (Image)sl.Children[0];
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                // isCompleted is set only when a selected row is tapped off.
                isCompleted = "Completed";
                image.Source = "NU_radio_unchecked.png";
                if (parentGrid.ClassId.Equals("isBowel"))
                    woundLayout.IsVisible = false;
                else if (parentGrid.ClassId.Equals("WNLAbnormal"))
                {
                    StackLayout temp_StackLayout = (StackLayout)parentGrid.Parent;
                    int index1 = temp_StackLayout.Children.IndexOf(parentGrid);
                    // The abnormality panel is the child right after the radio grid in mainSL3, as
                    // built in createUI.
                    StackLayout hideSL = (StackLayout)temp_StackLayout.Children[index1 + 1];
                    hideSL.IsVisible = false;
                }
            }
            else
            {

                // Walks every child so that exactly one row shows the checked image afterwards.
                for (int i = 0; i < parentGrid.Children.Count; i++)
                {
                    Image image1 = (Image)((StackLayout)parentGrid.Children[i]).Children[0];
                    if (i == index)
                    {
                        image1.Source = "NU_checked_radio.png";

                        if (parentGrid.ClassId.Equals("isBowel"))
                        {
                            if (lbl.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (lbl.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else if (parentGrid.ClassId.Equals("WNLAbnormal"))
                        {
                            StackLayout temp_StackLayout = (StackLayout)parentGrid.Parent;
                            int index1 = temp_StackLayout.Children.IndexOf(parentGrid);
                            StackLayout hideSL = (StackLayout)temp_StackLayout.Children[index1 + 1];
                            if (lbl.Text == "Abnormal")
                            {
                                hideSL.IsVisible = true;
                            }
                            else
                            {
                                hideSL.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        image1.Source = "NU_radio_unchecked.png";
                    }
                }
            }

        }

        /// <summary>
        /// Builds a checkbox group from "label,Checked" or "label,Unchecked" strings, three across
        /// per grid row, inside a Grid tagged with the given ClassId. With 4 items, items 0 to 2
        /// fill row 0 and item 3 starts row 1 at column 0. An item without a comma makes
        /// strArray[1] throw, and the method returns null. With includeOthers, a hidden Entry is
        /// added after the grid and stored in otherLimitation; this is where CheckBoxclicked_Tapped
        /// looks for it.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {
            try
            {
                StackLayout stacklayout = new StackLayout();
                Grid grid = new Grid { ClassId = id, ColumnSpacing = 15 };
                int index = 0;


                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout sl = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] strArray = list[i].Split(',');

                    Label lbl = addElements.addLabels(strArray[0], "#000000", 10);
                    lbl.VerticalTextAlignment = TextAlignment.Center;
                    string check = "";
                    if (strArray[1].Equals("Checked"))
                    {
                        check = "NU_check_box_Checked.png";
                    }
                    else
                        check = "NU_check_box_Unchecked.png";
                    Image img = new Image
                    {

                        Source = check,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    sl.Children.Add(img);
                    sl.GestureRecognizers.Add(radioBtn);
                    sl.Children.Add(lbl);
                    // One row definition and three column definitions are added per item,
                    // regardless of where the item lands.
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });
                    if (i % 3 == 0)
                        grid.Children.Add(sl, 0, index);
                    else if (i % 3 == 1)
                        grid.Children.Add(sl, 1, index);
                    else
                    {
                        grid.Children.Add(sl, 2, index);
                        index++;
                    }
                }
                stacklayout.Children.Add(grid);
                if (includeOthers)
                {
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    stacklayout.Children.Add(otherLimitation);
                }
                return stacklayout;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a vertical checkbox list from "label,state" strings. Each row may be followed by
        /// a hidden Grid of sub-options laid out in one row, with one column per subList entry.
        /// When isOther is true, rows use checkBoxclicked instead of the given recognizer, the
        /// sub-option grids are not added, and a hidden otherLimitation entry follows the list. Any
        /// item without a comma throws, and the method returns null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {
            try
            {
                StackLayout stacklayout = new StackLayout();
                StackLayout grid = new StackLayout { ClassId = id };
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout sl = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] strArray = list[i].Split(',');
                    Label lbl = addElements.addLabels(strArray[0], "#000000", 10);
                    lbl.VerticalTextAlignment = TextAlignment.Center;
                    string check = "";

                    if (strArray[1].Equals("Checked"))
                    {
                        check = "NU_check_box_Checked.png";
                    }
                    else
                        check = "NU_check_box_Unchecked.png";
                    Image img = new Image
                    {

                        Source = check,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    sl.Children.Add(img);
                    if (!isOther)
                        sl.GestureRecognizers.Add(radioBtn);
                    else
                        sl.GestureRecognizers.Add(checkBoxclicked);
                    sl.Children.Add(lbl);
                    // Created for every row but added to the layout only when isOther is false.
                    // subCheckBoxclicked_Tapped expects it directly after its row.
                    Grid sl1 = new Grid { IsVisible = false };
                    if (addSubgroup)
                    {
                        for (int j = 0; j < subList.Count; j++)
                        {
                            StackLayout sl2 = new StackLayout { Margin = new Thickness(10, 0, 0, 0), Orientation = StackOrientation.Horizontal };
                            string[] subStrArray = subList[j].Split(',');
                            Label sublbl = addElements.addLabels(subStrArray[0], "#000000", 10);
                            sublbl.VerticalTextAlignment = TextAlignment.Center;
                            string subCheck = "";
                            if (subStrArray[1].Equals("Checked"))
                            {
                                subCheck = "NU_check_box_Checked.png";
                            }
                            else
                                subCheck = "NU_check_box_Unchecked.png";
                            Image img1 = new Image
                            {
                                Source = subCheck,
                                WidthRequest = 20,
                                HeightRequest = 20
                            };
                            sl2.Children.Add(img1);
                            sl2.GestureRecognizers.Add(radioBtn);
                            sl2.Children.Add(sublbl);
                            sl1.Children.Add(sl2, j, 0);
                        }
                    }

                    grid.Children.Add(sl);
                    if (!isOther)
                        grid.Children.Add(sl1);
                }
                stacklayout.Children.Add(grid);
                if (isOther)
                {
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    stacklayout.Children.Add(otherLimitation);
                }
                return stacklayout;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the whole form into one AddDataOXPulse inside a Req_Vitals_OXPulse list and posts
        /// it. Optional text and radio values are set only when non-blank, while
        /// RefusedOxygenReading, noCorrespondingDxForPulse and the two alert flags are always sent.
        /// A network failure, a non-success status or any other exception outside the inner try
        /// blocks ends in the outer catch. That catch restores the form and reports that the data
        /// could not be saved.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // Like the load, the save swaps the whole page for the indicator, and every path below
            // restores the ScrollView around root.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
                Req_Vitals_OXPulse dataJsonArray = new Req_Vitals_OXPulse();
                AddDataOXPulse dataJson = new AddDataOXPulse();

                dataJson.CareClientUuid = Date_Shifts.careClientuuid[clientIndex];
                dataJson.NurseUuid = Application.Current.Properties["nurseId"].ToString();

                // Blank or whitespace notes leave Notes unset rather than sending an empty string.
                if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                    dataJson.Notes = otherNotes.Text;

                try
                {
                    // These entries are created by createUI. If they were never built, the first
                    // access throws and both limits fall back to empty strings.
                    dataJson.PulseOxygenReading = mmBP.Text;
                    dataJson.CreateAlertWhenPulseOxSys = highPulseOx.Text;
                    dataJson.CreateAlertWhenPulseOxDia = lowPulseOx.Text;
                }
                catch (Exception ex)
                {
                    dataJson.CreateAlertWhenPulseOxDia = "";
                    dataJson.CreateAlertWhenPulseOxSys = "";
                }

                // Re-reads each radio grid's current selection, overwriting the loaded values.
                // After this, strArms holds the Right/Left choice and strLocation holds the
                // Finger/Toe choice. Each is sent under the appendage or location key that matches
                // its grid.
                strAbnormalWNL = await radioGroup.GetSelectedValue(gridReadingSpecific);
                strClientLevel = await radioGroup.GetSelectedValue(gridClientSitting);
                strArms = await radioGroup.GetSelectedValue(gridArms);
                strAbnormalType = await radioGroup.GetSelectedValue(gridAbnormalType);
                strLocation = await radioGroup.GetSelectedValue(gridLocation);

                if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
                {
                    dataJson.MindSituationNameForReadingSpecifics = strAbnormalWNL;
                }
                if (!string.IsNullOrWhiteSpace(strClientLevel))
                {
                    dataJson.PositionTypeForReadingSpecifics = strClientLevel;
                }

                if (!string.IsNullOrWhiteSpace(strArms))
                {
                    dataJson.AppendageTypeForReadingSpecifics = strArms;
                }

                if (!string.IsNullOrWhiteSpace(strLocation))
                {
                    dataJson.LocationForReadingSpecifics = strLocation;
                }
                if (!string.IsNullOrWhiteSpace(strAbnormalType))
                {
                    dataJson.AbnormalType = strAbnormalType;
                }
                // The reason is read straight from the entry, so it goes out only when non-blank;
                // unchecking the refusal clears it.
                if (!string.IsNullOrWhiteSpace(entry_Refused.Text))
                {
                    dataJson.refusedReason = entry_Refused.Text;
                }

                // Always sent, so an unchecked refusal goes out as an empty string.
                dataJson.RefusedOxygenReading = strRefused;
                dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];

                try
                {
                    // SelectedItem is null when nothing is picked, so ToString throws and the
                    // field is sent as empty.
                    dataJson.firstCorrespondingDxForPulse = dxPicker1.SelectedItem.ToString();
                }
                catch (Exception ex)
                {
                    dataJson.firstCorrespondingDxForPulse = "";
                }
                try
                {
                    dataJson.secondCorrespondingDxForPulse = dxPicker2.SelectedItem.ToString();
                }
                catch (Exception ex)
                {
                    dataJson.secondCorrespondingDxForPulse = "";
                }

                dataJson.noCorrespondingDxForPulse = strNoDX;
                dataJson.alertMe = boolAlertMe;
                dataJson.alertFamily = boolAlertFamily;

                dataJsonArray.DataList.Add(dataJson);

                using (HttpClient client = new HttpClient())
                {
                    string contentType = "application/json";
                    string uri = "";
                    uri = "https://api.care-records.example/WebServices-0.0.1-SNAPSHOT/api/VitalWS/addCareClientPulseOxygenInformation";

                    var response = await client.PostAsync(uri, new StringContent(JsonConvert.SerializeObject(dataJsonArray), Encoding.UTF8, contentType));
                    JObject json = JObject.Parse(JsonConvert.SerializeObject(dataJsonArray));
                    // EnsureSuccessStatusCode throws on a non-success status, jumping to the outer
                    // catch before the indicator is hidden here.
                    response.EnsureSuccessStatusCode();
                    string res = await response.Content.ReadAsStringAsync();
                    Response_Status resBP = JsonConvert.DeserializeObject<Response_Status>(res);
                    string status = resBP.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView
                    {
                        Content = root
                    };

                    // Only responseCode "102" is treated as saved. Any other code leaves the user
                    // on the form with a "Data not found" alert.
                    if (status.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            // Increments the in-memory vitals counters, then records a checked
                            // "Vitals_PulseOX" tab for this appointment in
                            // AssessmentsView.AllTabsList and in the local database, storing the
                            // whole list with the row. The new entry's noOfexam_Vitals is the
                            // count after the increment, for example 3 when two vitals were saved
                            // before.
                            Examination_Home.vitalsCount++;
                            AssessmentsView.SkilledVitalsCount++;
                            CheckTabsModel checkSave = new CheckTabsModel();
                            AddCheckTabs add = new AddCheckTabs { appointemtnId = Date_Shifts.strAppointmentId[clientIndex], isTabChecked = true, tabName = "Vitals_PulseOX", noOfexam_Vitals = Examination_Home.vitalsCount };
                            checkSave.DataList.Add(add);
                            AssessmentsView.AllTabsList.Add(add);
                            var opt = new CheckedTabs_Table { TabName = "Vitals_PulseOX", AppointmentId = Date_Shifts.strAppointmentId[clientIndex], IsTabChecked = true, ListCheckedTabs = AssessmentsView.AllTabsList };
                            await dBConnection.AddCheckedTabs(opt);
                        }
                        catch (Exception ex)
                        {

                        }
                        // Failures in the bookkeeping above are swallowed, so the page still
                        // closes after a successful save.
                        await Navigation.PopAsync();
                    }
                    else
                        await DisplayAlert("Message", "Data not found", "Ok");
                }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };
                await DisplayAlert("Message", "Data could not be saved.", "Ok");
            }
        }

        /// <summary>
        /// Mirrors the Alert Me checkbox into boolAlertMe, which ServiceSaveData sends.
        /// </summary>
        void CheckBoxAlertMe_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (e.Value)
                    boolAlertMe = true;
                else
                    boolAlertMe = false;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Mirrors the Alert Family checkbox into boolAlertFamily for saving.
        /// </summary>
        void CheckBoxAlertFamily_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (e.Value)
                    boolAlertFamily = true;
                else
                    boolAlertFamily = false;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Loads the client's diagnosis names, gives the same list instance to both pickers, and
        /// then selects the saved names when they are non-blank. Any failure, such as a failed
        /// lookup, is swallowed and leaves the pickers empty. This lookup is separate from the one
        /// createUI makes to decide whether the diagnosis section is shown.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> list = new List<string>();
                GetClientsData getClientsData = new GetClientsData();
                list = await getClientsData.GetDiagnosisName(clientIndex);
                dxPicker1.ItemsSource = list;
                dxPicker2.ItemsSource = list;
                if (!string.IsNullOrWhiteSpace(strFirstDX))
                    dxPicker1.SelectedItem = strFirstDX;
                if (!string.IsNullOrWhiteSpace(strSecondDX))
                    dxPicker2.SelectedItem = strSecondDX;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Opens the past pulse-ox alerts page for this client; the navigation task is not awaited.
        /// Exceptions thrown synchronously by PushAsync go to analytics tracking, keyed by the
        /// stored mobile phone, with the stored email, the stack trace, the message and a class
        /// tag.
        /// </summary>
        private void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new Examination.Vitals.PastVitalAlerts.Past_PulseOXAlerts(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties {
                { "User Email", QualaVio.Utils.Settings.Email },
                { "Exception ", ex.StackTrace },
                { "Exception Message ", ex.Message },
                { "Exception Class", "PulseOX/TapGestureAlertsChanges_Tapped" }});
            }
        }
    }
}
