/*
 * Builds and runs the cardiovascular examination form for one client appointment, chosen by
 * clientIndex into the static Date_Shifts arrays. The first time the page appears,
 * GetClientsCardioData posts the client, nurse and appointment ids to a web service and copies any
 * saved answers into page fields. It then builds every row in code into the Grid root, and
 * SetPickersData fills the diagnosis and surgery pickers and reselects saved items. The tap
 * handlers change checkbox and radio images and show or hide the row that follows, and they tell
 * state by image file name. On SAVE, Addbtn_Clicked reads the widgets into an Exam_Cardio_Model,
 * and AddClientsCardioData posts it and, on response code "102", records the tab as checked
 * locally.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.CardiovascularPulmanry
{
    public partial class Cardiovascular : ContentPage
    {
        /// <summary>
        /// Spinner that replaces the whole page Content while loading or saving; the form is put
        /// back by wrapping root in a new ScrollView.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// Factory for the styled labels used as row headings and checkbox captions.
        /// </summary>
        AddElements addElements = new AddElements();
        int z;
        int i;

        /// <summary>
        /// Scratch list of captions, cleared and refilled for each group while the form is built.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row in root; each builder step adds an auto-height row definition and places
        /// its view at this index before increasing it.
        /// </summary>
        int index;
        /// <summary>
        /// The form's single column. The order of its children matters, because
        /// CheckBoxclicked_Tapped shows or hides root.Children[index + 1] after a "no …" checkbox.
        /// </summary>
        Grid root;
        /// <summary>
        /// One recognizer instance is attached to every checkbox row of the plain groups; the
        /// handler uses sender to find the tapped row.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Attached to the shortness-of-breath rows, whose sub-options sit in the child that
        /// follows the tapped row.
        /// </summary>
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Shown or hidden only by radio groups whose ClassId is "isBowel"; the capillary group
        /// uses "capillary" and leaves it alone.
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// Helpers that create the radio and checkbox groups and later read the selected values
        /// back from the same layouts.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        GetClientsData getClientsData = new GetClientsData();
        /// <summary>
        /// The single free-text box for the "Other" limitation. It lives for the life of the page,
        /// so both the loader and the tap handler can reach it; it is visible only while "Other" is
        /// ticked or saved text exists.
        /// </summary>
        Entry otherLimitation_1 = new Entry { Placeholder = "Enter Here", IsVisible = false };
        Entry heartSounds;
        Entry programSchedule;
        DatePicker dateLastBM;
        StackLayout noLimits;
        /// <summary>
        /// Kept as a field so that unticking "No Medical Cardiovascular Problems" can make it
        /// visible again directly.
        /// </summary>
        StackLayout limitationLayout;
        StackLayout shortOfBreadthActivity;
        StackLayout shortOfBreadthActivityWithoutActivity;
        StackLayout heartSoundsLayout;
        Editor otherNotes;
        StackLayout noSurgery;
        StackLayout nodxLayout;
        Grid capillaryFill;
        Picker dxPicker1;
        Picker dxPicker2;
        Picker surgeryPicker1;
        Picker surgeryPicker2;

        // Get Data Variables

        string firstDXText = "", twoDxText = "", firstSurgeryText = "", twoSurgeryText = "";
        /// <summary>
        /// Index into Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId, used by every
        /// request and by the tab bookkeeping.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Filled by GetClientsCardioData and read only while the form is built. True means the "no
        /// corresponding" box starts unticked and its pickers start visible, which is also the
        /// default when nothing is saved.
        /// </summary>
        bool isDx = true;
        bool isSurgery = true;
        string otherLimitsText = "", otherNotesText = "", capillaryRefillText = "";
        /// <summary>
        /// True when the saved record has doesHaveAnyLimitation "No"; the form then starts with the
        /// no-problems box ticked and the limitation list hidden.
        /// </summary>
        bool noLimitationExist = false;
        /// <summary>
        /// Captions to tick in the limitations group; entries from every returned record accumulate
        /// here.
        /// </summary>
        List<string> chekedLimitations = new List<string>();
        List<string> sobActive = new List<string>();
        List<string> sobInActive = new List<string>();
        List<string> heartSoundChecked = new List<string>();


        /// <summary>
        /// Reply shape shared by the get and add endpoints; only the get call reads list.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            public Exam_Cardio_Model[] list { get; set; }
        }

        DBConnection dBConnection;
        bool isLoaded;
        /// <summary>
        /// The data load is awaited before the pickers are filled, so saved choices are known
        /// first. Both run only the first time the page appears, so coming back from Past Notes
        /// or the Pulmonary tab keeps the unsaved answers.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // isLoaded is set before the first await, so a second OnAppearing during the first
                // load also returns early instead of building the form twice.
                if (isLoaded) { base.OnAppearing(); return; }
                isLoaded = true;
                await GetClientsCardioData();
                await SetPickersData();
                base.OnAppearing();
            }
            catch (Exception exc)
            {
                // Exceptions from loading or building the form are only logged here.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CardioWS/getCareClientCardiovascularInformation", new Properties().Add("User Email", Settings.Email).Add("Exception Message ", exc.Message).Add("Exception ", exc.StackTrace).Add("Exception class", "Cardiovascular/OnAppearing"));
            }
        }

        /// <summary>
        /// Only creates the pickers and wires the recognizers; no network call or layout building
        /// happens until OnAppearing.
        /// </summary>
        public Cardiovascular(int clientIndex)
        {
            InitializeComponent();
            this.clientIndex = clientIndex;
            dBConnection = DBConnection.DefaultManager;

            // Handlers are attached once here, and the same recognizer instances are then shared
            // by every group built later.
            subCheckBoxclicked.Tapped += SubCheckBoxclicked_Tapped;
            root = new Grid { Margin = new Thickness(20, 10, 20, 5) };

            // The pickers are created once so that SetPickersData and the form builder work on the
            // same instances; rebuilding them would drop the items and selections set later.
            dxPicker1 = new Picker { Title = "Select" };
            dxPicker2 = new Picker { Title = "Select" };
            surgeryPicker1 = new Picker { Title = "Select" };
            surgeryPicker2 = new Picker { Title = "Select" };

            checkBoxclicked.Tapped += this.CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += this.TappedRadio_Tapped;


        }



        /// <summary>
        /// Reads each group back into one Exam_Cardio_Model and hands it to AddClientsCardioData.
        /// Any exception in the reading or the posting lands in the catch below, which restores the
        /// form and shows an alert.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {

            // The spinner replaces the whole page, and the form comes back at the end of
            // AddClientsCardioData, or in the catch below when saving fails.
            this.Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            try
            {
                Exam_Cardio_Model cardioData = new Exam_Cardio_Model();
                // clientIndex must be inside the Date_Shifts arrays; an out-of-range index throws
                // and ends in the save-failed alert.
                cardioData.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                // Throws if no "nurseId" property has been stored for the application; the catch
                // below then reports that nothing was saved.
                cardioData.nurseUuid = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();
                cardioData.appointmentId = Date_Shifts.strAppointmentId[clientIndex];

                // The wording is inverted: a ticked "No corresponding Diagnosis" box sends "No",
                // and an unticked one sends "Yes" with the picker choices. GetClientsCardioData
                // maps "No" back to a ticked box.
                if ((await checkbox.GetSelectedValue(nodxLayout)).Count > 0)
                {
                    cardioData.noCorrespondingDXForCardio = "No";
                }
                else
                {
                    cardioData.noCorrespondingDXForCardio = "Yes";
                    try
                    {
                        // With nothing selected, SelectedItem is null and ToString throws; the
                        // empty catch then leaves this field unset.
                        if (!string.IsNullOrWhiteSpace(dxPicker1.SelectedItem.ToString()))
                        {
                            cardioData.firstCorrespondingDXForCardio = dxPicker1.SelectedItem.ToString();
                        }
                    }
                    catch (Exception) { }
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(dxPicker2.SelectedItem.ToString()))
                        {
                            cardioData.secondCorrespondingDXForCardio = dxPicker2.SelectedItem.ToString();
                        }
                    }
                    catch (Exception) { }
                }

                // Same inverted mapping as the diagnosis box: a ticked "No corresponding surgery"
                // box sends "No".
                if ((await checkbox.GetSelectedValue(noSurgery)).Count > 0)
                {
                    cardioData.noCorrespondingSurgery = "No";
                }
                else
                {
                    cardioData.noCorrespondingSurgery = "Yes";

                    try
                    {
                        if (!string.IsNullOrWhiteSpace(surgeryPicker1.SelectedItem.ToString()))
                        {
                            cardioData.firstCorrespondingSurgery = surgeryPicker1.SelectedItem.ToString();
                        }
                    }
                    catch (Exception) { }
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(surgeryPicker2.SelectedItem.ToString()))
                        {
                            cardioData.secondCorrespondingSurgery = surgeryPicker2.SelectedItem.ToString();
                        }
                    }
                    catch (Exception) { }
                }

                // An unticked "No Medical Cardiovascular Problems" box means limitations exist. If
                // none of them is ticked, the field is "Yes" and limitationList stays unset.
                if ((await checkbox.GetSelectedValue(noLimits)).Count == 0)
                {
                    List<LimitationListCardio> addList = new List<LimitationListCardio>();
                    cardioData.doesHaveAnyLimitation = "Yes";
                    List<string> moreEarsLimit = await checkbox.GetSelectedValue(limitationLayout);

                    // Example: ticking "Dizziness" and "Other" with text "Fatigue" sends [{isOther
                    // "no", "Dizziness"}, {isOther "yes", "Fatigue"}].
                    if (moreEarsLimit.Count > 0)
                    {

                        await checkbox.GetOtherLimitations(limitationLayout);
                        for (int a = 0; a < moreEarsLimit.Count; a++)
                        {
                            // Only the caption "Other" is taken from the free-text box; every
                            // other ticked caption is sent as its own name.
                            if (!moreEarsLimit[a].Equals("Other"))
                            {
                                LimitationListCardio model1 = new LimitationListCardio();
                                model1.isOther = "no";
                                model1.limitationName = moreEarsLimit[a];
                                addList.Add(model1);
                            }
                            else if (!string.IsNullOrWhiteSpace(otherLimitation_1.Text))
                            {
                                // When the Other box has text, that text is sent as the limitation
                                // name, flagged as "yes".
                                LimitationListCardio model = new LimitationListCardio();
                                model.isOther = "yes";
                                model.limitationName = otherLimitation_1.Text;
                                addList.Add(model);
                            }
                            else
                            {
                                // "Other" ticked with a blank box still sends an entry, flagged
                                // "yes" with a null name.
                                LimitationListCardio model = new LimitationListCardio();
                                model.isOther = "yes";
                                model.limitationName = null;
                                addList.Add(model);
                            }
                        }
                        // Set only when at least one limitation is ticked.
                        cardioData.limitationList = addList.ToArray();
                    }
                }
                else
                {
                    cardioData.doesHaveAnyLimitation = "No";
                }

                // Blank or whitespace-only notes are left out of the request instead of being sent
                // empty.
                if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                {
                    cardioData.notes = otherNotes.Text;
                }

                // Each shortness-of-breath group is read into its own model, and only the list
                // that belongs to that group is copied across.
                Exam_Cardio_Model data1 = await checkbox.GetCardioSelectedValueSob(shortOfBreadthActivity);
                cardioData.shortnessOfBreathWithActivityList = data1.shortnessOfBreathWithActivityList;

                Exam_Cardio_Model data2 = await checkbox.GetCardioSelectedValueSob(shortOfBreadthActivityWithoutActivity);
                cardioData.shortnessOfBreathWithoutActivity = data2.shortnessOfBreathWithoutActivity;

                // The selected radio caption, for example "Less than 3 seconds". A blank result
                // leaves capillaryRefill unset.
                var capillary = await radioGroup.GetSelectedValue(capillaryFill);
                if (!string.IsNullOrWhiteSpace(capillary))
                {
                    cardioData.capillaryRefill = capillary;
                }
                // Each ticked heart-sound caption becomes one HeartSound entry. With none ticked,
                // heartSoundList stays unset.
                List<string> heartSounds = await checkbox.GetSelectedValue(heartSoundsLayout);
                if (heartSounds.Count > 0)
                {
                    List<HeartSound> list = new List<HeartSound>();
                    for (int a = 0; a < heartSounds.Count; a++)
                    {
                        HeartSound model = new HeartSound();
                        model.heartSound = heartSounds[a];
                        list.Add(model);
                    }
                    cardioData.heartSoundList = list.ToArray();
                }

                // The form is restored at the end of AddClientsCardioData when it succeeds; if it
                // throws, the catch below restores it.
                await AddClientsCardioData(cardioData);
            }
            catch (Exception exc)
            {
                // Puts the same root back into a new ScrollView, so all entered answers stay on
                // screen for another try.
                this.Content = new ScrollView { Content = root };
                indicator.IsRunning = false;
                indicator.IsVisible = false;
                await DisplayAlert("Message", "Data could not be saved", "Ok");
            }
        }

        // Add Cardio Data

        public async Task AddClientsCardioData(Exam_Cardio_Model data1)
        {
            // Posts the model as JSON. A non-success HTTP status throws from
            // EnsureSuccessStatusCode, and a missing ResponseCode throws at Equals; both propagate
            // to the caller's catch without restoring the page here.
            var oJsonObject = JsonConvert.SerializeObject(data1);
            using (var client = new HttpClient())
            {
                var content = "application/json";
                var response = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CardioWS/addCareClientCardiovascularInformation", new StringContent(oJsonObject, Encoding.UTF8, content));
                // Throws on any non-2xx status, so the code below runs only for a successful HTTP
                // reply.
                response.EnsureSuccessStatusCode();
                JsonGetResponse jsonResponse = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                var OkResp = jsonResponse.ResponseCode;

                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CardioWS/addCareClientCardiovascularInformation",
                    new Properties().Add("User Email", Settings.Email).Add("Response Message ", jsonResponse.ResponseCode));

                // Only "102" counts as saved. Any other code shows no alert, but the form is still
                // restored below.
                if (OkResp.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                    try
                    {
                        // Each successful save increases the shared exam tab count and appends
                        // another AddCheckTabs entry, so saving this tab twice counts it twice.
                        RecurringAssessment_Home.ExamTabCount++;
                        CheckTabsModel model = new CheckTabsModel();
                        AddCheckTabs model2 = new AddCheckTabs();
                        model2.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        model2.isTabChecked = true;
                        model2.examTabCount = RecurringAssessment_Home.ExamTabCount;
                        model2.tabName = "Cardiovascular";
                        model.DataList.Add(model2);
                        AssessmentsView.AllTabsList.Add(model2);

                        // The whole AllTabsList is stored with this row, not just the
                        // Cardiovascular entry.
                        CheckedTabs_Table checkedTabs = new CheckedTabs_Table
                        {
                            TabName = "Cardiovascular",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        // Errors from the bookkeeping or the local database are swallowed, because
                        // the success alert has already been shown.
                        await dBConnection.AddCheckedTabs(checkedTabs);

                    }
                    catch (Exception exc) { }
                }
            }
            // Reached after any response code that did not throw, so the form returns for both
            // saved and rejected data.
            this.Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Loads saved answers into the page fields, then builds the form in a fixed row order. If
        /// the fetch fails or returns another code, the form is built with defaults. Errors in the
        /// building steps are not caught here; they reach OnAppearing, which only logs them.
        /// </summary>
        public async Task GetClientsCardioData()
        {
            {
                // The spinner covers the page until the last step sets Content back to the
                // scrolled root.
                this.Content = indicator;
                indicator.IsRunning = true;
                indicator.IsVisible = true;

                try
                {

                    // Clears the children and restarts row placement at zero, so the rows are laid
                    // out from the top.
                    root.Children.Clear();
                    index = 0;

                    // Get Client Data
                    using (var client = new HttpClient())
                    {

                        // The request body carries the same three ids that the save request sends.
                        JObject obj = new JObject();
                        obj.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                        obj.Add("nurseUuid", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                        obj.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                        var content = "application/json";

                        var response = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CardioWS/getCareClientCardiovascularInformation", new StringContent(obj.ToString(), Encoding.UTF8, content));
                        response.EnsureSuccessStatusCode();
                        JsonGetResponse jsonResponse = JsonConvert.DeserializeObject<JsonGetResponse>(await response.Content.ReadAsStringAsync());
                        var OkResp = jsonResponse.ResponseCode;

                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS CardioWS/getCareClientCardiovascularInformation",
                            new Properties().Add("User Email", Settings.Email).Add("Response Message ", jsonResponse.ResponseCode));

                        // Answers are copied only for response code "102". With several records,
                        // the later non-blank scalar values overwrite the earlier ones, and list
                        // entries accumulate.
                        if (OkResp.Equals("102"))
                        {
                            // A "102" reply without a list throws here; the catch logs it and the
                            // form is built from whatever was copied so far.
                            foreach (Exam_Cardio_Model data in jsonResponse.list)
                            {
                                // A missing or blank doesHaveAnyLimitation leaves
                                // noLimitationExist and the ticked captions unchanged.
                                if (!string.IsNullOrWhiteSpace(data.doesHaveAnyLimitation))
                                {
                                    if (data.doesHaveAnyLimitation.Equals("No"))
                                    {
                                        noLimitationExist = true;
                                    }
                                    else
                                    {
                                        if (data.limitationList != null)
                                        {
                                            foreach (LimitationListCardio model in data.limitationList)
                                            {
                                                // An entry whose isOther is set ticks "Other" and
                                                // puts its name into the Other text box; any other
                                                // entry ticks its own caption.
                                                if (model.isOther != null)
                                                {
                                                    chekedLimitations.Add("Other");
                                                    otherLimitsText = model.limitationName;
                                                }
                                                else
                                                {
                                                    chekedLimitations.Add(model.limitationName);
                                                }
                                            }
                                        }
                                        noLimitationExist = false;
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(data.notes))
                                {
                                    otherNotesText = data.notes;
                                }
                                // Only non-blank saved picker values are kept; SetPickersData
                                // later uses them to preselect items.
                                if (!string.IsNullOrWhiteSpace(data.firstCorrespondingDXForCardio))
                                {
                                    firstDXText = data.firstCorrespondingDXForCardio;
                                }
                                if (!string.IsNullOrWhiteSpace(data.secondCorrespondingDXForCardio))
                                {
                                    twoDxText = data.secondCorrespondingDXForCardio;
                                }
                                if (!string.IsNullOrWhiteSpace(data.firstCorrespondingSurgery))
                                {
                                    firstSurgeryText = data.firstCorrespondingSurgery;
                                }
                                if (!string.IsNullOrWhiteSpace(data.secondCorrespondingSurgery))
                                {
                                    twoSurgeryText = data.secondCorrespondingSurgery;
                                }
                                // Maps "Yes" to a visible picker and an unticked box, and any
                                // other non-blank value to a ticked box; a blank value keeps the
                                // default of true.
                                if (!string.IsNullOrWhiteSpace(data.noCorrespondingDXForCardio))
                                {
                                    if (data.noCorrespondingDXForCardio.Equals("Yes"))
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
                                if (!string.IsNullOrWhiteSpace(data.capillaryRefill))
                                {
                                    capillaryRefillText = data.capillaryRefill;
                                }
                                // The activity names saved for each shortness-of-breath list
                                // become the sub-options to tick.
                                if (data.shortnessOfBreathWithActivityList != null)
                                {
                                    foreach (CardioSOB model in data.shortnessOfBreathWithActivityList)
                                    {
                                        sobActive.Add(model.activity);
                                    }
                                }
                                if (data.shortnessOfBreathWithoutActivity != null)
                                {
                                    foreach (CardioSOB model in data.shortnessOfBreathWithoutActivity)
                                    {
                                        sobInActive.Add(model.activity);
                                    }
                                }
                                if (data.heartSoundList != null)
                                {
                                    foreach (HeartSound model in data.heartSoundList)
                                    {
                                        heartSoundChecked.Add(model.heartSound);
                                    }
                                }
                            }
                        }
                    }

                }
                catch (Exception exc)
                {
                    // Fetch or parse failures are logged, and building continues with whatever was
                    // copied.
                    Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CardioWS/getCareClientCardiovascularInformation",
                    new Properties().Add("User Email", Settings.Email).Add("Exception Message ", exc.Message).Add("Exception ", exc.StackTrace));
                }

                // The heading is placed in the row just before the no-problems checkbox group.
                Label label2 = addElements.addLabels("Limitations", "#000000", 10);
                label2.FontSize += 3;
                label2.FontAttributes = FontAttributes.Bold;
                list = new List<string>();
                list.Add("No Medical Cardiovascular Problems");
                List<string> checkList = new List<string>();
                // A saved "No" starts this single-item group ticked.
                if (noLimitationExist)
                {
                    checkList.Add("No Medical Cardiovascular Problems");
                }

                // The throwaway Entry is passed because these single-choice groups have no Other
                // text.
                noLimits = checkbox.createCheckboxGroupLimitationThree(list, checkList, new Entry(), checkBoxclicked, "noCardioProblems");
                // Two rows are added for the two views placed below.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label2, 0, index);
                index = index + 1;
                root.Children.Add(noLimits, 0, index);
                index = index + 1;

                list.Clear();
                list.Add("Chest Pain-Current");
                list.Add("Chest Pain-Periodic");
                list.Add("Chest Pain-Dull Pain");
                list.Add("Chest Pain-Throbbing Pain");
                list.Add("Edema-Pitting");
                list.Add("Edema-Pedal");
                list.Add("Edema-Sacral");
                list.Add("Edema-Peripheral");
                list.Add("Dizziness");
                list.Add("Pacemaker");
                list.Add("History of Infarction");
                list.Add("Irregular Heart Rhythm");
                list.Add("Dyspnea");
                list.Add("Other");
                checkList.Clear();
                // checkList now refers to the same list as chekedLimitations, so the later Clear
                // calls on checkList also empty that field.
                checkList = chekedLimitations;

                limitationLayout = checkbox.createCheckboxGroupLimitationTwo(list, checkList, otherLimitation_1, checkBoxclicked, "cardioProblems");
                limitationLayout.Margin = new Thickness(6, 0, 0, 0);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(limitationLayout, 0, index);
                index = index + 1;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(otherLimitation_1, 0, index);
                index = index + 1;

                Entry entry = (Entry)limitationLayout.Children[1];
                // Saved Other text is shown in the box; otherwise the box starts hidden until
                // "Other" is ticked.
                if (!string.IsNullOrWhiteSpace(otherLimitsText))
                {
                    otherLimitation_1.Text = otherLimitsText;
                    otherLimitation_1.IsVisible = true;
                }
                else
                {
                    otherLimitation_1.IsVisible = false;
                }
                // A saved "no problems" answer hides the whole limitation list; unticking that box
                // in CheckBoxclicked_Tapped shows it again.
                if (noLimitationExist)
                {
                    limitationLayout.IsVisible = false;
                }


                Label label3 = addElements.addLabels("Shortness of Breath", "#000000", 10);
                label3.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label3, 0, index);
                index = index + 1;

                list.Clear();
                list.Add("Shortness of breath with activity");
                List<string> header = new List<string>();

                // Because of the shared reference set above, this also empties chekedLimitations.
                checkList.Clear();

                if (sobActive.Count > 0)
                {
                    checkList.Add("Shortness of breath with activity");
                }
                header.Clear();
                header.Add("Current");
                header.Add("Periodic");

                List<string> subList = new List<string>();
                subList.Clear();

                // subList refers to sobActive itself, so the subList.Clear below also empties
                // sobActive.
                subList = sobActive;


                // The caption is ticked when any activity was saved, and the saved activities
                // select the Current or Periodic sub-options.
                shortOfBreadthActivity = checkbox.createCheckboxSubGroup(list, checkList, header, subList, subCheckBoxclicked, "sobActivity");
                shortOfBreadthActivity.Margin = new Thickness(6, 0, 0, 0);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(shortOfBreadthActivity, 0, index);
                index = index + 1;

                list.Clear();
                checkList.Clear();
                subList.Clear();
                list.Add("Shortness of breath without activity");

                if (sobInActive.Count > 0)
                {
                    checkList.Add("Shortness of breath without activity");
                }
                header.Clear();
                header.Add("Current");
                header.Add("Periodic");

                // subList now refers to sobInActive, so the sobActive list cleared above is no
                // longer touched.
                subList = sobInActive;

                // Built the same way as the with-activity group, but with its own ClassId and the
                // saved list for breathlessness without activity.
                shortOfBreadthActivityWithoutActivity = checkbox.createCheckboxSubGroup(list, checkList, header, subList, subCheckBoxclicked, "sobwdout");
                shortOfBreadthActivityWithoutActivity.Margin = new Thickness(6, 0, 0, 0);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(shortOfBreadthActivityWithoutActivity, 0, index);
                index = index + 1;


                list.Clear();
                label2 = addElements.addLabels("Capillary Refill", "#000000", 10);
                label2.FontSize += 3;
                label2.FontAttributes = FontAttributes.Bold;
                list.Clear();
                list.Add("Less than 3 seconds");
                list.Add("More than 3 seconds");
                checkList.Clear();
                // With nothing saved this adds an empty string, which should match neither
                // caption.
                checkList.Add(capillaryRefillText);
                // The group uses tappedRadioBtn, so TappedRadio_Tapped gives it single-choice
                // behaviour that can also be cleared.
                capillaryFill = radioGroup.createRadioGroup(list, checkList, tappedRadioBtn, "capillary");

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label2, 0, index);
                index = index + 1;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(capillaryFill, 0, index);
                index = index + 1;


                label2 = addElements.addLabels("Heart Sounds", "#000000", 10);
                label2.FontSize += 3;
                label2.FontAttributes = FontAttributes.Bold;

                list.Clear();
                checkList.Clear();
                list.Add("Normal");
                list.Add("Gallop");
                list.Add("Valve Click");
                list.Add("Murmur");

                // checkList now shares heartSoundChecked, so the Clear below also empties it.
                checkList = heartSoundChecked;
                heartSoundsLayout = checkbox.createCheckboxGroupLimitationThree(list, checkList, new Entry(), checkBoxclicked, "hearSounds");

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label2, 0, index);
                index = index + 1;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(heartSoundsLayout, 0, index);
                index = index + 1;


                list.Clear();
                list.Add("No corresponding Diagnosis for Cardio");
                checkList.Clear();

                // isDx false, meaning a saved "No", starts the "No corresponding Diagnosis" box
                // ticked.
                if (!isDx)
                {
                    checkList.Add("No corresponding Diagnosis for Cardio");
                }

                // This group must stay directly before picker1 in root, because ticking it hides
                // root.Children[index + 1].
                nodxLayout = checkbox.createCheckboxGroupLimitationThree(list, checkList, new Entry(), checkBoxclicked, "noDX");

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(nodxLayout, 0, index);
                index = index + 1;


                // Holds both diagnosis pickers; it starts hidden when the no-diagnosis box starts
                // ticked.
                StackLayout picker1 = new StackLayout();
                if (!isDx)
                {
                    picker1.IsVisible = false;
                }

                label3 = addElements.addLabels("1st corresponding Diagnosis for Cardio", "#000000", 10);
                label3.FontAttributes = FontAttributes.Bold;
                picker1.Children.Add(label3);
                picker1.Children.Add(dxPicker1);
                label3 = addElements.addLabels("2nd corresponding Diagnosis for Cardio", "#000000", 10);
                label3.FontAttributes = FontAttributes.Bold;
                picker1.Children.Add(label3);
                picker1.Children.Add(dxPicker2);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(picker1, 0, index);
                index = index + 1;



                List<string> dxList = new List<string>();
                GetClientsData getData = new GetClientsData();

                // Loaded again in SetPickersData; here it only decides whether the diagnosis
                // section is shown at all.
                dxList = await getData.GetDiagnosisName(clientIndex);
                // A client with no diagnoses gets neither the checkbox nor the pickers.
                if (dxList.Count <= 0)
                {
                    nodxLayout.IsVisible = false;
                    picker1.IsVisible = false;
                }


                list.Clear();
                list.Add("No corresponding surgery");
                checkList.Clear();
                if (!isSurgery)
                {
                    checkList.Add("No corresponding surgery");
                }
                // Must stay directly before picker2 in root, for the same next-row show and hide
                // as the diagnosis box.
                noSurgery = checkbox.createCheckboxGroupLimitationThree(list, checkList, new Entry(), checkBoxclicked, "noSurgery");

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(noSurgery, 0, index);
                index = index + 1;

                List<string> surgeryList = new List<string>();
                StackLayout picker2 = new StackLayout();
                if (!isSurgery)
                {
                    picker2.IsVisible = false;
                }

                label3 = addElements.addLabels("1st corresponding surgery", "#000000", 10);
                label3.FontAttributes = FontAttributes.Bold;
                picker2.Children.Add(label3);
                picker2.Children.Add(surgeryPicker1);
                label3 = addElements.addLabels("2nd corresponding surgery", "#000000", 10);
                label3.FontAttributes = FontAttributes.Bold;
                picker2.Children.Add(label3);
                picker2.Children.Add(surgeryPicker2);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(picker2, 0, index);
                index = index + 1;

                // With no surgeries on record, the surgery checkbox and pickers are both hidden.
                surgeryList = await getData.GetSurgeriesName(clientIndex);
                if (surgeryList.Count <= 0)
                {
                    noSurgery.IsVisible = false;
                    picker2.IsVisible = false;
                }

                // Notes
                Frame frame = new Frame { CornerRadius = 0 };
                frame.BorderColor = Color.LightGray;
                frame.Padding = 5;

                // Starts with the saved notes and grows with its text; Addbtn_Clicked reads it
                // back through this field.
                otherNotes = new Editor { Text = otherNotesText, AutoSize = EditorAutoSizeOption.TextChanges };

                label2 = addElements.addLabels("Notes", "#000000", 10);
                label2.FontSize += 3;
                label2.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label2, 0, index);
                index = index + 1;
                frame.Content = otherNotes;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(frame, 0, index);
                index = index + 1;

                // Add 
                Label label5 = addElements.addLabels("View Past Notes", "#000000", 10);
                label5.FontSize = label5.FontSize + 3;
                label5.TextDecorations = TextDecorations.Underline;
                label5.FontAttributes = FontAttributes.Italic;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label5, 0, index);
                index = index + 1;

                // Opens the past notes page for this client; see TapGestureNotes_Tapped.
                var TapGesture_Notes = new TapGestureRecognizer();
                TapGesture_Notes.Tapped += this.TapGestureNotes_Tapped;
                label5.GestureRecognizers.Add(TapGesture_Notes);


                // Add
                Button addbtn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold };
                // Medium text size by default; iOS gets Large below.
                addbtn.TextColor = Color.White;
                addbtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                addbtn.BackgroundColor = Color.FromHex("#FF5A09");
                addbtn.Margin = new Thickness(10, 10, 10, 10);
                addbtn.HorizontalOptions = LayoutOptions.Fill;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                }
                addbtn.Clicked += this.Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(addbtn, 0, index);
                index = index + 1;

                // The form becomes visible only now, after every row and both list lookups are
                // done.
                this.Content = new ScrollView { Content = root };
                indicator.IsRunning = false;
                indicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Loads the "cardio" note history before pushing the history page. Failures are logged and
        /// nothing is opened.
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Cardio Past Notes",
                       new Properties().Add("User Email", Settings.Email));

                // The history is loaded through this separate object before the page is pushed.
                NurseNotes_History history = new NurseNotes_History(clientIndex, "cardio");
                await history.GetNotesHistory("cardio");
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception exc)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Properties().Add("User Email", Settings.Email).Add("Exception ", exc.StackTrace).Add("Exception Message ", exc.Message).Add("Exception Class", "Cardio/TapGestureNotes_Tapped"));
            }
        }

        /// <summary>
        /// Must run after GetClientsCardioData, because it reads the saved picker texts that method
        /// fills. Any failure is swallowed and leaves the pickers empty.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> dxList = new List<string>();
                List<string> surgeryList = new List<string>();

                GetClientsData getData = new GetClientsData();
                // Both lookups run before any picker is changed, so an error in either leaves all
                // four pickers untouched.
                dxList = await getData.GetDiagnosisName(clientIndex);
                surgeryList = await getData.GetSurgeriesName(clientIndex);

                // Both diagnosis pickers share one list instance, so they always offer the same
                // choices.
                dxPicker1.ItemsSource = dxList;
                if (!string.IsNullOrWhiteSpace(firstDXText))
                {
                    dxPicker1.SelectedItem = firstDXText;
                }

                // The second picker is preselected on its own from the second saved diagnosis.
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
            catch (Exception) { }
        }

        // Check Box Checked
        void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            // The casts expect the tapped row to sit in a Grid whose parent StackLayout is itself
            // a child of root. Any other shape throws and goes to the catch.
            try
            {
                StackLayout stack = (StackLayout)sender;
                Grid grid = (Grid)stack.Parent;
                StackLayout stackParent = (StackLayout)grid.Parent;

                Image image = (Image)stack.Children[0];
                Label label = (Label)stack.Children[1];

                // State is read from the image source's text form, "File: " plus the file name, so
                // groups must use exactly these two file names.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // Any group's "Other" caption toggles the one shared otherLimitation_1 box.
                    if (label.Text.Equals("Other"))
                    {
                        otherLimitation_1.IsVisible = true;
                    }

                    // The group's ClassId picks the dependent row. For "noCardioProblems", the
                    // next root child is limitationLayout, which is hidden while the box is
                    // ticked.
                    if (grid.ClassId.Equals("noCardioProblems"))
                    {
                        int index = root.Children.IndexOf(stackParent);
                        StackLayout depNextStack = (StackLayout)this.root.Children[index + 1];
                        depNextStack.IsVisible = false;
                    }
                    else if (grid.ClassId.Equals("noSurgery") || grid.ClassId.Equals("noDX"))
                    {

                        // For noDX or noSurgery, the next root child is picker1 or picker2, so
                        // ticking "no corresponding" hides the pickers.
                        int index = root.Children.IndexOf(stackParent);
                        StackLayout depNextStack = (StackLayout)this.root.Children[index + 1];
                        depNextStack.IsVisible = false;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    if (label.Text.Equals("Other"))
                    {
                        otherLimitation_1.IsVisible = false;
                    }
                    // Unticking restores limitationLayout through the field instead of by
                    // position.
                    if (grid.ClassId.Equals("noCardioProblems"))
                    {
                        limitationLayout.IsVisible = true;
                    }
                    // Unticking shows the pickers again; their earlier selections are still kept.
                    if (grid.ClassId.Equals("noSurgery") || grid.ClassId.Equals("noDX"))
                    {
                        int index = root.Children.IndexOf(stackParent);
                        StackLayout depNextStack = (StackLayout)this.root.Children[index + 1];
                        depNextStack.IsVisible = true;
                    }
                }
            }
            catch (Exception exc)
            {
                Image image = (Image)sender;
                if (image.ClassId.Equals("diagnosis"))
                {

                }
                else if (image.ClassId.Equals("devices"))
                {

                }
            }
        }


        // Create radio group
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            // Lays the options out four to a row. Example: six options fill columns 0–3 of row 0
            // and columns 0–1 of row 1, because z rises only after the fourth column. Every option
            // starts unchecked.
            Grid parent = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 5 };
            int z = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout stack = new StackLayout { Orientation = StackOrientation.Horizontal };

                Label label = this.addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                stack.Children.Add(image);
                stack.GestureRecognizers.Add(radioBtn);
                stack.Children.Add(label);
                // One auto-height row is added for each option, so the rows beyond those filled
                // stay empty.
                parent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                if (i % 4 == 0)
                {
                    parent.Children.Add(stack, 0, z);
                }
                else if (i % 4 == 1)
                {
                    parent.Children.Add(stack, 1, z);
                }
                else if (i % 4 == 2)
                {
                    parent.Children.Add(stack, 2, z);
                }
                else
                {
                    parent.Children.Add(stack, 3, z);
                    z++;
                }
            }
            return parent;
        }

        /// <summary>
        /// Ticks or unticks a row. When the row's parent is a StackLayout, it also shows or hides
        /// the sibling right after it, which is expected to be the Grid of sub-options.
        /// </summary>
        void SubCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stack = (StackLayout)sender;
                StackLayout grid = new StackLayout();
                int index = 0;
                bool checkl = false;
                try
                {
                    // Rows whose parent is not a StackLayout, such as sub-option rows placed in a
                    // Grid by createCheckboxSubGroup, fail this cast. For them only the image
                    // toggles.
                    grid = (StackLayout)stack.Parent;
                    index = grid.Children.IndexOf(stack);
                }
                catch (Exception) { checkl = true; }
                Image image = (Image)stack.Children[0];
                Label label = (Label)stack.Children[1];

                // Like the other handler, state is read from the image file name in the source's
                // text form.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";

                    // A missing or non-Grid next sibling throws here and is swallowed by the outer
                    // catch.
                    if (!checkl)
                    {
                        Grid depNextStack = (Grid)grid.Children[index + 1];
                        depNextStack.IsVisible = true;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    if (!checkl)
                    {
                        Grid depNextStack = (Grid)grid.Children[index + 1];
                        depNextStack.IsVisible = false;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio behaviour with clearing: tapping the checked option unchecks it, while tapping
        /// another checks it and unchecks every other child of the group's Grid.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stack = (StackLayout)sender;
            Label label = (Label)stack.Children[1];
            Grid parent = (Grid)stack.Parent;
            int index = parent.Children.IndexOf(stack);
            Image image = (Image)stack.Children[0];
            // Radio state is read from the image name, so groups must use "NU_checked_radio.png"
            // and "NU_radio_unchecked.png".
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
                if (parent.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
            }
            else
            {
                // Every child of the Grid is cast to a StackLayout, so a group must contain only
                // option rows.
                for (int i = 0; i < parent.Children.Count; i++)
                {
                    StackLayout stack1 = (StackLayout)parent.Children[i];
                    Image image1 = (Image)stack1.Children[0];
                    if (i == index)
                    {
                        image1.Source = "NU_checked_radio.png";
                        // Only an "isBowel" group's "Yes" and "No" captions show or hide
                        // woundLayout.
                        if (parent.ClassId.Equals("isBowel"))
                        {
                            if (label.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (label.Text == "No")
                            {
                                woundLayout.IsVisible = false;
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
        /// Each item is "caption,state", where state "Checked" starts the box ticked. Example:
        /// "Dizziness,Checked" gives a ticked "Dizziness". Items are laid out three per row, and a
        /// hidden Entry follows the grid.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout parent = new StackLayout();
                Grid grid = new Grid { ClassId = id, ColumnSpacing = 15 };
                int index = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stack = new StackLayout { Orientation = StackOrientation.Horizontal };

                    // An item without a comma has no first[1]; the resulting exception is caught
                    // below, and null is returned.
                    string[] first = list[i].Split(',');
                    Label label = this.addElements.addLabels(first[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    string file = "";
                    // Any state other than exactly "Checked" starts the box unticked.
                    if (first[1].Equals("Checked"))
                    {
                        file = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        file = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = file, WidthRequest = 20, HeightRequest = 20 };
                    stack.Children.Add(image);
                    stack.GestureRecognizers.Add(radioBtn);
                    stack.Children.Add(label);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    // Three more auto columns are added for every item, beyond the three that are
                    // used.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    // The row index rises after the third column. For example, five items fill row
                    // 0 with three and row 1 with two.
                    if (i % 3 == 0)
                    {
                        grid.Children.Add(stack, 0, index);
                    }
                    else if (i % 3 == 1)
                    {
                        grid.Children.Add(stack, 1, index);
                    }
                    else
                    {
                        grid.Children.Add(stack, 2, index);
                        index++;
                    }
                }
                parent.Children.Add(grid);

                // The hidden free-text box is always the group's second child, after the grid.
                Entry entry = new Entry { Placeholder = "Enter Here", IsVisible = false };

                parent.Children.Add(entry);
                return parent;
            }
            catch (Exception exc)
            {
                // Any exception while building, such as a malformed item, gives null instead of a
                // layout.
                return null;
            }
        }

        /// <summary>
        /// Items use the same "caption,state" format as createCheckboxGroup. Without isOther, each
        /// row is followed by a hidden Grid of sub-options, which SubCheckBoxclicked_Tapped shows
        /// and hides. With isOther, rows use checkBoxclicked, get no Grid, and one hidden Entry is
        /// added at the end.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {
            try
            {
                StackLayout final = new StackLayout();
                StackLayout parent = new StackLayout { ClassId = id };

                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stack = new StackLayout { Orientation = StackOrientation.Horizontal };

                    // A caption containing a comma would be cut at that comma.
                    string[] first = list[i].Split(',');
                    Label label = this.addElements.addLabels(first[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    string file = "";
                    if (first[1].Equals("Checked"))
                    {
                        file = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        file = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = file, WidthRequest = 20, HeightRequest = 20 };
                    stack.Children.Add(image);
                    // Non-Other rows use the passed recognizer, while Other rows use the page's
                    // checkBoxclicked so that "Other" can reveal the text box.
                    if (!isOther)
                    {
                        stack.GestureRecognizers.Add(radioBtn);
                    }

                    else
                    {
                        stack.GestureRecognizers.Add(checkBoxclicked);
                    }
                    stack.Children.Add(label);
                    // The sub-option Grid starts hidden even when its parent item is ticked.
                    Grid grid = new Grid { IsVisible = false };
                    if (addSubgroup)
                    {
                        // Every parent row receives the same sub-options, laid out in one row with
                        // option j in column j.
                        for (int j = 0; j < subList.Count; j++)
                        {
                            StackLayout sstack = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };
                            string[] sfirst = subList[j].Split(',');
                            Label sLabel = addElements.addLabels(sfirst[0], "#000000", 10);
                            sLabel.VerticalTextAlignment = TextAlignment.Center;
                            string sfile = "";
                            if (sfirst[1].Equals("Checked"))
                            {
                                sfile = "NU_check_box_Checked.png";
                            }
                            else
                            {
                                sfile = "NU_check_box_Unchecked.png";
                            }
                            Image sImage = new Image { Source = sfile, WidthRequest = 20, HeightRequest = 20 };
                            sstack.Children.Add(sImage);
                            sstack.GestureRecognizers.Add(radioBtn);
                            sstack.Children.Add(sLabel);
                            // Sub-option rows sit in a Grid, so the sub-checkbox handler only
                            // toggles their image.
                            grid.Children.Add(sstack, j, 0);
                        }
                    }

                    parent.Children.Add(stack);
                    // The Grid is added even when addSubgroup is false, so each row still has a
                    // sibling right after it.
                    if (!isOther)
                    {
                        parent.Children.Add(grid);
                    }

                }
                final.Children.Add(parent);

                // The text box is added once for the whole group, after all rows.
                if (isOther)
                {
                    Entry entry = new Entry { Placeholder = "Enter Here", IsVisible = false };

                    final.Children.Add(entry);
                }

                return final;
            }
            catch (Exception exc)
            {
                // Malformed items, such as a sub-option without a comma, give null instead of a
                // layout.
                return null;
            }
        }
    }
}
