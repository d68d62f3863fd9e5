/*
 * Loads a client's saved nutrition assessment from a web service, shows it as an editable
 * Xamarin.Forms form, and posts the edited form back. The constructor starts ServiceCallGetData,
 * which copies the response into the str fields and three label lists and then calls createUI.
 * createUI reads those values to preselect radio groups, tick boxes and prefill entries, and it
 * stores each control in a field. ServiceSaveData later reads the same control fields, builds a
 * Req_Nutrition and posts it; on response code 102 it records the Nutrition tab as checked in
 * AssessmentsView.AllTabsList and in the local database. The tap handlers flip radio and checkbox
 * images by comparing image file names, and they show or hide the inputs that depend on a choice.
 */
namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Nutritions
{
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
    using Segment;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Nutrition : ContentPage
    {

        /// <summary>
        /// Spinner that replaces the whole page Content while either web request runs; each request
        /// path later puts a ScrollView around root back as Content.
        /// </summary>
        private ActivityIndicator indicator;
        /// <summary>
        /// addElements builds the styled labels and buttons used throughout createUI.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// radioGroup and checkbox build the radio grids and checkbox groups, and later read back
        /// which options are selected.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// Task rows sent in Req_Nutrition.taskList; cleared at the start of each save so a second
        /// Save press doesn't resend the rows of the first.
        /// </summary>
        List<AddNutriTaskList> nutriTaskList = new List<AddNutriTaskList>();

        /// <summary>
        /// Each grid/string pair below belongs to one radio question. createUI builds the grid and
        /// preselects the string's value when it isn't blank. ServiceSaveData then overwrites the
        /// string with the grid's current selection before sending it.
        /// </summary>
        Grid gridAppetite = null;
        string strAppetite = "";
        Grid gridWeightChange = null;
        string strWeightChange = "";
        Grid gridChange = null;
        string strChange = "";
        Grid gridNutrition = null;
        string strNutrition = "";
        Grid gridTubal = null;
        string strTubal = "";

        /// <summary>
        /// Task-schedule questions: each string is the chosen frequency for one task, and that task
        /// is matched by a fixed name in both ServiceCallGetData and ServiceSaveData.
        /// </summary>
        Grid gridFluids = null;
        string strFluids = "";
        Grid gridMeals = null;
        string strMeals = "";
        Grid gridEduDiet = null;
        string strEduDiet = "";
        Grid gridAEating = null;
        string strAEating = "";
        Grid gridMFood = null;
        string strMFood = "";
        Grid gridMCooking = null;
        string strMCooking = "";
        Grid gridOral = null;
        string strOral = "";
        /// <summary>
        /// Choking risk and the two assist-level questions are sent as plain fields of
        /// Req_Nutrition, not as task rows.
        /// </summary>
        Grid gridChocking = null;
        string strChocking = "";
        Grid gridLevelChewing = null;
        string strLevelChewing = "";
        Grid gridMeal = null;
        string strMeal = "";

        /// <summary>
        /// Text copied from the loaded record and used only as initial Text or visibility in
        /// createUI; what gets saved is read from the controls, not from these strings.
        /// </summary>
        string strPrescrDiet = "";
        string strSuggestDiet = "";
        string strAdditionalDiet = "";
        string strTubeFeeding = "";
        string strReasonChange = "";
        string strSupplement = "";
        string strNutritionNeeds = "";
        string strFluidSpecific = "";
        string strMealsSpecifics = "";
        string strEduSpecifics = "";
        string strAEatSpecifics = "";
        string strMFoodSpecifics = "";
        string strMCookSpecifics = "";
        string strOralSpecifics = "";




        /// <summary>
        /// One recognizer of each kind is shared by every row it is attached to; the handlers find
        /// the tapped row through the sender argument, so a single instance serves all groups.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();

        Picker surgeryPicker1 = new Picker() { Title = "Select" };
        Picker surgeryPicker2 = new Picker() { Title = "Select" };


        /// <summary>
        /// Containers returned by the checkbox helper; ServiceSaveData hands them back to the
        /// helper to learn which boxes are ticked.
        /// </summary>
        StackLayout prescribeLayout1;
        StackLayout prescribeLayout2;
        StackLayout educatedLayout1;
        StackLayout educatedLayout2;




        /// <summary>
        /// Free-text entries shown while the Other box of the prescribed or suggested diet group is
        /// ticked; their text replaces the label Other in the saved diet list.
        /// </summary>
        Entry prescribedDiet;
        Entry suggestedDiet;

        /// <summary>
        /// reasonChange lives inside woundLayout next to the Gain/Loss group; its text is sent only
        /// when a type of change is selected.
        /// </summary>
        Entry reasonChange;
        Entry tubeSchedule;
        /// <summary>
        /// Assigned by createCheckboxGroup or createCheckboxSubGroup when they add an Other entry,
        /// so each such call replaces the previous one.
        /// </summary>
        Entry otherLimitation;

        /// <summary>
        /// Specifics editors for the seven tasks, each in a Frame under its frequency group; a
        /// task's specifics are sent only when that task has a frequency selected.
        /// </summary>
        Editor fluidSpecifics;
        Editor prepareMealSpecific;
        Editor educateDietSpecific;
        Editor eatingAssistSpecific;
        Editor monitorStorageSpecific;
        Editor cookingEquipmentSpecific;
        Editor oralHygieneSpecific;
        Editor supplementsTaken;
        Editor nutritionalNeeds;
     
        DatePicker dateLastBM;
     


        /// <summary>
        /// Single-column grid holding every form row in order; createUI adds one Auto RowDefinition
        /// and one child per row, using index as the row number.
        /// </summary>
        Grid root = new Grid() { Margin = new Thickness(20, 10, 20, 5) };
        Editor mobilityNotes;
        Editor groomingNotes;
        Editor upperNotes;
        Editor lowerNotes;
        Editor bathingNotes;
        /// <summary>
        /// Scratch option list that createUI reuses for each group: it is cleared and refilled
        /// before most questions, so a group has to be built from it before the next Clear.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row of root; createUI increments it after each child, so rows appear in the
        /// order the code adds them.
        /// </summary>
        int index;
        /// <summary>
        /// Hidden section holding the Gain/Loss group and the reason entry; it is shown when the
        /// weight-change answer is Yes, either on load or by tap.
        /// </summary>
        StackLayout woundLayout = new StackLayout() { IsVisible = false };
        /// <summary>
        /// Position of this client in the Date_Shifts arrays, used to look up the care client id
        /// and appointment id for both requests and for the tab record.
        /// </summary>
        private int clientIndex;

        /// <summary>
        /// Shared database manager; used after a successful save to store the checked-tab list.
        /// </summary>
        DBConnection dBConnection = null;
      

        /// <summary>
        /// The spinner is created before InitializeComponent, and the three tap recognizers are
        /// wired before any rows exist, because createUI attaches these same instances to the rows
        /// it builds.
        /// </summary>
        public Nutrition(int clientIndex)
        {
            indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            subCheckBoxclicked.Tapped += subCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // Reports a screen view to Segment analytics, keyed by the phone number held in
            // Settings.
            Analytics.Client.Screen(Settings.MobilePhone, "Nutrition Screen", new Segment.Model.Properties() {
                { "type", "QualaVio App" }
            });
            // The shared option list has to exist before createUI runs, because createUI adds its
            // first options without clearing the list.
            list = new List<string>();
            // Not awaited: the constructor returns while the request runs. The form fields stay
            // null until createUI is called from ServiceCallGetData, or below if that call fails.
            ServiceCallGetData().ContinueWith(t =>
            {
                // A faulted task means ServiceCallGetData threw, for example from
                // EnsureSuccessStatusCode on an error status or from a missing nurseId; if that
                // happened before createUI, the page is still showing the spinner.
                if (t.IsFaulted)
                {
                    // The continuation may run off the UI thread, so building views is sent back
                    // to the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // createUI only appends rows to root, so checking for existing children
                        // keeps the form from being built twice.
                        if (root.Children.Count == 0)
                        {
                            // Empty lists give a form with no boxes ticked; radio preselection and
                            // entry text come from whatever the str fields hold at this point.
                            createUI(new List<string>(), new List<string>(), new List<string>());
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Swaps Application.MainPage for a new profileHome, so this page is dropped rather than
        /// popped.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome(); //go back to home page 
        }

        /// <summary>
        /// Reads every control, builds a Req_Nutrition and posts it. The spinner replaces the form
        /// during the call, and root is put back before any result alert, so the edited values
        /// remain. Any exception outside the two inner handlers, including a non-success HTTP
        /// status, ends in the outer catch with a Data not saved alert and an analytics event.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // root keeps all controls while the spinner is shown, so nothing has to be rebuilt
            // afterwards.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                Req_Nutrition dataJson = new Req_Nutrition();
                // careClientuuid and strAppointmentId are both indexed by clientIndex, so both
                // arrays must hold this client at that position.
                dataJson.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                // Indexing Application.Current.Properties throws KeyNotFoundException if nurseId
                // was never stored; the outer catch then reports the save as failed.
                dataJson.nurseUuid = Application.Current.Properties["nurseId"].ToString();

                // Each selection is read one at a time in form order. A blank result means the
                // question is left out of the request.
                strAppetite = await radioGroup.GetSelectedValue(gridAppetite);
                strWeightChange = await radioGroup.GetSelectedValue(gridWeightChange);
                strChange = await radioGroup.GetSelectedValue(gridChange);

                strNutrition = await radioGroup.GetSelectedValue(gridNutrition);
                strTubal = await radioGroup.GetSelectedValue(gridTubal);

                //tasks
                strFluids = await radioGroup.GetSelectedValue(gridFluids);
                strMeals = await radioGroup.GetSelectedValue(gridMeals);
                strEduDiet = await radioGroup.GetSelectedValue(gridEduDiet);
                strAEating = await radioGroup.GetSelectedValue(gridAEating);
                strMFood = await radioGroup.GetSelectedValue(gridMFood);
                strMCooking = await radioGroup.GetSelectedValue(gridMCooking);
                strOral = await radioGroup.GetSelectedValue(gridOral);

                strChocking = await radioGroup.GetSelectedValue(gridChocking);
                strLevelChewing = await radioGroup.GetSelectedValue(gridLevelChewing);
                strMeal = await radioGroup.GetSelectedValue(gridMeal);


                // Only answered questions are assigned; unanswered ones keep whatever value
                // Req_Nutrition starts with.
                if (!string.IsNullOrWhiteSpace(strAppetite))
                {
                    dataJson.appetiteIs = strAppetite;
                }
                if (!string.IsNullOrWhiteSpace(strWeightChange))
                {
                    dataJson.hasClientHadSignificantWeightChange = strWeightChange;
                }
                // The reason is sent only together with a type of change, so text typed with no
                // Gain or Loss selected is dropped. Answering No hides the section but clears
                // neither control.
                if (!string.IsNullOrWhiteSpace(strChange))
                {
                    dataJson.typeOfChange = strChange;
                    dataJson.reasonForChange = reasonChange.Text;

                }
                if (!string.IsNullOrWhiteSpace(strNutrition))
                {
                    dataJson.nourishmentIsConsumedBy = strNutrition;
                }
                if (!string.IsNullOrWhiteSpace(strTubal))
                {
                    dataJson.responsibleForFeeding = strTubal;
                }

                // The inner try keeps a failure while building the task list from stopping the
                // save: on error the text fields are blanked and the request still goes out.
                try
                {
                    nutriTaskList.Clear();
                    // These three texts are sent exactly as typed, empty or not, unlike the radio
                    // answers, which are skipped when blank.
                    dataJson.tubeFeedingSchedule = tubeSchedule.Text;
                    dataJson.supplementsTaken = supplementsTaken.Text;
                    dataJson.nutritionNeeds = nutritionalNeeds.Text;

                    // A task row is added only when its frequency is chosen, so typed specifics
                    // for a task with no frequency are dropped. Example: Fluids set to Daily with
                    // specifics by bed and Meals unanswered gives one row: Keep fluids within
                    // reach, Daily, by bed.
                    if (!string.IsNullOrWhiteSpace(strFluids))
                    {
                        AddNutriTaskList list = new AddNutriTaskList();
                        list.taskName = "Keep fluids within reach";
                        list.frequency = strFluids;
                        list.specifics = fluidSpecifics.Text;
                        nutriTaskList.Add(list);
                    }

                    if (!string.IsNullOrWhiteSpace(strMeals))
                    {
                        AddNutriTaskList list1 = new AddNutriTaskList();
                        list1.taskName = "Prepare Meals/Clean Up";
                        list1.frequency = strMeals;
                        list1.specifics = prepareMealSpecific.Text;
                        nutriTaskList.Add(list1);
                    }

                    if (!string.IsNullOrWhiteSpace(strEduDiet))
                    {
                        AddNutriTaskList list2 = new AddNutriTaskList();
                        list2.taskName = "Educate on Diet";
                        list2.frequency = strEduDiet;
                        list2.specifics = educateDietSpecific.Text;
                        nutriTaskList.Add(list2);
                    }
                    if (!string.IsNullOrWhiteSpace(strAEating))
                    {
                        AddNutriTaskList list3 = new AddNutriTaskList();
                        // Sent with a lowercase e; ServiceCallGetData matches this name ignoring
                        // case, which it does for no other task name.
                        list3.taskName = "Assist with eating";
                        list3.frequency = strAEating;
                        list3.specifics = eatingAssistSpecific.Text;
                        nutriTaskList.Add(list3);
                    }
                    if (!string.IsNullOrWhiteSpace(strMFood))
                    {
                        AddNutriTaskList list4 = new AddNutriTaskList();
                        list4.taskName = "Monitor Food Storage";
                        list4.frequency = strMFood;
                        list4.specifics = monitorStorageSpecific.Text;
                        nutriTaskList.Add(list4);
                    }
                    if (!string.IsNullOrWhiteSpace(strMCooking))
                    {
                        AddNutriTaskList list5 = new AddNutriTaskList();
                        list5.taskName = "Monitor Cooking Equipment";
                        list5.frequency = strMCooking;
                        list5.specifics = cookingEquipmentSpecific.Text;
                        nutriTaskList.Add(list5);
                    }
                    if (!string.IsNullOrWhiteSpace(strOral))
                    {
                        AddNutriTaskList list6 = new AddNutriTaskList();
                        // This task name string is matched literally by ServiceCallGetData when
                        // loading, so a change here must be made there too. The on-screen label
                        // Assist with Oral Hygiene is spelled differently and plays no part in
                        // saving or loading.
                        list6.taskName = "Assist with Oral Hygienie";
                        list6.frequency = strOral;
                        list6.specifics = oralHygieneSpecific.Text;
                        nutriTaskList.Add(list6);
                    }
                    // If an earlier line in this block throws, these three assignments and the
                    // taskList below are skipped, though answers assigned before the block stay
                    // set.
                    if (!string.IsNullOrWhiteSpace(strChocking))
                    {
                        dataJson.isClientAtRiskForChokings = strChocking;
                    }
                    if (!string.IsNullOrWhiteSpace(strLevelChewing))
                    {
                        dataJson.assistLevelForEatingChewingSwallowings = strLevelChewing;
                    }
                    if (!string.IsNullOrWhiteSpace(strMeal))
                    {
                        dataJson.assistLevelForMealPreparations = strMeal;
                    }

                    // Assigned last, so the task list reaches the request only if every step above
                    // it succeeded.
                    dataJson.taskList = nutriTaskList;
                }
                catch (Exception e2)
                {
                    // Resets the free-text fields to empty strings; radio answers assigned before
                    // the failure stay in dataJson.
                    dataJson.additionalSuggestedDiet = "";
                    dataJson.reasonForChange = "";
                    dataJson.tubeFeedingSchedule = "";
                    dataJson.supplementsTaken = "";
                    dataJson.nutritionNeeds = "";
                }


                // Each ticked label of the prescribed group becomes one AddPrescribedList, and the
                // Other box is replaced by the typed text when there is any. Example: ticking
                // Diabetic and Other with the text Gluten free gives Diabetic/No and Gluten
                // free/Yes; with the entry blank it gives Diabetic/No and Other/No.
                List<string> presDietList = await checkbox.GetSelectedValue(prescribeLayout1);
                List<string> prescriDietList1 = new List<string>();

                for (int i = 0; i < presDietList.Count; i++)
                {
                    AddPrescribedList addPrelist = new AddPrescribedList();
                    addPrelist.dietName = presDietList[i];
                    addPrelist.isOther = "No";

                    try
                    {
                        // Text typed and then hidden by unticking Other is ignored, because Other
                        // is then no longer among the selected labels.
                        if (!string.IsNullOrWhiteSpace(prescribedDiet.Text))
                        {
                            if (presDietList[i].Equals("Other"))
                            {
                                addPrelist.dietName = prescribedDiet.Text;
                                addPrelist.isOther = "Yes";
                            }
                        }
                        else
                        {
                            addPrelist.isOther = "No";
                        }

                    }
                    catch (Exception e1)
                    {
                        // Reached only if reading the entry throws; the diet then keeps its label
                        // and is marked as not other.
                        addPrelist.isOther = "No";
                    }

                    dataJson.prescribedDietList.Add(addPrelist);

                }


                // Same mapping as the prescribed list, using the suggested group and the
                // suggestedDiet entry.
                List<string> suggestDietList = await checkbox.GetSelectedValue(prescribeLayout2);
                List<string> suggestedDietList1 = new List<string>();


                for (int i = 0; i < suggestDietList.Count; i++)
                {
                    AddSuggestedList addSuggestlist = new AddSuggestedList();

                    addSuggestlist.dietName = suggestDietList[i];
                    addSuggestlist.isOther = "No";
                    try
                    {

                        if (!string.IsNullOrWhiteSpace(suggestedDiet.Text))
                        {
                            if (suggestDietList[i].Equals("Other"))
                            {
                                addSuggestlist.dietName = suggestedDiet.Text;
                                addSuggestlist.isOther = "Yes";
                            }
                        }
                        else
                        {
                            addSuggestlist.isOther = "No";
                        }
                    }
                    catch (Exception e1)
                    {
                        addSuggestlist.isOther = "No";
                    }

                    dataJson.suggestedDietList.Add(addSuggestlist);

                }


                // Each ticked education statement is sent as a turm. On load, createUI ticks a
                // statement only if a returned turm equals its full text exactly.
                List<string> turmsEducated = await checkbox.GetVerticalSelectedValue(educatedLayout1);



                for (int i = 0; i < turmsEducated.Count; i++)
                {
                    AddTurmList list = new AddTurmList();
                    list.turm = turmsEducated[i];
                    dataJson.turmList.Add(list);
                }

                using (HttpClient client = new HttpClient())
                {

                    string contentType = "application/json";
                    string urlAddress = "";
                    urlAddress = Webservices_Consts.Webservices_url + Webservices_Consts.urlAddNutritionInfomation;

                    // The body is dataJson serialized with Json.NET and sent as UTF-8 JSON; a new
                    // HttpClient is made and disposed for each save.
                    var response = await client.PostAsync(urlAddress,
                        new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                    var postString = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    // Throws HttpRequestException on a non-success status before the body is read,
                    // which sends control to the outer catch.
                    response.EnsureSuccessStatusCode();
                    var jsonResult = await response.Content.ReadAsStringAsync();

                    // If the body doesn't deserialize into a status with a responseCode, the
                    // member access below also lands in the outer catch, showing Data not saved.
                    Response_Status status = JsonConvert.DeserializeObject<Response_Status>(jsonResult);

                    string code = status.responseCode;

                    // The form is restored before the result alert, so the user comes back to
                    // their edited values whatever the response code.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };

                    // The service's code and message are tracked before the success check, so
                    // rejected saves are logged as well.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS " + Webservices_Consts.urlAddNutritionInfomation, new Segment.Model.Properties() {
                        { "User Email", Settings.Email },
                        { "Response Code", status.responseCode },
                        { "Response Message", status.responseMessage },

                    });

                    // 102 is the code both requests in this file treat as success; any other code
                    // leaves the form as it is and only shows Data not saved.
                    if (code.Equals("102"))
                    {
                       
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                      

                        // on Success code 102
                        try
                        {
                            // Runs after the success alert is dismissed. Each successful save
                            // increments the shared exam tab count and appends a new AddCheckTabs
                            // entry, so saving twice adds two entries.
                            RecurringAssessment_Home.ExamTabCount += 1;

                            CheckTabsModel list = new CheckTabsModel();
                            AddCheckTabs addCheck = new AddCheckTabs();
                            addCheck.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheck.isTabChecked = true;
                            addCheck.examTabCount = RecurringAssessment_Home.ExamTabCount;
                            addCheck.tabName = "Nutrition";
                            list.DataList.Add(addCheck);

                            // AllTabsList is static state shared with the assessment screens; the
                            // whole list, not just this entry, is stored with the table row below.
                            AssessmentsView.AllTabsList.Add(addCheck);

                            CheckedTabs_Table saveTab = new CheckedTabs_Table();
                            saveTab.TabName = "Nutrition";
                            saveTab.AppointmentId = Date_Shifts.strAppointmentId[clientIndex];
                            saveTab.IsTabChecked = true;
                            saveTab.ListCheckedTabs = AssessmentsView.AllTabsList;

                            // Failures while recording the tab are swallowed, and the user has
                            // already been told the data was added.
                            await dBConnection.AddCheckedTabs(saveTab);
                        }
                        catch (Exception error44)
                        {

                        }

                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }

                }

            }
            catch (Exception err_5334)
            {
                // Undoes the spinner the same way as the success path so the form stays editable
                // after a failure. The alert is awaited before the analytics call, so tracking
                // waits until the user dismisses it.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS " + Webservices_Consts.urlAddNutritionInfomation, new Segment.Model.Properties() {
                    { "User Email", Settings.Email },
                    { "Exception ", err_5334.StackTrace },
                    { "Exception Message", err_5334.Message },


                });
            }
        }


        /// <summary>
        /// Fetches the saved record by posting the client and nurse ids, copies it into the str
        /// fields and three label lists, and then builds the form with createUI. Errors before the
        /// inner try, such as network errors, a non-success status, a missing nurseId or
        /// unparseable JSON, propagate to the caller, where the constructor's continuation builds
        /// an empty form. Errors inside the try are tracked, and createUI still runs with whatever
        /// has been collected.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            using (HttpClient client = new HttpClient())
            {

                string contentType = "application/json";
                JObject json = new JObject();

                // The request body is a small JObject carrying the same two ids that
                // ServiceSaveData sends.
                json.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                json.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                var response = await client.PostAsync(
                    Webservices_Consts.Webservices_url + Webservices_Consts.urlgetNutritioninformation,
                    new StringContent(json.ToString(), Encoding.UTF8, contentType));
                response.EnsureSuccessStatusCode();
                var jsonResult = await response.Content.ReadAsStringAsync();
                Response_Nutrition dateResponse = JsonConvert
                    .DeserializeObject<Response_Nutrition>(jsonResult);

                // Content becomes a ScrollView while root is still empty; createUI fills root
                // afterwards and sets Content again when it is done.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                // Label lists handed to createUI: labels to tick in the prescribed and suggested
                // diet groups, and the education statements to tick.
                List<string> limitations = new List<string>();
                List<string> suggestDiet = new List<string>();
                List<string> turnCheckbox = new List<string>();

                try
                {

                    // Tracked before the code check, so responses with a code other than 102 are
                    // logged too.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS " + Webservices_Consts.urlgetNutritioninformation, new Segment.Model.Properties() {
                        { "User Email", Settings.Email },
                        { "Response Code", dateResponse.responseCode },
                        { "Response Message", dateResponse.responseMessage },

                    });

                    // Only a 102 response fills the fields and lists; any other code leaves them
                    // at their current values before the form is built.
                    if (dateResponse.responseCode.Equals("102"))
                    {
                        // The three lists are cleared at the start of each record, so with several
                        // records only the last record's boxes are ticked. Fields assigned
                        // unconditionally take the last record's values, while the Other texts and
                        // task values are set only when found and can carry over from an earlier
                        // record.
                        foreach (DataGastroList list in dateResponse.list)
                        {
                            limitations.Clear();
                            suggestDiet.Clear();
                            turnCheckbox.Clear();

                            if (list.prescribedDietList != null)
                            {
                                for (int i = 0; i < list.prescribedDietList.Count; i++)
                                {
                                    // The stored dietName is added for every entry. For an Other
                                    // diet the label Other is added as well, so that box is
                                    // ticked, and the text is kept for the entry. Example: Gluten
                                    // free with isOther Yes adds Gluten free and Other to
                                    // limitations and sets strPrescrDiet to Gluten free.
                                    limitations.Add(list.prescribedDietList[i].dietName);

                                    if (!string.IsNullOrWhiteSpace(list.prescribedDietList[i].isOther))
                                    {
                                        // isOther is compared ignoring case, so Yes, yes and YES
                                        // all count; a blank or null value is treated as not
                                        // other.
                                        if (list.prescribedDietList[i].isOther.Equals("yes", StringComparison.OrdinalIgnoreCase))
                                        {
                                            strPrescrDiet = list.prescribedDietList[i].dietName;
                                            limitations.Add("Other");
                                        }
                                    }

                                }
                            }

                            if (list.suggestedDietList != null)
                            {
                                for (int i = 0; i < list.suggestedDietList.Count; i++)
                                {
                                    suggestDiet.Add(list.suggestedDietList[i].dietName);
                                    if (!string.IsNullOrWhiteSpace(list.suggestedDietList[i].isOther))
                                    {
                                        if (list.suggestedDietList[i].isOther.Equals("yes", StringComparison.OrdinalIgnoreCase))
                                        {
                                            strAdditionalDiet = list.suggestedDietList[i].dietName;
                                            suggestDiet.Add("Other");
                                        }
                                    }
                                }
                            }

                            // Plain answers are copied straight into the fields createUI uses for
                            // preselection and entry text; a null value leaves the control
                            // unselected or empty.
                            strAppetite = list.appetiteIs;
                            strWeightChange = list.hasClientHadSignificantWeightChange;
                            strChange = list.typeOfChange;
                            strReasonChange = list.reasonForChange;
                            strNutritionNeeds = list.nutritionNeeds;
                            strTubal = list.responsibleForFeeding;
                            strTubeFeeding = list.tubeFeedingSchedule;

                            strChocking = list.isClientAtRiskForChokings;
                            strLevelChewing = list.assistLevelForEatingChewingSwallowings;
                            strMeal = list.assistLevelForMealPreparations;

                            strSupplement = list.supplementsTaken;
                            strNutrition = list.nourishmentIsConsumedBy;

                            // Each task row is matched by name to one frequency field and one
                            // specifics field; a name that matches none of them is ignored.
                            for (int i = 0; i < list.taskList.Count; i++)
                            {
                                if (list.taskList[i].taskName.Equals("Keep fluids within reach"))
                                {
                                    strFluids = list.taskList[i].frequency;
                                    strFluidSpecific = list.taskList[i].specifics;
                                }
                                if (list.taskList[i].taskName.Equals("Prepare Meals/Clean Up"))
                                {
                                    strMeals = list.taskList[i].frequency;
                                    strMealsSpecifics = list.taskList[i].specifics;
                                }

                                if (list.taskList[i].taskName.Equals("Educate on Diet"))
                                {
                                    strEduDiet = list.taskList[i].frequency;
                                    strEduSpecifics = list.taskList[i].specifics;
                                }

                                // Matched ignoring case, which lets the lowercase name written by
                                // ServiceSaveData load back into this task.
                                if (list.taskList[i].taskName.Equals("Assist with Eating", StringComparison.OrdinalIgnoreCase))
                                {
                                    strAEating = list.taskList[i].frequency;
                                    strAEatSpecifics = list.taskList[i].specifics;
                                }

                                if (list.taskList[i].taskName.Equals("Monitor Food Storage"))
                                {
                                    strMFood = list.taskList[i].frequency;
                                    strMFoodSpecifics = list.taskList[i].specifics;
                                }

                                if (list.taskList[i].taskName.Equals("Monitor Cooking Equipment"))
                                {
                                    strMCooking = list.taskList[i].frequency;
                                    strMCookSpecifics = list.taskList[i].specifics;
                                }

                                if (list.taskList[i].taskName.Equals("Assist with Oral Hygienie"))
                                {
                                    strOral = list.taskList[i].frequency;
                                    strOralSpecifics = list.taskList[i].specifics;
                                }

                            }

                            // Turm texts are passed on unchanged; createUI compares them with its
                            // two fixed statements.
                            if (list.turmList != null)
                            {
                                for (int i = 0; i < list.turmList.Count; i++)
                                {
                                    turnCheckbox.Add(list.turmList[i].turm);
                                }
                            }


                        }
                    }
                }
                catch (Exception e234)
                {
                    // Errors while reading the response are only reported to analytics; the form
                    // is still built below from whatever the lists and fields hold at that point.
                    Analytics.Client.Track(Settings.MobilePhone, "Exception of WS " + Webservices_Consts.urlgetNutritioninformation, new Segment.Model.Properties() {
                        { "User Email", Settings.Email },
                        { "Exception ", e234.StackTrace },
                        { "Exception Message", e234.Message },


                    });
                }
                // The awaits above resume on the context captured when the constructor started
                // this call, which lets createUI build views here.
                createUI(limitations, suggestDiet, turnCheckbox);
            }
        }

        /// <summary>
        /// Builds every form row into root in a fixed order, preselects answers from the str
        /// fields, ticks boxes from the three lists, and then shows root in a ScrollView. It must
        /// run once, after the fields are filled: it appends to root and to the shared list without
        /// clearing them first, and it assigns the control fields that ServiceSaveData and the tap
        /// handlers read.
        /// </summary>
        private void createUI(List<string> checkBoxLimitations, List<string> checkBoxSuggestDiet, List<string> checkBoxTurms)
        {
            Label label = addElements.addLabels("Prescribed Diet", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;


            // Options of the prescribed diet group; the label Other is what ServiceSaveData and
            // CheckBoxclicked_Tapped test for, so it must keep that exact text.
            list.Add("Regular");
            list.Add("Diabetic");
            list.Add("Low Sodium");
            list.Add("Low Fat");
            list.Add("Low Cholesterol");
            list.Add("Renal");
            list.Add("Low Sugar");
            list.Add("Soft Food");
            list.Add("No Spicy Food");
            list.Add("Mechanical");
            list.Add("Thickened Liquids");
            list.Add("Other");

            // CheckBoxclicked_Tapped toggles prescribedDiet when the ClassId of the tapped row's
            // parent is canDo, the id passed here.
            prescribeLayout1 = checkbox.createCheckboxGroupLimitationThree(list, checkBoxLimitations, new Entry(), checkBoxclicked, "canDo");

            // Visible on load only when a saved Other diet text exists, matching the Other box
            // that ServiceCallGetData ticks for that text.
            prescribedDiet = new Entry { Placeholder = "Enter Here", Text = strPrescrDiet, IsVisible = false };
            if (!string.IsNullOrWhiteSpace(strPrescrDiet))
            {
                prescribedDiet.IsVisible = true;
            }
            else
            {
                prescribedDiet.IsVisible = false;
            }
            // Every row is Auto height and goes in column 0 at index, which then advances to the
            // next row.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(prescribeLayout1, 0, index);
            index++;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(prescribedDiet, 0, index);
            index++;

            label = addElements.addLabels("Suggested Diet", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Regular");
            list.Add("Diabetic");
            list.Add("Low Sodium");
            list.Add("Low Fat");
            list.Add("Low Cholesterol");
            list.Add("Renal");
            list.Add("Low Sugar");
            list.Add("Soft Food");
            list.Add("No Spicy Food");
            list.Add("Mechanical");
            list.Add("Thickened Liquids");
            list.Add("Other");

            // Uses the same tap recognizer as the prescribed group; the id SuggestedDiet routes an
            // Other tick to suggestedDiet instead.
            prescribeLayout2 = checkbox.createCheckboxGroupLimitationThree(list, checkBoxSuggestDiet, new Entry(), checkBoxclicked, "SuggestedDiet");

            suggestedDiet = new Entry { Placeholder = "Enter Here", Text = strAdditionalDiet, IsVisible = false};

            if (!string.IsNullOrWhiteSpace(strAdditionalDiet))
            {
                suggestedDiet.IsVisible = true;
            }
            else
            {
                suggestedDiet.IsVisible = false;
            }

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(prescribeLayout2, 0, index);
            index++;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(suggestedDiet, 0, index);
            index++;


            list.Clear();
            list.Add("Good");
            list.Add("Fair");
            list.Add("Poor");
            list.Add("Anorexic");

            label = addElements.addLabels("Client's appetite is?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            // Holds at most one saved answer for the current question and is passed to the radio
            // builder with its options; it is cleared and reused for each later question.
            List<string> 
                intUrinationData = new List<string>();

            if (!string.IsNullOrWhiteSpace(strAppetite))
            {
                intUrinationData.Add(strAppetite);
            }

            // AssistChair is not an id TappedRadio_Tapped acts on, so tapping here only moves the
            // selection.
            gridAppetite = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "AssistChair");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridAppetite, 0, index);
            index++;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            label = addElements.addLabels("Has client had a significant weight change in the last 3 months?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            intUrinationData.Clear();


            if (!string.IsNullOrWhiteSpace(strWeightChange))
            {
                intUrinationData.Add(strWeightChange);
                // A saved Yes shows the type and reason of the change, as tapping Yes does.
                woundLayout.IsVisible = strWeightChange.Equals("Yes");
            }

            // ClassId "changesLast" is what TappedRadio_Tapped tests to show the type and reason
            // of the change on Yes and hide them on No.
            gridWeightChange = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "changesLast");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridWeightChange, 0, index);
            index++;

            label = addElements.addLabels("If yes, what type of changes?", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Gain");
            list.Add("Loss");
            intUrinationData.Clear();

            if (!string.IsNullOrWhiteSpace(strChange))
            {
                intUrinationData.Add(strChange);
            }

            // Added to woundLayout rather than to root, so it is shown and hidden together with
            // that section.
            gridChange = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "changesDone");

            woundLayout.Children.Add(label);
            woundLayout.Children.Add(gridChange);
            label = addElements.addLabels("Reason for Change", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            // Prefilled with the saved reason even when the section starts hidden.
            reasonChange = new Entry { Placeholder = "Enter Here", Text = strReasonChange };
            woundLayout.Children.Add(label);
            woundLayout.Children.Add(reasonChange);

            // The whole change section takes a single root row, even while it is hidden.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(woundLayout, 0, index);
            index++;

            label = addElements.addLabels("Nutrition Route", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            label = addElements.addLabels("Nourishment is consumed by", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            list.Clear();
            list.Add("Mouth");
            list.Add("Nasogastric Tube");
            list.Add("Jejunostomy");
            list.Add("Gastrostomy");

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strNutrition))
            {
                intUrinationData.Add(strNutrition);
            }


            // gridNutrition and gridTubal share the id nourishment; TappedRadio_Tapped has no
            // branch for it, so the shared id has no effect on tap behaviour.
            gridNutrition = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "nourishment");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridNutrition, 0, index);
            index++;

            label = addElements.addLabels("If tubal, who is responsible for feeding?", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;


            list.Clear();
            list.Add("Son");
            list.Add("Daughter");
            list.Add("Spouse");
            list.Add("Brother");
            list.Add("Sister");
            list.Add("Grand Daughter");
            list.Add("Grand Son");
            list.Add("Others");

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strTubal))
            {
                intUrinationData.Add(strTubal);
            }


            gridTubal = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "nourishment");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridTubal, 0, index);
            index++;

            // The two education statements; their exact text is what gets saved as turms and
            // compared on load.
            list.Clear();
            list.Add("Educated client that aides will not put medications in a tubal feeding.");
            list.Add("Educated client that aides will not provide tubal feedings unless trained as a proxy caregiver. Additional costs for this service will apply");

            // Each statement gets a state suffix after a comma for the checkbox builder. Example:
            // if the saved turms hold only the first statement, the list becomes the first
            // statement with Checked and the second with UnChecked; with no saved turms both get
            // Unchecked.
            if (checkBoxTurms.Count == 0)
            {
                list.Clear();
                list.Add("Educated client that aides will not put medications in a tubal feeding.," + "Unchecked");
                list.Add("Educated client that aides will not provide tubal feedings unless trained as a proxy caregiver. Additional costs for this service will apply," + "Unchecked");
                checkBoxTurms = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // IndexOf is an exact, case-sensitive match, so a saved turm with different
                    // wording or spacing leaves its box unticked.
                    if (checkBoxTurms.IndexOf(list[i]) < 0)
                    {

                        string strStatement = list[i];
                        // RemoveAt followed by Insert at the same position rewrites the entry in
                        // place, so the loop index and Count stay valid.
                        list.RemoveAt(i);
                        // In createCheckboxGroup, which parses the same label,state format, any
                        // state other than Checked shows the unticked image, so UnChecked and
                        // Unchecked read the same there.
                        list.Insert(i, strStatement + "," + "UnChecked");


                    }
                    else
                    {
                        string strStatement = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, strStatement + "," + "Checked");

                    }
                }
                // checkBoxTurms now refers to the shared list field, which is cleared again for
                // the task options below, so the builder on the next line has to use it before
                // then.
                checkBoxTurms = list;

            }


            educatedLayout1 = checkbox.createCheckboxGroupOne(checkBoxTurms, checkBoxclicked, "educated1");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(educatedLayout1, 0, index);
            index++;

            label = addElements.addLabels("Tube feeding schedule", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            tubeSchedule = new Entry { Placeholder = "Enter here", Text = strTubeFeeding };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(tubeSchedule, 0, index);
            index++;


            // One set of frequency options is shared by all seven task groups; list is not touched
            // again until the choking question.
            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("PRN");
            list.Add("Not Required");


            label = addElements.addLabels("Nutrition Task Schedule", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            // All seven tasks and their Specifics editors go into this one stack, which becomes a
            // single root row.
            StackLayout nutritionTask = new StackLayout { Margin = new Thickness(6, 0, 0, 0) };


            label = addElements.addLabels("Keep fluids within reach", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strFluids))
            {
                intUrinationData.Add(strFluids);
            }

            // The ids passed to the task groups match their editor names, but TappedRadio_Tapped
            // has no branch for them, so they only label the grids.
            gridFluids = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "fluidSpecifics");


            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(gridFluids);


            label = addElements.addLabels("Specifics", "#000000", 10);
            // The Frame gives the editor a border, and AutoSize lets the editor grow as text is
            // typed.
            Frame frame = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            fluidSpecifics = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strFluidSpecific };
            frame.Content = fluidSpecifics;
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(frame);

            label = addElements.addLabels("Prepare Meals/Clean Up", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strMeals))
            {
                intUrinationData.Add(strMeals);
            }

            gridMeals = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "prepareMealSpecific");
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(gridMeals);


            label = addElements.addLabels("Specifics", "#000000", 10);
            frame = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            prepareMealSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strMealsSpecifics };
            frame.Content = prepareMealSpecific;
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(frame);


            label = addElements.addLabels("Educate on Diet", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strEduDiet))
            {
                intUrinationData.Add(strEduDiet);
            }

            gridEduDiet = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "educateDietSpecific");
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(gridEduDiet);


            label = addElements.addLabels("Specifics", "#000000", 10);
            frame = new Frame
            {
                Padding = 5,
        BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            educateDietSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strEduSpecifics };
            frame.Content = educateDietSpecific;
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(frame);


            label = addElements.addLabels("Assist with Eating", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strAEating))
            {
                intUrinationData.Add(strAEating);
            }

            gridAEating = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "eatingAssistSpecific");
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(gridAEating);


            label = addElements.addLabels("Specifics", "#000000", 10);
            frame = new Frame
            {
                Padding = 5,
        BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            eatingAssistSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strAEatSpecifics };
            frame.Content = eatingAssistSpecific;
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(frame);


            label = addElements.addLabels("Monitor Food Storage", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strMFood))
            {
                intUrinationData.Add(strMFood);
            }

            gridMFood = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "monitorStorageSpecific");
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(gridMFood);


            label = addElements.addLabels("Specifics", "#000000", 10);
            frame = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            monitorStorageSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strMFoodSpecifics };
            frame.Content = monitorStorageSpecific;
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(frame);

            
            label = addElements.addLabels("Monitor Cooking Equipment", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strMCooking))
            {
                intUrinationData.Add(strMCooking);
            }

            gridMCooking = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "cookingEquipmentSpecific");
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(gridMCooking);


            label = addElements.addLabels("Specifics", "#000000", 10);
            frame = new Frame
            {
                Padding = 5,
        BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            cookingEquipmentSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strMCookSpecifics };
            frame.Content = cookingEquipmentSpecific;
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(frame);


            // The label reads Hygiene, while the task name that is saved and matched is the
            // Hygienie string in ServiceSaveData and ServiceCallGetData.
            label = addElements.addLabels("Assist with Oral Hygiene", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strOral))
            {
                intUrinationData.Add(strOral);
            }

            gridOral = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "oralHygieneSpecific");
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(gridOral);


            label = addElements.addLabels("Specifics", "#000000", 10);
            frame = new Frame
            {
                Padding = 5,
        BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            oralHygieneSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strOralSpecifics };
            frame.Content = oralHygieneSpecific;
            nutritionTask.Children.Add(label);
            nutritionTask.Children.Add(frame);
            // Added after the last task, so the whole task block fills one root row.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(nutritionTask, 0, index);
            index++;

            label = addElements.addLabels("Supplements taken by client", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            frame = new Frame
            {
                Padding = 5,
        BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            supplementsTaken = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strSupplement };
            frame.Content = supplementsTaken;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame, 0, index);
            index++;



            label = addElements.addLabels("Nutrition Needs", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;

            frame = new Frame
            {
                Padding = 5,
        BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false
            };
            nutritionalNeeds = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strNutritionNeeds };
            frame.Content = nutritionalNeeds;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame, 0, index);
            index++;


            label = addElements.addLabels("Is client at risk for choking?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;


            list.Clear();
            list.Add("Yes");
            list.Add("No");
            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strChocking))
            {
                intUrinationData.Add(strChocking);
            }
            // chokingRisk has no branch in TappedRadio_Tapped; the answer is only read back at
            // save time.
            gridChocking = radioGroup.createRadioGroupFour(list, intUrinationData, tappedRadioBtn, "chokingRisk");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(gridChocking, 0, index);
            index++;


            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strLevelChewing))
            {
                intUrinationData.Add(strLevelChewing);
            }
            label = addElements.addLabels("Assist Level for Eating, Chewing, and Swallowing", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
     
            // Both assist-level questions use createRadioGroup rather than createRadioGroupFour,
            // with the same four options.
            gridLevelChewing = radioGroup.createRadioGroup(list, intUrinationData, tappedRadioBtn, "assistLevel");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Both rows are reserved before the label and the group are placed, which gives the
            // same layout as adding them one at a time.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;
            root.Children.Add(gridLevelChewing, 0, index);
            index++;


            label = addElements.addLabels("Assist Level for Meal Preparation", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            intUrinationData.Clear();
            if (!string.IsNullOrWhiteSpace(strMeal))
            {
                intUrinationData.Add(strMeal);
            }
            // list still holds the four assist levels from the previous question, so it is reused
            // without being refilled.
            gridMeal = radioGroup.createRadioGroup(list, intUrinationData, tappedRadioBtn, "assistLevel");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;
            root.Children.Add(gridMeal, 0, index);
            index++;




            // This label is the link to the history page: the tap recognizer below is attached to
            // the label itself.
            label = addElements.addLabels("Past Nutrition Records", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.TextDecorations = TextDecorations.Underline;
            label.FontAttributes = FontAttributes.Italic;
            label.Margin = new Thickness(0, 10, 0, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label, 0, index);
            index++;
            // A recognizer of its own, not one of the shared ones, because only this label opens
            // the history.
            TapGestureRecognizer createClientTap3 = new TapGestureRecognizer();
            createClientTap3.Tapped += (s, e) =>
            {
                TapGestureNutritionsChanges_Tapped(s, e);
            };
            label.GestureRecognizers.Add(createClientTap3);




            // The Save button is the last row; its handler starts ServiceSaveData.
            Button addLocation = addElements.addButtons("Save", "#000000", 20);
            addLocation.BackgroundColor = Color.FromHex("#FF5A09");
            addLocation.FontAttributes = FontAttributes.Bold;
            addLocation.Clicked += Addbtn_Clicked;
            addLocation.Margin = new Thickness(0, 10, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(addLocation, 0, index);
            index++;


            // Shows the finished form; this also replaces the empty ScrollView that
            // ServiceCallGetData set before calling here.
            Content = new ScrollView { Content = root };

        }

        /// <summary>
        /// Pushes the past nutrition history for the same clientIndex. The push isn't awaited, so
        /// the try only sees exceptions thrown before the push reaches its asynchronous part.
        /// </summary>
        private void TapGestureNutritionsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {

                Navigation.PushAsync(new QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory.PastNutritionsHistory(clientIndex));
            }
            catch (Exception ee) { }
        }
        /// <summary>
        /// Starts ServiceSaveData without awaiting it. The save catches and reports its own
        /// failures, so this try only covers anything thrown before its first await.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                ServiceSaveData(); // For save the data 

            }
            catch (Exception ee)
            {

            }
        }

        /// <summary>
        /// Toggles the tapped checkbox row and shows or hides the matching Other entry. It tries
        /// three layouts in turn: parent and grandparent as StackLayouts, then the parent as a
        /// Grid, then just the row; a failed cast in one attempt falls through to the next catch.
        /// Each row must hold an Image at index 0 and a Label at index 1.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout selectclcked = (StackLayout)sender;
                StackLayout parent = (StackLayout)selectclcked.Parent;
                StackLayout grandparent = (StackLayout)parent.Parent;
                StackLayout others = new StackLayout();

                Image check = (Image)selectclcked.Children[0];
                Label text = (Label)selectclcked.Children[1];

                // The state is read from the image: a file image source prints as File: followed
                // by its file name, so only images set from these file names match, and a source
                // set any other way matches neither branch.
                if (check.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    check.Source = "NU_check_box_Checked.png";
                    if (text.Text.Equals("Other"))
                    {
                        others.IsVisible = true;
                    }

                    // Only the Other label of these two groups has an entry to toggle; every other
                    // label just flips its image.
                    if (parent.ClassId.Equals("SuggestedDiet"))
                    {
                        if (text.Text.Equals("Other"))
                        {
                            suggestedDiet.IsVisible = true;
                        }

                    }

                    else if (parent.ClassId.Equals("canDo"))
                    {
                        
                        if (text.Text.Equals("Other"))
                        {
                            prescribedDiet.IsVisible = true;
                        }
                    }


                }
                else if (check.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // Unticking Other hides the entry but keeps its text; ServiceSaveData then
                    // ignores that text, because Other is no longer among the selected labels.
                    check.Source = "NU_check_box_Unchecked.png";
                    others.IsVisible = false;

                    if (parent.ClassId.Equals("SuggestedDiet"))
                    {
                        if (text.Text.Equals("Other"))
                        {
                            suggestedDiet.IsVisible = false;
                        }

                    }
                    else if (parent.ClassId.Equals("canDo"))
                    {
                        if (text.Text.Equals("Other"))
                        {
                            prescribedDiet.IsVisible = false;
                        }
                    }
                }
                else if (check.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }
            }
            catch (Exception er)
            {

                // Second attempt, for rows whose parent is a Grid, as in createCheckboxGroup.
                try
                {
                    StackLayout selectclcked = (StackLayout)sender;
                    Label Checktext = (Label)selectclcked.Children[1]; ;
                    Grid parent = (Grid)selectclcked.Parent;
                    StackLayout grandparent = (StackLayout)parent.Parent;
                    StackLayout others = new StackLayout();


                    int index = 0;
                    try
                    {
                        // Labels containing General Pain or Specific Pain use the root row right
                        // after the group's grandparent as their detail section; if that lookup
                        // fails, others stays a new layout that is not attached to any view.
                        if (Checktext.Text.ToString().Contains("General Pain") || Checktext.Text.ToString().Contains("Specific Pain"))
                        {
                            index = root.Children.IndexOf(grandparent);
                            others = (StackLayout)root.Children[index + 1];
                        }
                    }
                    catch (Exception rrr)
                    {

                    }

                    Image check = (Image)selectclcked.Children[0];
                    Label text = (Label)selectclcked.Children[1];

                    if (check.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        check.Source = "NU_check_box_Checked.png";
                        if (Checktext.Text.ToString().Contains("General Pain") || Checktext.Text.ToString().Contains("Specific Pain"))
                        {
                            others.IsVisible = true;
                        }


                        if (parent.ClassId.Equals("SuggestedDiet"))
                        {
                            if (text.Text.Equals("Other"))
                            {
                                suggestedDiet.IsVisible = true;
                            }

                        }

                        else if (parent.ClassId.Equals("canDo"))
                        {
                            if (text.Text.Equals("Other"))
                            {
                                prescribedDiet.IsVisible = true;
                            }
                        }
                    }
                    else if (check.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        check.Source = "NU_check_box_Unchecked.png";
                        if (Checktext.Text.ToString().Contains("General Pain") || Checktext.Text.ToString().Contains("Specific Pain"))
                        {
                            others.IsVisible = false;
                        }

                        if (parent.ClassId.Equals("SuggestedDiet"))
                        {
                            if (text.Text.Equals("Other"))
                            {
                                suggestedDiet.IsVisible = false;
                            }

                        }
                        else if (parent.ClassId.Equals("canDo"))
                        {
                            if (text.Text.Equals("Other"))
                            {
                                prescribedDiet.IsVisible = false;
                            }
                        }
                    }
                    else if (check.Source.ToString().Equals("File: NU_arrowRight.png"))
                    {

                    }
                }
                catch (Exception e1)
                {

                    // Last attempt: only the image is flipped, and no dependent view changes.
                    try
                    {
                        StackLayout selectclcked = (StackLayout)sender;

                        Image check = (Image)selectclcked.Children[0];
                        Label text = (Label)selectclcked.Children[1];


                        if (check.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                        {
                            check.Source = "NU_check_box_Checked.png";
                        }
                        else if (check.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                        {
                            check.Source = "NU_check_box_Unchecked.png";
                        }
                    }
                    catch (Exception r1)
                    {

                    }

                }
            }
        }

        /// <summary>
        /// Lays options out four per row: option i goes to column i % 4, and the row number
        /// advances after every fourth option. Example: six options fill row 0 with options 0 to 3
        /// and row 1 with options 4 and 5. Each option is a horizontal StackLayout of an Image and
        /// then a Label, the shape TappedRadio_Tapped expects, and all options share the given
        /// recognizer.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid radioGroup = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 5 };

            int count = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label label2 = addElements.addLabels(list[i], "#000000", 10);
                label2.VerticalTextAlignment = TextAlignment.Center;
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                layout.Children.Add(image);
                layout.GestureRecognizers.Add(radioBtn);
                layout.Children.Add(label2);
                radioGroup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                if (i % 4 == 0)
                {
                    radioGroup.Children.Add(layout, 0, count);
                }
                else if (i % 4 == 1)
                {
                    radioGroup.Children.Add(layout, 1, count);
                }
                else if (i % 4 == 2)
                {
                    radioGroup.Children.Add(layout, 2, count);
                }
                else
                {
                    radioGroup.Children.Add(layout, 3, count);
                    count++;
                }
            }

            return radioGroup;
        }

        /// <summary>
        /// Works like createRadioGroup4 with three columns: option i goes to column i % 3, and the
        /// row advances after every third option. Only one RowDefinition is declared, before the
        /// loop.
        /// </summary>
        public Grid createRadioGroup3(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid radioGroup = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 5 };

            int count = 0;
            radioGroup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label label2 = addElements.addLabels(list[i], "#000000", 10);
                label2.VerticalTextAlignment = TextAlignment.Center;
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                layout.Children.Add(image);
                layout.GestureRecognizers.Add(radioBtn);
                layout.Children.Add(label2);

                if (i % 3 == 0)
                {
                    radioGroup.Children.Add(layout, 0, count);
                }
                else if (i % 3 == 1)
                {
                    radioGroup.Children.Add(layout, 1, count);
                }
                else if (i % 3 == 2)
                {
                    radioGroup.Children.Add(layout, 2, count);
                    count++;
                }
            }

            return radioGroup;
        }

        /// <summary>
        /// Toggles a checkbox row and, when the row sits in a StackLayout, shows or hides the Grid
        /// right after it, which is where createCheckboxSubGroup puts each row's sub-options. If
        /// the parent is not a StackLayout, the row is treated as a main item and only its image
        /// flips.
        /// </summary>
        private void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout selectclcked = (StackLayout)sender;
                StackLayout parent = new StackLayout();
                int index = 0;
                bool isMain = false;
                try
                {
                    parent = (StackLayout)selectclcked.Parent;
                    index = parent.Children.IndexOf(selectclcked);
                }
                catch (Exception er3)
                {
                    isMain = true;
                }

                Image check = (Image)selectclcked.Children[0];
                Label text = (Label)selectclcked.Children[1];

                if (check.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    check.Source = "NU_check_box_Checked.png";
                    if (!isMain)
                    {
                        // Throws if the next sibling is not a Grid or there is none; the outer
                        // catch swallows it, and the image has already flipped by then.
                        Grid child = (Grid)parent.Children[index + 1];
                        child.IsVisible = true;
                    }

                }
                else if (check.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    check.Source = "NU_check_box_Unchecked.png";
                    if (!isMain)
                    {
                        Grid child = (Grid)parent.Children[index + 1];
                        child.IsVisible = false;
                    }
                }
                else if (check.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }
            }
            catch (Exception err)
            {

            }
        }

        /// <summary>
        /// Selects the tapped option in its Grid and clears the others, or clears the tapped option
        /// if it was already selected, so a question can be left unanswered. Every child of the
        /// Grid must be a StackLayout with its Image first, or a cast throws, and there is no catch
        /// here.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout selectclcked = (StackLayout)sender;

            Label label = (Label)selectclcked.Children[1];
            Grid parent = (Grid)selectclcked.Parent;
            int index = parent.Children.IndexOf(selectclcked);


            Image check = (Image)selectclcked.Children[0];

            if (check.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                check.Source = "NU_radio_unchecked.png";
                // Clearing the weight-change answer hides the change section but keeps its
                // Gain/Loss choice and its reason text.
                if (parent.ClassId.Equals("changesLast"))
                {
                    woundLayout.IsVisible = false;
                }
                else
                if (parent.ClassId.Equals("programPerforms"))
                {

                }
            }
            else
            {
                // Walks every option so that only the tapped one ends up checked; j is compared
                // with the tapped option's child index.
                for (int j = 0; j < parent.Children.Count; j++)
                {


                    Image check1 = (Image)((StackLayout)parent.Children[j]).Children[0];
                    if (j == index)
                    {
                        check1.Source = "NU_checked_radio.png";

                        if (parent.ClassId.Equals("changesLast"))
                        {
                            // The label text is compared exactly, so only the options Yes and No
                            // change the section.
                            if (label.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (label.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else
                        if (parent.ClassId.Equals("programPerforms"))
                        {

                        }
                    }
                    else
                    {
                        check1.Source = "NU_radio_unchecked.png";
                    }
                }

            }

        }

        /// <summary>
        /// Builds a three-column checkbox grid from label,state strings: the state Checked gives
        /// the ticked image and anything else the unticked one. Example: Renal,Checked then Soft
        /// Food,UnChecked then Other,Unchecked puts all three in row 0 with only Renal ticked. The
        /// string is split on every comma, so an item with no comma makes datastr[1] throw, and the
        /// catch then returns null. With includeOthers, a hidden entry is added below the grid and
        /// stored in otherLimitation.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id, bool includeOthers)
        {


            try
            {
                StackLayout mainLayout = new StackLayout();
                Grid checkboxGroup = new Grid { ClassId = id, ColumnSpacing = 15 };

                int count = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] datastr = list[i].Split(',');
                    Label label2 = addElements.addLabels(datastr[0], "#000000", 10);
                    label2.VerticalTextAlignment = TextAlignment.Center;

                    string img = "";

                    if (datastr[1].Equals("Checked"))
                    {
                        img = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        img = "NU_check_box_Unchecked.png";
                    }

                    Image image = new Image { Source = img, WidthRequest = 20, HeightRequest = 20 };
                    layout.Children.Add(image);
                    layout.GestureRecognizers.Add(radioBtn);
                    layout.Children.Add(label2);
                    checkboxGroup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    // Three column definitions are added on each pass, but children are only
                    // placed in columns 0 to 2.
                    checkboxGroup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    checkboxGroup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    checkboxGroup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    if (i % 3 == 0)
                    {
                        checkboxGroup.Children.Add(layout, 0, count);
                    }
                    else if (i % 3 == 1)
                    {
                        checkboxGroup.Children.Add(layout, 1, count);
                    }
                    else
                    {
                        checkboxGroup.Children.Add(layout, 2, count);
                        count++;
                    }
                }
                mainLayout.Children.Add(checkboxGroup);
                if (includeOthers)
                {
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    mainLayout.Children.Add(otherLimitation);
                }
                return mainLayout;
            }
            catch (Exception err_12)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a vertical list of checkbox rows from label,state strings. Without isOther, each
        /// row uses the given recognizer and is followed by a hidden Grid of sub-options, which
        /// subCheckBoxclicked_Tapped shows by taking the row's next sibling. With isOther, rows use
        /// checkBoxclicked and get no sub Grid, and a hidden otherLimitation entry is added at the
        /// end. Any parse error returns null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {


            try
            {
                StackLayout mainLayout = new StackLayout();
                StackLayout checkboxGroup = new StackLayout { ClassId = id };

                int count = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] datastr = list[i].Split(',');
                    Label label2 = addElements.addLabels(datastr[0], "#000000", 10);
                    label2.VerticalTextAlignment = TextAlignment.Center;

                    string img = "";

                    if (datastr[1].Equals("Checked"))
                    {
                        img = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        img = "NU_check_box_Unchecked.png";
                    }

                    Image image = new Image { Source = img, WidthRequest = 20, HeightRequest = 20 };
                    layout.Children.Add(image);
                    if (!isOther)
                    {
                        layout.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        layout.GestureRecognizers.Add(checkBoxclicked);
                    }

                    layout.Children.Add(label2);
                    // A sub Grid is created for every row but filled only when addSubgroup is set;
                    // the same subList fills every row, one option per column in row 0.
                    Grid subCheckLayout = new Grid { IsVisible = false };
                    if (addSubgroup)
                    {
                        for (int j = 0; j < subList.Count; j++)
                        {
                            StackLayout subLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };
                            string[] dataSublist = subList[j].Split(',');
                            Label sublabel = addElements.addLabels(dataSublist[0], "#000000", 10);
                            sublabel.VerticalTextAlignment = TextAlignment.Center;

                            if (dataSublist[1].Equals("Checked"))
                            {
                                img = "NU_check_box_Checked.png";
                            }
                            else
                            {
                                img = "NU_check_box_Unchecked.png";
                            }

                            Image subimage = new Image { Source = img, WidthRequest = 20, HeightRequest = 20 };
                            subLayout.Children.Add(subimage);
                            subLayout.GestureRecognizers.Add(radioBtn);
                            subLayout.Children.Add(sublabel);
                            subCheckLayout.Children.Add(subLayout, j, 0);
                        }
                    }
                    checkboxGroup.Children.Add(layout);
                    // Adding the sub Grid straight after its row keeps the index + 1 pairing that
                    // subCheckBoxclicked_Tapped relies on.
                    if (!isOther)
                    {
                        checkboxGroup.Children.Add(subCheckLayout);
                    }
                }
                mainLayout.Children.Add(checkboxGroup);

                if (isOther)
                {
                    otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                    mainLayout.Children.Add(otherLimitation);
                }
                return mainLayout;
            }
            catch (Exception err_12)
            {
                return null;
            }
        }
    }
}
