/*
 * Builds and runs a mobility-limitations examination form for one client's appointment. The
 * constructor starts ServiceCallGetData, which shows a spinner and posts the client, nurse and
 * appointment ids. It copies the last returned record into page fields, fills the diagnosis and
 * surgery pickers through SetPickersData, then calls createUI to lay every section into one Grid.
 * Checkbox and radio items are an image plus a label, and their taps go to shared gesture handlers
 * that swap image files and show or hide sections found by position in the layout. ServiceSaveData
 * reads the same controls back and posts them; on success it records the tab as checked in static
 * lists and the local database.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Date_Shifts=QualaVio.Views.Home.Date_Shifts;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.MobilityPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class M_Limitations : ContentPage
    {
        /// <summary>
        /// Shown as the whole page content while a request runs; both service methods swap Content
        /// to it and back to a ScrollView around root.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        AddElements addElements = new AddElements();
        int z, i;
        /// <summary>
        /// Free-text box for the "Other" range-of-motion radio; it is shown only while that radio
        /// is selected, and on save its text replaces the radio label.
        /// </summary>
        Entry OtherMotion = new Entry { Placeholder = "Entry Here", IsVisible = false };
        /// <summary>
        /// Values copied from the loaded record, which createUI and SetPickersData use to preselect
        /// controls. strDME and strLocation keep the last non-blank device and contracture location
        /// seen among the joint entries.
        /// </summary>
        string strSecondDX = "", strSurgeryDX2 = "", strFirstDX = "", strSurgeryDX1 = "", strLocation = "", strDME = "";
        /// <summary>
        /// Section containers kept so ServiceSaveData can read the checked names back from them
        /// after the user edits.
        /// </summary>
        StackLayout stackGenLimit, stackPralyasis, stackGait, stackWeight, stackWeight2, stackWeight3, stackJoints;
        /// <summary>
        /// Radio grids for the range-of-motion choice and the four limb ratings; strRUE, strLUE,
        /// strRLE and strLLE hold their loaded values and are overwritten with the current
        /// selections on save.
        /// </summary>
        Grid gridBodyMotion, gridRUE;
        string strRUE = "";
        Grid gridLUE;
        string strLUE = "";
        Grid gridRLE;
        string strRLE = "";
        Grid gridLLE;
        string strLLE = "";
        /// <summary>
        /// Hold the label text of the "no corresponding diagnosis" and "no corresponding surgery"
        /// boxes while checked and an empty string after unchecking; they are sent as they stand on
        /// save.
        /// </summary>
        string strNODX = "", strNODXSurgery = "";
        /// <summary>
        /// Device picker and location entry that createUI adds into the Contractures row; on save
        /// they are read only for that item.
        /// </summary>
        Picker pickerDMEList;
        Entry entryLocation;
        /// <summary>
        /// strIsOtherMotion keeps the free text of a loaded "Other" range-of-motion entry, while
        /// strBodyMotion holds the label of the radio to preselect.
        /// </summary>
        string strIsOther = "", strIsOtherMotion = "", strBodyMotion = "", strNotes = "", strRangeMotion = "";
        /// <summary>
        /// Free-text box for "Other Mobility Issue"; when it holds text on save, that item is sent
        /// with isOther "yes" and this text as its name.
        /// </summary>
        Entry otherMobility = new Entry { Placeholder = "Enter Here", IsVisible = false };
        /// <summary>
        /// Both diagnosis pickers share one item list and both surgery pickers share another, set
        /// in SetPickersData before createUI places them.
        /// </summary>
        Picker dxPicker1 = new Picker() { Title = "Select" },
            dxPicker2 = new Picker() { Title = "Select" },
            surgeryPicker1 = new Picker() { Title = "Select" },
            surgeryPicker2 = new Picker() { Title = "Select" };
        /// <summary>
        /// One recognizer instance is attached to many item views, so a single handler serves every
        /// checkbox or radio and tells them apart by the sender, its parent and the parent's
        /// ClassId.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer(),
            tappedRadioBtn = new TapGestureRecognizer(),
            subCheckBoxclicked = new TapGestureRecognizer();
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        Entry otherLimitation;
        Entry heartSounds, programSchedule, rangeOfMotion;
        DatePicker dateLastBM;
        /// <summary>
        /// Single-column grid holding every section in order; the tap handlers find sections by
        /// their child index here, so the order in which children are added matters.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };

        Editor otherNotes;
        /// <summary>
        /// Scratch list reused for each section's option labels; it is cleared and refilled between
        /// sections.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row of root; every add to root places the child at this row and then
        /// increments it.
        /// </summary>
        int index;


        DBConnection dBConnection;
        /// <summary>
        /// Free text of a loaded joints entry whose isOther contains "yes"; createUI shows it in
        /// otherMobility.
        /// </summary>
        string strOtherMobility = "";
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// Index into the static Date_Shifts arrays that selects the client and appointment for
        /// every request on this page.
        /// </summary>
        readonly int clientIndex1;


        /// <summary>
        /// Takes the client's position in the Date_Shifts arrays and starts the load without
        /// waiting for it.
        /// </summary>
        public M_Limitations(int clientIndex)
        {
            clientIndex1 = clientIndex;

            InitializeComponent();

            dBConnection = DBConnection.DefaultManager;
            // ServiceCallGetData sets Content to the spinner before its first await, so the
            // spinner appears at once. OnlyOnFaulted means the continuation runs only when
            // ServiceCallGetData throws, for example on a failed request, a non-success status or
            // a missing "nurseId" property. It then hides the spinner on the main thread, shows
            // whatever root holds and alerts the user. createUI is async void, so its own errors
            // do not reach this task.
            ServiceCallGetData().ContinueWith(t => Device.BeginInvokeOnMainThread(async () =>
            {
                var loadError = t.Exception;
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not loaded", "Ok");
            }), TaskContinuationOptions.OnlyOnFaulted);

            // The recognizers are shared objects, so subscribing after the load has started still
            // covers every view that createUI later builds with them.
            subCheckBoxclicked.Tapped += SubCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
        }

        //Button click to save data to webservice.
        void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so this catch only sees errors thrown before
                // ServiceSaveData's first await; later failures are handled inside ServiceSaveData
                // itself.
                ServiceSaveData();
            }
            catch (Exception) { }
        }


        //Webservice call to get back data
        public async Task ServiceCallGetData()
        {
            // Replaces the page with the spinner until the response arrives; the success path
            // below and the constructor's fault continuation both restore the ScrollView.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            using (var client = new HttpClient())
            {
                string con = "application/json";
                JObject request = new JObject();
                request.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex1]);
                // The nurse id comes from the app's persisted properties dictionary, whose indexer
                // throws when the key is absent, which faults this task.
                request.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                request.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex1]);
                // jsonReq is only used in the analytics event; the posted body is
                // request.ToString(), which carries the same three fields.
                string jsonReq = JsonConvert.SerializeObject(request);
                var response = await client.PostAsync("https://api.care-services.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMobilityWS/getCareClientMobilityInformation",
                    new StringContent(request.ToString(), Encoding.UTF8, con));
                // A non-2xx status throws here, which faults the task and triggers the
                // constructor's "Data not loaded" alert.
                response.EnsureSuccessStatusCode();
                string result = await response.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<Response_Mobi_Limitations>(result);
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // The form container is shown before it is filled; createUI adds its rows to root
                // afterwards and sets Content again at its end.
                Content = new ScrollView { Content = root };

                // Name lists per section, passed to createUI; each ends up holding only the names
                // from the last record in data.list.
                var checkBoxLimitations = new List<string>();
                var checkBoxParalysis = new List<string>();
                var checkBoxGait = new List<string>();
                var checkBoxWeight = new List<string>();
                var checkBoxJoints = new List<string>();
                var checkBoxBodyMotion = new List<string>();
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientMobilityWS/getCareClientMobilityInformation", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Message ", data.responseCode }, { "Response Code ", data.responseCode }, { "Req Json ", jsonReq } });
                // "102" is the response code that both this call and the save call treat as
                // success. Any other code leaves the lists empty and every field at its prior
                // value, so the form is built with nothing checked.
                if (data.responseCode.Equals("102"))
                {
                    foreach (DataLimitations a in data.list)
                    {
                        // Clearing at the top of each record means several records leave only the
                        // last one's names, matching the scalar fields below, which are also
                        // overwritten per record.
                        checkBoxLimitations.Clear();
                        checkBoxParalysis.Clear();
                        checkBoxGait.Clear();
                        checkBoxWeight.Clear();
                        checkBoxJoints.Clear();
                        checkBoxBodyMotion.Clear();

                        // Null arrays are skipped and leave the list empty, which createUI renders
                        // as all unchecked.
                        if (a.genralLimitation != null)
                        {
                            for (int i = 0; i < a.genralLimitation.Length; i++)
                            {
                                checkBoxLimitations.Add(a.genralLimitation[i].limitationName);
                            }
                        }

                        if (a.paralysisLimitation != null)
                        {
                            for (int i = 0; i < a.paralysisLimitation.Length; i++)
                            {
                                checkBoxParalysis.Add(a.paralysisLimitation[i].limitationName);
                            }
                        }



                        if (a.gaitLimitation != null)
                        {
                            for (int i = 0; i < a.gaitLimitation.Length; i++)
                            {
                                checkBoxGait.Add(a.gaitLimitation[i].limitationName);
                            }
                        }



                        if (a.weightBearingLimitation != null)
                        {
                            for (int i = 0; i < a.weightBearingLimitation.Length; i++)
                            {
                                checkBoxWeight.Add(a.weightBearingLimitation[i].limitationName);
                            }
                        }

                        if (a.jointsAndMusclesLimitation != null)
                        {
                            for (int i = 0; i < a.jointsAndMusclesLimitation.Length; i++)
                            {
                                // An entry flagged as other keeps its free text in
                                // strOtherMobility and is renamed to the fixed label so it matches
                                // the "Other Mobility Issue" checkbox. Contains is case-sensitive
                                // and matches the lowercase "yes" that ServiceSaveData sends.
                                // Example: {limitationName "Tremor", isOther "yes"} becomes a
                                // checked "Other Mobility Issue" box with "Tremor" in its entry.
                                if (!string.IsNullOrWhiteSpace(a.jointsAndMusclesLimitation[i].isOther))
                                {
                                    if (a.jointsAndMusclesLimitation[i].isOther.Contains("yes"))
                                    {
                                        strOtherMobility = a.jointsAndMusclesLimitation[i].limitationName;
                                        a.jointsAndMusclesLimitation[i].limitationName = "Other Mobility Issue";
                                    }
                                }

                                checkBoxJoints.Add(a.jointsAndMusclesLimitation[i].limitationName);
                                
                                // isOther, deviceUse and contractureLocation each keep the value
                                // from the last entry where it is non-blank, so with two entries
                                // the later one wins.
                                if (!string.IsNullOrWhiteSpace(a.jointsAndMusclesLimitation[i].isOther))
                                {
                                    strIsOther = a.jointsAndMusclesLimitation[i].isOther;
                                }
                                if (!string.IsNullOrWhiteSpace(a.jointsAndMusclesLimitation[i].deviceUse))
                                {
                                    strDME = a.jointsAndMusclesLimitation[i].deviceUse;
                                }
                                if (!string.IsNullOrWhiteSpace(a.jointsAndMusclesLimitation[i].contractureLocation))
                                {
                                    strLocation = a.jointsAndMusclesLimitation[i].contractureLocation;
                                }
                            }
                        }
                        if (a.performedAreaOfBodyLimitation != null)
                        {
                            for (int i = 0; i < a.performedAreaOfBodyLimitation.Length; i++)
                            {
                                // A later entry overrides an earlier one. strBodyMotion becomes
                                // the entry's name, or "Other" when its isOther is exactly "Yes",
                                // in which case the name goes to strIsOtherMotion instead.
                                // Example: {limitationName "Daily stretching", isOther "Yes"}
                                // preselects the Other radio and fills OtherMotion with that text.
                                if (!string.IsNullOrWhiteSpace(a.performedAreaOfBodyLimitation[i].limitationName))
                                {
                                    strBodyMotion = a.performedAreaOfBodyLimitation[i].limitationName;
                                }
                                if (!string.IsNullOrWhiteSpace(a.performedAreaOfBodyLimitation[i].isOther))
                                {
                                    if (a.performedAreaOfBodyLimitation[i].isOther.Equals("Yes"))
                                    {
                                        strIsOtherMotion = a.performedAreaOfBodyLimitation[i].limitationName;
                                        strBodyMotion = "Other";
                                    }
                                    else
                                    {
                                        strBodyMotion = a.performedAreaOfBodyLimitation[i].limitationName;
                                    }
                                }
                                checkBoxBodyMotion.Add(a.performedAreaOfBodyLimitation[i].limitationName);
                            }
                        }

                        // Values are copied unchanged and may be null; createUI and SetPickersData
                        // test them with IsNullOrWhiteSpace before use.
                        strNotes = a.notes;

                        strRangeMotion = a.rangeOfMotion;
                        strLLE = a.rangeOfMotionLLE;
                        strLUE = a.rangeOfMotionLUE;
                        strRLE = a.rangeOfMotionRLE;
                        strRUE = a.rangeOfMotionRUE;

                        strSurgeryDX1 = a.firstCorrespondingSurgeryForMobility;
                        strSurgeryDX2 = a.secondCorrespondingSurgeryForMobility;
                        strFirstDX = a.firstCorrespondingDXForMobility;
                        strSecondDX = a.secondCorrespondingDXForMobility;
                        strNODX = a.noCorrespondingDXForMobility;
                        strNODXSurgery = a.noCorrespondingSurgeryForMobility;
                     
                    }
                }
                // The pickers get their item lists and preselected values before createUI adds
                // them to the layout.
                await SetPickersData();
                createUI(checkBoxLimitations, checkBoxParalysis, checkBoxGait, checkBoxWeight, checkBoxJoints, checkBoxBodyMotion);
            }
        }
        /// <summary>
        /// Builds every section in a fixed order and adds one root row per child. Option lists are
        /// encoded as "Label,Checked" or "Label,Unchecked". The builders split at the comma and
        /// treat any second part other than exactly "Checked" as unchecked, so "UnChecked" and
        /// "Unchecked" behave the same. The method awaits the DME, diagnosis and surgery lookups
        /// while building, so the page is partly built between awaits.
        /// </summary>
        async void createUI(List<string> checkBoxLimitations, List<string> checkBoxParalysis, List<string> checkBoxGait
            , List<string> checkBoxWeight, List<string> checkBoxJoints, List<string> checkBoxBodyMotion)
        {
            Label tempLabel;
            tempLabel = addElements.addLabels("Limitations", "#000000", 10);
            tempLabel.FontSize += 3;
            tempLabel.FontAttributes = FontAttributes.Bold;

            list = new List<string>();

            list.Add("No Medical Mobility Problems");
            // With no stored general limitations the single box is unchecked; otherwise it is
            // checked only if the server returned exactly that name.
            if (checkBoxLimitations.Count == 0)
            {
                list.Clear();
                list.Add("No Medical Mobility Problems,Unchecked");
                checkBoxLimitations = list;
            }
            else
            {
                // Each entry is replaced in place with its tagged form, so the count and the loop
                // index stay aligned. Example: server names ["No Medical Mobility Problems"] give
                // "No Medical Mobility Problems,Checked".
                for (int i = 0; i < list.Count; i++)
                {
                    if (checkBoxLimitations.IndexOf(list[i]) < 0)
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",UnChecked");
                    }
                    else
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",Checked");
                    }
                }
                checkBoxLimitations = list;
            }

            // The tap handler takes this group's position in root and hides or shows the ten
            // children after it, from the Paralysis heading through the Joints group, so those
            // sections must stay in this order right after it.
            stackGenLimit = checkbox.createCheckboxGroupOne(checkBoxLimitations, checkBoxclicked, "noMedical");
            // Two rows are added for the heading and the group; every later child adds one row
            // before it is placed at index.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;
            root.Children.Add(stackGenLimit, 0, index);
            index = index + 1;

            tempLabel = addElements.addLabels("Paralysis", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;

            list.Clear();
            list.Add("Hemiplegia");
            list.Add("Paraplegia");
            list.Add("Quadriplegia");
            // Unlike the other sections, paralysis passes the option names and the server's names
            // as two lists instead of pre-tagged strings.
            stackPralyasis = checkbox.createCheckboxGroupLimitationThree(list, checkBoxParalysis, new Entry(), checkBoxclicked, "paralysis");
 
            stackPralyasis.Margin = new Thickness(6, 0, 0, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackPralyasis, 0, index);
            index = index + 1;

            tempLabel = addElements.addLabels("Gait", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;

            list.Clear();
            list.Add("Shuffling");
            list.Add("Unsteady Gait");
            list.Add("Poor Balance");
            // Worked example: server gait names ["Poor Balance"] give ["Shuffling,UnChecked",
            // "Unsteady Gait,UnChecked", "Poor Balance,Checked"]. Returned names that are not
            // among the three options are dropped.
            if (checkBoxGait.Count == 0)
            {
                list.Clear();
                list.Add("Shuffling,Unchecked");
                list.Add("Unsteady Gait,Unchecked");
                list.Add("Poor Balance,Unchecked");
                checkBoxGait = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (checkBoxGait.IndexOf(list[i]) < 0)
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",UnChecked");
                    }
                    else
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",Checked");
                    }
                }
                checkBoxGait = list;
            }

            // createCheckboxGroup builds the views from the strings during the call, so clearing
            // list afterwards does not change this group.
            stackGait = createCheckboxGroup(checkBoxGait, checkBoxclicked, "Gait", false);
            stackGait.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackGait, 0, index);
            index = index + 1;

            tempLabel = addElements.addLabels("Weight Bearing", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;

            // Weight bearing is split into three groups, each tagged against the same server list,
            // so a name is checked in whichever group lists it; on save the three groups are
            // merged back into one list.
            list.Clear();
            list.Add("Able to bear weight without assistance");
            var list1 = new List<string>();
            if (checkBoxWeight.Count == 0)
            {
                list.Clear();
                list.Add("Able to bear weight without assistance,Unchecked");
                list1.Clear();
                list1 = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)// first list update
                {
                    if (checkBoxWeight.IndexOf(list[i]) < 0)
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",UnChecked");
                    }
                    else
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",Checked");
                    }
                }
            }
            // The three weight groups sit at fixed offsets counted by the noMedical handler;
            // another root child here would shift the Joints heading and group away from the
            // offsets it uses.
            stackWeight = createCheckboxGroup(list, checkBoxclicked, "Weight1", false);
            stackWeight.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackWeight, 0, index);
            index = index + 1;

            list.Clear();
            list.Add("Able to bear weight with DME or Aide assistance");
            if (checkBoxWeight.Count == 0)
            {
                list.Clear();
                list.Add("Able to bear weight with DME or Aide assistance,Unchecked");
            }
            else
            {
                for (int i = 0; i < list.Count; i++)// Second list update
                {
                    if (checkBoxWeight.IndexOf(list[i]) < 0)
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",UnChecked");
                    }
                    else
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",Checked");
                    }
                }
            }
            stackWeight2 = createCheckboxGroup(list, checkBoxclicked, "weight2", false);
            stackWeight2.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackWeight2, 0, index);
            index = index + 1;

            list.Clear();
            list.Add("Unable to bear weight");
            list.Add("Chair bound");
            list.Add("Cast");
            list.Add("Bedbound");
            list.Add("Amputation");
            if (checkBoxWeight.Count == 0)
            {
                list.Clear();
                list.Add("Unable to bear weight,Unchecked");
                list.Add("Chair bound,Unchecked");
                list.Add("Cast,Unchecked");
                list.Add("Bedbound,Unchecked");
                list.Add("Amputation,Unchecked");
            }
            else
            {
                for (int i = 0; i < list.Count; i++)//Third list update
                {
                    if (checkBoxWeight.IndexOf(list[i]) < 0)
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",UnChecked");
                    }
                    else
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",Checked");
                    }
                }
            }
            stackWeight3 = createCheckboxGroup(list, checkBoxclicked, "weight3", false);
            stackWeight3.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackWeight3, 0, index);
            index = index + 1;

            tempLabel = addElements.addLabels("Joints and Muscles", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;

            // The option order fixes each item's row in the joints grid; Contractures must stay
            // ninth because createUI reaches its row as grid child 8.
            list.Clear();
            list.Add("Swollen Joints");
            list.Add("Stiffness");
            list.Add("Painful Joints");
            list.Add("Numbness");
            list.Add("Leg Cramps");
            list.Add("Fractures");
            list.Add("Atrophy");
            list.Add("Muscle Weakness");
            list.Add("Contractures");
            list.Add("Other Mobility Issue");
            if (checkBoxJoints.Count == 0)
            {
                list.Clear();
                list.Add("Swollen Joints,Unchecked");
                list.Add("Stiffness,Unchecked");
                list.Add("Painful Joints,Unchecked");
                list.Add("Numbness,Unchecked");
                list.Add("Leg Cramps,Unchecked");
                list.Add("Fractures,Unchecked");
                list.Add("Atrophy,Unchecked");
                list.Add("Muscle Weakness,Unchecked");
                list.Add("Contractures,Unchecked");
                list.Add("Other Mobility Issue,Unchecked");
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (checkBoxJoints.IndexOf(list[i]) < 0)
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",UnChecked");
                    }
                    else
                    {
                        var newData = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, newData + ",Checked");
                    }
                }
            }
            // includeOthers is false, so the returned StackLayout holds only the grid; the device
            // picker and location entry are added into the Contractures row instead.
            stackJoints = createCheckboxGroup(list, checkBoxclicked, "Joints", false);
            stackJoints.Margin = new Thickness(6, 0, 0, 0);


            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackJoints, 0, index);
            index = index + 1;

            // otherMobility gets its own row right after the joints group and becomes visible when
            // loaded free text exists or the user taps "Other Mobility Issue".
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(otherMobility, 0, index);
            index = index + 1;
            if (!string.IsNullOrWhiteSpace(strOtherMobility))
            {
                otherMobility.IsVisible = true;
                otherMobility.Text = strOtherMobility;
            }
            else
            {
                otherMobility.IsVisible = false;
            }


            pickerDMEList = new Picker();
            pickerDMEList.IsVisible = false;
            pickerDMEList.Title = "Device Use";
            pickerDMEList.VerticalOptions = LayoutOptions.FillAndExpand;
            pickerDMEList.HorizontalOptions = LayoutOptions.FillAndExpand;
            pickerDMEList.Margin = new Thickness(6, 0, 0, 0);
            // The device choices come from the client's recorded DME; when that list is empty no
            // ItemsSource is set.
            List<string> lstDMEUsed = await new GetClientsData().GetUsedDME(clientIndex1);
            if (lstDMEUsed.Count > 0)
            {
                pickerDMEList.ItemsSource = lstDMEUsed;
            }

            entryLocation = new Entry() { Placeholder = "Location", IsVisible = false };
            entryLocation.Margin = new Thickness(6, 0, 0, 0);
            entryLocation.VerticalOptions = LayoutOptions.FillAndExpand;
            entryLocation.HorizontalOptions = LayoutOptions.FillAndExpand;

            // stackJoints.Children[0] is the grid made by createCheckboxGroup, and its child 8 is
            // the horizontal row for "Contractures", so the picker and entry appear beside that
            // checkbox.
            var jointsLayout = (StackLayout)(((Grid)stackJoints.Children[0]).Children[8]);
            jointsLayout.Children.Add(pickerDMEList);
            jointsLayout.Children.Add(entryLocation);


            // Picker and location stay hidden unless the loaded record had a value; checking
            // Contractures later shows them.
            if (!string.IsNullOrWhiteSpace(strLocation))
            {
                entryLocation.IsVisible = true;
                entryLocation.Text = strLocation;
            }
            if (!string.IsNullOrWhiteSpace(strDME))
            {
                pickerDMEList.SelectedItem = strDME;
                pickerDMEList.IsVisible = true;
            }

            tempLabel = addElements.addLabels("Range of motion", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;

            list.Clear();
            list.Add("Total Assist with ROM by Caregiver");
            list.Add("Partial Assist with ROM by Caregiver");
            list.Add("No Assist Needed");
            list.Add("Other");
            var list1Two = new List<string>();
            // The preselection list holds at most one label; after loading an "Other" entry it is
            // "Other", which matches the fourth option.
            if (!string.IsNullOrWhiteSpace(strBodyMotion))
            {
                list1Two.Add(strBodyMotion);
            }
            gridBodyMotion = radioGroup.createRadioGroup(list, list1Two, tappedRadioBtn, "BodyMotion");
            gridBodyMotion.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridBodyMotion, 0, index);
            index = index + 1;

            // OtherMotion gets its own row directly after the radio grid and is visible only when
            // the preselected radio is "Other" and loaded free text exists.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(OtherMotion, 0, index);
            index = index + 1;
            if (!string.IsNullOrWhiteSpace(strBodyMotion))
            {
                if (strBodyMotion.Equals("Other"))
                {
                    if (!string.IsNullOrWhiteSpace(strIsOtherMotion))
                    {
                        OtherMotion.Text = strIsOtherMotion;
                        OtherMotion.IsVisible = true;
                    }
                }
                else
                {
                    OtherMotion.IsVisible = false;
                }
            }
            else
            {
                OtherMotion.IsVisible = false;
            }

            list1Two = new List<string>();

            // The same three options serve all four limb grids; list1Two is cleared before each
            // grid so that each one preselects only its own loaded value.
            list.Clear();
            list.Add("Full");
            list.Add("Limited");
            list.Add("None");
            list1Two.Clear();
            if (!string.IsNullOrWhiteSpace(strRUE))
            {
                list1Two.Add(strRUE);
            }
            tempLabel = addElements.addLabels("Range of Motion RUE", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;
            gridRUE = radioGroup.createRadioGroupFour(list, list1Two, tappedRadioBtn, "rue");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridRUE, 0, index);
            index = index + 1;

            tempLabel = addElements.addLabels("Range of Motion LUE", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;
            list1Two.Clear();
            if (!string.IsNullOrWhiteSpace(strLUE))
            {
                list1Two.Add(strLUE);
            }
            gridLUE = radioGroup.createRadioGroupFour(list, list1Two, tappedRadioBtn, "lue");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridLUE, 0, index);
            index = index + 1;

            tempLabel = addElements.addLabels("Range of Motion RLE", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;
            list1Two.Clear();
            if (!string.IsNullOrWhiteSpace(strRLE))
            {
                list1Two.Add(strRLE);
            }
            gridRLE = radioGroup.createRadioGroupFour(list, list1Two, tappedRadioBtn, "rle");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridRLE, 0, index);
            index = index + 1;

            tempLabel = addElements.addLabels("Range of Motion LLE", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;
            list1Two.Clear();
            if (!string.IsNullOrWhiteSpace(strLLE))
            {
                list1Two.Add(strLLE);
            }
            gridLLE = radioGroup.createRadioGroupFour(list, list1Two, tappedRadioBtn, "lle");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridLLE, 0, index);
            index = index + 1;

            // The "no diagnosis" box is drawn checked whenever strNODX holds any non-blank text,
            // which is the form in which the tap handler stores it.
            list.Clear();
            if (string.IsNullOrWhiteSpace(strNODX))
            {
                list.Add("No corresponding Diagnosis for Mobility,Unchecked");
            }
            else
            {
                list.Add("No corresponding Diagnosis for Mobility,Checked");
            }
            // createCheckboxSubGroup nests the item in a StackLayout with ClassId "noDX" inside an
            // outer StackLayout. The tap handler takes the outer one's index in root and toggles
            // the next root child, which must be the diagnosis picker block added below.
            var stack = createCheckboxSubGroup(list, null, checkBoxclicked, "noDX",false,false);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stack, 0, index);
            index = index + 1;

            var stacklayout8 = new StackLayout();
            tempLabel = addElements.addLabels("1st corresponding Diagnosis for Mobility", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            stacklayout8.Children.Add(tempLabel);
            stacklayout8.Children.Add(dxPicker1);

            tempLabel = addElements.addLabels("2nd corresponding Diagnosis for Mobility", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            stacklayout8.Children.Add(tempLabel);
            stacklayout8.Children.Add(dxPicker2);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stacklayout8, 0, index);
            index = index + 1;
            var list2One = new List<string>();
            var getData = new GetClientsData();
            list2One = await getData.GetDiagnosisName(clientIndex1);
            // If the client has no recorded diagnoses, both the "no diagnosis" box and the pickers
            // are hidden.
            if (list2One.Count <= 0)
            {
                stack.IsVisible = false;
                stacklayout8.IsVisible = false;
            }

            list.Clear();
            // The checked state follows strNODXSurgery, as the "no diagnosis" box follows strNODX.
            if (string.IsNullOrWhiteSpace(strNODXSurgery))
            {
                list.Add("No corresponding Surgery for Mobility,Unchecked");
            }
            else
            {
                list.Add("No corresponding Surgery for Mobility,Checked");
            }
            // Same layout as the diagnosis block: the tap handler toggles the surgery picker
            // block, the next root child after this one.
            var stacklayout9 = createCheckboxSubGroup(list, null, checkBoxclicked, "noDXSurgery",false,false);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stacklayout9, 0, index);
            index = index + 1;

            stacklayout8 = new StackLayout();
            tempLabel = addElements.addLabels("1st corresponding surgery", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            stacklayout8.Children.Add(tempLabel);
            stacklayout8.Children.Add(surgeryPicker1);

            tempLabel = addElements.addLabels("2nd corresponding surgery", "#000000", 10);
            tempLabel.FontAttributes = FontAttributes.Bold;
            stacklayout8.Children.Add(tempLabel);
            stacklayout8.Children.Add(surgeryPicker2);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stacklayout8, 0, index);
            index = index + 1;

            list2One = new List<string>();
            list2One = await getData.GetSurgeriesName(clientIndex1);
            // Without recorded surgeries, the "no surgery" box and the surgery pickers are hidden.
            if (list2One.Count <= 0)
            {
                stacklayout9.IsVisible = false;
                stacklayout8.IsVisible = false;
            }

            var frame = new Frame { CornerRadius = 0 };
            frame.BorderColor = Color.FromHex("#f0efed");
            // The editor starts with the loaded notes; on save its text is sent only when
            // non-blank.
            otherNotes = new Editor
            {
                Text = strNotes,
                AutoSize = EditorAutoSizeOption.TextChanges
            };

            tempLabel = addElements.addLabels("Notes", "#000000", 10);
            tempLabel.FontSize += 3;
            tempLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;

            frame.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frame, 0, index);
            index = index + 1;

            tempLabel = addElements.addLabels("View Past Notes", "#000000", 10);
            tempLabel.FontSize += 3;
            tempLabel.TextDecorations = TextDecorations.Underline;
            tempLabel.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(tempLabel, 0, index);
            index = index + 1;
            // Tapping the underlined label opens the past notes page for this client.
            var TapGestureRecognizerNotes = new TapGestureRecognizer();
            TapGestureRecognizerNotes.Tapped += TapGestureNotes_Tapped;
            tempLabel.GestureRecognizers.Add(TapGestureRecognizerNotes);

            // The Save button is added last, after every control that ServiceSaveData reads has
            // been created.
            var btn = addElements.addButtons("Save", "#000000", 20);
            btn.BackgroundColor = Color.FromHex("#FF5A09");
            btn.FontAttributes = FontAttributes.Bold;
            btn.Clicked += Addbtn_Clicked;
            btn.Margin = new Thickness(10, 10, 10, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(btn, 0, index);
            index = index + 1;

            // Content is set to a new ScrollView around the completed root, replacing the one set
            // in ServiceCallGetData.
            Content = new ScrollView { Content = root };
        }


        //Service call to save the fetched data 
        public async Task ServiceSaveData()
        {
            // The spinner replaces the form for the whole save; every exit path (success, failure
            // code or exception) sets the ScrollView back.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
                // The identifiers come from the same sources as in the load request.
                var dataJson = new Req_Mobility_Limitations();
                dataJson.careClientUuid = Date_Shifts.careClientuuid[clientIndex1];
                dataJson.nurseUuid = Application.Current.Properties["nurseId"].ToString();
                dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex1];

                // The limb and range-of-motion selections are written back into the fields, so a
                // second save starts from the current choices.
                strRUE = await radioGroup.GetSelectedValue(gridRUE);
                strLUE = await radioGroup.GetSelectedValue(gridLUE);
                strRLE = await radioGroup.GetSelectedValue(gridRLE);
                strLLE = await radioGroup.GetSelectedValue(gridLLE);
                strBodyMotion = await radioGroup.GetSelectedValue(gridBodyMotion);

                // Blank selections leave the limb fields unset rather than sending an empty
                // string.
                if (!string.IsNullOrWhiteSpace(strRUE))
                {
                    dataJson.rangeOfMotionRUE = strRUE;
                }
                if (!string.IsNullOrWhiteSpace(strLUE))
                {
                    dataJson.rangeOfMotionLUE = strLUE;
                }
                if (!string.IsNullOrWhiteSpace(strRLE))
                {
                    dataJson.rangeOfMotionRLE = strRLE;
                }
                if (!string.IsNullOrWhiteSpace(strLLE))
                {
                    dataJson.rangeOfMotionLLE = strLLE;
                }

                if (!string.IsNullOrWhiteSpace(strBodyMotion))
                {
                    var addBodyMotionMobi = new AddBodyLimitations();
                    addBodyMotionMobi.limitationName = strBodyMotion;
                    // The "Other" radio together with text in OtherMotion decides isOther.
                    // When both hold, the text is sent in place of the radio label.
                    if (!strBodyMotion.Equals("Other") || string.IsNullOrWhiteSpace(OtherMotion.Text))
                    {
                        addBodyMotionMobi.isOther = "No";
                        addBodyMotionMobi.limitationName = strBodyMotion;
                    }
                    else
                    {
                        addBodyMotionMobi.isOther = "Yes";
                        addBodyMotionMobi.limitationName = OtherMotion.Text;
                    }


                    // The range-of-motion choice is sent as a one-item list, the shape the load
                    // code reads back from performedAreaOfBodyLimitation.
                    List<AddBodyLimitations> listAddBodyMotionMobi = new List<AddBodyLimitations>();
                    listAddBodyMotionMobi.Add(addBodyMotionMobi);
                    dataJson.performedAreaOfBodyLimitation = listAddBodyMotionMobi;
                }

                // These carry the label text when the box was checked, an empty string after
                // unchecking, or the loaded value when the box was never tapped.
                dataJson.noCorrespondingDXForMobility = strNODX;
                dataJson.noCorrespondingSurgeryForMobility = strNODXSurgery;
                // A picker with no selection has a null SelectedItem, so ToString throws and the
                // catch sends an empty string; the first diagnosis has no such fallback and stays
                // unset.
                try
                {
                    dataJson.firstCorrespondingSurgeryForMobility = surgeryPicker1.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.firstCorrespondingSurgeryForMobility = "";
                }
                try
                {
                    if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                    {
                        dataJson.notes = otherNotes.Text;
                    }
                }
                catch (Exception) { }
                try
                {
                    dataJson.firstCorrespondingDXForMobility = dxPicker1.SelectedItem.ToString();
                }
                catch (Exception) { }
                try
                {
                    dataJson.secondCorrespondingDXForMobility = dxPicker2.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.secondCorrespondingDXForMobility = "";
                }
                try
                {
                    dataJson.secondCorrespondingSurgeryForMobility = surgeryPicker2.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.secondCorrespondingSurgeryForMobility = "";
                }

                // Checked names are read for every group before the model lists are built; an
                // exception here skips the rest and lands in the outer catch.
                List<string> genLimitationList = await checkbox.GetVerticalSelectedValue(stackGenLimit);
                List<AddGeneralLimitations> genList = new List<AddGeneralLimitations>();

                List<string> pralysisList = await checkbox.GetSelectedValue(stackPralyasis);
                List<AddParalysisLimitations> pralysisModelList = new List<AddParalysisLimitations>();

                List<string> gaitList = await checkbox.GetSelectedValue(stackGait);
                List<AddGaitLimitations> gaitModelList = new List<AddGaitLimitations>();

                List<string> weightList = await checkbox.GetSelectedValue(stackWeight);
                List<AddWeightLimitations> weightModelList = new List<AddWeightLimitations>();

                List<string> weightList2 = await checkbox.GetSelectedValue(stackWeight2);
                List<string> weightList3 = await checkbox.GetSelectedValue(stackWeight3);

                List<string> jointsList = await checkbox.GetSelectedValue(stackJoints);
                List<AddJointsLimitations> jointsModelList = new List<AddJointsLimitations>();
                try
                {
                    // Each list property is assigned inside its loop, so it is set only when at
                    // least one box in that group is checked; with none checked the property stays
                    // unset.
                    for (var j = 0; j < genLimitationList.Count; j++)
                    {
                        var mobiData = new AddGeneralLimitations();
                        mobiData.limitationName = genLimitationList[j];
                        genList.Add(mobiData);
                        dataJson.genralLimitation = genList;
                    }

                    for (var j = 0; j < pralysisList.Count; j++)
                    {
                        var mobiData = new AddParalysisLimitations();
                        mobiData.limitationName = pralysisList[j];
                        pralysisModelList.Add(mobiData);
                        dataJson.paralysisLimitation = pralysisModelList;
                    }
                    for (var j = 0; j < gaitList.Count; j++)
                    {
                        var mobiData = new AddGaitLimitations();
                        mobiData.limitationName = gaitList[j];
                        gaitModelList.Add(mobiData);
                        dataJson.gaitLimitation = gaitModelList;
                    }



                    // The three weight groups are merged into one list, which is assigned even
                    // when it is empty.
                    for (var j = 0; j < weightList.Count; j++)
                    {
                        var mobiData = new AddWeightLimitations();
                        mobiData.limitationName = weightList[j];
                        weightModelList.Add(mobiData);
                    }
                    for (var j = 0; j < weightList2.Count; j++)
                    {
                        var mobiData = new AddWeightLimitations();
                        mobiData.limitationName = weightList2[j];
                        weightModelList.Add(mobiData);
                    }
                    for (var j = 0; j < weightList3.Count; j++)
                    {
                        var mobiData = new AddWeightLimitations();
                        mobiData.limitationName = weightList3[j];
                        weightModelList.Add(mobiData);
                        
                    }
                    dataJson.weightBearingLimitation = weightModelList;

                    for (var j = 0; j < jointsList.Count; j++)
                    {
                        var mobiData = new AddJointsLimitations();
                        mobiData.limitationName = jointsList[j];

                        // isOther is "No" unless otherMobility has text and this item is "Other
                        // Mobility Issue". Then isOther is lowercase "yes" and the free text
                        // replaces the label, the form the load code recognises with
                        // Contains("yes"). Example: checked ["Stiffness", "Other Mobility Issue"]
                        // with text "Tremor" send Stiffness/No and Tremor/yes.
                        if (string.IsNullOrWhiteSpace(otherMobility.Text))
                        {
                            mobiData.isOther = "No";
                        }
                        else
                        {
                            if (jointsList[j].Equals("Other Mobility Issue"))
                            {
                                mobiData.isOther = "yes";
                                if (!string.IsNullOrWhiteSpace(otherMobility.Text))
                                {
                                    mobiData.limitationName = otherMobility.Text;
                                }
                            }
                            else
                            {
                                mobiData.isOther = "No";
                            }
                        }
                        // The model is added before its contracture fields are set; the list holds
                        // the same object, so the later assignments still reach the request.
                        jointsModelList.Add(mobiData);

                        // Only the Contractures item carries a location and a device, each sent as
                        // an empty string when not filled in.
                        if (mobiData.limitationName.Equals("Contractures"))
                        {

                            if (!string.IsNullOrWhiteSpace(entryLocation.Text))
                            {
                                mobiData.contractureLocation = entryLocation.Text;
                            }
                            else
                            {
                                mobiData.contractureLocation = string.Empty;
                            }


                            if (pickerDMEList.SelectedItem != null && !string.IsNullOrWhiteSpace(pickerDMEList.SelectedItem.ToString()))
                            {
                                mobiData.deviceUse = pickerDMEList.SelectedItem.ToString();
                            }
                            else
                            {
                                mobiData.deviceUse = string.Empty;
                            }
                        }

                        dataJson.jointsAndMusclesLimitation = jointsModelList;
                    }
                }
                catch (Exception) { }
                try
                {
                    if (!string.IsNullOrWhiteSpace(rangeOfMotion.Text))
                    {
                        dataJson.rangeOfMotion = rangeOfMotion.Text;
                    }
                }
                catch (Exception) { }

                
                using (var client = new HttpClient())
                {
                    string con = "application/json";
                    string url = "";
                    
                        url = "https://api.care-services.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMobilityWS/addCareClientMobilityInformation";
                   
                    // The body is the serialized model; jsonReq is a parsed copy kept only for the
                    // analytics event.
                    var response = await client.PostAsync(url,
                        new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, con));
                    var jsonReq = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    // A non-2xx status throws here and is handled by the outer catch, which
                    // restores the form and reports the data as not saved.
                    response.EnsureSuccessStatusCode();
                    string result = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<Response_Status>(result);
                    string responseCode = data.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientMobilityWS/addCareClientMobilityInformation", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Message ", data.responseCode }, { "Response Code ", data.responseCode }, { "Req Json ", jsonReq } });
                    // On success the user is alerted first; the tab bookkeeping runs afterwards
                    // and any error in it is swallowed, so the save still counts as done.
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            // Each successful save increments the shared exam tab count and
                            // appends a new "Limitations" entry to the static tab list; nothing
                            // here looks for an earlier entry, so saving twice adds two.
                            RecurringAssessment_Home.ExamTabCount++;
                            var ls1 = new CheckTabsModel();
                            var items = new AddCheckTabs();
                            items.appointemtnId = Date_Shifts.strAppointmentId[clientIndex1];
                            items.isTabChecked = true;
                            items.examTabCount = RecurringAssessment_Home.ExamTabCount;
                            items.tabName = "Limitations";
                            ls1.DataList.Add(items);

                            AssessmentsView.AllTabsList.Add(items);

                            // The database record stores the whole static tab list, not just this
                            // entry.
                            var tabUpdate = new CheckedTabs_Table
                            {
                                TabName = "Limitations",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex1],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            await dBConnection.AddCheckedTabs(tabUpdate);
                        }
                        catch (Exception) { };
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // Network errors, non-2xx statuses and bad responses all end here. They are
                // logged, the form is shown again and the user is told the data was not saved.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS CareClientMobilityWS/addCareClientMobilityInformation", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace } });
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        //Tapped function for checkbox
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            // Items whose parent is a StackLayout, such as the no-medical, no-diagnosis and
            // no-surgery boxes, are handled here. For items placed in a Grid, as
            // createCheckboxGroup places them, the cast below throws and the catch block handles
            // them as grid items.
            try
            {
                var stackLayout = (StackLayout)sender;
                var parentLayout = (StackLayout)stackLayout.Parent;
                var absIamge = (Image)(stackLayout.Children[0]);
                var labelEl = (Label)(stackLayout.Children[1]);
                // The checked state lives only in the image source. FileImageSource.ToString
                // returns "File: " plus the file name, so these comparisons tell the two states
                // apart, and assigning a string creates a new file source.
                if (absIamge.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    absIamge.Source = ("NU_check_box_Checked.png");
                    // Checking the no-diagnosis box stores its label in strNODX and hides the
                    // picker block, the root child right after the box's outer StackLayout.
                    if (parentLayout.ClassId.Equals("noDX"))
                    {
                        strNODX = labelEl.Text;
                        var stackParent = (StackLayout)(parentLayout.Parent);
                        int ps = root.Children.IndexOf(stackParent);
                        var newstack = (StackLayout)(root.Children[ps + 1]);
                        newstack.IsVisible = false;
                    }
                    else if (parentLayout.ClassId.Equals("noDXSurgery"))
                    {
                        strNODXSurgery = labelEl.Text;
                        var stackParent = (StackLayout)(parentLayout.Parent);
                        int ps = root.Children.IndexOf(stackParent);
                        var newstack = (StackLayout)(root.Children[ps + 1]);
                        newstack.IsVisible = false;
                    }
                    else if (parentLayout.ClassId.Equals("Joints"))
                    {
                        otherMobility.IsVisible = false;
                    }
                    else if (parentLayout.ClassId.Equals("noMedical"))
                    {
                        // ps is the position in root of the group holding the tapped item. Worked
                        // offsets with ps 1: children 2 to 11 are the Paralysis heading and group,
                        // Gait heading and group, Weight heading and its three groups, and Joints
                        // heading and group, and all are hidden together with the device picker
                        // and location entry.
                        int ps = root.Children.IndexOf(parentLayout);

                        var label = (Label)(root.Children[ps + 1]);
                        var newstack = (StackLayout)(root.Children[ps + 2]);
                        newstack.IsVisible = false;
                        label.IsVisible = false;

                        var label1 = (Label)(root.Children[ps + 3]);
                        var newstack1 = (StackLayout)(root.Children[ps + 4]);
                        newstack1.IsVisible = false;
                        label1.IsVisible = false;

                        var label2 = (Label)(root.Children[ps + 5]);
                        var newstack2 = (StackLayout)(root.Children[ps + 6]);
                        newstack2.IsVisible = false;
                        label2.IsVisible = false;

                        var newstack3 = (StackLayout)(root.Children[ps + 7]);
                        newstack3.IsVisible = false;
                        newstack3.IsVisible = false;

                        var newstack4 = (StackLayout)(root.Children[ps + 8]);
                        newstack4.IsVisible = false;
                        newstack4.IsVisible = false;

                        var label5 = (Label)(root.Children[ps + 9]);
                        var newstack5 = (StackLayout)(root.Children[ps + 10]);
                        newstack5.IsVisible = false;
                        label5.IsVisible = false;
                        pickerDMEList.IsVisible = false;
                        entryLocation.IsVisible = false;
                    }
                }
                else if (absIamge.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // Unchecking reverses the same steps: the stored string is cleared and the
                    // hidden sections are shown again.
                    absIamge.Source = ("NU_check_box_Unchecked.png");
                    if (parentLayout.ClassId.Equals("noDX"))
                    {
                        strNODX = "";
                        var stackParent = (StackLayout)(parentLayout.Parent);
                        int ps = root.Children.IndexOf(stackParent);
                        var newstack = (StackLayout)(root.Children[ps + 1]);
                        newstack.IsVisible = true;
                    }
                    else if (parentLayout.ClassId.Equals("noDXSurgery"))
                    {
                        strNODXSurgery = "";
                        var stackParent = (StackLayout)(parentLayout.Parent);
                        int ps = root.Children.IndexOf(stackParent);
                        var newstack = (StackLayout)(root.Children[ps + 1]);
                        newstack.IsVisible = true;
                    }
                    else if (parentLayout.ClassId.Equals("noMedical"))
                    {
                        int ps = root.Children.IndexOf(parentLayout);

                        var label = (Label)(root.Children[ps + 1]);
                        var newstack = (StackLayout)(root.Children[ps + 2]);
                        newstack.IsVisible = true;
                        label.IsVisible = true;

                        var label1 = (Label)(root.Children[ps + 3]);
                        var newstack1 = (StackLayout)(root.Children[ps + 4]);
                        newstack1.IsVisible = true;
                        label1.IsVisible = true;

                        var label2 = (Label)(root.Children[ps + 5]);
                        var newstack2 = (StackLayout)(root.Children[ps + 6]);
                        newstack2.IsVisible = true;
                        label2.IsVisible = true;

                        var newstack3 = (StackLayout)(root.Children[ps + 7]);
                        newstack3.IsVisible = true;
                        newstack3.IsVisible = true;

                        var newstack4 = (StackLayout)(root.Children[ps + 8]);
                        newstack4.IsVisible = true;
                        newstack4.IsVisible = true;

                        var label5 = (Label)(root.Children[ps + 9]);
                        var newstack5 = (StackLayout)(root.Children[ps + 10]);
                        newstack5.IsVisible = true;
                        label5.IsVisible = true;
                        pickerDMEList.IsVisible = true;
                        entryLocation.IsVisible = true;
                    }
                    else if (parentLayout.ClassId.Equals("Joints"))
                    {
                        if (labelEl.Text.ToString().Contains("Other Mobility Issue"))
                        {
                            otherMobility.IsVisible = true;
                        }
                        else
                        {
                            otherMobility.IsVisible = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                try
                {
                    // Fallback for items in a Grid. The grid's parent is the StackLayout returned
                    // by createCheckboxGroup, whose second child exists only when the group was
                    // built with includeOthers.
                    var stackLayout = (StackLayout)sender;
                    var parentLayout = (Grid)stackLayout.Parent;
                    var grandParent = (StackLayout)parentLayout.Parent;
                    var otherEntr = new Entry();


                    // Without that entry the lookup throws and otherEntr stays a new detached
                    // Entry, so showing or hiding it has no visible effect.
                    try
                    {
                        otherEntr = (Entry)grandParent.Children[1];
                    }
                    catch (Exception) { }


                    var absIamge = (Image)(stackLayout.Children[0]);
                    var labelEl = (Label)(stackLayout.Children[1]);
                    var gridParent = new StackLayout();
                    if (labelEl.Text.Equals(""))
                    {
                        gridParent = (StackLayout)parentLayout.Children[8];
                    }
                    // Checking "Contractures" shows the device picker and location entry, and
                    // unchecking hides them. In the Joints grid, checking "Other Mobility Issue"
                    // shows otherMobility and unchecking hides it.
                    if (absIamge.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        absIamge.Source = ("NU_check_box_Checked.png");
                        if (labelEl.Text.Equals("Other"))
                        {
                            otherEntr.IsVisible = true;
                        }
                        else if (labelEl.Text.Contains("Contractures"))
                        {
                            pickerDMEList.IsVisible = true;
                            entryLocation.IsVisible = true;
                        }
                        else if (parentLayout.ClassId.Equals("BodyMotion"))
                        {
                            strNODXSurgery = labelEl.Text;
                            if (labelEl.Text.Equals("Other"))
                            {
                                otherEntr.IsVisible = true;
                            }
                        }
                        else if (parentLayout.ClassId.Equals("Joints"))
                        {
                            if (labelEl.Text.Contains("Other Mobility Issue"))
                            {
                                otherMobility.IsVisible = true;
                            }
                        }
                    }
                    else if (absIamge.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        absIamge.Source = ("NU_check_box_Unchecked.png");
                        if (labelEl.Text.Contains("Contractures"))
                        {
                            pickerDMEList.IsVisible = false;
                            entryLocation.IsVisible = false;
                        }
                        else if (parentLayout.ClassId.Equals("BodyMotion"))
                        {
                            strNODXSurgery = labelEl.Text;
                            if (labelEl.Text.Equals("Other"))
                            {
                                otherEntr.IsVisible = false;
                            }
                        }
                        else if (parentLayout.ClassId.Equals("Joints"))
                        {
                            if (labelEl.Text.Contains("Other Mobility Issue"))
                            {
                                otherMobility.IsVisible = false;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        //Radio btn Group
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {

            // Lays the options out four per row: option i goes to column i % 4, and row j advances
            // after column 3. Example: six options fill row 0 columns 0 to 3 and row 1 columns 0
            // and 1. Every item starts unchecked and shares the one recognizer.
            var rootGrid = new Grid();
            rootGrid.ClassId = id;
            rootGrid.RowSpacing = 0;
            rootGrid.ColumnSpacing = 5;

            var grid = rootGrid;
            int j = 0;

            for (var i = 0; i < list.Count; i++)
            {
                var stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                var label = addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                var imageCheckBox = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };

                stackLayout.Children.Add(imageCheckBox);
                stackLayout.GestureRecognizers.Add(radioBtn);
                stackLayout.Children.Add(label);
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                if (i % 4 == 0)
                {
                    grid.Children.Add(stackLayout, 0, j);
                }
                else if (i % 4 == 1)
                {
                    grid.Children.Add(stackLayout, 1, j);
                }
                else if (i % 4 == 2)
                {
                    grid.Children.Add(stackLayout, 2, j);
                }
                else
                {
                    grid.Children.Add(stackLayout, 3, j);
                    j++;
                }
            }
            return grid;
        }
        /// <summary>
        /// Toggles a checkbox image. When the item's parent is a StackLayout, it also shows or
        /// hides the sibling right after the item, which is expected to be the Grid of sub-options
        /// that createCheckboxSubGroup adds after each item. If the parent is not a StackLayout,
        /// the cast fails, isGrandParent is set and only the image changes.
        /// </summary>
        private void SubCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                var stackLayout = (StackLayout)sender;
                StackLayout parentLayout = new StackLayout();
                int ps = 0;
                bool isGrandParent = false;
                try
                {
                    parentLayout = (StackLayout)stackLayout.Parent;
                    ps = parentLayout.Children.IndexOf(stackLayout);
                }
                catch (Exception)
                {
                    isGrandParent = true;
                }
                var absIamge = (Image)(stackLayout.Children[0]);
                var labelEl = (Label)(stackLayout.Children[1]);
                if (absIamge.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    absIamge.Source = ("NU_check_box_Checked.png");
                    if (!isGrandParent)
                    {
                        // The sibling must be a Grid; any other type throws, and the outer catch
                        // ignores the tap after the image has already changed.
                        var grid = (Grid)(parentLayout.Children[ps + 1]);
                        grid.IsVisible = true;
                    }
                }
                else if (absIamge.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    absIamge.Source = ("NU_check_box_Unchecked.png");
                    if (!isGrandParent)
                    {
                        var grid = (Grid)(parentLayout.Children[ps + 1]);
                        grid.IsVisible = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Loads the client's diagnosis and surgery names and preselects the loaded values on the
        /// two pairs of pickers. It has to run after the load fields are set and before createUI
        /// adds the pickers. Any failure is swallowed and leaves the pickers partly or wholly
        /// unset.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                var dxList = new List<string>();
                var surgerylist = new List<string>();
                var getData = new GetClientsData();
                dxList = await getData.GetDiagnosisName(clientIndex1);
                surgerylist = await getData.GetSurgeriesName(clientIndex1);

                dxPicker1.ItemsSource = dxList;
                if (!string.IsNullOrWhiteSpace(strFirstDX))
                {
                    dxPicker1.SelectedItem = strFirstDX;
                }
                dxPicker2.ItemsSource = dxList;
                if (!string.IsNullOrWhiteSpace(strSecondDX))
                {
                    dxPicker2.SelectedItem = strSecondDX;
                }
                surgeryPicker1.ItemsSource = surgerylist;
                if (!string.IsNullOrWhiteSpace(strSurgeryDX1))
                {
                    surgeryPicker1.SelectedItem = strSurgeryDX1;
                }
                surgeryPicker2.ItemsSource = surgerylist;
                if (!string.IsNullOrWhiteSpace(strSurgeryDX2))
                {
                    surgeryPicker2.SelectedItem = strSurgeryDX2;
                }
            }
            catch (Exception)
            {
            }

        }

        //Radio button tapped function
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            // Radio state also lives in the image source. Tapping the selected radio clears it, so
            // a group can end with nothing selected. Tapping another radio selects it and clears
            // every other child of the same grid, which assumes each child is a StackLayout with
            // the image first.
            var stackLayout = (StackLayout)sender;
            var labelEl = (Label)(stackLayout.Children[1]);
            var parentGrid = (Grid)stackLayout.Parent;
            int ps = parentGrid.Children.IndexOf(stackLayout);
            var absIamge = (Image)(stackLayout.Children[0]);
            if (absIamge.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                absIamge.Source = ("NU_radio_unchecked.png");
                if (parentGrid.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
                else if (parentGrid.ClassId.Equals("BodyMotion"))
                {
                    // Deselecting "Other" hides the free-text entry; its text stays and is sent
                    // only if "Other" is selected again at save time.
                    if (labelEl.Text.Equals("Other"))
                    {
                        OtherMotion.IsVisible = false;
                    }
                }
            }
            else
            {
                for (var i = 0; i < parentGrid.Children.Count; i++)
                {
                    var absImageRadio = (Image)((StackLayout)parentGrid.Children[i]).Children[0];
                    if (i == ps)
                    {
                        absImageRadio.Source = ("NU_checked_radio.png");
                        if (parentGrid.ClassId.Equals("isBowel"))
                        {
                            if (labelEl.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (labelEl.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else if (parentGrid.ClassId.Equals("BodyMotion"))
                        {
                            // Selecting any other option hides OtherMotion, and the save then
                            // ignores its text because the radio is not "Other".
                            if (labelEl.Text.Equals("Other"))
                            {
                                OtherMotion.IsVisible = true;
                            }
                            else
                            {
                                OtherMotion.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        absImageRadio.Source = ("NU_radio_unchecked.png");
                    }
                }
            }
        }

        //Checkbox group
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {
            try
            {
                var rootStack = new StackLayout();

                var rootGrid = new Grid();
                rootGrid.ClassId = id;
                rootGrid.ColumnSpacing = 10;

                var grid = rootGrid;
                int k = 0;

                for (var i = 0; i < list.Count; i++)
                {
                    var stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    var splitted = list[i].Split(',');//strings usually display as like , 'Ability to Ambuliate, checked' so it was splitted
                    var label = addElements.addLabels(splitted[0], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    var imageCheckBoxPath = "";
                    if (splitted[1].Equals("Checked"))
                    {
                        imageCheckBoxPath = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imageCheckBoxPath = "NU_check_box_Unchecked.png";
                    }
                    var imageCheckBox = new Image { Source = imageCheckBoxPath, WidthRequest = 20, HeightRequest = 20 };

                    stackLayout.Children.Add(imageCheckBox);
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(label);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    // Items stack vertically in column 0, one row each, so item i is grid child i;
                    // the Contractures lookup in createUI depends on that.
                    grid.Children.Add(stackLayout, 0, k);
                    k++;
                }


                rootStack.Children.Add(grid);

                // With includeOthers, a hidden otherLimitation entry becomes the wrapper's second
                // child, which the checkbox tap fallback looks up; each such call overwrites the
                // field.
                if (includeOthers)
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    otherLimitation = new Entry() { Placeholder = "Enter Here", IsVisible = false };
                    rootStack.Children.Add(otherLimitation);
                }

                return rootStack;
            }
            catch (Exception)
            {
                return null;
            }



        }
        /// <summary>
        /// Works like createCheckboxGroup, but the items sit in a StackLayout tagged with id,
        /// nested in an outer StackLayout. Unless isOther is set, each item is followed by a hidden
        /// Grid of sub-options that share the item's image state. With isOther the items use
        /// checkBoxclicked instead of the given recognizer, and a hidden otherLimitation entry is
        /// appended. A null return marks a failure, such as a string without a comma.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup,bool isOther)
        {
            try
            {
                var rootStack = new StackLayout();

                var rootStackLayout = new StackLayout();
                rootStackLayout.ClassId = id;


                var grid = rootStackLayout;
                for (var i = 0; i < list.Count; i++)
                {
                    var stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    var splitted = list[i].Split(',');//strings usually display as like , 'Ability to Ambuliate, checked' so it was splitted
                    var label = addElements.addLabels(splitted[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    var imageCheckBoxPath = "";
                    if (splitted[1].Equals("Checked"))
                    {
                        imageCheckBoxPath = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imageCheckBoxPath = "NU_check_box_Unchecked.png";
                    }
                    var imageCheckBox = new Image { Source = imageCheckBoxPath, WidthRequest = 20, HeightRequest = 20 };

                    stackLayout.Children.Add(imageCheckBox);
                    if (!isOther)
                    {
                        stackLayout.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        stackLayout.GestureRecognizers.Add(checkBoxclicked);
                    }
                    stackLayout.Children.Add(label);

                    var gridInside = new Grid { IsVisible = false };
                    // subList is only read when addSubgroup is true, which is why the calls in
                    // createUI can pass null.
                    if (addSubgroup)
                    {
                        for (var j = 0; j < subList.Count; j++)
                        {
                            var newStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                            newStack.Margin = new Thickness(10, 0, 0, 0);
                            var splitted2 = subList[j].Split(',');//strings usually display as like , 'Ability to Ambuliate, checked' so it was splitted
                            var label2 = addElements.addLabels(splitted2[0], "#000000", 10);
                            label2.VerticalTextAlignment = TextAlignment.Center;
                            var imageCheckBox2 = new Image { Source = imageCheckBoxPath, WidthRequest = 20, HeightRequest = 20 };

                            newStack.Children.Add(imageCheckBox2);
                            newStack.GestureRecognizers.Add(radioBtn);
                            newStack.Children.Add(label2);
                            // Sub-options sit side by side in row 0, one column each.
                            gridInside.Children.Add(newStack, j, 0);
                        }
                    }

                    grid.Children.Add(stackLayout);
                    if (!isOther)
                    {
                        grid.Children.Add(gridInside);
                    }
                }

                rootStack.Children.Add(grid);
                if (isOther)
                {
                    otherLimitation = new Entry() { Placeholder = "Enter Here", IsVisible = false };
                    rootStack.Children.Add(otherLimitation);
                }

                return rootStack;
            }
            catch (Exception)
            {
                return null;
            }
        }
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Opens the past notes page for this client with the "MobilityLimitation" tag;
                // PushAsync is not awaited, so the catch only covers errors raised before it
                // returns.
                Navigation.PushAsync(new ViewPastNotes(clientIndex1, "MobilityLimitation"));
            }
            catch (Exception) { };
        }
    }
}
