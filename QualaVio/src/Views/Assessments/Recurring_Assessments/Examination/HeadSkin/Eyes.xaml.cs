/*
 * Builds and saves the eyes examination form for one care client. On construction it posts the
 * client and nurse ids to a web service, copies the returned record into fields, fills the
 * diagnosis and surgery pickers, and then adds the form rows to a single grid in a fixed order,
 * tracking the next row in index. Checkbox and radio taps swap image sources and show or hide the
 * row that follows a "no" checkbox. The save button reads the groups back into an Exam_Eyes_Model
 * and posts it. On response code 102 it records the Eyes tab as checked, both in memory and in the
 * local database.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.HeadSkin
{
    public partial class Eyes : ContentPage
    {

        /// <summary>
        /// Shown as the page Content while loading or saving; the finished form comes back by
        /// wrapping root in a new ScrollView.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        AddElements addElements = new AddElements();
        /// <summary>
        /// Builds the checkbox groups and reads their selected labels back on save; this one
        /// instance serves every checkbox group on the page.
        /// </summary>
        CheckboxGroup checkboxOption = new CheckboxGroup();
        /// <summary>
        /// Builds the vision loss and assist level radio groups and reads the selected label back
        /// on save.
        /// </summary>
        RadioGroup radioBtnOption = new RadioGroup();
        GetClientsData getClientsData = new GetClientsData();
        /// <summary>
        /// True when the client has no medical vision problems. It is set from a loaded
        /// isCorrespondingLimitation of "No" and toggled by the noVisionProblems checkbox; on save
        /// it sends "No" with a null limitation list.
        /// </summary>
        Boolean noLimitationExist;
        DBConnection dBConnection;

        /// <summary>
        /// One recognizer of each kind is shared by every row it is attached to, so the handlers
        /// find the tapped row through sender, never through the recognizer.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// The two diagnosis pickers share one item list, filled by SetPickersData; the two surgery
        /// pickers below work the same way.
        /// </summary>
        Picker dxPicker1 = new Picker { Title = "Select" };
        Picker dxPicker2 = new Picker { Title = "Select" };
        Picker surgeryPicker1 = new Picker { Title = "Select" };
        Picker surgeryPicker2 = new Picker { Title = "Select" };
        /// <summary>
        /// Replaced by a new Entry when the form is built; the tap handler and the save path read
        /// whichever Entry this field holds at that moment.
        /// </summary>
        Entry otherLimitation = new Entry();
        /// <summary>
        /// Single-column grid holding every form row. The tap handler finds the row after a "no"
        /// checkbox by its child index here, so rows must stay in the order they are added.
        /// </summary>
        Grid root = new Grid
        {
            Margin = new Thickness(20, 10, 20, 5)
        };
        Editor otherNotes = new Editor();

        List<string> list = new List<string>();
        /// <summary>
        /// Next free row of root; each added row increments it, so the sixteen rows of the form
        /// land at rows 0 to 15.
        /// </summary>
        int index = 0;

        /// <summary>
        /// Groups replaced during the form build; Addbtn_Clicked reads selected values from these
        /// fields, so it depends on the form having been built.
        /// </summary>
        StackLayout noLimitation = new StackLayout(), Limitations = new StackLayout(),
            noDx = new StackLayout(), noSurgery = new StackLayout();
        Grid VisionLoss = new Grid(), AssistLevel = new Grid();
        /// <summary>
        /// Index into the Date_Shifts arrays for the client uuid and the appointment id.
        /// </summary>
        int clientIndex;

        /// <summary>
        /// Whether the client has a corresponding diagnosis or surgery. Both start true, so the
        /// "no" checkboxes start unchecked unless the service returns a non-blank value other than
        /// "Yes".
        /// </summary>
        Boolean isDx = true, isSurgery = true;

        /// <summary>
        /// Values copied from the service response and held until the form controls are built from
        /// them; they stay empty when nothing was loaded.
        /// </summary>
        string notesText = "", visionLossText = "", assistLevelText = "", firstDx = "", twoDx = "",
               firstSurgery = "", twoSurgery = "", otherLimitText = "";
        /// <summary>
        /// Limitation labels to pre-check; a returned item with a non-null isother is stored as
        /// "Other", and its name is kept in otherLimitText.
        /// </summary>
        List<string> checkedLimitations = new List<string>();

        public Eyes(int clientIndex)
        {
            // clientIndex is set before the load starts because GetClientsEyesInfo reads it
            // straight away.
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // Handlers are attached before the form is built, so the shared recognizers passed
            // into the groups already carry them.
            subCheckBoxclicked.Tapped += subCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // GetClientsEyesInfo fills firstDx, twoDx, firstSurgery and twoSurgery and then calls
            // SetPickersData, so the pickers are preselected from the loaded values.
            GetClientsEyesInfo();
        }

        /// <summary>
        /// Replaces the form with the spinner, builds the request from the controls and hands it to
        /// AddClientsEyesInfo, which puts the form back. On any exception here, the catch logs it
        /// and restores the form itself.
        /// </summary>
        async void Addbtn_Clicked(object sender, EventArgs e)
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            try {
            Exam_Eyes_Model data = new Exam_Eyes_Model();

            // Client and nurse ids come from shared state; a missing nurseId property throws and
            // lands in the outer catch.
            data.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
            data.nurseUuid = Application.Current.Properties["nurseId"].ToString();
            
            List<String> noLimitationSelectedvalues = await checkboxOption.GetSelectedValue(noLimitation);

            // Limitations have three outcomes. If the flag is set, the request says "No" with a
            // null list. If the flag is clear but the noLimitation box is checked, it also says
            // "No". Otherwise the checked labels become the list with "Yes", and when nothing at
            // all is checked isCorrespondingLimitation is left unset.
            if (!noLimitationExist)
            {
                if (noLimitationSelectedvalues.Count > 0)
                {
                        data.isCorrespondingLimitation = "No";
                }
                else
                {
                    List<String> limitations = await checkboxOption.GetSelectedValue(Limitations);

                   await checkboxOption.GetOtherLimitations(Limitations);


                    if (limitations.Count > 0)
                    {
                             List<Limitations> list = new List<Limitations>();
                        for (int i = 0; i < limitations.Count; i++)
                        {
                       
                            // Each checked label becomes one entry with isother "no", except
                            // "Other". That entry takes the text box contents, or null when blank,
                            // with isother "yes". Example: Glaucoma and Other with text "floaters"
                            // give two entries, the second being ("yes", "floaters").
                            if(!limitations[i].Equals("Other"))
                            {
                                     Limitations l = new Limitations();
                                l.isother = "no";
                                l.limitationName = limitations[i];
                                list.Add(l);
                            } 
                            else if(!string.IsNullOrWhiteSpace(otherLimitation.Text))
                            {
                                     Limitations l = new Limitations();
                                l.isother = "yes";
                                l.limitationName = otherLimitation.Text;
                                list.Add(l);
                            }
                            else
                            {
                                    Limitations l = new Limitations();
                                l.isother = "yes";
                                l.limitationName = null;
                                list.Add(l);
                            }
                        }

                            data.isCorrespondingLimitation = "Yes";

                            data.limitationList = list.ToArray();
                    }
                }
            }
            else
            {
                        data.isCorrespondingLimitation = "No";
                        data.limitationList = null;
            }


            // Radio values are sent only when one is selected, so an unselected group leaves the
            // field unset rather than empty.
            String visionLoss = await radioBtnOption.GetSelectedValue(VisionLoss);
            if (!string.IsNullOrWhiteSpace(visionLoss))
            {
                    data.levelOfVisionLoss = visionLoss;
            }


            String assistLevel = await radioBtnOption.GetSelectedValue(AssistLevel);
            if (!string.IsNullOrWhiteSpace(assistLevel))
            {
                    data.assistLevelForVision = assistLevel;
            }


            // Diagnosis and surgery each have their own try, so a failure reading one still lets
            // the other and the notes be sent.
            try
            {
                List<String> noDxSelected = await checkboxOption.GetSelectedValue(noDx);

                // A checked noDx box sends "No" and clears both diagnoses; otherwise the request
                // says "Yes" and carries whichever pickers have a non-blank selection.
                if (noDxSelected.Count > 0)
                {
                        data.isCorrespondingDXForVision = "No";
                        data.firstCorrespondingDXForVision = null;
                        data.secondCorrespondingDXForVision = null;
                }
                else
                {
                        data.isCorrespondingDXForVision = "Yes";

                    if (!string.IsNullOrWhiteSpace(dxPicker1.SelectedItem?.ToString()))
                    {
                            data.firstCorrespondingDXForVision = dxPicker1.SelectedItem.ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(dxPicker2.SelectedItem?.ToString()))
                    {
                            data.secondCorrespondingDXForVision = dxPicker2.SelectedItem.ToString();
                    }
                }
            }
            catch (Exception)
            {

            }

            try
            {
                List<String> noSurgerySelected = await checkboxOption.GetSelectedValue(noSurgery);

                // Same rule as diagnoses: a checked noSurgery box sends "No" with both surgeries
                // null, otherwise "Yes" plus the selected surgeries.
                if (noSurgerySelected.Count > 0)
                {
                        data.isCorrespondingSurgery = "No";
                        data.firstCorrespondingSurgery = null;
                        data.secondCorrespondingSurgery = null;
                }
                else
                {
                    data.isCorrespondingSurgery = "Yes";

                    if (!string.IsNullOrWhiteSpace(surgeryPicker1.SelectedItem?.ToString()))
                    {
                            data.firstCorrespondingSurgery = surgeryPicker1.SelectedItem.ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(surgeryPicker2.SelectedItem?.ToString()))
                    {
                            data.secondCorrespondingSurgery = surgeryPicker2.SelectedItem.ToString();
                    }
                }

            }
            catch (Exception)
            {

            }

            // Blank notes are not sent, so clearing the editor leaves the field unset rather than
            // empty.
            if (!string.IsNullOrWhiteSpace(otherNotes.Text))
            {
                    data.notes = otherNotes.Text;
            }


                // Awaited inside the try, so a failed post or a non-success HTTP status reaches
                // the catch below.
                await AddClientsEyesInfo(data);
            }
            catch (Exception ex)
            {
                // Logs the failure to Segment analytics and puts the form back, so the nurse can
                // retry with the entered values still in the controls.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception ", new Segment.Model.Properties()
                .Add("User Email", Settings.Email)
                .Add("Exception Message ", ex.Message)
                .Add("Exception  ", ex.StackTrace));

                Content = new ScrollView
                {
                    Content = root
                };
                indicator.IsRunning = false;
                indicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Posts the model as UTF-8 JSON and treats response code "102" as success. The form is
        /// restored after the using block for every outcome that does not throw, including codes
        /// other than 102; a thrown error propagates to the caller, which restores it.
        /// </summary>
        public async Task AddClientsEyesInfo(Exam_Eyes_Model data1)
        {
            string data = JsonConvert.SerializeObject(data1);

            using (var cl = new System.Net.Http.HttpClient())
            {
                string contentType = "application/json";
                var response = await cl.PostAsync("https://api.nursingapp.example/WebServices-0.0.1-SNAPSHOT/api/HeadSkinWS/addCareClientEyesInformaion",
                                                                                    new System.Net.Http.StringContent(data, Encoding.UTF8, contentType));

                // Throws for a non-success HTTP status before the body is parsed.
                response.EnsureSuccessStatusCode();
                var responseContent = await response.Content.ReadAsStringAsync();
                var resMessage = JsonConvert.DeserializeObject<JsonGetResponse>(responseContent);

                String res = resMessage.ResponseCode;

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS HeadSkinWS/addCareClientEyesInformaion", new Segment.Model.Properties()
                .Add("User Email", Settings.Email)
                .Add("Response Message ", resMessage.ResponseMessage)
                .Add("Response Code ", resMessage.ResponseCode));

                // Only a 102 response makes the page confirm the save and mark the Eyes tab done.
                if (res.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                    // Failures in this bookkeeping are swallowed after the success alert, so the
                    // user still sees the save as done.
                    try
                    {
                        // Each successful save increments the shared exam tab count and appends
                        // another tab entry, so saving twice counts twice.
                        Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount++;



                        CheckTabsModel dd = new CheckTabsModel();

                        AddCheckTabs model = new AddCheckTabs();

                        // The appointment id comes from the same client index used for the
                        // request.
                        model.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        model.isTabChecked = true;
                        model.examTabCount = Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount;

                        model.tabName = "Eyes";

                        dd.DataList.Add(model);

                        AssessmentsView.AllTabsList.Add(model);


                        // The whole AllTabsList is stored with the row, so the local database
                        // holds the list as it stands after this append.
                        CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                        {
                            TabName = "Eyes",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],

                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };

                        await dBConnection.AddCheckedTabs(checkedTabs_Table);
                    }
                    catch (Exception)
                    {

                    }
                   
                }
            }

            Content = new ScrollView
            {
                Content = root
            };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Loads any saved record, then builds every form row in a fixed order into root and shows
        /// it. The inner try keeps a failed or empty load from stopping the build, so the form
        /// still appears with default values. The outer catch only logs, which leaves the spinner
        /// as Content.
        /// </summary>
        public async Task GetClientsEyesInfo()
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            try
            {

                Label label;
                Frame frame;
                TapGestureRecognizer tapGestureRecognizer;
                Button button;

                try
                {
                    JObject dat = new JObject();
                    // The request body carries only the client and nurse ids.
                    dat.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    dat.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                    using (var cl = new System.Net.Http.HttpClient())
                    {
                        string contentType = "application/json";
                        var response = await cl.PostAsync("https://api.nursingapp.example/WebServices-0.0.1-SNAPSHOT/api/HeadSkinWS/getCareClientEyesInformaion",
                                                                                    new System.Net.Http.StringContent(dat.ToString(), Encoding.UTF8, contentType));

                        response.EnsureSuccessStatusCode();
                        var responseContent = await response.Content.ReadAsStringAsync();
                        var resMessage = JsonConvert.DeserializeObject<JsonGetResponse>(responseContent);

                        String res = resMessage.ResponseCode;


                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS HeadSkinWS/getCareClientEyesInformaion", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Message ", resMessage.ResponseMessage)
                        .Add("Response Code ", resMessage.ResponseCode));


                        // With several returned records, each non-blank field overwrites the one
                        // before, so the last record wins, while limitation labels accumulate from
                        // all of them.
                        if (res.Equals("102"))
                        {
                            foreach (Exam_Eyes_Model eyesModel in resMessage.list)
                            {
                                if (!string.IsNullOrWhiteSpace(eyesModel.levelOfVisionLoss))
                                    visionLossText = eyesModel.levelOfVisionLoss;
                                if (!string.IsNullOrWhiteSpace(eyesModel.notes))
                                    notesText = eyesModel.notes;
                                if (!string.IsNullOrWhiteSpace(eyesModel.assistLevelForVision))
                                    assistLevelText = eyesModel.assistLevelForVision;
                                if (!string.IsNullOrWhiteSpace(eyesModel.firstCorrespondingDXForVision))
                                    firstDx = eyesModel.firstCorrespondingDXForVision;
                                if (!string.IsNullOrWhiteSpace(eyesModel.secondCorrespondingDXForVision))
                                    twoDx = eyesModel.secondCorrespondingDXForVision;
                                if (!string.IsNullOrWhiteSpace(eyesModel.firstCorrespondingSurgery))
                                    firstSurgery = eyesModel.firstCorrespondingSurgery;
                                if (!string.IsNullOrWhiteSpace(eyesModel.secondCorrespondingSurgery))
                                    twoSurgery = eyesModel.secondCorrespondingSurgery;

                                // A non-blank value other than "Yes" counts as no; a blank value
                                // keeps the default of true.
                                if (!string.IsNullOrWhiteSpace(eyesModel.isCorrespondingDXForVision))
                                {
                                    if (eyesModel.isCorrespondingDXForVision.Equals("Yes"))
                                        isDx = true;
                                    else
                                        isDx = false;
                                }

                                if (!string.IsNullOrWhiteSpace(eyesModel.isCorrespondingSurgery))
                                {
                                    if (eyesModel.isCorrespondingSurgery.Equals("Yes"))
                                        isSurgery = true;
                                    else
                                        isSurgery = false;
                                }

                                // Only an exact "No" sets noLimitationExist; any other non-blank
                                // value clears it.
                                if (!string.IsNullOrWhiteSpace(eyesModel.isCorrespondingLimitation))
                                {
                                    if (eyesModel.isCorrespondingLimitation.Equals("No"))
                                        noLimitationExist = true;
                                    else
                                        noLimitationExist = false;
                                }

                                // Any non-null isother marks the item as the Other choice; if
                                // several do, the last name fills otherLimitText.
                                foreach(Limitations l in eyesModel.limitationList)
                                {
                                        if (l.isother != null)
                                        {
                                            checkedLimitations.Add("Other");
                                            otherLimitText = l.limitationName;
                                        }
                                        else
                                            checkedLimitations.Add(l.limitationName);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                    // Logged only; the build continues with whatever fields were filled before the
                    // error.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS HeadSkinWS/getCareClientEyesInformaion", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception Message ", ex.Message)
                    .Add("Exception ", ex.StackTrace));

                }


                // The pickers are filled after the loaded values are known and before the rows are
                // built, so the preselection uses the loaded values.
                await SetPickersData();

                //limitations
                label = addElements.addLabels("Limitations", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;

                // Each option list is passed to a group builder along with checkedValue, the
                // subset of options to show as checked.
                list = new List<string>();
                list.Add("No Medical Vision Problems");
                List<string> checkedValue = new List<string>();
                if (noLimitationExist)
                    checkedValue.Add("No Medical Vision Problems");
                // A one-item group tagged noVisionProblems; its ClassId is what the tap handler
                // matches.
                noLimitation = checkboxOption.createCheckboxGroupLimitationThree(list, checkedValue, new Entry(), checkBoxclicked, "noVisionProblems");

                list.Clear();

                list = new List<string>();
                list.Add("Wears Glasses");
                list.Add("Cataracts-Current");
                list.Add("Glaucoma");
                list.Add("Legally Blind");

                list.Add("Cataracts-Previous");
                list.Add("Blurred Vision");
                list.Add("Macular Degeneration");
                list.Add("Contacts");

                list.Add("Diplopia");

                list.Add("Light Sensitive/Seleral Jaundice");
                list.Add("Itching/Inflammation");
                list.Add("Other");


                checkedValue.Clear();
                // After this assignment checkedValue and checkedLimitations are one list, so each
                // checkedValue.Clear() below also empties checkedLimitations.
                checkedValue = checkedLimitations;
                // Tagged limitations; the Entry passed in is a new one, and the Other text read on
                // save comes from the otherLimitation row added below.
                Limitations = checkboxOption.createCheckboxGroupLimitationTwo(list, checkedValue, new Entry(), checkBoxclicked, "limitations");
                otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false ,Text= otherLimitText};

                // On load, the Other text box shows only when loaded text exists.
                if(!string.IsNullOrWhiteSpace(otherLimitText))
                {
                    otherLimitation.IsVisible = true;
                }
                else
                    otherLimitation.IsVisible = false;



                // Each row adds an Auto-height row definition and then places the view at index;
                // the label, noLimitation, Limitations and otherLimitation fill rows 0 to 3.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(noLimitation, 0, index);
                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(Limitations, 0, index);
                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(otherLimitation, 0, index);
                index = index + 1;

                // Hides the limitation choices while No Medical Vision Problems is checked; the
                // tap handler toggles this same row later.
                if (noLimitationExist)
                    Limitations.IsVisible = false;
                else
                    Limitations.IsVisible = true;

                list.Clear();



                list = new List<string>();
                list.Add("None");
                list.Add("Mild");
                list.Add("Moderate");
                list.Add("Severe");
                list.Add("Total");
                checkedValue.Clear();

                // When nothing was loaded, this adds an empty string, which matches none of the
                // five options.
                checkedValue.Add(visionLossText);

                label = addElements.addLabels("Level of Vision Loss", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;

                VisionLoss = radioBtnOption.createRadioGroup(list, checkedValue, tappedRadioBtn, "hearingLoss");


                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(VisionLoss, 0, index);

                index = index + 1;


                list.Clear();
                list = new List<string>();
                list.Add("Independent");
                list.Add("Standby Assist");
                list.Add("Hands On Assist");
                list.Add("Dependent");
                checkedValue.Clear();
                checkedValue.Add(assistLevelText);

                label = addElements.addLabels("Assist Level for Vision", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;

                AssistLevel = radioBtnOption.createRadioGroup(list, checkedValue, tappedRadioBtn, "assistLevel");


                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);

                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(AssistLevel, 0, index);

                index = index + 1;


                list.Clear();

                list.Add("No corresponding Diagnosis for vision");
                checkedValue.Clear();
                if (!isDx)
                    checkedValue.Add("No corresponding Diagnosis for vision");
                // noDx must sit directly above the picker stack, because the tap handler hides the
                // row at noDx's index plus one: rows 8 and 9 here.
                noDx = checkboxOption.createCheckboxGroupLimitationThree(list, checkedValue, new Entry(), checkBoxclicked, "noDX");

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(noDx, 0, index);
                index = index + 1;

                // Hidden from the start when the loaded record said there is no corresponding
                // diagnosis.
                StackLayout sl = new StackLayout();
                if (!isDx)
                    sl.IsVisible = false;
                label = addElements.addLabels("1st corresponding Diagnosis for vision", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                sl.Children.Add(label);
                sl.Children.Add(dxPicker1);
                label = addElements.addLabels("2nd corresponding Diagnosis for vision", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                sl.Children.Add(label);
                sl.Children.Add(dxPicker2);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(sl, 0, index);
                index = index + 1;


                List<string> dxList = new List<string>();
                var getData = new GetClientsData();
                // The diagnosis names are fetched again here, separately from SetPickersData; with
                // none, both the noDx box and the pickers are hidden.
                dxList = await getData.GetDiagnosisName(clientIndex);

                if (dxList.Count <= 0)
                {
                    noDx.IsVisible = false;
                    sl.IsVisible = false;
                }





                list.Clear();

                list.Add("No corresponding surgery");
                checkedValue.Clear();
                if (!isSurgery)
                    checkedValue.Add("No corresponding surgery");
                // Placed in row 10 with the surgery pickers in row 11, the same adjacency the tap
                // handler relies on for diagnoses.
                noSurgery = checkboxOption.createCheckboxGroupLimitationThree(list, checkedValue, new Entry(), checkBoxclicked, "noSurgery");


                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(noSurgery, 0, index);
                index = index + 1;

                sl = new StackLayout();
                if (!isSurgery)
                    sl.IsVisible = false;
                label = addElements.addLabels("1st corresponding surgery", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                sl.Children.Add(label);
                sl.Children.Add(surgeryPicker1);
                label = addElements.addLabels("2nd corresponding surgery", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                sl.Children.Add(label);
                sl.Children.Add(surgeryPicker2);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(sl, 0, index);
                index = index + 1;


                List<string> surgeryList = new List<string>();
                // getData from the diagnosis step is reused for the surgery names; with none, both
                // the noSurgery box and the pickers are hidden.
                surgeryList = await getData.GetSurgeriesName(clientIndex);

                if (surgeryList.Count <= 0)
                {
                    noSurgery.IsVisible = false;
                    sl.IsVisible = false;
                }




                //Notes
                frame = new Frame { CornerRadius = 0 };
                frame.BorderColor = Color.FromHex("#f0efed");

                // Editor pre-filled with the loaded notes; Addbtn_Clicked reads this field, so it
                // must be the same Editor placed in the frame.
                otherNotes = new Editor { Text = notesText, AutoSize = EditorAutoSizeOption.TextChanges };

                label = addElements.addLabels("Notes", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;
                frame.Content = otherNotes;


                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index = index + 1;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(frame, 0, index);
                index = index + 1;



                label = addElements.addLabels("View Past Notes", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.TextDecorations = TextDecorations.Underline;
                label.FontAttributes = FontAttributes.Italic;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index = index + 1;

                // A new recognizer just for this label, separate from the shared checkbox and
                // radio recognizers.
                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += TapGestureNotes_Tapped;
                label.GestureRecognizers.Add(tapGestureRecognizer);

                button = new Button
                {
                    Text = "SAVE",
                    FontAttributes = FontAttributes.Bold
                };
                button.TextColor = Color.White;
                button.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                button.BackgroundColor = Color.FromHex("#FF5A09");
                button.Margin = new Thickness(10, 10, 10, 10);
                button.HorizontalOptions = LayoutOptions.Fill;
                // iOS gets the smaller named font size, overriding the Medium size set above.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    button.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
                }
                button.Clicked += Addbtn_Clicked;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(button, 0, index);
                index = index + 1;

                // Swapping Content back shows the finished form and ends the loading state.
                Content = new ScrollView
                {
                    Content = root
                };
                indicator.IsRunning = false;
                indicator.IsVisible = false;
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception ", ex.StackTrace)
                    .Add("Exception Message ", ex.Message)
                    .Add("Exception Class", "ENT/TapGestureNotes_Tapped"));

            }

        }

        /// <summary>
        /// Logs the tap and loads the eye notes history for this client before navigating, then
        /// opens ViewPastNotes for the same client. Any failure is logged and the page stays where
        /// it is.
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Eyes Past Notes", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email));

                NurseNotes_History nurseNotes_History = new NurseNotes_History(clientIndex, "eye");
                await nurseNotes_History.GetNotesHistory("eye");

                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception ", ex.StackTrace)
                    .Add("Exception Message ", ex.Message)
                    .Add("Exception Class", "ENT/TapGestureNotes_Tapped"));

            }
        }

        /// <summary>
        /// Fetches diagnosis and surgery names for the client and binds each list to both pickers
        /// of its pair. ItemsSource is set before SelectedItem so the loaded value can be looked up
        /// among the items; blank loaded values leave the picker unselected. Any failure is
        /// swallowed, leaving the pickers empty.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> dxList = new List<string>();
                List<string> surgeryList = new List<string>();

                GetClientsData getData = new GetClientsData();
                dxList = await getData.GetDiagnosisName(clientIndex);
                surgeryList = await getData.GetSurgeriesName(clientIndex);

                dxPicker1.ItemsSource = dxList;
                if (!String.IsNullOrWhiteSpace(firstDx))
                    dxPicker1.SelectedItem = firstDx;
                dxPicker2.ItemsSource = dxList;
                if (!String.IsNullOrWhiteSpace(twoDx))
                    dxPicker2.SelectedItem = twoDx;

                surgeryPicker1.ItemsSource = surgeryList;
                if (!String.IsNullOrWhiteSpace(firstSurgery))
                    surgeryPicker1.SelectedItem = firstSurgery;
                surgeryPicker2.ItemsSource = surgeryList;
                if (!String.IsNullOrWhiteSpace(twoSurgery))
                    surgeryPicker2.SelectedItem = twoSurgery;
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Toggles one checkbox row and applies its side effects. It walks from sender up to the
        /// Grid whose ClassId names the group, then to that grid's parent StackLayout, the row
        /// placed in root; that row's index plus one is the dependent row. Example: noDx is root
        /// child 8, so checking it hides child 9, the diagnosis pickers. A cast or lookup failure
        /// is swallowed and the tap is ignored.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout Stacklayout = (StackLayout)sender;
                Grid grid = (Grid)Stacklayout.Parent;
                StackLayout Stacklayout_Parent = (StackLayout)grid.Parent;
                Image img = (Image)((StackLayout)sender).Children[0];
                Label lbl = (Label)((StackLayout)sender).Children[1];

                // Checked state is read from the image source's string form, "File: " plus the
                // file name, so these file names must match the ones the groups use.
                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";


                    // Any checkbox labelled "Other" shows the Other text box, whichever group it
                    // belongs to.
                    if (lbl.Text.Equals("Other"))
                        otherLimitation.IsVisible = true;

                    // Checking No Medical Vision Problems hides the limitation choices in the next
                    // child and sets the flag. It also clears and hides the Other text, so that
                    // text is not sent.
                    if (grid.ClassId.Equals("noVisionProblems"))
                    {
                        int index = root.Children.IndexOf(Stacklayout_Parent);
                        ((StackLayout)root.Children[index + 1]).IsVisible = false;
                        noLimitationExist = true;
                        otherLimitText = "";
                        otherLimitation.Text = "";
                        otherLimitation.IsVisible = false;
                    }

                    else if (grid.ClassId.Equals("noSurgery") || grid.ClassId.Equals("noDX"))
                    {
                        int index = root.Children.IndexOf(Stacklayout_Parent);
                        ((StackLayout)root.Children[index + 1]).IsVisible = false;
                    }
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";

                    if (lbl.Text.Equals("Other"))
                        otherLimitation.IsVisible = false;

                    // Unchecking restores the limitation choices and clears the flag, but the
                    // Other text stays cleared.
                    if (grid.ClassId.Equals("noVisionProblems"))
                    {
                        int index = root.Children.IndexOf(Stacklayout_Parent);
                        ((StackLayout)root.Children[index + 1]).IsVisible = true;
                        noLimitationExist = false;
                    }

                    if (grid.ClassId.Equals("noSurgery") || grid.ClassId.Equals("noDX"))
                    {
                        int index = root.Children.IndexOf(Stacklayout_Parent);
                        ((StackLayout)root.Children[index + 1]).IsVisible = true;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Lays options out four per row, each as an unchecked radio image and a label sharing the
        /// radioBtn recognizer, with id as the grid's ClassId. Example: six options go to columns 0
        /// to 3 of row 0, then columns 0 and 1 of row 1. One row definition is added per option, so
        /// there are more definitions than rows used.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid grid = new Grid
            {
                ClassId = id
            };
            grid.RowSpacing = 0;
            grid.ColumnSpacing = 5;
            int yIndex = 0;
            for (var i = 0; i < list.Count; i++)
            {
                StackLayout s = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                //label
                Label lbl = addElements.addLabels(list[i], "#000000", 10);
                lbl.VerticalTextAlignment = TextAlignment.Center;

                Image img = new Image { Source = "NU_radio_unchecked.png" };
                img.WidthRequest = 20;
                img.HeightRequest = 20;

                s.Children.Add(img);
                //tap gesture
                s.GestureRecognizers.Add(radioBtn);
                //add label
                s.Children.Add(lbl);
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                if (i % 4 == 0)
                {
                    grid.Children.Add(s, 0, yIndex);
                }
                else if (i % 4 == 1)
                {
                    grid.Children.Add(s, 1, yIndex);
                }
                else if (i % 4 == 2)
                {
                    grid.Children.Add(s, 2, yIndex);
                }
                else
                {
                    grid.Children.Add(s, 3, yIndex);
                    yIndex = yIndex + 1;
                }
            }
            return grid;
        }

        /// <summary>
        /// Toggles a checkbox in a group built by createCheckboxSubGroup. For a main item, the
        /// parent is the stack holding each item followed by its sub grid, so the next child is
        /// that hidden grid: shown on check, hidden on uncheck. A sub item's parent is a Grid, so
        /// only its image flips.
        /// </summary>
        private void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout slSub = (StackLayout)sender;
                StackLayout sl = new StackLayout();
                int index = 0;
                Boolean isMain = false;
                try
                {
                    sl = (StackLayout)slSub.Parent;
                    index = sl.Children.IndexOf(slSub);
                }
                catch (Exception)
                {
                    // Set when sender's parent is not a StackLayout; then there is no following
                    // sibling to toggle.
                    isMain = true;
                }

                Image img = (Image)((StackLayout)sender).Children[0];
                Label lbl = (Label)((StackLayout)sender).Children[1];

                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";
                    if (!isMain)
                        sl.Children[index + 1].IsVisible = true;
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";
                    if (!isMain)
                        sl.Children[index + 1].IsVisible = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Tapping the selected option clears it, leaving the group with none; tapping another
        /// option checks it and unchecks every sibling. Example: with child 1 checked, tapping
        /// child 3 checks it and unchecks children 0, 1, 2 and 4. Every grid child must be a
        /// StackLayout whose first child is the Image, or the cast throws out of the handler.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout sl = (StackLayout)sender;
            Grid gd = (Grid)sl.Parent;
            int index = gd.Children.IndexOf(sl);
            Image img = (Image)((StackLayout)sender).Children[0];
            if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                img.Source = "NU_radio_unchecked.png";
            }
            else
            {
                for (int i = 0; i < gd.Children.Count; i++)
                {
                    Image img2 = (Image)((StackLayout)gd.Children[i]).Children[0];
                    if (i == index)
                    {
                        img2.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        img2.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// Builds a three-column checkbox grid with a hidden Entry below it. Each item must read
        /// "label,state", and the second comma-separated part is compared with "Checked" to pick
        /// the image. An item without a comma throws, and the method then returns null. Example:
        /// four items go to (0,0), (1,0), (2,0) and (0,1).
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout sl = new StackLayout();

                Grid grid = new Grid
                {
                    ClassId = id
                };

                grid.ColumnSpacing = 15;
                int yIndex = 0;
                for (var i = 0; i < list.Count; i++)
                {
                    StackLayout stack = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    };

                    String[] data = list[i].Split(',');

                    Label lbl = addElements.addLabels(data[0], "#000000", 10);
                    lbl.VerticalTextAlignment = TextAlignment.Center;

                    Image img = new Image { Source = "NU_check_box_Unchecked.png" };

                    if (data[1].Equals("Checked"))
                        img.Source = "NU_check_box_Checked.png";
                    else
                        img.Source = "NU_check_box_Unchecked.png";
                    img.WidthRequest = 20;
                    img.HeightRequest = 20;

                    stack.Children.Add(img);

                    stack.GestureRecognizers.Add(radioBtn);
                    stack.Children.Add(lbl);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    // Three column definitions are added per item, so they accumulate beyond the
                    // three columns actually used.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    if (i % 3 == 0)
                    {
                        grid.Children.Add(stack, 0, yIndex);
                    }
                    else if (i % 3 == 1)
                    {
                        grid.Children.Add(stack, 1, yIndex);
                    }
                    else
                    {
                        grid.Children.Add(stack, 2, yIndex);
                        yIndex = yIndex + 1;
                    }
                }

                sl.Children.Add(grid);
                // Replaces the otherLimitation field, so calling this after the form is built
                // changes which text box the save path reads.
                otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                sl.Children.Add(otherLimitation);
                return sl;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Each item becomes a checkbox row followed by a hidden grid holding every subList entry
        /// in one row, one column each; both lists use the same "label,state" format. The row and
        /// its grid are consecutive children of the ClassId-tagged stack, the pairing
        /// subCheckBoxclicked_Tapped relies on. All rows share radioBtn, and a malformed item makes
        /// the method return null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout sl = new StackLayout();

                StackLayout stackPrincipal = new StackLayout
                {
                    ClassId = id
                };


                for (var i = 0; i < list.Count; i++)
                {
                    StackLayout stack = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    };

                    String[] data = list[i].Split(',');

                    Label lbl = addElements.addLabels(data[0], "#000000", 10);
                    lbl.VerticalTextAlignment = TextAlignment.Center;

                    Image img = new Image { Source = "NU_check_box_Unchecked.png" };

                    if (data[1].Equals("Checked"))
                        img.Source = "NU_check_box_Checked.png";
                    else
                        img.Source = "NU_check_box_Unchecked.png";
                    img.WidthRequest = 20;
                    img.HeightRequest = 20;

                    stack.Children.Add(img);

                    stack.GestureRecognizers.Add(radioBtn);
                    stack.Children.Add(lbl);
                    // Starts hidden even when a sub item is marked Checked; checking the main item
                    // shows it.
                    Grid grid = new Grid { IsVisible = false };
                    for (var j = 0; j < subList.Count; j++)
                    {

                        StackLayout stackSub = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal
                        };

                        stackSub.Margin = new Thickness(10, 0, 0, 0);
                        String[] data1 = subList[j].Split(',');

                        Label lbl1 = addElements.addLabels(data1[0], "#000000", 10);
                        lbl1.VerticalTextAlignment = TextAlignment.Center;

                        Image img1 = new Image { Source = "NU_check_box_Unchecked.png" };

                        if (data1[1].Equals("Checked"))
                            img1.Source = "NU_check_box_Checked.png";
                        else
                            img1.Source = "NU_check_box_Unchecked.png";
                        img1.WidthRequest = 20;
                        img1.HeightRequest = 20;

                        stackSub.Children.Add(img1);

                        stackSub.GestureRecognizers.Add(radioBtn);
                        stackSub.Children.Add(lbl1);
                        grid.Children.Add(stackSub, j, 0);
                    }
                    stackPrincipal.Children.Add(stack);
                    stackPrincipal.Children.Add(grid);
                }

                sl.Children.Add(stackPrincipal);

                return sl;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shape of both web service responses: ResponseCode "102" is the only code treated as
        /// success, and list carries the saved eye records on a load.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public Exam_Eyes_Model[] list { get; set; }
        }
    }
}
