/*
 * Loads a client's saved pulmonary examination from a web service, builds the whole form in code,
 * and posts the nurse's answers back. GetClientsPulmonaryData first copies the returned record
 * into page fields (checked-label lists, saved texts and flags). It then adds one auto-height row
 * per section to the shared root Grid, using the CheckboxGroup and RadioGroup builders with those
 * fields as preselection. SetPickersData then fills the diagnosis and surgery pickers. Tap
 * handlers toggle check images and show or hide neighbouring rows by their position in the layout
 * tree, so the order in which rows are added matters. Addbtn_Clicked reads the controls back
 * through the same builder groups into an Exam_Pulmonary_Model, posts it, and on response code
 * "102" records the Pulmonary tab as checked in the local database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Services;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using static QualaVio.Views.Home.Date_Shifts;
using Date_Shifts = QualaVio.Views.Home.Date_Shifts;
using static System.Net.WebRequestMethods;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.CardiovascularPulmanry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pulmonary : ContentPage
    {
       
        #region Declarations
        /// <summary>
        /// Stands in for the page Content while loading or saving. Each path that finishes puts a
        /// ScrollView around root back as Content and stops the spinner.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        /// <summary>
        /// Both web calls deserialize their reply into this shape. A ResponseCode of "102" is the
        /// only value the page treats as success, and only the load call reads list.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode
            {
                get;
                set;
            }
            public Exam_Pulmonary_Model[] list
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Factory for the styled section labels. Each call returns a new Label, which callers then
        /// enlarge or make bold.
        /// </summary>
        AddElements addElements = new AddElements();
        int z, i = 0;
        /// <summary>
        /// Saved picker values filled by GetClientsPulmonaryData and read by SetPickersData. An
        /// empty or blank value means that picker gets no preselection.
        /// </summary>
        string firstDXText = "", twoDxText = "", firstSurgeryText = "", twoSurgeryText = "";
        /// <summary>
        /// Holds the saved on-oxygen answer after loading, then the last answer read on save. It
        /// becomes the preselected value of the Yes/No radio group.
        /// </summary>
        string strIsOnOxygen="";
        /// <summary>
        /// A single Entry reused for the liters value. Loading may set its Text before it is placed
        /// in root, and the "OnOxigen" radio group shows or hides it.
        /// </summary>
        Entry OxygenLiters = new Entry();

        /// <summary>
        /// Index into the parallel Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId
        /// arrays. It selects which client and appointment every request uses.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// A stored "No" in the no-corresponding fields means the "no diagnosis" or "no surgery"
        /// box was ticked, because Addbtn_Clicked writes "No" in that case. Loading then sets these
        /// to false, so the box starts ticked and its picker section hidden. They stay true when
        /// nothing was saved.
        /// </summary>
        bool isDx = true, isSurgery = true;

        /// <summary>
        /// Each recognizer is one instance attached to many row StackLayouts. The handler receives
        /// the tapped row as sender and works out the group from the parents.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Used both to build the radio and checkbox sections and, on save, to read the selected
        /// labels back out of the same layouts.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        GetClientsData getClientsData = new GetClientsData();
        /// <summary>
        /// Passed as the "Other" text box to both limitation builders. Addbtn_Clicked reads its
        /// Text as the name of an "Other" limitation.
        /// </summary>
        Entry otherLimitation_1 = new Entry { Placeholder = "Enter Here", IsVisible = false };
        Entry heartSounds, rightLungSound, leftLungSound, airwaySound;
        DatePicker dateLastBM;
        /// <summary>
        /// Every section goes into its own auto-height row of this single-column Grid.
        /// CheckBoxclicked_Tapped locates dependent sections as the children right after a group in
        /// root.Children, so inserting a row between them changes what gets hidden.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        Editor otherNotes;
        /// <summary>
        /// Scratch list of option labels, cleared and refilled for each section before being handed
        /// to a builder.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row in root. Each section add increments it, and it is reset to 0 when the
        /// form is rebuilt.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Shown or hidden by radio groups whose ClassId is "isBowel".
        /// </summary>
        StackLayout  woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// References kept so that Addbtn_Clicked can query each section's selections after the
        /// user edits them.
        /// </summary>
        StackLayout noLimits, limitationLayout, shortOfBreadthActivity, shortOfBreadthActivityWithoutActivity, heartSoundsLayout, limitationLayoutDifficult;
        StackLayout noSurgery, nodxLayout, rightLungLayout, leftLungLayout, airwayLayout;
        Grid AssistLayout,onOxygen;
        /// <summary>
        /// Created once and placed inside the diagnosis and surgery sections during the build.
        /// Their ItemsSource and saved selection are only set later, by SetPickersData.
        /// </summary>
        Picker dxPicker1 = new Picker { Title = "Select" }, dxPicker2 = new Picker { Title = "Select" };
        Picker surgeryPicker1 = new Picker { Title = "Select" }, surgeryPicker2 = new Picker { Title = "Select" };

        

        /// <summary>
        /// Saved free-text values used to prefill the "Other" limitation box, the notes editor and
        /// the assist-level radio group.
        /// </summary>
        string otherLimitsText = "", otherNotesText = "", assistLevelText = "";
        /// <summary>
        /// True when the saved record's doesClientHaveLimitation is "No". This ticks "No Medical
        /// Pulmonary Problems" and hides both limitation groups.
        /// </summary>
        bool noLimitationExist = false;
        /// <summary>
        /// Labels collected from the saved record. Each list is passed to a builder as the set of
        /// options to start ticked.
        /// </summary>
        List<string> chekedLimitations = new List<string>();
        List<string> sobActive = new List<string>();
        List<string> sobInActive = new List<string>();
        List<string> leftLungChecked = new List<string>();
        List<string> rightLungChecked = new List<string>();
        List<string> airwayChecked = new List<string>();
        #endregion

        #region ClientLoad
        DBConnection dBConnection;
        /// <summary>
        /// Set once the first load has started, so later appearances of the page skip the rebuild.
        /// </summary>
        bool isLoaded;
        /// <summary>
        /// The saved record is loaded first. SetPickersData then reads firstDXText and the other
        /// saved texts, which GetClientsPulmonaryData has filled, so preselection uses them. Both
        /// run only the first time the page appears, so coming back keeps the unsaved answers.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The flag is set before the first await, so a second appearance while the load is
                // still running also returns here.
                if (isLoaded) return;
                isLoaded = true;
                await GetClientsPulmonaryData();
                await SetPickersData();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Only wires the three shared tap handlers. No data is fetched and no form is built until
        /// OnAppearing.
        /// </summary>
        public Pulmonary(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            subCheckBoxclicked.Tapped += SubCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

        }

        /// <summary>
        /// Builds the save model from the current state of the form. Any exception, including from
        /// the post, ends in the catch, which restores the form and shows an error.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            // The form is swapped for the spinner for the whole save. AddClientPulmonaryData
            // restores it on a normal finish, and the catch below restores it on failure.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            try
            {
                var pulmonaryData = new Exam_Pulmonary_Model();
                pulmonaryData.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                pulmonaryData.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
                // The indexer throws when no "nurseId" property is stored; the outer catch
                // handles that.
                pulmonaryData.nurseUuid = Application.Current.Properties["nurseId"].ToString();
               
                
                // GetSelectedValue returns the labels ticked inside the given layout. A non-empty
                // result here means the single "no diagnosis" box is ticked.
                var noDxCheck = await checkbox.GetSelectedValue(nodxLayout);
                if (noDxCheck.Count > 0)
                {
                    // Written as "No" when the box is ticked. GetClientsPulmonaryData maps "No"
                    // back to isDx = false, which restores the ticked box on the next load.
                    pulmonaryData.noCorrespondingDXForPulmonary = "No";
                }
                else
                {
                    pulmonaryData.noCorrespondingDXForPulmonary = "Yes";
                    try
                    {
                        // A picker with no selection has a null SelectedItem, so ToString() throws
                        // and the catch skips that picker only. Each picker is read on its own.
                        if (!string.IsNullOrWhiteSpace(dxPicker1.SelectedItem.ToString()))
                        {
                            pulmonaryData.firstCorrespondingDXForPulmonary = dxPicker1.SelectedItem.ToString();
                        }
                    }
                    catch (Exception)
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(dxPicker2.SelectedItem.ToString()))
                        {
                            pulmonaryData.secondCorrespondingDXForPulmonary = dxPicker2.SelectedItem.ToString();
                        }
                    }
                    catch (Exception)
                    {

                    }

                }
               
                // Same pattern as the diagnosis section: a ticked "no surgery" box stores "No" and
                // skips both surgery pickers.
                var surgeryCheck = await checkbox.GetSelectedValue(noSurgery);
                if (surgeryCheck.Count > 0)
                {
                    pulmonaryData.noCorrespondingSurgery = "No";
                }
                else
                {
                    pulmonaryData.noCorrespondingSurgery = "Yes";
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(surgeryPicker1.SelectedItem.ToString()))
                        {
                            pulmonaryData.firstCorrespondingSurgery = surgeryPicker1.SelectedItem.ToString();
                        }
                    }
                    catch (Exception)
                    {

                    }
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(surgeryPicker2.SelectedItem.ToString()))
                        {
                            pulmonaryData.secondCorrespondingSurgery = surgeryPicker2.SelectedItem.ToString();
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                

                //Limitations
                var noLimitsCheck = await checkbox.GetSelectedValue(noLimits);
                // An empty result means "No Medical Pulmonary Problems" is not ticked, so the
                // limitation groups are read.
                if (noLimitsCheck.Count == 0)
                {

                    var twoLimit = await checkbox.GetSelectedValue(limitationLayoutDifficult);
                    var moreThanTwoLimit = await checkbox.GetSelectedValue(limitationLayout);

                    // The main list's selections come first, followed by the difficulty item. For
                    // example, ["Wheezing", "Other"] plus ["Difficulty Clearing Airway
                    // Secretions"] gives three entries in that order.
                    moreThanTwoLimit = moreThanTwoLimit.Concat(twoLimit).ToList();

                    // Set to "Yes" even when nothing is ticked in either group. In that case
                    // limitationList is left unset on the model.
                    pulmonaryData.doesClientHaveLimitation = "Yes";
                    if (moreThanTwoLimit.Count > 0)
                    {
                        List<LimitationListPulmonary> addList = new List<LimitationListPulmonary>();
                        await checkbox.GetOtherLimitations(limitationLayout);
                        for (var i = 0; i < moreThanTwoLimit.Count; i++)
                        {
                            // Regular options are sent with isOther "no". An "Other" entry is sent
                            // with isOther "yes" and the text from otherLimitation_1, for example
                            // "Asthma", or with a null name when that box is blank.
                            if (!moreThanTwoLimit[i].Equals("Other"))
                            {
                                var limit = new LimitationListPulmonary();
                                limit.isOther = "no";
                                limit.limitationName = moreThanTwoLimit[i];
                                addList.Add(limit);
                            }


                            else if (!string.IsNullOrWhiteSpace(otherLimitation_1.Text))
                            {
                                var limit = new LimitationListPulmonary();
                                limit.isOther = "yes";
                                limit.limitationName = otherLimitation_1.Text;
                                addList.Add(limit);
                            }
                            else
                            {
                                var limit = new LimitationListPulmonary();
                                limit.isOther = "yes";
                                limit.limitationName = null;
                                addList.Add(limit);
                            }
                        }
                        pulmonaryData.limitationList = addList.ToArray();
                    }
                }
                else
                {
                    pulmonaryData.doesClientHaveLimitation = "No";
                }

                // Blank or whitespace notes leave the model's notes field unset rather than
                // sending an empty string.
                if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                {
                    pulmonaryData.notes = otherNotes.Text;
                }

                // RadioGroup.GetSelectedValue returns the selected option's label, for example
                // "Standby Assist". A blank result leaves the field unset.
                var radioSelected = await radioGroup.GetSelectedValue(AssistLayout);
                if (!string.IsNullOrWhiteSpace(radioSelected))
                {
                    pulmonaryData.assistLevelForBreathing = radioSelected;
                }
                // Unlike the other radio answers, this one is copied unconditionally, so whatever
                // GetSelectedValue returns is also what strIsOnOxygen holds afterwards.
                var onOx = await radioGroup.GetSelectedValue(onOxygen);
                strIsOnOxygen = onOx;
                pulmonaryData.isOnOxygen = strIsOnOxygen;
                // Liters are sent whenever the entry has text, independent of the Yes/No answer.
                // The entry can be hidden and still hold text.
                if (!string.IsNullOrWhiteSpace(OxygenLiters.Text))
                {
                    pulmonaryData.liters = OxygenLiters.Text;
                }

                // GetPulmonarySelectedValueSob returns an object carrying both shortness-of-breath
                // properties. Each call reads the property that matches the layout it was given.
                var sobActivity = await checkbox.GetPulmonarySelectedValueSob(shortOfBreadthActivity);
                pulmonaryData.shortnessOfBreathWithActivity = sobActivity.shortnessOfBreathWithActivity;

                var sobWithOutActivity = await checkbox.GetPulmonarySelectedValueSob(shortOfBreadthActivityWithoutActivity);
                pulmonaryData.shortnessOfBreathWithoutActivity = sobWithOutActivity.shortnessOfBreathWithoutActivity;

                // Each ticked sound label becomes one LungSound. For example, "Clear" and
                // "Crackles/Gurgles" give a two-element array. With none ticked, soundsLeftLung
                // stays unset.
                var leftLungSounds = await checkbox.GetSelectedValue(leftLungLayout);
                if (leftLungSounds.Count > 0)
                {
                    List<LungSound> list = new List<LungSound>();
                    for (var i = 0; i < leftLungSounds.Count; i++)
                    {
                        var soundsList = new LungSound();
                        soundsList.breathSoundsType = leftLungSounds[i];
                        list.Add(soundsList);
                    }
                    pulmonaryData.soundsLeftLung = list.ToArray();
                }

                var rightLung = await checkbox.GetSelectedValue(rightLungLayout);
                if (rightLung.Count > 0)
                {
                    List<LungSound> list = new List<LungSound>();
                    for (var i = 0; i < rightLung.Count; i++)
                    {
                        var soundsList = new LungSound();
                        soundsList.breathSoundsType = rightLung[i];
                        list.Add(soundsList);
                    }
                    pulmonaryData.soundsRightLung = list.ToArray();
                }

                var airway = await checkbox.GetSelectedValue(airwayLayout);
                if (airway.Count > 0)
                {
                    List<LungSound> list = new List<LungSound>();
                    for (var i = 0; i < airway.Count; i++)
                    {
                        var soundsList = new LungSound();
                        soundsList.breathSoundsType = airway[i];
                        list.Add(soundsList);
                    }
                    pulmonaryData.soundsAirway = list.ToArray();
                }

                // Exceptions from the post, including a non-success HTTP status, surface here and
                // reach the catch below.
                await AddClientPulmonaryData(pulmonaryData);

            }
            catch (Exception)
            {
                Content = new ScrollView { Content = root };
                indicator.IsRunning = false;
                indicator.IsVisible = false;
                await DisplayAlert("Message", "Data could not be saved", "Ok");
            }
        }

        /// <summary>
        /// Posts the model and, when the reply code is "102", shows a success alert and records the
        /// Pulmonary tab as done. Any other code shows nothing and only restores the form. HTTP and
        /// parse errors are not caught here, so they reach the caller's catch.
        /// </summary>
        public async Task AddClientPulmonaryData(Exam_Pulmonary_Model data1)
        {

            var json = JsonConvert.SerializeObject(data1);
            // A new HttpClient is created for this one request and disposed when the using block
            // ends.
            using (var client = new HttpClient())
            {
                var uri = "https://api.clinicalservice.example/WebServices-0.0.1-SNAPSHOT/api/CardioWS/"
                    + "addCareClientPulmonaryInformationBO";
                var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                // A non-2xx status throws HttpRequestException at this point, so the reply body is
                // only parsed for successful statuses.
                response.EnsureSuccessStatusCode();
                var result = await response.Content.ReadAsStringAsync();
                JsonGetResponse newJResponse = JsonConvert.DeserializeObject<JsonGetResponse>(result);
                string responeCode = newJResponse.ResponseCode;

                // Sends the returned code to Segment analytics under the user's phone number and
                // email, whatever the code is.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS CardioWS/addCareClientPulmonaryInformationBO", new Segment.Model.Properties()
                {
                  { "User Email",Settings.Email},
                  { "Response Message ",newJResponse.ResponseCode}
                });
                if (responeCode.Equals("102"))
                {

                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                    try
                    {
                        // Each successful save adds one to the shared exam tab count, including
                        // repeated saves of this page.
                        RecurringAssessment_Home.ExamTabCount = RecurringAssessment_Home.ExamTabCount + 1;
                        CheckTabsModel dataList = new CheckTabsModel();
                        AddCheckTabs newTab = new AddCheckTabs();
                        newTab.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        newTab.isTabChecked = true;
                        newTab.examTabCount = RecurringAssessment_Home.ExamTabCount;
                        newTab.tabName = "Pulmonary";

                        // The new tab record is appended to the shared
                        // AssessmentsView.AllTabsList. That entire list is then stored with the
                        // CheckedTabs_Table row for this appointment.
                        dataList.DataList.Add(newTab);
                        AssessmentsView.AllTabsList.Add(newTab);
                        var isChecked = new CheckedTabs_Table
                        {
                            TabName = "Pulmonary",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        // Any failure in this bookkeeping is swallowed after the success alert, so
                        // the user sees the save as done either way.
                        await dBConnection.AddCheckedTabs(isChecked);
                    }
                    catch (Exception)
                    {


                    }
                }
            }
            // Reached after a successful save or a non-"102" reply. Exceptions skip it and are
            // handled in Addbtn_Clicked instead.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Runs in two phases. It first fetches the saved record and copies it into page fields. It
        /// then builds every section into root from those fields. The build runs even if the fetch
        /// fails, because the catch only logs and continues, so the form then appears blank. It
        /// must finish before SetPickersData, which reads the picker texts filled here.
        /// </summary>
        public async Task GetClientsPulmonaryData()
        {

            // The row counter is reset and the old children removed so the sections are laid out
            // from the top.
            index = 0;
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            root.Children.Clear();
            
            try
            {
                using (var client = new HttpClient())
                {
                    JObject postData = new JObject { };
                    postData.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    // Reading "nurseId" throws when the property is absent. The catch below then
                    // logs it and the form is built without saved data.
                    postData.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    postData.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                    var uri = "https://api.clinicalservice.example/WebServices-0.0.1-SNAPSHOT/api/CardioWS/"
                        + "getCareClientPulmonaryInformationBO";
                    var content = new StringContent(postData.ToString(), System.Text.Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(uri, content);
                    response.EnsureSuccessStatusCode();
                    var result = await response.Content.ReadAsStringAsync();

                  
                    JsonGetResponse newJResponse = JsonConvert.DeserializeObject<JsonGetResponse>(result);
                    string responeCode = newJResponse.ResponseCode;

                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS CardioWS/getCareClientPulmonaryInformationBO", new Segment.Model.Properties()
                    {
                          { "User Email",Settings.Email},
                          { "Response Message ",newJResponse.ResponseCode}
                    });
                    // Every record in list is applied in order. Scalar texts are overwritten by
                    // later records, while the checked-label lists are appended to. For example,
                    // two records that both contain left lung "Clear" put "Clear" into
                    // leftLungChecked twice.
                    if (responeCode.Equals("102"))
                    {
                        foreach (var data in newJResponse.list)
                        {
                            // A blank value leaves noLimitationExist at its current value, false
                            // at first.
                            if (!string.IsNullOrWhiteSpace(data.doesClientHaveLimitation))
                            {
                                if (data.doesClientHaveLimitation.Equals("No"))
                                {
                                    noLimitationExist = true;
                                }
                                else
                                {
                                    if (data.limitationList != null)
                                    {
                                        foreach (var limitationListFirst in data.limitationList)
                                        {
                                            // Any limitation with a non-null isOther is shown as
                                            // the "Other" option. Its name goes to
                                            // otherLimitsText, so only the last such name is kept.
                                            if (limitationListFirst.isOther != null)
                                            {
                                                chekedLimitations.Add("Other");
                                                otherLimitsText = limitationListFirst.limitationName;
                                            }
                                            else
                                            {
                                                chekedLimitations.Add(limitationListFirst.limitationName);
                                            }
                                        }
                                    }
                                    noLimitationExist = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(data.liters))
                            {
                                OxygenLiters.Text = data.liters;
                            }
                            if (!string.IsNullOrWhiteSpace(data.isOnOxygen))
                            {
                                strIsOnOxygen = data.isOnOxygen;
                            }
                            if (!string.IsNullOrWhiteSpace(data.notes))
                            {
                                otherNotesText = data.notes;
                            }
                            if (!string.IsNullOrWhiteSpace(data.firstCorrespondingDXForPulmonary))
                            {
                                firstDXText = data.firstCorrespondingDXForPulmonary;
                            }
                            if (!string.IsNullOrWhiteSpace(data.secondCorrespondingDXForPulmonary))
                            {
                                twoDxText = data.secondCorrespondingDXForPulmonary;
                            }
                            if (!string.IsNullOrWhiteSpace(data.firstCorrespondingSurgery))
                            {
                                firstSurgeryText = data.firstCorrespondingSurgery;
                            }
                            if (!string.IsNullOrWhiteSpace(data.secondCorrespondingSurgery))
                            {
                                twoSurgeryText = data.secondCorrespondingSurgery;
                            }
                            // A blank value leaves isDx at its default of true, so the diagnosis
                            // pickers start visible.
                            if (!string.IsNullOrWhiteSpace(data.noCorrespondingDXForPulmonary))
                            {
                                if (data.noCorrespondingDXForPulmonary.Equals("Yes"))
                                {
                                    isDx = true;
                                }
                                else
                                {
                                    isDx = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(data.noCorrespondingSurgery))
                            {
                                if (data.noCorrespondingSurgery.Equals("Yes"))
                                {
                                    isSurgery = true;
                                }
                                else
                                {
                                    isSurgery = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(data.assistLevelForBreathing))
                            {
                                assistLevelText = data.assistLevelForBreathing;
                            }
                            // The saved activity values become the preselection of the
                            // "Current"/"Periodic" sub-options under each shortness-of-breath row.
                            if (data.shortnessOfBreathWithActivity != null)
                            {
                                foreach (var sob in data.shortnessOfBreathWithActivity)
                                {
                                    sobActive.Add(sob.activity);
                                }
                            }
                            if (data.shortnessOfBreathWithoutActivity != null)
                            {
                                foreach (var sob in data.shortnessOfBreathWithoutActivity)
                                {
                                    sobInActive.Add(sob.activity);
                                }
                            }
                            if (data.soundsLeftLung != null)
                            {
                                foreach (var lLung in data.soundsLeftLung)
                                {
                                    leftLungChecked.Add(lLung.breathSoundsType);
                                }
                            }
                            if (data.soundsRightLung != null)
                            {
                                foreach (var rLung in data.soundsRightLung)
                                {
                                    rightLungChecked.Add(rLung.breathSoundsType);
                                }
                            }
                            if (data.soundsAirway != null)
                            {
                                foreach (var airway in data.soundsAirway)
                                {
                                    airwayChecked.Add(airway.breathSoundsType);
                                }
                            }
                        }
                    }

                }
            }
            catch(Exception e)
            {
                // Fetch errors are only reported to analytics. Execution continues into the form
                // build below.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CardioWS/getCareClientPulmonaryInformationBO", new Segment.Model.Properties()
                {
                  { "User Email",Settings.Email},
                  { "Exception Message ",e.Message},
                  { "Exception ",e.StackTrace}
                });
            }

            Label label = addElements.addLabels("Limitations", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

              list = new List<string>();
            list.Add("No Medical Pulmonary Problems");
            var limittationone = new List<string>();
            if (noLimitationExist)
            {
                limittationone.Add("No Medical Pulmonary Problems");
            }
            
            // The ClassId "noPulmonaryProblems" makes CheckBoxclicked_Tapped hide the two rows
            // added next, which are limitationLayoutDifficult and limitationLayout. Those groups
            // must stay directly after this one.
            noLimits = checkbox.createCheckboxGroupLimitationTwo(list, limittationone, new Entry(), checkBoxclicked, "noPulmonaryProblems");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            root.Children.Add(noLimits, 0, index); index = index + 1;
            list.Clear(); limittationone.Clear();
            list.Add("Difficulty Clearing Airway Secretions");
            // From here limittationone is the same list object as chekedLimitations. Clear() on
            // limittationone in the shortness-of-breath section therefore empties
            // chekedLimitations as well.
            limittationone = chekedLimitations;
            limitationLayoutDifficult = checkbox.createCheckboxGroupLimitationThree(list, limittationone, otherLimitation_1, checkBoxclicked, "limitations");
            limitationLayoutDifficult.Margin = new Thickness { Left = 6, Right = 0, Bottom = 0, Top = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(limitationLayoutDifficult, 0, index); index = index + 1;

            list.Clear();
            list.Add("Cough-Productive");
            list.Add("Cough-Unproductive");
            list.Add("Cyanosis");
            list.Add("Sleep Apnea");
            list.Add("Uses Inhalers-Scheduled");
            list.Add("Uses Inhalers-Periodic");
            list.Add("Wheezing");
            list.Add("Other");
            // The main limitations group receives the same "Other" entry and the same preselection
            // list as the difficulty group.
            limitationLayout = checkbox.createCheckboxGroupLimitationTwo(list, limittationone, otherLimitation_1, checkBoxclicked, "limitations");
            limitationLayout.Margin = new Thickness { Left = 6, Right = 0, Bottom = 0, Top = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(limitationLayout, 0, index); index = index + 1;

            // The code expects the builder to place the "Other" text box second in the returned
            // layout, as createCheckboxGroup in this class does. The box is shown only when a
            // saved "Other" text exists.
            var otherLimitationInner = (Entry)limitationLayout.Children[1];
            if (!string.IsNullOrWhiteSpace(otherLimitsText))
            {
                otherLimitationInner.Text = otherLimitsText;
                otherLimitationInner.IsVisible = true;
            }
            else
            {
                otherLimitationInner.IsVisible = false;
            }

            // Matches what CheckBoxclicked_Tapped does when the no-problems box is ticked, so a
            // record saved as "No" reopens with the limitation groups hidden.
            if (noLimitationExist)
            {
                limitationLayout.IsVisible = false;
                limitationLayoutDifficult.IsVisible = false;
            }

            //List of Breadth
            label = addElements.addLabels("Shortness of Breath", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            list.Clear(); list.Add("Shortness of breath with activity");
            var listTwo = new List<string>();
            limittationone.Clear();
            // The outer row is ticked when any activity was saved, and innerSob says which of
            // "Current" and "Periodic" start ticked.
            if (sobActive.Count > 0)
            {
                limittationone.Add("Shortness of breath with activity");
            }
            listTwo.Clear();
            listTwo.Add("Current"); listTwo.Add("Periodic");
            List<string> innerSob = new List<string>();
            innerSob.Clear();
            // innerSob becomes the sobActive list itself, so the innerSob.Clear() further down
            // empties sobActive.
            innerSob = sobActive;
            // The "sobActivity" group uses subCheckBoxclicked, which shows or hides the sub-option
            // grid that follows the tapped row.
            shortOfBreadthActivity = checkbox.createCheckboxSubGroup(list, limittationone, listTwo, innerSob, subCheckBoxclicked, "sobActivity");
            shortOfBreadthActivity.Margin = new Thickness { Left = 6, Right = 0, Bottom = 0, Top = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(shortOfBreadthActivity, 0, index);
            index = index + 1;
            list.Clear();
            limittationone.Clear();
            innerSob.Clear();
            list.Add("Shortness of breath without activity");
            if (sobInActive.Count > 0)
            {
                limittationone.Add("Shortness of breath without activity");
            }
            listTwo.Clear();
            listTwo.Add("Current"); listTwo.Add("Periodic");
            innerSob = sobInActive;
            shortOfBreadthActivityWithoutActivity = checkbox.createCheckboxSubGroup(list, limittationone, listTwo, innerSob, subCheckBoxclicked , "sobwdout");
            shortOfBreadthActivityWithoutActivity.Margin = new Thickness { Left = 6, Right = 0, Bottom = 0, Top = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(shortOfBreadthActivityWithoutActivity, 0, index); index = index + 1;

            label = addElements.addLabels("Is Client on oxygen?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            limittationone.Clear();
            // strIsOnOxygen is an empty string when nothing was saved, so no option starts
            // selected unless the builder matches that value.
            limittationone.Add(strIsOnOxygen);
            onOxygen = radioGroup.createRadioGroup(list, limittationone, tappedRadioBtn, "OnOxigen");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(onOxygen, 0, index); index = index + 1;

            OxygenLiters.Placeholder = "Oxygen Liters";
            // Visibility depends only on whether saved liters exist, not on the saved Yes/No
            // answer. Tapping "Yes" later shows the entry.
            if (string.IsNullOrWhiteSpace(OxygenLiters.Text))
            {
                OxygenLiters.IsVisible = false;
            }
            else
            {
                OxygenLiters.IsVisible = true;
            }
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(OxygenLiters, 0, index); index = index + 1;

            //Right Lung Sounds
            label = addElements.addLabels("Right Lung Sounds", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            // The same four labels stay in list for the right lung, left lung and airway sections,
            // because list is not cleared between those builds.
            list.Clear();
            list.Add("Clear");
            list.Add("Decreased");
            list.Add("Labored");
            list.Add("Crackles/Gurgles");
            limittationone.Clear();
            // Assigning a saved list here means the Clear() at the start of the next section
            // empties that saved list. The same happens for leftLungChecked and airwayChecked
            // below.
            limittationone = rightLungChecked;
            rightLungLayout = checkbox.createCheckboxGroupLimitationThree(list, limittationone, new Entry(), checkBoxclicked, "rightLung");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(rightLungLayout, 0, index); index = index + 1;

            //Left Lung Sounds
            label = addElements.addLabels("Left Lung Sounds", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            limittationone.Clear();
            limittationone = leftLungChecked;
            leftLungLayout = checkbox.createCheckboxGroupLimitationThree(list, limittationone, new Entry(), checkBoxclicked, "leftLung");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(leftLungLayout, 0, index); index = index + 1;


            //Airway Sounds
            label = addElements.addLabels("Airway Sounds", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            limittationone.Clear();
            limittationone = airwayChecked;
            airwayLayout = checkbox.createCheckboxGroupLimitationThree(list, limittationone, new Entry(), checkBoxclicked, "airway");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(airwayLayout, 0, index); index = index + 1;

            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");
            label = addElements.addLabels("Assist Level for Breathing", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            limittationone.Clear();
            // Preselects the saved assist level, for example "Hands On Assist". An empty value
            // matches no option.
            limittationone.Add(assistLevelText);
            AssistLayout = radioGroup.createRadioGroup(list, limittationone, tappedRadioBtn, "assistLevel");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            root.Children.Add(AssistLayout, 0, index); index = index + 1;


            list.Clear();
            list.Add("No corresponding Diagnosis for Pulmonary");
            limittationone.Clear();
            // The box starts ticked when the saved record chose no diagnosis. The diagnosis
            // section added right after it starts hidden to match, because the tap handler toggles
            // the row that follows this group.
            if (!isDx)
            {
                limittationone.Add("No corresponding Diagnosis for Pulmonary");
            }
            nodxLayout = checkbox.createCheckboxGroupLimitationThree(list, limittationone, new Entry(), checkBoxclicked, "noDX");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(nodxLayout, 0, index); index = index + 1;

            StackLayout diagnosis = new StackLayout();
            if (!isDx)
            {
                diagnosis.IsVisible = false;
            }
            label = addElements.addLabels("1st corresponding Diagnosis for Pulmonary", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            diagnosis.Children.Add(label);
            diagnosis.Children.Add(dxPicker1);

            label = addElements.addLabels("2nd corresponding Diagnosis for Pulmonary", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            diagnosis.Children.Add(label);
            diagnosis.Children.Add(dxPicker2);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(diagnosis, 0, index); index = index + 1;
            var dxList = new List<string>();
            // When the client has no diagnosis names at all, both the no-diagnosis box and the
            // picker section are hidden. The box then stays unticked, so a save sends "Yes" with
            // no picker values.
            var dxPicker = await getClientsData.GetDiagnosisName(clientIndex);
            if (dxPicker.Count <= 0)
            {
                nodxLayout.IsVisible = false;
                diagnosis.IsVisible = false;
            }
            list.Clear();
            list.Add("No corresponding surgery");
            limittationone.Clear();
            if (!isSurgery)
            {
                limittationone.Add("No corresponding surgery");
            }
            noSurgery = checkbox.createCheckboxGroupLimitationThree(list, limittationone, new Entry(), checkBoxclicked, "noSurgery");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(noSurgery, 0, index); index = index + 1;

            StackLayout surgery = new StackLayout();
            if (!isSurgery)
            {
                surgery.IsVisible = false;
            }
            label = addElements.addLabels("1st corresponding surgery", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            surgery.Children.Add(label);
            surgery.Children.Add(surgeryPicker1);

            label = addElements.addLabels("2nd corresponding surgery", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            surgery.Children.Add(label);
            surgery.Children.Add(surgeryPicker2);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(surgery, 0, index); index = index + 1;
            var surgeryList = new List<string>();
            // Same rule for surgeries: an empty name list hides the no-surgery box and the surgery
            // pickers.
            var surgeryPicker = await getClientsData.GetSurgeriesName(clientIndex);
            if (surgeryPicker.Count <= 0)
            {
                noSurgery.IsVisible = false;
                surgery.IsVisible = false;
            }

            var otherNotesFrame = new Frame { CornerRadius = 0 };
            otherNotesFrame.BorderColor = Color.LightGray;
            otherNotesFrame.Padding = 5;
            // Prefilled with the saved notes. Addbtn_Clicked reads this editor's Text on save.
            otherNotes = new Editor { Text = otherNotesText, AutoSize = EditorAutoSizeOption.TextChanges };
            label = addElements.addLabels("Notes", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            otherNotesFrame.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(otherNotesFrame, 0, index); index = index + 1;

            label = addElements.addLabels("View Past Notes", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.TextDecorations = TextDecorations.Underline;
            label.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index); index = index + 1;
            // The "View Past Notes" label opens the notes history through TapGestureNotes_Tapped.
            var TapGestureNotes = new TapGestureRecognizer();
            TapGestureNotes.Tapped += TapGestureNotes_Tapped;
            label.GestureRecognizers.Add(TapGestureNotes);

            var addbtn = new Button
            {
                Text = "SAVE",
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.FromHex("#FF5A09"),
                Margin = new Thickness { Left = 10, Right = 10, Bottom = 10, Top = 10 },
                HorizontalOptions = LayoutOptions.Fill,
            };
            // iOS gets the Large named font size for the button. Other platforms keep Medium.
            if (Device.RuntimePlatform == Device.iOS)
            {
                addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            // Each build attaches the save handler to a new button, so one button exists per
            // rebuild.
            addbtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(addbtn, 0, index); index = index + 1;

            // Replaces the spinner with the finished form, wrapped in a ScrollView.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;

        }

        /// <summary>
        /// Logs the tap, awaits the history fetch for the "pulmonary" section before opening
        /// ViewPastNotes, and reports any exception to analytics instead of showing it.
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Pulmonary Past Notes", new Segment.Model.Properties()
                {
                    { "User Email",Settings.Email }
                });


                NurseNotes_History notes = new NurseNotes_History(clientIndex, "pulmonary");
                await notes.GetNotesHistory("pulmonary");
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch(Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email",Settings.Email },
                    { "Exception ",ex.StackTrace },
                    { "Exception Message ",ex.Message },
                    { "Exception Class","Pulmonary/TapGestureNotes_Tapped" },
                });
            }
        }

        /// <summary>
        /// Fetches the diagnosis and surgery names again and binds each pair of pickers to the same
        /// list. Saved texts are then selected when present. Any exception leaves the pickers as
        /// they were.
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
                if (!string.IsNullOrWhiteSpace(firstDXText))
                {
                    dxPicker1.SelectedItem = firstDXText;
                }
                dxPicker2.ItemsSource = dxList;
                if (!string.IsNullOrWhiteSpace(twoDxText))
                {
                    dxPicker2.SelectedItem = twoDxText;
                }

                surgeryPicker1.ItemsSource = surgeryList;
                if (!string.IsNullOrWhiteSpace(firstSurgeryText))
                {
                    surgeryPicker1.SelectedItem = firstSurgeryText;
                }
                surgeryPicker2.ItemsSource = surgeryList;
                if (!string.IsNullOrWhiteSpace(twoSurgeryText))
                {
                    surgeryPicker2.SelectedItem = twoSurgeryText;
                }

            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Events
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is the tapped row. Its parent Grid carries the group's ClassId, and
                // that Grid's parent StackLayout is expected to hold an Entry at position 1. Any
                // other shape throws, and the catch ignores the tap.
                StackLayout stackLayout = (StackLayout)sender;
                Grid parentGrid = (Grid)stackLayout.Parent;
                StackLayout outer = (StackLayout)parentGrid.Parent;
                Entry otherLmitationEntry = (Entry)outer.Children[1];


                Image checkBox = (Image)stackLayout.Children[0];
                Label categoryName = (Label)stackLayout.Children[1];


                // The checked state is read from the image: a file-based image source prints as
                // "File: " plus the file name. A source in any other form matches neither branch
                // and is left unchanged.
                if (checkBox.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    checkBox.Source = "NU_check_box_Checked.png";
                    if (categoryName.Text.Equals("Other"))
                    {
                        otherLmitationEntry.IsVisible = true;
                    }

                    if (parentGrid.ClassId.Equals("noPulmonaryProblems"))
                    {
                        // If someone selects no limit (first option in the section), it will make the widgets not visible
                        int index = root.Children.IndexOf(outer);
                        // For this group, index + 1 and index + 2 are limitationLayoutDifficult
                        // and limitationLayout, because the build adds them right after noLimits.
                        StackLayout nextGrid = (StackLayout)root.Children[index + 1];
                        nextGrid.IsVisible = false;

                        StackLayout nextGrid2 = (StackLayout)root.Children[index + 2];
                        nextGrid2.IsVisible = false;
                    }
                    else if(parentGrid.ClassId.Equals("noSurgery")|| parentGrid.ClassId.Equals("noDX")) 
                    {
                        // If someone selects no limit (first option in the section), it will make the widgets not visible
                        int index = root.Children.IndexOf(outer);
                        // For "noDX" and "noSurgery", the next row in root is the diagnosis or
                        // surgery StackLayout holding the two pickers.
                        StackLayout nextGrid = (StackLayout)root.Children[index + 1];
                        nextGrid.IsVisible = false;
                    }
                }
                else if (checkBox.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // Unticking "Other" hides its text box, but the text it holds is kept and
                    // still sent on save.
                    checkBox.Source = "NU_check_box_Unchecked.png";
                    if (categoryName.Text.Equals("Other"))
                    {
                        otherLmitationEntry.IsVisible = false;
                    }

                    if (parentGrid.ClassId.Equals("noPulmonaryProblems"))
                    {
                        // If someone unselects no limit, the widgets become visible again
                        int index = root.Children.IndexOf(outer);
                        StackLayout nextGrid = (StackLayout)root.Children[index + 1];
                        nextGrid.IsVisible = true;

                        StackLayout nextGrid2 = (StackLayout)root.Children[index + 2];
                        nextGrid2.IsVisible = true;
                    }
                    if (parentGrid.ClassId.Equals("noSurgery") || parentGrid.ClassId.Equals("noDX"))
                    {
                        // If someone unselects no limit, the widgets become visible again
                        int index = root.Children.IndexOf(outer);
                        StackLayout nextGrid = (StackLayout)root.Children[index + 1];
                        nextGrid.IsVisible = true;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Lays options out four to a row, left to right. For example, six labels fill row 0
        /// columns 0 to 3, then row 1 columns 0 and 1. Every option row shares the given
        /// recognizer, and the Grid's ClassId is the id that TappedRadio_Tapped checks.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {

            Grid root = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 5 };
            int newRowIndex = 0;
            for (int i = 0; i < list.Count; ++i)
            {
                StackLayout linear = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label category_name = addElements.addLabels(list[i], "#000000", 10);
                category_name.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;

                Image checkBox = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                linear.Children.Add(checkBox);
                linear.GestureRecognizers.Add(radioBtn);

                linear.Children.Add(category_name);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                if (i % 4 == 0)
                {
                    root.Children.Add(linear, 0, newRowIndex);
                }
                else if (i % 4 == 1)
                {
                    root.Children.Add(linear, 1, newRowIndex);
                }
                else if (i % 4 == 2)
                {
                    root.Children.Add(linear, 2, newRowIndex);
                }
                else
                {
                    root.Children.Add(linear, 3, newRowIndex);
                    ++newRowIndex;

                }
            }
            return root;

            #endregion

        }

        /// <summary>
        /// Toggles a row's check image and, when the row sits in a StackLayout, shows or hides the
        /// Grid directly after it. For example, a row at position 0 controls the Grid at position
        /// 1. When the parent is not a StackLayout, such as a sub-option row inside a Grid, the
        /// cast throws, isOtherExist becomes true and only the image toggles.
        /// </summary>
        private void SubCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                StackLayout outer = new StackLayout();
                int index = 0;
                bool isOtherExist = false;
                try
                {
                    outer = (StackLayout)stackLayout.Parent;
                    index = outer.Children.IndexOf(stackLayout);
                }
                catch (Exception)
                {
                    isOtherExist = true;
                }

                Image checkBox = (Image)stackLayout.Children[0];
                Label categoryName = (Label)stackLayout.Children[1];


                if (checkBox.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    checkBox.Source = "NU_check_box_Checked.png";
                    if (!isOtherExist)
                    {
                        // The child after the tapped row must be a Grid. If it is not, the cast
                        // throws and the outer catch drops the tap after the image has already
                        // changed.
                        Grid innerGrid = (Grid)outer.Children[index + 1];
                        innerGrid.IsVisible = true;
                    }
                }
                else if (checkBox.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    checkBox.Source = "NU_check_box_Unchecked.png";
                    if (!isOtherExist)
                    {
                        Grid innerGrid = (Grid)outer.Children[index + 1];
                        innerGrid.IsVisible = false;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Tapping the selected option clears it. Tapping any other option selects it and clears
        /// every sibling, so every child of the group Grid must be a StackLayout with its Image
        /// first. The handler has no catch, so an unexpected layout throws out of the event.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout clickedLayout = (StackLayout)sender;
            Label text = (Label)clickedLayout.Children[1];
            Grid outer = (Grid)clickedLayout.Parent;
            int index = outer.Children.IndexOf(clickedLayout);
            Image tappredRadioImage = (Image)clickedLayout.Children[0];
            if (tappredRadioImage.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                tappredRadioImage.Source = "NU_radio_unchecked.png";
                if (outer.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
                else if (!outer.ClassId.Equals("programPerforms"))
                {
                    // For the oxygen group, clearing the selection hides the liters entry. Groups
                    // with ClassId "programPerforms" skip all visibility changes.
                    if (outer.ClassId.Equals("OnOxigen"))
                     OxygenLiters.IsVisible = false;
                }
            }
            else
            {
                for (int i = 0; i < outer.Children.Count; ++i)
                {
                    Image unselectedRadio = (Image)((StackLayout)outer.Children[i]).Children[0];
                    if (i == index)
                    {
                        unselectedRadio.Source = "NU_checked_radio.png";
                        if (outer.ClassId.Equals("isBowel"))
                        {
                            if (text.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (text.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else if (!outer.ClassId.Equals("programPerforms"))
                        {
                            if (outer.ClassId.Equals("OnOxigen"))
                            {
                                // Only the exact label texts "Yes" and "No" change the liters
                                // entry. Any other label leaves its visibility as it was.
                                if (text.Text == "Yes")
                                {
                                    OxygenLiters.IsVisible = true;
                                }
                                else if (text.Text == "No")
                                {
                                    OxygenLiters.IsVisible = false;
                                }
                            }
                        }
                    }
                    else unselectedRadio.Source = "NU_radio_unchecked.png";
                }
            }
        }

        /// <summary>
        /// Each item is "label,state", split on commas. For example, "Wheezing,Checked" gives the
        /// label "Wheezing" with the checked image, and any other state gives the unchecked image.
        /// An item without a comma throws on all[1], and the method returns null. The result holds
        /// the Grid at position 0 and a hidden "Other" Entry at position 1, which is the shape
        /// CheckBoxclicked_Tapped expects.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout outer = new StackLayout();

                Grid root = new Grid { ClassId = id, ColumnSpacing = 15 };
                int newRowIndex = 0;
                for (int i = 0; i < list.Count; ++i)
                {
                    StackLayout linear = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] all = list[i].Split(',');
                    Label category_name = addElements.addLabels(all[0], "#000000", 10);

                    category_name.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;

                    string childSource = "";
                    if (all[1].Equals("Checked"))
                    {
                        childSource = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        childSource = "NU_check_box_Unchecked.png";
                    }

                    Image checkBox = new Image { Source = childSource, WidthRequest = 20, HeightRequest = 20 };
                    linear.Children.Add(checkBox);
                    linear.GestureRecognizers.Add(radioBtn);

                    linear.Children.Add(category_name);

                    root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    // Options fill three columns before starting a new row. For example, items 0,
                    // 1 and 2 go to row 0 and item 3 to row 1, column 0.
                    if (i % 3 == 0)
                    {
                        root.Children.Add(linear, 0, newRowIndex);
                    }
                    else if (i % 3 == 1)
                    {
                        root.Children.Add(linear, 1, newRowIndex);
                    }
                    else
                    {
                        root.Children.Add(linear, 2, newRowIndex);
                        ++newRowIndex;

                    }
                }
                outer.Children.Add(root);

                Entry otherlimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                outer.Children.Add(otherlimitation);
                return outer;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Items use the same "label,state" format as createCheckboxGroup, and so do sub-items.
        /// Each row is followed by a hidden Grid of sub-options laid out in one row, column j. With
        /// isOther set, rows use checkBoxclicked instead of radioBtn, the sub-option Grid is left
        /// out of the layout, and a hidden "Other" Entry is appended.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {
            try
            {
                StackLayout outer = new StackLayout();

                StackLayout root = new StackLayout { ClassId = id };
                for (int i = 0; i < list.Count; ++i)
                {
                    StackLayout linear = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] all = list[i].Split(',');
                    Label category_name = addElements.addLabels(all[0], "#000000", 10);

                    category_name.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;

                    string childSource = "";
                    if (all[1].Equals("Checked"))
                    {
                        childSource = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        childSource = "NU_check_box_Unchecked.png";
                    }

                    Image checkBox = new Image { Source = childSource, WidthRequest = 20, HeightRequest = 20 };
                    linear.Children.Add(checkBox);
                    if (!isOther)
                    {
                        linear.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        linear.GestureRecognizers.Add(checkBoxclicked);
                    }
                    linear.Children.Add(category_name);
                    Grid grid = new Grid();
                    // Sub-options start hidden whatever their saved state. The handler attached to
                    // the row shows them when the row is tapped.
                    grid.IsVisible = false;
                    if (addSubgroup)
                    {
                        for (int j = 0; j < subList.Count; ++j)
                        {
                            StackLayout innerLinear = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };
                            string[] subListData = subList[j].Split(',');
                            Label innerCategoryName = addElements.addLabels(subListData[0], "#000000", 10);
                            innerCategoryName.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;

                            string innerChildSource = "";
                            if (subListData[1].Equals("Checked"))
                            {
                                innerChildSource = "NU_check_box_Checked.png";
                            }
                            else
                            {
                                innerChildSource = "NU_check_box_Unchecked.png";
                            }

                            Image innerCheckBox = new Image { Source = innerChildSource, WidthRequest = 20, HeightRequest = 20 };

                            innerLinear.Children.Add(innerCheckBox);
                            // Sub-option rows share radioBtn with the main rows. Their parent is
                            // the Grid, so SubCheckBoxclicked_Tapped only toggles their image.
                            innerLinear.GestureRecognizers.Add(radioBtn);

                            innerLinear.Children.Add(innerCategoryName);
                            grid.Children.Add(innerLinear, j, 0);
                        }
                    }
                    root.Children.Add(linear);
                    if (!isOther)
                    {
                        root.Children.Add(grid);
                    }
                }
                outer.Children.Add(root);
                if (isOther)
                {
                    Entry otherlimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    outer.Children.Add(otherlimitation);
                }

                return outer;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
