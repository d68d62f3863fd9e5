/*
 * Builds and saves a client's pain assessment. The form is a column of rows in the `root` grid,
 * prefilled from the last saved answers. The constructor wires three tap recognizers and starts
 * `GetClientsPainData` without awaiting it. That method posts the client and nurse ids to a web
 * service and copies the returned answers into string fields. It then builds every row, appending
 * each one at `index`, and finishes with a save button. Tap handlers flip checkbox and radio
 * images and show or hide the panel that depends on each answer. `Addbtn_Clicked` reads the
 * widgets back through the shared `checkbox` and `radioGroup` helpers into one `Exam_Pain_Model`,
 * and `AddClientPainData` posts it. On response code "102", `AddClientPainData` also records the
 * Pain tab as done, both in memory and in the local database.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Assessments.HomePages.Assessment_Home;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory;
using QualaVio.Views.Home;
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

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pain : ContentPage
    {
        /// <summary>
        /// Spinner that replaces the whole page content while a request is running; each request
        /// path puts `new ScrollView { Content = root }` back when it finishes.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        AddElements addElements = new AddElements();

        private int z;
        private int i;
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();

        /// <summary>
        /// Helper that builds radio grids and later reads the chosen option back out of the grid it
        /// built, so the grid references kept below must be the ones this helper returned.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// Same idea for checkbox groups: `GetSelectedValue` is called on the exact layouts this
        /// helper created.
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();
        GetClientsData getClientsData = new GetClientsData();

        /// <summary>
        /// Set by `createCheckboxGroup` and `createCheckboxSubGroup` whenever they add an "Other"
        /// entry, so the most recent call wins.
        /// </summary>
        Entry otherLimitation;

        /// <summary>
        /// Intensity entries for the two pain types, created in `GetClientsPainData` and read in
        /// `Addbtn_Clicked`; they are null until the form has been built.
        /// </summary>
        Entry intensityLevelGeneral, intensityLevelSpecific;

        /// <summary>
        /// Whether the loaded record reported general or specific pain; these decide the initial
        /// checkbox state and whether each details panel starts visible.
        /// </summary>
        bool isGeneral = false, isSpecific = false;

        /// <summary>
        /// Loaded answers held between the network call and the form build. They start empty so
        /// that a failed load still yields a blank form.
        /// </summary>
        string generalIntensityLevel = "", generalFrequency = "", generalSleep = "", reliefGeneralText = "";
        /// <summary>
        /// `attendingClinicText` starts as "" rather than null because the form build calls
        /// `Equals("Yes")` on it unconditionally.
        /// </summary>
        string specificIntensityLevel = "", specificFrequency = "", specificSleep = "", reliefspecificText = "", locationSpecificText = "", clinicNameText = "", visitFrequencyText = "", attendingClinicText = "";

        Entry painReliefGeneral, painReliefSpecific, specificPainLocation, clinicName, visitFrequency;
        DatePicker dateLastBM;

        /// <summary>
        /// Single-column grid that holds every form row. `CheckBoxclicked_Tapped` finds panels by
        /// their position among its children, so the order rows are added in is part of the
        /// contract.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        Editor mobilityNotes;
        Editor groomingNotes;
        Editor upperNotes;
        Editor lowerNotes;
        Editor bathingNotes;
        List<string> list;
        /// <summary>
        /// Next free row in `root`. It starts at 0 and is incremented after each child is added, so
        /// row number and child position stay equal.
        /// </summary>
        int index;
        DBConnection dBConnection;

        /// <summary>
        /// Panel holding clinic name and visit frequency. It is visible only while "Yes" is the
        /// chosen pain clinic answer, both at load time and through `TappedRadio_Tapped`.
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        int clientIndex;

        /// <summary>
        /// References to the built layouts that `Addbtn_Clicked` queries for selections; they are
        /// assigned only in `GetClientsPainData`.
        /// </summary>
        StackLayout noPainReports;
        StackLayout genralPainLayout;
        StackLayout specificPainLayout;
        Grid generalPainFrequencyLayout;
        Grid genralPainSleepEffectsLayout;
        Grid specificPainFrequencyLayout;
        Grid specificPainSleepLayout;
        Grid painClinicLayout;

        /// <summary>
        /// `clientIndex` selects this client's entries in the parallel `Date_Shifts` arrays
        /// (`careClientuuid`, `strAppointmentId`), so it must be a valid position in both.
        /// </summary>
        public Pain(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();



            try
            {
                // Screen-view analytics event keyed by the phone number setting; the screen name
                // string is sent exactly as written.
                Analytics.Client.Screen(Settings.MobilePhone, "Nutrition Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });

                dBConnection = DBConnection.DefaultManager;

                // Each recognizer is a single shared instance attached to many rows; the handlers
                // tell rows apart through `sender`.
                subCheckBoxclicked.Tapped += subCheckBoxclicked_Tapped;
                checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
                tappedRadioBtn.Tapped += TappedRadio_Tapped;

                // Not awaited. The constructor returns while the load is still in flight, and the
                // load shows the spinner until the form is built. Errors inside the load are
                // handled by its own catch, not by the one below.
                GetClientsPainData();
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class", " Pain" }, });
            }
        }




        /// <summary>
        /// Builds one Exam_Pain_Model from the form and posts it. Any failure lands in the catch,
        /// which puts the form back and tells the user the data was not saved. This includes a missing "nurseId"
        /// property or a non-success HTTP status from AddClientPainData.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            // Hides the form behind the spinner for the whole save; the catch below or
            // `AddClientPainData` restores it.
            Content = indicator; indicator.IsRunning = true; indicator.IsVisible = true;
            try
            {

                PainModelListData painData = new PainModelListData();


                List<Exam_Pain_Model> dataArray = new List<Exam_Pain_Model> { };

                Exam_Pain_Model data = new Exam_Pain_Model();

                // The model always carries the client and nurse ids. A missing "nurseId" property
                // throws KeyNotFoundException, and the catch reports it as not saved.
                data.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                data.nurseUuid = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();



                // When "No Reports of Pain" is checked, every block below is skipped, so the
                // posted record has only the two ids and none of the yes/no flags set.
                if ((await checkbox.GetSelectedValue(noPainReports)).Count == 0)
                {


                    var generalPainSelected = await checkbox.GetSelectedValue(genralPainLayout);

                    if (generalPainSelected.Count > 0)
                    {
                        // A checked "General Pain" box yields exactly one general entry in an
                        // array. Each detail field is filled only when its input is non-blank and
                        // otherwise keeps the model's default.
                        data.isGeneralPain = "Yes";
                        List<Pain_GeneralPain> generalList = new List<Pain_GeneralPain>();
                        Pain_GeneralPain general = new Pain_GeneralPain();
                        if (!string.IsNullOrWhiteSpace(intensityLevelGeneral.Text)) general.intensityLevel = (intensityLevelGeneral.Text);

                        // Returns the label text of the chosen radio, e.g. "Sporadic", or a blank
                        // value when nothing is chosen, which leaves `frequency` unset.
                        var generalFre = await radioGroup.GetSelectedValue(generalPainFrequencyLayout);
                        if (!string.IsNullOrWhiteSpace(generalFre)) general.frequency = generalFre;

                        var doesGeneralPainAffectSleep = await radioGroup.GetSelectedValue(genralPainSleepEffectsLayout);
                        if (!string.IsNullOrWhiteSpace(doesGeneralPainAffectSleep)) general.doesGenralPainAffectSleep = doesGeneralPainAffectSleep;
                        if (!string.IsNullOrWhiteSpace(painReliefGeneral.Text)) general.whatBringReliefFromGeneralPain = painReliefGeneral.Text;


                        generalList.Add(general);
                        data.generalPainInformation = generalList.ToArray();
                    }
                    else
                    {
                        data.isGeneralPain = "No";
                    }


                    // Mirrors the general block, with one extra field for the location of the
                    // pain.
                    var specificPainSelected = await checkbox.GetSelectedValue(specificPainLayout);
                    if (specificPainSelected.Count > 0)
                    {
                        data.isSpecificPain = "Yes";
                        List<Pain_SpecificPain> specificList = new List<Pain_SpecificPain>();

                        Pain_SpecificPain specific = new Pain_SpecificPain();
                        if (!string.IsNullOrWhiteSpace(intensityLevelSpecific.Text)) specific.intensityLevel = intensityLevelSpecific.Text;

                        var sp = await radioGroup.GetSelectedValue(specificPainFrequencyLayout);
                        if (!string.IsNullOrWhiteSpace(sp)) specific.frequency = sp;

                        var doesSpecificPainAffectSleep = await radioGroup.GetSelectedValue(specificPainSleepLayout);
                        if (!string.IsNullOrWhiteSpace(doesSpecificPainAffectSleep)) specific.doesSpecificPainAffectSleep = doesSpecificPainAffectSleep;

                        if (!string.IsNullOrWhiteSpace(painReliefSpecific.Text)) specific.whatBringReliefFromSpecificPain = painReliefSpecific.Text;
                        if (!string.IsNullOrWhiteSpace(specificPainLocation.Text)) specific.locationOfSpecificPain = specificPainLocation.Text;


                        specificList.Add(specific);
                        data.specificPainInformation = specificList.ToArray();
                    }
                    else
                    {
                        data.isSpecificPain = "No";
                    }



                    // The clinic answer is sent whenever one is chosen. Clinic name and visit
                    // frequency go only with "Yes", even if the hidden entries still hold text.
                    var isClientAttendingAPainClinic = await radioGroup.GetSelectedValue(painClinicLayout);

                    if (!string.IsNullOrWhiteSpace(isClientAttendingAPainClinic))
                    {
                        data.isClientAttendingAPainClinic = isClientAttendingAPainClinic;
                        if (isClientAttendingAPainClinic.Equals("Yes"))
                        {
                            if (!string.IsNullOrWhiteSpace(clinicName.Text)) data.clinicName = clinicName.Text;
                            if (!string.IsNullOrWhiteSpace(visitFrequency.Text)) data.visitFrequency = visitFrequency.Text;

                        }
                    }

                }



                dataArray.Add(data);
                painData.DataList = dataArray.ToArray();
                // On normal completion `AddClientPainData` restores the form itself. An HTTP error
                // or a parse failure throws out of it and lands in the catch below.
                await AddClientPainData(painData);

            }
            catch (Exception)
            {
                // Any failure in building or posting puts the form back unchanged and shows one
                // generic message; nothing is retried.
                Content = new ScrollView() { Content = root };
                indicator.IsRunning = false; indicator.IsVisible = false;
                await DisplayAlert("Message", "Data could not be saved", "Ok");
            }



        }

        /// <summary>
        /// Serializes the whole list wrapper as JSON and posts it. Non-success HTTP statuses throw
        /// from `EnsureSuccessStatusCode` to the caller before any UI change. A successful status
        /// whose `ResponseCode` is not "102" restores the form silently, with no alert.
        /// </summary>
        public async Task AddClientPainData(PainModelListData data1)
        {
            string enData = JsonConvert.SerializeObject(data1);

            using (var client = new HttpClient())
            {



                var content = new StringContent(enData, Encoding.UTF8, "application/json");
                var response = await client.PostAsync("https://api.app.example/WebServices-0.0.1-SNAPSHOT/api/PainModuleWS/addCareClientPainInformation", content);

                response.EnsureSuccessStatusCode();

                var json = await response.Content.ReadAsStringAsync();

                // Reads only `ResponseCode` here. A body that deserializes to null makes the next
                // line throw, which propagates to `Addbtn_Clicked`.
                var data = JsonConvert.DeserializeObject<JsonGetResponse>(json);

                string respo_data = data.ResponseCode;
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS PainModuleWS/addCareClientPainInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code", data.ResponseCode } });
                if (respo_data.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");

                    try
                    {
                        // The shared static exam tab counter is bumped before the tab record is
                        // built. If a later step fails, the count stays incremented while the
                        // record may not be stored.
                        QualaVio.Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount = QualaVio.Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount + 1;

                        var checkTabsModel = new CheckTabsModel();
                        var safeModel = new AddCheckTabs();
                        // The tab record is tied to this client's appointment through the same
                        // `clientIndex`, so `strAppointmentId` must have an entry at that
                        // position.
                        safeModel.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        safeModel.isTabChecked = true;
                        safeModel.examTabCount = RecurringAssessment_Home.ExamTabCount;
                        safeModel.tabName = "Pain";


                        checkTabsModel.DataList.Add(safeModel);
                        // `AllTabsList` is shared static state. The whole accumulated list, not
                        // just this tab, is stored on the database row.
                        AssessmentsView.AllTabsList.Add(safeModel);


                        var dbCheckItem = new CheckedTabs_Table { TabName = "Pain", AppointmentId = Date_Shifts.strAppointmentId[clientIndex], IsTabChecked = true, ListCheckedTabs = AssessmentsView.AllTabsList };

                        // Failures while recording the tab are swallowed. The user has already
                        // seen the success alert, and the form is restored below either way.
                        await dBConnection.AddCheckedTabs(dbCheckItem);
                    }
                    catch (Exception)
                    {

                    }
                }



            }
            // Runs only when no exception escaped the block above.
            Content = new ScrollView() { Content = root };
            indicator.IsRunning = false; indicator.IsVisible = false;

        }



        /// <summary>
        /// Loads first, then builds the form whether or not the load worked, so a network or parse
        /// error still gives an empty, usable form. It must run only once per page: `index` and
        /// `root` are never reset, and a second run would append a second copy of every row.
        /// </summary>
        public async Task GetClientsPainData()
        {

            Content = indicator; indicator.IsRunning = true; indicator.IsVisible = true;

            try
            {
                using (var client = new HttpClient())
                {

                    JObject data_Params = new JObject();
                    // The request body is a small JSON object with the two ids. A missing
                    // "nurseId" property throws into the catch below, which falls through to an
                    // empty form.
                    data_Params.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    data_Params.Add("nurseUuid", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                    var content = new StringContent(data_Params.ToString(), Encoding.UTF8, "application/json");

                    var response = await client.PostAsync("https://api.app.example/WebServices-0.0.1-SNAPSHOT/api/PainModuleWS/getCareClientPainInformation", content);

                    response.EnsureSuccessStatusCode();

                    var json = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<JsonGetResponse>(json);

                    string respo_data = data.ResponseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS PainModuleWS/getCareClientPainInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code", data.ResponseCode } });
                    // Only response code "102" fills the fields. If `list` is absent, the foreach
                    // throws a NullReferenceException, and the catch leaves the defaults in place.
                    if (respo_data.Equals("102"))
                    {
                        // Values are overwritten, not merged. With two returned records, or two
                        // general entries in one record, the last one read is what the form shows.
                        foreach (Exam_Pain_Model model in data.list)
                        {

                            // A blank flag leaves `isGeneral` at its previous value, so only an
                            // explicit "Yes" or non-"Yes" value changes it.
                            if (!string.IsNullOrWhiteSpace(model.isGeneralPain))
                            {
                                if (model.isGeneralPain.Equals("Yes"))
                                {
                                    isGeneral = true;

                                    if (model.generalPainInformation != null)
                                    {
                                        foreach (Pain_GeneralPain general in model.generalPainInformation)
                                        {
                                            generalIntensityLevel = general.intensityLevel;
                                            generalFrequency = general.frequency;
                                            generalSleep = general.doesGenralPainAffectSleep;
                                            reliefGeneralText = general.whatBringReliefFromGeneralPain;
                                        }
                                    }

                                }
                                else
                                {
                                    isGeneral = false;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(model.isSpecificPain))
                            {
                                if (model.isSpecificPain.Equals("Yes"))
                                {
                                    isSpecific = true;

                                    if (model.specificPainInformation != null)
                                    {
                                        foreach (Pain_SpecificPain specific in model.specificPainInformation)
                                        {
                                            specificIntensityLevel = specific.intensityLevel;
                                            specificFrequency = specific.frequency;
                                            specificSleep = specific.doesSpecificPainAffectSleep;
                                            reliefspecificText = specific.whatBringReliefFromSpecificPain;
                                            locationSpecificText = specific.locationOfSpecificPain;
                                        }
                                    }

                                }
                                else
                                {
                                    isSpecific = false;
                                }
                            }
                            // The clinic answer is kept whenever one is present; name and
                            // frequency are copied only when the answer is "Yes".
                            if (!string.IsNullOrWhiteSpace(model.isClientAttendingAPainClinic))
                            {
                                attendingClinicText = model.isClientAttendingAPainClinic;
                                if (model.isClientAttendingAPainClinic.Equals("Yes"))
                                {
                                    clinicNameText = model.clinicName;
                                    visitFrequencyText = model.visitFrequency;
                                }

                            }

                        }
                    }

                }
            }
            catch (Exception e_)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS PainModuleWS/getCareClientPainInformation", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", e_.StackTrace }, { "Exception Message", e_.Message } });


            }
            /*No Pain Reports*/
            list = new List<string>();
            list.Clear();
            list.Add("No Reports of Pain");

            List<string> selectedNoPain = new List<string>();
            
            // Child 0 of `root`. Per the later position arithmetic, children go in this order: 0
            // no-pain, 1 general checkbox, 2 general details, 3 past general label, 4 specific
            // checkbox, 5 specific details, 6 past specific label, 7 clinic heading, 8 clinic
            // question, 9 clinic radios, 10 clinic details, 11 save button.
            noPainReports = checkbox.createCheckboxGroupLimitationThree(list, selectedNoPain, new Entry(), checkBoxclicked, "noPainReports");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(noPainReports, 0, index);
            index = index + 1;
            /*------*/
            /*General Pain*/

            list.Clear();
            list.Add("General Pain");
            selectedNoPain.Clear();
            if (isGeneral)
            {
                selectedNoPain.Add("General Pain");
            }

            // The box starts checked only when the loaded record said "Yes" to general pain.
            genralPainLayout = checkbox.createCheckboxGroupLimitationThree(list, selectedNoPain, new Entry(), checkBoxclicked, "generalPain");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(genralPainLayout, 0, index);
            index = index + 1;
            // Details panel placed directly after the general checkbox row.
            // `CheckBoxclicked_Tapped` finds it as the next child of `root` when toggling
            // visibility.
            StackLayout generalPainLayout = new StackLayout { IsVisible = false };
            selectedNoPain.Clear();
            if (isGeneral)
            {
                generalPainLayout.IsVisible = true;
            }
            Label intensityLevelLbl = addElements.addLabels("Intensity Level", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            generalPainLayout.Children.Add(intensityLevelLbl);
        
            intensityLevelGeneral = new Entry { Placeholder = "Enter Here", Text = generalIntensityLevel };
            generalPainLayout.Children.Add(intensityLevelGeneral);

            intensityLevelLbl = addElements.addLabels("Frequency", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            generalPainLayout.Children.Add(intensityLevelLbl);
            list.Clear();
            list.Add("Chronic"); list.Add("Sporadic"); list.Add("Breakthrough");
            selectedNoPain.Clear();
            // Pre-selects the loaded frequency. An empty or unmatched value presumably leaves no
            // option chosen.
            selectedNoPain.Add(generalFrequency);
            generalPainFrequencyLayout = radioGroup.createRadioGroup(list, selectedNoPain, tappedRadioBtn, "generalFrequency");

            generalPainLayout.Children.Add(generalPainFrequencyLayout);
            intensityLevelLbl = addElements.addLabels("Does general pain affect sleep?", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            generalPainLayout.Children.Add(intensityLevelLbl);
            list.Clear();
            list.Add("Yes"); list.Add("No");
            selectedNoPain.Clear();
            selectedNoPain.Add(generalSleep);


            genralPainSleepEffectsLayout = radioGroup.createRadioGroup(list, selectedNoPain, tappedRadioBtn, "generalPainSleep");
            generalPainLayout.Children.Add(genralPainSleepEffectsLayout);
            intensityLevelLbl = addElements.addLabels("What brings relief from general pain?", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            generalPainLayout.Children.Add(intensityLevelLbl);
            
            painReliefGeneral = new Entry { Placeholder = "", Text = reliefGeneralText };
            generalPainLayout.Children.Add(painReliefGeneral);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(generalPainLayout, 0, index);
            index = index + 1;



            // Tapping this label opens the past general pain history; the shared tap handler picks
            // the history type from this exact text.
            intensityLevelLbl = addElements.addLabels("Past General Pain", "#000000", 10);

            intensityLevelLbl.FontSize = intensityLevelLbl.FontSize + 3;
            intensityLevelLbl.TextDecorations = TextDecorations.Underline;
            intensityLevelLbl.FontAttributes = FontAttributes.Italic;
            intensityLevelLbl.Margin = new Thickness(0, 10, 0, 10);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(intensityLevelLbl, 0, index);
            index = index + 1;
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureGeneralPainChanges_Tapped;
            intensityLevelLbl.GestureRecognizers.Add(tapGestureRecognizer);

            /*----*/

            /*Specific Pain*/

            list.Clear();
            list.Add("Specific Pain");

            selectedNoPain.Clear();
            if (isSpecific)
            {
                selectedNoPain.Add("Specific Pain");
            }

            specificPainLayout = checkbox.createCheckboxGroupLimitationThree(list, selectedNoPain, new Entry(), checkBoxclicked, "specificPainLayout");

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(specificPainLayout, 0, index);
            index = index + 1;
            // Details panel for specific pain, at root position 5, directly after its checkbox row
            // at position 4.
            StackLayout specificPainLayout_ = new StackLayout { IsVisible = false };

            if (isSpecific)
            {
                specificPainLayout_.IsVisible = true;
            }
            intensityLevelLbl = addElements.addLabels("Intensity Level", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            specificPainLayout_.Children.Add(intensityLevelLbl);

            intensityLevelSpecific = new Entry { Placeholder = "Enter Here", Text = specificIntensityLevel };
            specificPainLayout_.Children.Add(intensityLevelSpecific);

            intensityLevelLbl = addElements.addLabels("Frequency", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            specificPainLayout_.Children.Add(intensityLevelLbl);
            list.Clear();
            list.Add("Chronic"); list.Add("Sporadic"); list.Add("Breakthrough");
            selectedNoPain.Clear();
            selectedNoPain.Add(specificFrequency);
            specificPainFrequencyLayout = radioGroup.createRadioGroup(list, selectedNoPain, tappedRadioBtn, "specificPainFrequency");

            specificPainLayout_.Children.Add(specificPainFrequencyLayout);
            intensityLevelLbl = addElements.addLabels("Does specific pain affect sleep?", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            specificPainLayout_.Children.Add(intensityLevelLbl);
            list.Clear();
            list.Add("Yes"); list.Add("No");
            selectedNoPain.Clear();
            selectedNoPain.Add(specificSleep);
            // Built with `createRadioGroupThree`, unlike the general sleep question.
            // `Addbtn_Clicked` still reads it through `radioGroup.GetSelectedValue`.
            specificPainSleepLayout = radioGroup.createRadioGroupThree(list, selectedNoPain, tappedRadioBtn, "specificPainSleep");
            specificPainLayout_.Children.Add(specificPainSleepLayout);
            intensityLevelLbl = addElements.addLabels("What brings relief from specific pain?", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            specificPainLayout_.Children.Add(intensityLevelLbl);
            
            painReliefSpecific = new Entry { Placeholder = "", Text = reliefspecificText };

            specificPainLayout_.Children.Add(painReliefSpecific);

            intensityLevelLbl = addElements.addLabels("Location of specific pain?", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            specificPainLayout_.Children.Add(intensityLevelLbl);
            
            specificPainLocation = new Entry { Placeholder = "", Text = locationSpecificText };

            specificPainLayout_.Children.Add(specificPainLocation);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(specificPainLayout_, 0, index);
            index = index + 1;


            intensityLevelLbl = addElements.addLabels("Past Specific Pain", "#000000", 10);

            intensityLevelLbl.FontSize = intensityLevelLbl.FontSize + 3;
            intensityLevelLbl.TextDecorations = TextDecorations.Underline;
            intensityLevelLbl.FontAttributes = FontAttributes.Italic;
            intensityLevelLbl.Margin = new Thickness(0, 10, 0, 10);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(intensityLevelLbl, 0, index);
            index = index + 1;
            // A fresh recognizer wired to the same handler; any label text other than "Past
            // General Pain" is treated as the specific history.
            tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureGeneralPainChanges_Tapped;
            intensityLevelLbl.GestureRecognizers.Add(tapGestureRecognizer);
            /*----*/

            /*Client attending a pain clinic?*/
            intensityLevelLbl = addElements.addLabels("Pain Clinic", "#000000", 10);

            intensityLevelLbl.FontSize = intensityLevelLbl.FontSize + 3;

            intensityLevelLbl.FontAttributes = FontAttributes.Bold;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(intensityLevelLbl, 0, index);
            index = index + 1;
            /*-----*/
            intensityLevelLbl = addElements.addLabels("Does client attending a pain clinic?", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes"); list.Add("No");
            selectedNoPain.Clear();
            selectedNoPain.Add((attendingClinicText));
            // ClassId "isPainClinic" is the key `TappedRadio_Tapped` checks to show or hide
            // `woundLayout`.
            painClinicLayout = radioGroup.createRadioGroup(list, selectedNoPain, tappedRadioBtn, "isPainClinic");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(intensityLevelLbl, 0, index);
            index = index + 1;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(painClinicLayout, 0, index);
            index = index + 1;
            // Sets the starting visibility of the clinic details from the loaded answer;
            // `woundLayout` starts hidden.
            if (attendingClinicText.Equals("Yes"))
            {
                woundLayout.IsVisible = true;

            }

            /*wound layout*/
            /*----*/
            intensityLevelLbl = addElements.addLabels("Clinic Name", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;
            
            // Prefilled with the loaded clinic name, which is copied only when the loaded answer
            // was "Yes".
            clinicName = new Entry { Placeholder = "Enter Here", Text = clinicNameText };
            woundLayout.Children.Add(intensityLevelLbl);
            woundLayout.Children.Add(clinicName);
            /*--*/
            intensityLevelLbl = addElements.addLabels("Visit Frequency", "#000000", 10);
            intensityLevelLbl.FontAttributes = FontAttributes.Bold;

            visitFrequency = new Entry { Placeholder = "Enter Here", Text = visitFrequencyText };
            woundLayout.Children.Add(intensityLevelLbl);
            woundLayout.Children.Add(visitFrequency);
            /*----*/

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Root position 10. The no-pain handler reaches this panel as the no-pain row's
            // position plus 10.
            root.Children.Add(woundLayout, 0, index);
            index = index + 1;

            /*Button*/
            Button addBtn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold };

            addBtn.TextColor = Color.White;

            addBtn.FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            addBtn.BackgroundColor = Xamarin.Forms.Color.FromHex("#FF5A09");
            addBtn.Margin = new Thickness(10, 10, 10, 10);
            addBtn.HorizontalOptions = LayoutOptions.Fill;
            // Uses a larger font size on iOS only.
            if (Device.RuntimePlatform == Device.iOS)
            {
                // code specific to iOS
                addBtn.FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            // Added last, so every input field is already assigned before a save can be triggered.
            addBtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(addBtn, 0, index);
            index = index + 1;
            /*--*/
            Content = new ScrollView() { Content = root };
            indicator.IsRunning = false; indicator.IsVisible = false;
        }

        /// <summary>
        /// Opens the pain history page for this client. The tapped label's text decides the type:
        /// "Past General Pain" gives "general_pain", and anything else gives "specific_pain".
        /// </summary>
        private void TapGestureGeneralPainChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Assumes the sender is the label the recognizer was attached to; a failed cast is
                // only reported to analytics.
                Label selectedRadio = (Label)sender;
                string type = "";
                if (selectedRadio.Text.Equals("Past General Pain"))
                {
                    type = "general_pain";
                }
                else
                {
                    type = "specific_pain";
                }

                Navigation.PushAsync(new PastPainHistory(clientIndex, type));

            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class", "Pain/TapGestureGeneralPainChanges_Tapped" }, });
            }
        }

        /// <summary>
        /// Replaces the application's root page with the profile home page, which drops the current
        /// navigation stack.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {


            Xamarin.Forms.Application.Current.MainPage = new QualaVio.Views.Home.profileHome();


        }
        /// <summary>
        /// Toggles a checkbox row and shows or hides the panels that depend on it. The first
        /// attempt assumes the row sits directly in a StackLayout. The rows on this page sit in a
        /// Grid inside a StackLayout, so that cast fails and the catch performs the real work.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout selectedCheckBox = (StackLayout)sender;


                // Expects the tapped row to sit directly in a StackLayout. When that cast
                // fails, the catch block below handles the tap instead.
                StackLayout wholeLayout = (StackLayout)selectedCheckBox.Parent;
                StackLayout subLayout = new StackLayout { };
                // Each checkbox row is expected to hold its image at child 0 and its label at
                // child 1.
                Image imgCheck = (Image)selectedCheckBox.Children[0];
                Label checkBoxLable = (Label)selectedCheckBox.Children[1];

                // The checked state is read from the image source's string form, which is "File: "
                // plus the file name. The file names must therefore match exactly those the
                // builders assign.
                if ((imgCheck.Source).ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    imgCheck.Source = "NU_check_box_Checked.png";

                    if (checkBoxLable.Text.Equals("Other"))
                    {
                        subLayout.IsVisible = true;
                    }
                }
                else if ((imgCheck.Source).ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    imgCheck.Source = "NU_check_box_Unchecked.png";

                    subLayout.IsVisible = false;

                }
                else if ((imgCheck.Source).ToString().Equals("File: NU_arrowRight.png"))
                {
                }



            }
            catch (Exception)
            {

                try
                {
                    StackLayout selectedCheckBox = (StackLayout)sender;
                    Label checkBoxLable = (Label)selectedCheckBox.Children[1];
                    // Climbs from the row to its Grid, then to the group's StackLayout, which is
                    // the child added to `root`.
                    StackLayout parentLayout = (StackLayout)((Grid)selectedCheckBox.Parent).Parent;
                    int child_index = 0;
                    StackLayout child_Layout = new StackLayout { };
                    try
                    {
                        if (checkBoxLable.Text.ToString().Contains("General Pain") || checkBoxLable.Text.ToString().Contains("Specific Pain"))
                        {
                            // For the general or specific rows, the details panel is the next
                            // child of `root`. For example, the general checkbox at position 1
                            // gives its panel at position 2.
                            child_index = root.Children.IndexOf(parentLayout);
                            child_Layout = (StackLayout)(root.Children[child_index + 1]);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    Image imgCheck = (Image)selectedCheckBox.Children[0];
                    Label checkBoxTxtLable = (Label)selectedCheckBox.Children[1];

                    if ((imgCheck.Source).ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        imgCheck.Source = "NU_check_box_Checked.png";
                        if (checkBoxLable.Text.ToString().Contains("General Pain") || checkBoxLable.Text.ToString().Contains("Specific Pain"))
                        {
                            child_Layout.IsVisible = true;
                        }
                        else if (checkBoxLable.Text.ToString().Contains("No Reports of Pain"))
                        {
                            checkBoxLable.FontAttributes = FontAttributes.Bold;

                            int index_NoPain = root.Children.IndexOf(parentLayout);
                            // Offsets follow the root order set in `GetClientsPainData`. With
                            // no-pain at position 0, these resolve to the general details (2), the
                            // specific details (5) and the clinic details (10).
                            var child_Layout_General = (StackLayout)(root.Children[index_NoPain + 2]);
                            var child_Layout_Specific = (StackLayout)(root.Children[index_NoPain + 5]);
                            var child_Layout_Clinic = (StackLayout)(root.Children[index_NoPain + 10]);
                            var child_Layout_Wound = (StackLayout)(root.Children[index_NoPain + 10]);

                            // Checking "No Reports of Pain" hides the detail panels; their entries
                            // keep their text, but `Addbtn_Clicked` skips them while this box is
                            // checked.
                            child_Layout_General.IsVisible = false;
                            child_Layout_Specific.IsVisible = false;
                            child_Layout_Clinic.IsVisible = false;
                            child_Layout_Wound.IsVisible = false;

                        }
                    }
                    else if ((imgCheck.Source).ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        imgCheck.Source = "NU_check_box_Unchecked.png";
                        if (checkBoxLable.Text.ToString().Contains("General Pain") || checkBoxLable.Text.ToString().Contains("Specific Pain"))
                        {
                            child_Layout.IsVisible = false;
                        }
                        else if (checkBoxLable.Text.ToString().Contains("No Reports of Pain"))
                        {
                            checkBoxLable.FontAttributes = FontAttributes.Bold;

                            int index_NoPain = root.Children.IndexOf(parentLayout);
                            var child_Layout_General = (StackLayout)(root.Children[index_NoPain + 2]);
                            var child_Layout_Specific = (StackLayout)(root.Children[index_NoPain + 5]);
                            var child_Layout_Clinic = (StackLayout)(root.Children[index_NoPain + 10]);
                            var child_Layout_Wound = (StackLayout)(root.Children[index_NoPain + 10]);

                            child_Layout_General.IsVisible = false;
                            child_Layout_Specific.IsVisible = false;
                            child_Layout_Clinic.IsVisible = false;
                            child_Layout_Wound.IsVisible = false;
                        }

                    }
                    else if ((imgCheck.Source).ToString().Equals("File: NU_arrowRight.png"))
                    {
                    }
                }
                catch (Exception)
                {

                }

            }

        }

        /// <summary>
        /// Lays option rows three to a grid row in columns 0, 1 and 2. For example, five options
        /// land at (0,0), (1,0), (2,0), (0,1) and (1,1). All rows start unchecked and share the one
        /// recognizer passed in.
        /// </summary>
        public Grid createRadioGroup3(List<string> list, TapGestureRecognizer radioBtn, string id)
        {

            /*Row main*/

            Grid mainLayout = new Grid
            {
                ClassId = id,
                RowSpacing = 0,
                ColumnSpacing = 5
            };

            int row = 0;


            // Only one star-height row definition is declared up front, whatever the option count.
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });



            for (int i = 0; i < list.Count; i++)
            {


                StackLayout radioLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label radioLbl = addElements.addLabels(list[i], "#000000", 10);

                radioLbl.VerticalTextAlignment = TextAlignment.Center;


                var radioImg = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };

                radioLayout.Children.Add(radioImg);
                radioLayout.GestureRecognizers.Add(radioBtn);
                radioLayout.Children.Add(radioLbl);


                if (i % 3 == 0)
                {
                    mainLayout.Children.Add(radioLayout, 0, row);
                }
                else if (i % 3 == 1)
                {
                    mainLayout.Children.Add(radioLayout, 1, row);
                }
                else if (i % 3 == 2)
                {
                    mainLayout.Children.Add(radioLayout, 2, row);
                    row++;
                }


            }
            return mainLayout;
        }
        /// <summary>
        /// Toggles a sub-group checkbox. When the row sits in a StackLayout, the Grid placed right
        /// after it is shown on check and hidden on uncheck. Otherwise only the image flips.
        /// </summary>
        void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            /*Condition*/
            try
            {
                StackLayout selectedCheckBox = (StackLayout)sender;
                StackLayout wholeLayout = new StackLayout { };

                int position_checkbox = 0;
                bool isParent = false;


                try
                {
                    wholeLayout = (StackLayout)selectedCheckBox.Parent;
                    position_checkbox = wholeLayout.Children.IndexOf(selectedCheckBox);
                }
                catch (Exception)
                {
                    isParent = true;
                }

                Image imgCheck = (Image)selectedCheckBox.Children[0];
                Label checkBoxLable = (Label)selectedCheckBox.Children[1];



                if ((imgCheck.Source).ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    imgCheck.Source = "NU_check_box_Checked.png";


                    // Relies on the layout built by `createCheckboxSubGroup` without isOther: each
                    // row is followed immediately by its sub-grid. A different next child makes
                    // the cast throw, and the outer catch swallows it.
                    if (isParent == false)
                    {
                        ((Grid)wholeLayout.Children[position_checkbox + 1]).IsVisible = true;
                    }




                }
                else if ((imgCheck.Source).ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    imgCheck.Source = "NU_check_box_Unchecked.png";

                    if (isParent == false)
                    {
                        ((Grid)wholeLayout.Children[position_checkbox + 1]).IsVisible = false;
                    }



                }
                else if ((imgCheck.Source).ToString().Equals("File: NU_arrowRight.png"))
                {


                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Single-choice radio behaviour: tapping the chosen option clears it, leaving no choice,
        /// and tapping another checks it and unchecks the rest. No try/catch is used here, so every
        /// child of the group must be a StackLayout whose child 0 is an Image.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {

            StackLayout selectedRadio = (StackLayout)sender;

            Label selectedLbl = (Label)selectedRadio.Children[1];
            Grid radioGroup = (Grid)selectedRadio.Parent;
            int position_ = radioGroup.Children.IndexOf(selectedRadio);

            Image radioImg = (Image)selectedRadio.Children[0];
            if ((radioImg.Source).ToString().Equals("File: NU_checked_radio.png"))
            {
                radioImg.Source = "NU_radio_unchecked.png";

                // Clearing the pain clinic answer also hides the clinic details.
                if (radioGroup.ClassId.Equals("isPainClinic"))
                {
                    woundLayout.IsVisible = false;
                }
                else if (radioGroup.ClassId.Equals("programPerforms"))
                {

                }

            }
            else
            {
                // Rebuilds the state of every option from scratch. For example, tapping "No"
                // checks option 1, unchecks option 0, and hides the clinic details.
                for (int i = 0; i < radioGroup.Children.Count; i++)
                {

                    Image img = (Image)((StackLayout)radioGroup.Children[i]).Children[0];

                    if (i == position_)
                    {
                        img.Source = "NU_checked_radio.png";

                        if (radioGroup.ClassId.Equals("isPainClinic"))
                        {

                            if (selectedLbl.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (selectedLbl.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else if (radioGroup.ClassId.Equals("programPerforms"))
                        {

                        }

                    }
                    else
                    {
                        img.Source = "NU_radio_unchecked.png";
                    }
                }

            }
        }

        /// <summary>
        /// Each list entry is "label,state"; only the exact state "Checked" gives a checked box. An
        /// entry without a comma throws on `arr[1]`, and the method then returns null. Items go
        /// three to a row.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {
            try
            {
                StackLayout tUDDS = new StackLayout { };
                Grid mainLayout = new Grid
                {
                    ClassId = id,
                    ColumnSpacing = 15,
                };
                int row = 0;



                for (int i = 0; i < list.Count; i++)
                {


                    StackLayout radioLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] arr = ((list[i].Split(',')));



                    Label checkBoxLbl = addElements.addLabels(arr[0], "#000000", 10);

                    checkBoxLbl.VerticalTextAlignment = TextAlignment.Center;

                    string checkBoxCondition = "";

                    if (arr[1].Equals("Checked"))
                        checkBoxCondition = "NU_check_box_Checked.png";
                    else
                        checkBoxCondition = "NU_check_box_Unchecked.png";

                    var radioImg = new Image { Source = checkBoxCondition, WidthRequest = 20, HeightRequest = 20 };

                    radioLayout.Children.Add(radioImg);
                    radioLayout.GestureRecognizers.Add(radioBtn);
                    radioLayout.Children.Add(checkBoxLbl);



                    // One row and three column definitions are added per item. Four items, for
                    // example, give four rows and twelve column definitions, although only columns
                    // 0 to 2 are used.
                    mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    if (i % 3 == 0)
                    {
                        mainLayout.Children.Add(radioLayout, 0, row);
                    }
                    else if (i % 3 == 1)
                    {
                        mainLayout.Children.Add(radioLayout, 1, row);
                    }
                    else
                    {
                        mainLayout.Children.Add(radioLayout, 2, row);
                        row++;
                    }





                }
                tUDDS.Children.Add(mainLayout);

                if (includeOthers)
                {
                    // Hidden free-text entry for an "Other" choice. It replaces the shared
                    // `otherLimitation` field.
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    tUDDS.Children.Add(otherLimitation);
                }
                return tUDDS;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Builds a vertical list of checkbox rows from "label,state" entries. Without isOther,
        /// each row is followed by a hidden Grid of sub-options from `subList`, all in one row, one
        /// column per item, which is the pairing `subCheckBoxclicked_Tapped` expects. With isOther,
        /// rows use the page's `checkBoxclicked` recognizer, no sub-grids are added, and one hidden
        /// "Other" entry is appended. Bad entries make it return null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {
            try
            {
                StackLayout main = new StackLayout { };
                StackLayout mainLayout = new StackLayout
                {
                    ClassId = id,

                };



                for (int i = 0; i < list.Count; i++)
                {


                    StackLayout radioLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] arr = ((list[i].Split(',')));



                    Label checkBoxLbl = addElements.addLabels(arr[0], "#000000", 10);

                    checkBoxLbl.VerticalTextAlignment = TextAlignment.Center;

                    string checkBoxCondition = "";

                    if (arr[1].Equals("Checked"))
                        checkBoxCondition = "NU_check_box_Checked.png";
                    else
                        checkBoxCondition = "NU_check_box_Unchecked.png";

                    var radioImg = new Image { Source = checkBoxCondition, WidthRequest = 20, HeightRequest = 20 };

                    radioLayout.Children.Add(radioImg);
                    if (!isOther)
                    {
                        radioLayout.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        radioLayout.GestureRecognizers.Add(checkBoxclicked);
                    }

                    radioLayout.Children.Add(checkBoxLbl);

                    Grid subGrid = new Grid { IsVisible = false };





                    // The sub-grid is created and filled either way, but it is only added to the
                    // tree when isOther is false.
                    if (addSubgroup)
                    {

                        for (int j = 0; j < subList.Count; j++)
                        {
                            StackLayout subradioLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };



                            string[] sub_arr = ((subList[j].Split(',')));

                            Label subLbl = addElements.addLabels(sub_arr[0], "#000000", 10);
                            subLbl.VerticalTextAlignment = TextAlignment.Center;
                            string subCondition = "";

                            if (sub_arr[1].Equals("Checked"))
                                subCondition = "NU_check_box_Checked.png";
                            else
                                subCondition = "NU_check_box_Unchecked.png";

                            Image subImg = new Image { Source = subCondition, WidthRequest = 20, HeightRequest = 20 };



                            subradioLayout.Children.Add(subImg);
                            // Sub-option rows use the recognizer passed in, not the main checkbox
                            // one.
                            subradioLayout.GestureRecognizers.Add(radioBtn);
                            subradioLayout.Children.Add(subLbl);
                            subGrid.Children.Add(subradioLayout, j, 0);



                        }
                    }

                    mainLayout.Children.Add(radioLayout);
                    if (!isOther)
                    {
                        mainLayout.Children.Add(subGrid);
                    }

                }
                main.Children.Add(mainLayout);

                if (isOther)
                {
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    main.Children.Add(otherLimitation);
                }
                return main;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shape of both service responses. Json.NET fills `ResponseCode` and `list` from the body;
        /// `list` stays null when the body has no list.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }

            public Exam_Pain_Model[] list { get; set; }

        }
    }
}
