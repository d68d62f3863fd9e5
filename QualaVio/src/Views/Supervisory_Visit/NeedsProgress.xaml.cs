/*
 * Shows and saves a Needs/Progress questionnaire for one client's appointment, chosen by
 * clientIndex into the Date_Shifts arrays. The constructor starts ServiceCallGetData. That method
 * posts the client and appointment ids, copies any earlier answers into the str fields and then
 * calls createUI, which builds each question as rows of the root grid with those answers
 * preselected. Tapping a radio option runs TappedRadio_Tapped, which moves the option images and
 * opens or closes the "If no, list details" panels of six Yes/No questions. SAVE runs
 * ServiceSaveData, which reads the radio grids, the checkbox stack and the editors back into a
 * Req_Needs request and posts it. On response code "102" it records the tab as done in the local
 * database and leaves the page. While either request runs, the whole page Content is swapped for
 * an activity indicator.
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
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Button = Xamarin.Forms.Button;
using StackLayout = Xamarin.Forms.StackLayout;
using TapGestureRecognizer = Xamarin.Forms.TapGestureRecognizer;
using TextAlignment = Xamarin.Forms.TextAlignment;

namespace QualaVio.Views.Supervisory_Visit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NeedsProgress : ContentPage
    {
        /// <summary>
        /// Spinner that replaces the whole page Content while a request runs. Both service methods
        /// put the ScrollView around root back when they finish or fail.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

        /// <summary>
        /// addElements builds the question labels. radioGroup and checkbox build their controls in
        /// createUI and are asked for the current selections again in ServiceSaveData.
        /// </summary>
        AddElements addElements = new AddElements();
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// One recognizer is shared by every radio group, so TappedRadio_Tapped tells the groups
        /// apart by the ClassId of the tapped option's parent grid.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();

        /// <summary>
        /// Checkbox stack for the care-plan outcomes. ServiceSaveData passes it to
        /// checkbox.GetVerticalSelectedValue to collect the effects to send.
        /// </summary>
        StackLayout stackCurrentPlan;
        /// <summary>
        /// Shared by every checkbox row of the outcomes group and handled by
        /// CheckBoxclicked_Tapped.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();

        /// <summary>
        /// Editor for the teaching notes. It is read directly on save, so strNotes only carries the
        /// loaded value into it.
        /// </summary>
        Editor entryNotes;

        /// <summary>
        /// Bordered frames, each holding one details editor. Each frame sits inside the matching
        /// details stack and is shown or hidden along with it.
        /// </summary>
        Frame fmWellkeptDetails, fmSafeAmbulationDetails, fmStableWeightDetails, fmNutritionsDetails, fmSocialNeedsDetails, fmCurrentCarePlanDetails;
        /// <summary>
        /// Details editors for the six Yes/No questions that ask for details on "No". They stay
        /// null until createUI reaches them, which is why ServiceSaveData reads each one inside its
        /// own try block.
        /// </summary>
        Editor entryWellkept, entrySafeAmbulation, entryWeight, entryMet, entrySocialClients, entryCurrentPlan;

        /// <summary>
        /// Answers as strings. ServiceCallGetData fills them from the server, createUI turns them
        /// into preselected options, and ServiceSaveData overwrites the radio ones with the current
        /// selections just before it builds the request.
        /// </summary>
        string strWelkept = "", strSafeAmbulation = "", strWeight = "", strMet = "", strSocialClients = "", strCurrentPlan = "", strConditions = "", strGoals = "", strNotes = "", strTeaching = "", strParticipates = "", strOverall = "";

        /// <summary>
        /// Radio groups kept as fields so ServiceSaveData can ask radioGroup for the chosen value
        /// of each question after the form is built.
        /// </summary>
        Grid gridWelkept, gridSafeAmbulation, gridWeight, gridMet, gridSocialClients, gridCurrentPlan, gridConditions, gridGoals, gridTeaching, gridParticipates, gridOverall;

        /// <summary>
        /// Loaded detail texts used only to prefill the editors. strCurrentGoals is shown as a
        /// read-only label and is not sent back on save.
        /// </summary>
        string strCurrentGoals = "", strWelkeptDetails = "", strSafeDetails = "", strWeightDetails = "", strMetDetails = "", strSocialDetails = "", strPlanDetails="";

        /// <summary>
        /// Panels that each hold an "If no, list details" label and its frame. They are created
        /// once with the page and createUI appends to them, so building the UI a second time would
        /// add a second label and frame to each.
        /// </summary>
        StackLayout stackWelcept = new StackLayout(), stackAmbulation = new StackLayout(), stackWeight = new StackLayout(), stackNutritional = new StackLayout(), stackSocialNeeds = new StackLayout(), stackCCP = new StackLayout();

        /// <summary>
        /// Single-column grid that holds every row of the form. Both service methods wrap it in a
        /// ScrollView when they restore the page.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        /// <summary>
        /// clientIndex picks this client's entries in the Date_Shifts arrays. index is the next
        /// free row of root: it starts at 0 and createUI adds one after each child, so it stays 0
        /// until the first row is placed.
        /// </summary>
        int clientIndex, index;

        /// <summary>
        /// Local database, used only after a successful save to store which assessment tabs are
        /// done.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Takes this client's position in the Date_Shifts arrays. Both requests and the stored tab
        /// record use that position.
        /// </summary>
        public NeedsProgress(int clientIndex)
        
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Records a screen view with Segment, keyed by the phone number held in Settings.
            Analytics.Client.Screen(Settings.MobilePhone, "Needs/Progress Screen", new Properties().Add("type", "QualaVio App"));
            dBConnection = DBConnection.DefaultManager;

            // Both recognizers get their handlers here, before createUI attaches them to the
            // controls it builds.
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;

            // Not awaited, so the constructor returns while the request is still in flight. The
            // page shows only the spinner until this call builds the form.
            ServiceCallGetData();

        }

        /// <summary>
        /// Runs the whole save flow. ServiceSaveData handles its own errors, so this handler only
        /// awaits it.
        /// </summary>
        private async void SaveBtn_Clicked(object sender, EventArgs e)
        {
            await ServiceSaveData();
        }

        /// <summary>
        /// Collects the form into a Req_Needs body and posts it. The steps run in order: show the
        /// spinner, read the identifiers, read the radio selections, read the editors, read the
        /// checkbox stack, post, then restore the form and act on the response code. Any uncaught
        /// error lands in the outer catch, which restores the form and reports that nothing was
        /// saved. One example is a missing "nurseId" key in Application.Current.Properties.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // Swapping Content takes the form out of view, so SAVE cannot be tapped again until
            // the form is put back.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
                Req_Needs dataJson = new Req_Needs();
                // Both arrays are indexed by the same clientIndex, so this client's UUID and
                // appointment id must sit at the same position in each.
                dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];

                // Each call asks radioGroup for the option chosen in one grid and overwrites the
                // value loaded earlier. An exception from any of these calls ends in the outer
                // catch, so nothing is posted.
                strWelkept = await radioGroup.GetSelectedValue(gridWelkept);
                strSafeAmbulation = await radioGroup.GetSelectedValue(gridSafeAmbulation);
                strWeight = await radioGroup.GetSelectedValue(gridWeight);
                strMet = await radioGroup.GetSelectedValue(gridMet);
                strSocialClients = await radioGroup.GetSelectedValue(gridSocialClients);
                strCurrentPlan = await radioGroup.GetSelectedValue(gridCurrentPlan);

                strConditions = await radioGroup.GetSelectedValue(gridConditions);
                strGoals = await radioGroup.GetSelectedValue(gridGoals);
                strTeaching = await radioGroup.GetSelectedValue(gridTeaching);
                strParticipates = await radioGroup.GetSelectedValue(gridParticipates);
                strOverall = await radioGroup.GetSelectedValue(gridOverall);

                // Unlike the other answers, this field gets no "" fallback. When nothing is
                // chosen, it keeps whatever value a new Req_Needs gives it.
                if (!string.IsNullOrWhiteSpace(strOverall))
                {
                    dataJson.overallNeedsAreBeingMet = strOverall;
                }
                // Each remaining answer is sent as the chosen text, or as "" when nothing is
                // selected. A cleared selection therefore never re-sends the value loaded from the
                // server.
                if (!string.IsNullOrWhiteSpace(strParticipates))
                {
                    dataJson.isClientParticipatesInCarePlan = strParticipates;
                }
                else
                {
                    dataJson.isClientParticipatesInCarePlan = "";
                }
                if (!string.IsNullOrWhiteSpace(strTeaching))
                {
                    dataJson.verbalizedUnderstanding = strTeaching;
                }
                else
                {
                    dataJson.verbalizedUnderstanding = "";
                }
                if (!string.IsNullOrWhiteSpace(strGoals))
                {
                    dataJson.goals = strGoals;
                }
                else
                {
                    dataJson.goals = "";
                }
                if (!string.IsNullOrWhiteSpace(strConditions))
                {
                    dataJson.conditionOrDisease = strConditions;
                }
                else
                {
                    dataJson.conditionOrDisease = "";
                }
                if (!string.IsNullOrWhiteSpace(strWelkept))
                {
                    dataJson.doesAppearInGoodHygiene = strWelkept;
                }
                else
                {
                    dataJson.doesAppearInGoodHygiene = "";
                }
                if (!string.IsNullOrWhiteSpace(strSafeAmbulation))
                {
                    dataJson.isResidenceCleanPestFreeSareForAmbulation = strSafeAmbulation;
                }
                else
                {
                    dataJson.isResidenceCleanPestFreeSareForAmbulation = "";
                }
                if (!string.IsNullOrWhiteSpace(strWeight))
                {
                    dataJson.weightRemainedStable = strWeight;
                }
                else
                {
                    dataJson.weightRemainedStable = "";
                }
                if (!string.IsNullOrWhiteSpace(strMet))
                {
                    dataJson.nutritionalNeedBeingMet = strMet;
                }
                else
                {
                    dataJson.nutritionalNeedBeingMet = "";
                }
                if (!string.IsNullOrWhiteSpace(strSocialClients))
                {
                    dataJson.socialAndPsychologicalNeedBeingMet = strSocialClients;
                }
                else
                {
                    dataJson.socialAndPsychologicalNeedBeingMet = "";
                }
                if (!string.IsNullOrWhiteSpace(strCurrentPlan))
                {
                    dataJson.currentCarePlanMeetTheNeed = strCurrentPlan;
                }
                else
                {
                    dataJson.currentCarePlanMeetTheNeed = "";
                }

                // If createUI stopped before building an editor, reading its Text throws
                // NullReferenceException. The empty catch swallows it and leaves that field of
                // dataJson unset, so the save carries on.
                try
                {
                    if (!string.IsNullOrWhiteSpace(entryNotes.Text))
                    {
                        dataJson.teachingProvided = entryNotes.Text;
                    }
                    else
                    {
                        dataJson.teachingProvided = "";
                    }
                }
                catch (Exception) { }

                // Details text is sent even when the answer is "Yes" and the panel is hidden,
                // because only the editor's text is checked here.
                try
                {
                    if (!string.IsNullOrWhiteSpace(entryWellkept.Text))
                    {
                        dataJson.hygieneDetails = entryWellkept.Text;
                    }
                    else
                    {
                        dataJson.hygieneDetails = "";
                    }
                }
                catch (Exception) { }
                try
                {
                    if (!string.IsNullOrWhiteSpace(entrySafeAmbulation.Text))
                    {
                        dataJson.ambulationDetails = entrySafeAmbulation.Text;
                    }
                    else
                    {
                        dataJson.ambulationDetails = "";
                    }
                }
                
                catch (Exception) { }

                try
                {
                    if (!string.IsNullOrWhiteSpace(entryWeight.Text))
                        {
                            dataJson.weightDetail = entryWeight.Text;
                        }
                        else
                        {
                            dataJson.weightDetail = "";
                        }
                    }
                catch (Exception) { }
                try
                {
                    if (!string.IsNullOrWhiteSpace(entryMet.Text))
                        {
                            dataJson.nutritionDetail = entryMet.Text;
                        }
                        else
                        {
                            dataJson.nutritionDetail = "";
                        }
                    }
                catch (Exception) { }
                try
                {
                    if (!string.IsNullOrWhiteSpace(entrySocialClients.Text))
                        {
                            dataJson.socialAndPsychologicalDetails = entrySocialClients.Text;
                        }
                        else
                        {
                            dataJson.socialAndPsychologicalDetails = "";
                        }
                    }
                catch (Exception) { }
                try
                {
                    if (!string.IsNullOrWhiteSpace(entryCurrentPlan.Text))
                        {
                            dataJson.carePlanDetail = entryCurrentPlan.Text;
                        }
                        else
                        {
                            dataJson.carePlanDetail = "";
                        }
                    }
                catch (Exception) { }

                // Each string returned for stackCurrentPlan becomes one AddNeeds entry with that
                // text as its effect. An empty result gives an empty carePlanEffectList.
                var updatedata = await checkbox.GetVerticalSelectedValue(stackCurrentPlan);

                List<AddNeeds> lst = new List<AddNeeds>();
                for (int i = 0; i < updatedata.Count; i++)
                {
                    AddNeeds needs = new AddNeeds();
                    needs.effect = updatedata[i];
                    lst.Add(needs);
                }
                dataJson.carePlanEffectList = lst;

                // A new HttpClient is created for this single request and disposed when the using
                // block ends.
                using (var client = new HttpClient())
                {
                    var ContentType = "application/json";
                    var requestUrl = "";

                    requestUrl = "https://api.carevisit.example/WebServices-0.0.1-SNAPSHOT/api/NeedsOrProgressForSVWS/addNeedsOrProgress";
                    // The body is dataJson serialized by Json.NET and sent as UTF-8
                    // application/json.
                    var response = await client.PostAsync(requestUrl, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, ContentType));

                    var json_Send = JObject.Parse(JsonConvert.SerializeObject(dataJson));

                    // A non-success HTTP status throws here. The catch then restores the form,
                    // logs the error and shows "Data not saved".
                    response.EnsureSuccessStatusCode();
                    // Reached only for success statuses. An empty body deserializes to null and
                    // the next line throws, and malformed JSON throws here. Either way the outer
                    // catch reports that the data was not saved.
                    var responsePost = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());

                    var stsPost = responsePost.responseCode;

                    // The form is restored before any alert, so the user sees their answers again
                    // whether or not the server accepted them.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    // Sends the response code and message to Segment, tagged with the user's email
                    // from Settings.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NeedsOrProgressForSVWS/addNeedsOrProgress",
                   new Properties().Add("User Email", Settings.Email).Add("Response Code", responsePost.responseCode).Add("Response Message", responsePost.responseMessage));

                    // "102" is the only code treated as success. Any other code shows "Data not
                    // saved" and leaves the user on the form with their entries intact.
                    if (stsPost.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        // Marks the supervisory Needs tab as completed. The shared counter in
                        // AssessmentsView goes up by one, a "SV_Needs" entry carrying that count
                        // joins AssessmentsView.AllTabsList, and the list is stored with this
                        // appointment in the local database. Any failure in this block is
                        // swallowed.
                        try
                        {
                            // The counter rises by one on each successful save of this page. For
                            // example, saving twice for one appointment takes it from 3 to 5.
                            AssessmentsView.SupervisoryCount = AssessmentsView.SupervisoryCount + 1;
                            CheckTabsModel check = new CheckTabsModel();
                            AddCheckTabs checkTabs = new AddCheckTabs();
                            checkTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            checkTabs.isTabChecked = true;
                            checkTabs.supervisoryTabCount = AssessmentsView.SupervisoryCount;
                            checkTabs.tabName = "SV_Needs";
                            check.DataList.Add(checkTabs);
                            AssessmentsView.AllTabsList.Add(checkTabs);

                            // The stored row carries the whole AllTabsList, not only this tab.
                            CheckedTabs_Table check_Table = new CheckedTabs_Table
                            {
                                TabName = "SV_Needs",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };

                            // Awaited before the pop, so the write finishes while this page is
                            // still on the navigation stack.
                            await dBConnection.AddCheckedTabs(check_Table);
                        }
                        catch (Exception) { }
                        // Sits outside the inner try, so the page pops after a "102" response even
                        // if recording the tab failed.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }

                }
            }
            catch (Exception ex)
            {
                // Same restore as on success, so a failed save never leaves the spinner in place
                // of the form.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS NeedsOrProgressForSVWS/getNeedsOrProgress",
                                      new Properties().Add("User Email", Settings.Email).Add("Exception", ex.StackTrace).Add("Exception Message", ex.Message));
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        
        }

        /// <summary>
        /// Loads earlier answers for this client's appointment and then builds the form. listNew is
        /// declared outside the try so the catch can still pass any effects gathered so far to
        /// createUI.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            var listNew = new List<string>();
            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;
                using (var client = new HttpClient())
                {
                    var ContentType = "application/json";
                    var requestUrl = "";

                    requestUrl = "https://api.carevisit.example/WebServices-0.0.1-SNAPSHOT/api/NeedsOrProgressForSVWS/getNeedsOrProgress";

                    // The request body carries only the client UUID and the appointment id, built
                    // as a JObject rather than a model class.
                    var data = new JObject();
                    data.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                    var response = await client.PostAsync(requestUrl, new StringContent(data.ToString(), Encoding.UTF8, ContentType));

                    response.EnsureSuccessStatusCode();
                    // Parsed into Response_Needs. dataList is read only when responseCode is
                    // "102".
                    var responseGets = JsonConvert.DeserializeObject<Response_Needs>(await response.Content.ReadAsStringAsync());
                    var stsGets = responseGets.responseCode;

                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    // The ScrollView goes back before the answers are copied. createUI sets
                    // Content again once all rows exist.
                    Content = new ScrollView { Content = root };
                    var listTemp = new List<GetNeeds>();
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NeedsOrProgressForSVWS/getNeedsOrProgress",
                                      new Properties().Add("User Email", Settings.Email).Add("Response Code", responseGets.responseCode).Add("Response Message", responseGets.responseMessage));

                    // Any other code skips loading but still builds the form with every str field
                    // blank and listNew empty, so all options start unselected.
                    if (stsGets.Equals("102"))
                    {
                        // When dataList has more than one entry, the last entry's answers win.
                        // Care-plan effects, however, are gathered from every entry. A null
                        // dataList throws, and the catch builds the form blank.
                        foreach (var need in responseGets.dataList)
                        {
                            // An entry without carePlanEffectList adds no effects but still
                            // overwrites the answer fields below.
                            if (need.carePlanEffectList != null)
                            {
                                for (int i = 0; i < need.carePlanEffectList.Count; i++)
                                {
                                    listNew.Add(need.carePlanEffectList[i].effect);
                                }
                            }
                            strWelkept = need.doesAppearInGoodHygiene;
                            strWelkeptDetails = need.hygieneDetails;

                            strSafeAmbulation = need.isResidenceCleanPestFreeSareForAmbulation;
                            strSafeDetails = need.ambulationDetails;

                            strWeightDetails = need.weightDetail;
                            strWeight = need.weightRemainedStable;
                            strMetDetails = need.nutritionDetail;
                            strMet = need.nutritionalNeedBeingMet;

                            strSocialDetails = need.socialAndPsychologicalDetails;
                            strSocialClients = need.socialAndPsychologicalNeedBeingMet;
                            strCurrentPlan = need.currentCarePlanMeetTheNeed;
                            strPlanDetails = need.carePlanDetail;
                            strConditions = need.conditionOrDisease;
                            strGoals = need.goals;
                            strNotes = need.teachingProvided;
                            strTeaching = need.verbalizedUnderstanding;
                            strParticipates = need.isClientParticipatesInCarePlan;
                            strOverall = need.overallNeedsAreBeingMet;
                            // currentGoals is only displayed, under a "Current Goals" heading that
                            // createUI adds when this value is non-blank.
                            strCurrentGoals = need.currentGoals;

                        }
                    }

                    // Runs only after the request and all copying have succeeded. An exception
                    // thrown inside createUI still lands in the catch below.
                    createUI(listNew);
                }
            }
            catch (Exception ex)
            {
                // If the failure happened before createUI, the form is built blank. A failure
                // partway through createUI shows whatever rows were added before it. Either way
                // the user is told.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS NeedsOrProgressForSVWS/getNeedsOrProgress",
                                      new Properties().Add("User Email", Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message", ex.Message));
                // index is still 0 only if createUI has not placed a row, so the form is rebuilt
                // only then. A second build after rows were added would append duplicate rows and
                // put second copies of the labels and frames into the shared details stacks.
                if (index == 0)
                {
                    createUI(listNew);
                }
                await DisplayAlert("Message", "Earlier answers could not be loaded.", "Ok");
            }
        }

        /// <summary>
        /// Builds the whole form into root, top to bottom, from the str fields and listNew. Each
        /// question adds its label and control as two Auto rows at index and index + 1. Each Yes/No
        /// question with details adds a third row holding its details stack, and index moves past
        /// every row as it is used. When questions are added or removed, keep one
        /// RowDefinitions.Add per Children.Add. The method ends by putting root in a ScrollView as
        /// the page Content.
        /// </summary>
        private void createUI(List<string> listNew)
        {

            // Frames start hidden. The checks after each question decide whether the details show
            // on load.
            fmWellkeptDetails = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false,
                IsVisible = false,
                Margin = new Thickness(20, 0, 20, 0)
            };

            // Each label from addElements is made 3 points larger, set bold and given the same
            // 20-unit side margins as the control below it.
            Label lbl = addElements.addLabels("Does client appear to be in good hygiene and wellkept?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            // items holds the option texts and selectedList the preselected ones. Both lists are
            // reused for every question by clearing and refilling them.
            List<string> items = new List<string>();

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            List<string> selectedList = new List<string>();

            selectedList.Clear();
            // A saved "No" opens the details panel on load. Any other saved answer hides both the
            // panel and its frame. No saved answer hides only the panel and leaves the frame in
            // its hidden initial state.
            if (!string.IsNullOrWhiteSpace(strWelkept))
            {
                selectedList.Add(strWelkept);
                if (strWelkept.Equals("No"))
                {
                    fmWellkeptDetails.IsVisible = true;
                    stackWelcept.IsVisible = true;
                }
                else
                {
                    fmWellkeptDetails.IsVisible = false;
                    stackWelcept.IsVisible = false;
                }
            }
            else
            {
                 stackWelcept.IsVisible = false;
            }
            // The ClassId "LastVisit" is what TappedRadio_Tapped matches to toggle stackWelcept
            // and fmWellkeptDetails for this question.
            gridWelkept = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "LastVisit");
            gridWelkept.Margin = new Thickness(20, 10, 20, 0);
      
            // Two Auto rows, one for the question label and one for its radio grid.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridWelkept, 0, index);
            index++;


            lbl = addElements.addLabels("If no, list details", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            stackWelcept.Children.Add(lbl);

            // Prefilled with the loaded details. AutoSize lets the editor grow as text is typed.
            entryWellkept = new Editor { Text = strWelkeptDetails, AutoSize = EditorAutoSizeOption.TextChanges };

            fmWellkeptDetails.Content = entryWellkept;

            stackWelcept.Children.Add(fmWellkeptDetails);
          
            // Third row of this question, holding stackWelcept. The row stays in the grid even
            // while the stack is hidden.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackWelcept, 0, index);
            index++;

            fmSafeAmbulationDetails = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false,
                IsVisible = false,
                Margin = new Thickness(20, 0, 20, 0)
            };
            lbl = addElements.addLabels("It residence clean, pest free, orderly and safe for ambulation?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            selectedList.Clear();
            // Same rule as the hygiene question: "No" shows the details, and any other answer or
            // no answer hides them.
            if (!string.IsNullOrWhiteSpace(strSafeAmbulation))
            {
                selectedList.Add(strSafeAmbulation);
                if (strSafeAmbulation.Equals("No"))
                {
                    stackAmbulation.IsVisible = true;
                    fmSafeAmbulationDetails.IsVisible = true;
                }
                else
                {
                    fmSafeAmbulationDetails.IsVisible = false;
                    stackAmbulation.IsVisible = false;
                }
            }
            else
            {
                stackAmbulation.IsVisible = false;
                fmSafeAmbulationDetails.IsVisible = false;
            }
            // "Ambulations" links this grid to stackAmbulation and fmSafeAmbulationDetails in
            // TappedRadio_Tapped.
            gridSafeAmbulation = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "Ambulations");
            gridSafeAmbulation.Margin = new Thickness(20, 10, 20, 0);
       
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridSafeAmbulation, 0, index);
            index++;

            lbl = addElements.addLabels("If no, list details", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            entrySafeAmbulation = new Editor { Text = strSafeDetails, AutoSize = EditorAutoSizeOption.TextChanges };

            fmSafeAmbulationDetails.Content = entrySafeAmbulation;

            stackAmbulation.Children.Add(lbl);
            stackAmbulation.Children.Add(fmSafeAmbulationDetails);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackAmbulation, 0, index);
            index++;

            fmStableWeightDetails = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false,
                IsVisible = false,
                Margin = new Thickness(20, 0, 20, 0)
            };
            lbl = addElements.addLabels("Has weight remained stable?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            selectedList.Clear();
            // This first decision is overridden a few steps down, where stackWeight's visibility
            // is set again from strWeightDetails.
            if (!string.IsNullOrWhiteSpace(strWeight))
            {
                selectedList.Add(strWeight);
                if (strWeight.Equals("No"))
                {
                    stackWeight.IsVisible = true;
                }
                else
                {
                    stackWeight.IsVisible = false;
                }
            }
            else
            {
                stackWeight.IsVisible = false;
            }
            // "WeightStable" links this grid to stackWeight and fmStableWeightDetails in
            // TappedRadio_Tapped.
            gridWeight = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "WeightStable");
            gridWeight.Margin = new Thickness(20, 10, 20, 0);
       
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridWeight, 0, index);
            index++;

            lbl = addElements.addLabels("If no, list details", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            stackWeight.Children.Add(lbl);

            entryWeight = new Editor { Text = strWeightDetails, AutoSize = EditorAutoSizeOption.TextChanges };

            fmStableWeightDetails.Content = entryWeight;
            // On load, the weight details follow the saved details text, not the answer. A saved
            // "No" with empty details starts hidden, while saved details with a "Yes" start shown.
            if (!string.IsNullOrWhiteSpace(strWeightDetails))
            {
                fmStableWeightDetails.IsVisible = true;
                stackWeight.IsVisible = true;
            }
            else
            {
                fmStableWeightDetails.IsVisible = false;
                stackWeight.IsVisible = false;
            }
            stackWeight.Children.Add(fmStableWeightDetails);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackWeight, 0, index);
            index++;

            lbl = addElements.addLabels("Are nutritional needs being met?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            selectedList.Clear();
            // Only the panel depends on the saved answer here, and the frame below depends on the
            // saved details text. A saved "No" with no details therefore shows the "If no, list
            // details" label without an editor until a later tap selects "No".
            if (!string.IsNullOrWhiteSpace(strMet))
            {
                selectedList.Add(strMet);
                if (strMet.Equals("No"))
                {
                    stackNutritional.IsVisible = true;
                }
                else
                {
                    stackNutritional.IsVisible = false;
                }
            }
            else
            {
                stackNutritional.IsVisible = false;
            }
            // "beingMet" links this grid to stackNutritional and fmNutritionsDetails in
            // TappedRadio_Tapped.
            gridMet = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "beingMet");
            gridMet.Margin = new Thickness(20, 10, 20, 0);
      
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridMet, 0, index);
            index++;

            fmNutritionsDetails = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false,
                IsVisible = false,
                Margin = new Thickness(20, 0, 20, 0)
            };
            lbl = addElements.addLabels("If no, list details", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            entryMet = new Editor { Text = strMetDetails, AutoSize = EditorAutoSizeOption.TextChanges };

            if (!string.IsNullOrWhiteSpace(strMetDetails))
            {
                fmNutritionsDetails.IsVisible = true;
            }
            else
            {
                fmNutritionsDetails.IsVisible = false;
            }

            fmNutritionsDetails.Content = entryMet;

            stackNutritional.Children.Add(lbl);
            stackNutritional.Children.Add(fmNutritionsDetails);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackNutritional, 0, index);
            index++;

            lbl = addElements.addLabels("Are client's social and psychological needs being met?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            // The saved answer only preselects an option here. The details panel for this question
            // is shown on load from the saved details text instead.
            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strSocialClients))
            {
                selectedList.Add(strSocialClients);
            }
            // "socialClients" links this grid to stackSocialNeeds and fmSocialNeedsDetails in
            // TappedRadio_Tapped.
            gridSocialClients = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "socialClients");
            gridSocialClients.Margin = new Thickness(20, 10, 20, 0);
       
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridSocialClients, 0, index);
            index++;

            fmSocialNeedsDetails = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false,
                IsVisible = false,
                Margin = new Thickness(20, 0, 20, 0)
            };
            lbl = addElements.addLabels("If no, list details", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            entrySocialClients = new Editor { Text = strSocialDetails, AutoSize = EditorAutoSizeOption.TextChanges };

            fmSocialNeedsDetails.Content = entrySocialClients;
            // Saved details text shows both the panel and the frame on load, whatever the saved
            // answer was.
            if (!string.IsNullOrWhiteSpace(strSocialDetails))
            {
                fmSocialNeedsDetails.IsVisible = true;
                stackSocialNeeds.IsVisible = true;
            }
            else
            {
                stackSocialNeeds.IsVisible = false;
                fmSocialNeedsDetails.IsVisible = false;
            }
            stackSocialNeeds.Children.Add(lbl);
            stackSocialNeeds.Children.Add(fmSocialNeedsDetails);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackSocialNeeds, 0, index);
            index++;

            fmCurrentCarePlanDetails = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                HasShadow = false,
                IsVisible = false,
                Margin = new Thickness(20, 0, 20, 0)
            };

            lbl = addElements.addLabels("Does the current care plan meet the needs of the clients?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strCurrentPlan))
            {
                selectedList.Add(strCurrentPlan);
            }
            // "currentCarePlan" links this grid to stackCCP and fmCurrentCarePlanDetails in
            // TappedRadio_Tapped.
            gridCurrentPlan = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "currentCarePlan");
            gridCurrentPlan.Margin = new Thickness(20, 10, 20, 0);
       
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
           
            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridCurrentPlan, 0, index);
            index++;

            lbl = addElements.addLabels("If no, list details", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            entryCurrentPlan = new Editor { Text = strPlanDetails, AutoSize = EditorAutoSizeOption.TextChanges };

            fmCurrentCarePlanDetails.Content = entryCurrentPlan;
            // As with the social question, visibility on load follows the saved details text, not
            // the answer.
            if (!string.IsNullOrWhiteSpace(strPlanDetails))
            {
                fmCurrentCarePlanDetails.IsVisible = true;
                stackCCP.IsVisible = true;
            }
            else
            {
                stackCCP.IsVisible = false;
                fmCurrentCarePlanDetails.IsVisible = false;
            }

            stackCCP.Children.Add(lbl);
            stackCCP.Children.Add(fmCurrentCarePlanDetails);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackCCP, 0, index);
            index++;

            // Section heading only. It has no control of its own, so it takes a single row.
            lbl = addElements.addLabels("Planning", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl, 0, index);
            index++;

            lbl = addElements.addLabels("With the current care plan, client will most likely (Choose one or more of the following)", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            // The five outcome texts. Saved effects are matched against them by exact,
            // case-sensitive string equality, so a saved effect that differs in any character is
            // not shown as ticked.
            items.Clear();
            items.Add("Remain stable in their environment");
            items.Add("Avoid higher level of care setting");
            items.Add("Avoid hospitalizations");
            items.Add("Avoid injury");
            items.Add("Have hygiene nutrition and environmental care need");

            // Each entry handed to createCheckboxGroupOne is the option text, a comma and its
            // state. With no saved effects, every option is marked unchecked.
            if (listNew.Count == 0)
            {
                items.Clear();
                items.Add("Remain stable in their environment,Unchecked");
                items.Add("Avoid higher level of care setting,Unchecked");
                items.Add("Avoid hospitalizations,Unchecked");
                items.Add("Avoid injury,Unchecked");
                items.Add("Have hygiene nutrition and environmental care need,Unchecked");
                listNew = items;
            }
            else
            {
                // Replacing items[i] through RemoveAt and Insert keeps the count and positions, so
                // the loop visits each of the five options exactly once. Example: saved effects
                // ["Avoid injury"] give "Avoid injury,Checked" at position 3, and the other four
                // get ",UnChecked".
                for (int i = 0; i < items.Count; i++)
                {
                    if (listNew.IndexOf(items[i]) >= 0)
                    {
                        var str = items[i];
                        items.RemoveAt(i);
                        items.Insert(i, str + ",Checked");
                    }
                    else
                    {
                        var str = items[i];
                        items.RemoveAt(i);
                        items.Insert(i, str + ",UnChecked");
                    }
                }
                // From here on, listNew and items are the same List object, and items is cleared
                // and refilled with the condition options a few steps below.
                listNew = items;
            }

            // "planList" is the id given to this checkbox group. Its taps reach
            // CheckBoxclicked_Tapped through checkBoxclicked.
            stackCurrentPlan = checkbox.createCheckboxGroupOne(listNew, checkBoxclicked, "planList");
            stackCurrentPlan.Margin = new Thickness(20, 10, 20, 0);
        
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(stackCurrentPlan, 0, index);
            index++;

            // Single-choice question with four options. Its id "conditionsBased" matches no branch
            // in TappedRadio_Tapped, so a tap only moves the selection.
            lbl = addElements.addLabels("Based on condition or disease, client is likely to (Choose one of the following)", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Remain in this condition");
            items.Add("Stabilize");
            items.Add("Slowly deteriorate over time");
            items.Add("Rapidly deteriorate");
          
            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strConditions))
            {
                selectedList.Add(strConditions);
            }
            gridConditions = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "conditionsBased");
            gridConditions.Margin = new Thickness(20, 10, 20, 0);
            
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridConditions, 0, index);
            index++;

            lbl = addElements.addLabels("Goals, Participation and Teaching", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 20, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl, 0, index);
            index++;
                       
            // Only this label is tappable. The recognizer below opens the Goals_Objectives page
            // for the same client.
            lbl = addElements.addLabels("Initial Goals", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 5, 20, 0);
            lbl.TextDecorations = TextDecorations.Underline;
            lbl.FontAttributes = FontAttributes.Italic;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(lbl, 0, index);
            index++;

            TapGestureRecognizer tappedGesture = new TapGestureRecognizer();
            tappedGesture.Tapped += TapGestureNotes_Tapped;
            lbl.GestureRecognizers.Add(tappedGesture);

            lbl = addElements.addLabels("In client's current condition, goals are(Choose one of the following)", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Remain within reach");
            items.Add("Being met");
            items.Add("Unlikely to be met within this episode of care");
            items.Add("Rapidly deteriorate");
     
            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strGoals))
            {
                selectedList.Add(strGoals);
            }
            // "Goals" has no details panel, so a tap only moves the selection.
            gridGoals = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "Goals");
            gridGoals.Margin = new Thickness(20, 10, 20, 0);
           
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridGoals, 0, index);
            index++;

            // These two rows exist only when the server returned current goals, so the rows after
            // them shift down by two. Every later placement uses index, so nothing depends on
            // fixed row numbers.
            if (!string.IsNullOrWhiteSpace(strCurrentGoals))
            {

                lbl = addElements.addLabels("Current Goals", "#000000", 10);
                lbl.FontSize = lbl.FontSize + 3;
                lbl.Margin = new Thickness(20, 20, 20, 0);
                lbl.FontAttributes = FontAttributes.Bold;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(lbl, 0, index);
                index++;

                lbl = addElements.addLabels(strCurrentGoals, "#000000", 10);
                lbl.FontSize = lbl.FontSize + 3;
                lbl.Margin = new Thickness(20, 0, 20, 0);
     
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(lbl, 0, index);
                index++;
            }

            // The notes label and its editor share one stack and one row. The frame gives the
            // editor the same orange as the SAVE button.
            StackLayout stackNotes = new StackLayout();
            stackNotes.Margin = new Thickness(20, 10, 20, 0);
          
            lbl = addElements.addLabels("Teaching provided during visits", "#000000", 10);
            lbl.VerticalTextAlignment = TextAlignment.Center;
            lbl.FontAttributes = FontAttributes.Bold;

            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                CornerRadius = 0,
                BorderColor = Color.FromHex("#FF5A09")
            };
            // Prefilled with the saved teaching notes. On save, its text is sent as
            // teachingProvided.
            entryNotes = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
            entryNotes.Text = strNotes;
            frame.Content = entryNotes;
        
            stackNotes.Children.Add(lbl);
            stackNotes.Children.Add(frame);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackNotes, 0, index);
            index++;

            lbl = addElements.addLabels("Client verbalized understanding of teaching and materials?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strTeaching))
            {
                selectedList.Add(strTeaching);
            }

            // "Teaching" matches no branch in TappedRadio_Tapped, so a tap only moves the
            // selection.
            gridTeaching = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "Teaching");
            gridTeaching.Margin = new Thickness(20, 10, 20, 0);
          
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridTeaching, 0, index);
            index++;

            lbl = addElements.addLabels("Client participates in the care plan?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strParticipates))
            {
                selectedList.Add(strParticipates);
            }
            gridParticipates = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "Participate");
            gridParticipates.Margin = new Thickness(20, 10, 20, 0);
          
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridParticipates, 0, index);
            index++;

            lbl = addElements.addLabels("Client verbalized that overall needs are being met?", "#000000", 10);
            lbl.FontSize = lbl.FontSize + 3;
            lbl.Margin = new Thickness(20, 10, 20, 0);
            lbl.FontAttributes = FontAttributes.Bold;

            items.Clear();
            items.Add("Yes");
            items.Add("No");

            selectedList.Clear();
            if (!string.IsNullOrWhiteSpace(strOverall))
            {
                selectedList.Add(strOverall);
            }
            // Uses the same "Participate" id as gridParticipates. TappedRadio_Tapped has no branch
            // for that id, and ServiceSaveData reads each grid through its own field.
            gridOverall = radioGroup.createRadioGroup(items, selectedList, tappedRadioBtn, "Participate");
            gridOverall.Margin = new Thickness(20, 10, 20, 10);
         
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
           
            root.Children.Add(lbl, 0, index);
            index++;
            root.Children.Add(gridOverall, 0, index);
            index++;

            // SAVE starts ServiceSaveData through SaveBtn_Clicked.
            var btnSave = new Button
            {
                Text = "SAVE",
                FontAttributes=FontAttributes.Bold
            };
            btnSave.TextColor = Color.White;
            btnSave.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));

            btnSave.BackgroundColor = Color.FromHex("#FF5A09");
            btnSave.Margin = new Thickness(0, 20, 0, 0);
            btnSave.HeightRequest = 50;
            // On iOS the button uses the Large named font size and a 40-unit height. Elsewhere it
            // uses Medium and 50.
            if (Device.RuntimePlatform == "iOS")
            {
                btnSave.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                btnSave.HeightRequest = 40;
            }

            btnSave.Clicked += SaveBtn_Clicked;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(btnSave, 0, index);
            index++;

            // Setting Content here shows the finished form. Until now the page showed the spinner
            // or an incomplete root.
            Content = new ScrollView
            {
                Content = root
            };
        }

        /// <summary>
        /// Handles taps on every radio option. The try block expects the option's grid to sit
        /// inside a StackLayout, after a question label. The grids built here sit directly in root,
        /// a Grid, so rootStack is null and the try throws at rootStack.Children before changing
        /// anything, and the catch does the work. In both paths, tapping the checked option
        /// unchecks it, and tapping another option checks it and unchecks the rest.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                var sender_StackLayout = (sender as StackLayout);
                var sender_Grid = (sender_StackLayout.Parent as Grid);
                var index = sender_Grid.Children.IndexOf(sender_StackLayout);
                var rootStack = (sender_Grid.Parent as StackLayout);
                var rootIndex = (rootStack.Children.IndexOf(sender_Grid));
                var qstn = rootStack.Children[rootIndex - 1] as Label;

                var ansImage_StackLayout = (sender_StackLayout.Children[0] as Image);
                var ansText_StackLayout = (sender_StackLayout.Children[1] as Label);
                // FileImageSource.ToString gives "File: " followed by the file name, which is the
                // form compared against here.
                if (ansImage_StackLayout.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    ansImage_StackLayout.Source = "NU_radio_unchecked.png";
                }
                else
                {
                    for (int j = 0; j < sender_Grid.Children.Count; j++)
                    {
                        var today_New = (sender_Grid.Children[j] as StackLayout);
                        var ansImage = (today_New.Children[0] as Image);
                        var ansText = (today_New.Children[1] as Label);
                        if (j == index)
                        {

                            ansImage.Source = "NU_checked_radio.png";

                        }
                        else
                        {
                            ansImage.Source = "NU_radio_unchecked.png";
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Fallback that needs only the option and its parent grid, so it works whatever
                // contains the grid.
                var sender_StackLayout = (sender as StackLayout);
                var sender_Grid = (sender_StackLayout.Parent as Grid);
                var index = sender_Grid.Children.IndexOf(sender_StackLayout);


                var ansImage_StackLayout = (sender_StackLayout.Children[0] as Image);
                var ansText_StackLayout = (sender_StackLayout.Children[1] as Label);
                // Unchecking the selected option leaves any open details panel as it is. Only
                // selecting an option changes panel visibility.
                if (ansImage_StackLayout.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    ansImage_StackLayout.Source = "NU_radio_unchecked.png";
                }
                else
                {
                    // Options are visited in grid order, and each one sets the same panel's
                    // visibility, so the last option visited decides. With Yes then No, tapping
                    // "No" hides the panel at j = 0 and shows it at j = 1, leaving it open. If
                    // "No" came first, the later "Yes" pass would hide it again.
                    for (int j = 0; j < sender_Grid.Children.Count; j++)
                    {
                        var today_New = (sender_Grid.Children[j] as StackLayout);
                        var ansImage = (today_New.Children[0] as Image);
                        var ansText = (today_New.Children[1] as Label);
                        if (j == index)
                        {
                            ansImage.Source = "NU_checked_radio.png";
                           
                            // The ClassId given in createUI picks which details panel this grid
                            // controls. Ids with no branch here only move the radio image.
                            if (sender_Grid.ClassId.Equals("LastVisit"))
                            {
                                if (ansText.Text.Equals("No"))
                                {
                                    fmWellkeptDetails.IsVisible = true;
                                    stackWelcept.IsVisible = true;
                                }
                                else
                                {
                                    stackWelcept.IsVisible = false;
                                    fmWellkeptDetails.IsVisible = false;
                                }
                            }
                            else if (sender_Grid.ClassId.Equals("Ambulations"))
                            {
                                if (ansText.Text.Equals("No"))
                                {
                                    fmSafeAmbulationDetails.IsVisible = true;
                                    stackAmbulation.IsVisible = true;
                                }
                                else
                                {
                                    fmSafeAmbulationDetails.IsVisible = false;
                                    stackAmbulation.IsVisible = false;
                                }
                            }
                            else if (sender_Grid.ClassId.Equals("WeightStable"))
                            {
                                if (ansText.Text.Equals("No"))
                                {
                                    fmStableWeightDetails.IsVisible = true;
                                    stackWeight.IsVisible = true;
                                }
                                else
                                {
                                    stackWeight.IsVisible = false;
                                    stackWeight.IsVisible = false;
                                }
                            }
                            else if (sender_Grid.ClassId.Equals("beingMet"))
                            {
                                if (ansText.Text.Equals("No"))
                                {
                                    fmNutritionsDetails.IsVisible = true;
                                    stackNutritional.IsVisible = true;
                                }
                                else
                                {
                                    stackNutritional.IsVisible = false;
                                    fmNutritionsDetails.IsVisible = false;
                                }
                            }
                            else if (sender_Grid.ClassId.Equals("socialClients"))
                            {
                                if (ansText.Text.Equals("No"))
                                {
                                    fmSocialNeedsDetails.IsVisible = true;
                                    stackSocialNeeds.IsVisible = true;
                                }
                                else
                                {
                                    fmSocialNeedsDetails.IsVisible = false;
                                    stackSocialNeeds.IsVisible = false;
                                }
                            }
                            else if (sender_Grid.ClassId.Equals("currentCarePlan"))
                            {
                                if (ansText.Text.Equals("No"))
                                {
                                    fmCurrentCarePlanDetails.IsVisible = true;
                                    stackCCP.IsVisible = true;
                                }
                                else
                                {
                                    fmCurrentCarePlanDetails.IsVisible = false;
                                    stackCCP.IsVisible = false;
                                }
                            }
                        }
                        else
                        {
                            // Every option that was not tapped hides its question's panel. This is
                            // how selecting "Yes" after "No" closes the details.
                            ansImage.Source = "NU_radio_unchecked.png";
                            
                            if (sender_Grid.ClassId.Equals("LastVisit"))
                            {
                                stackWelcept.IsVisible = false;
                                fmWellkeptDetails.IsVisible = false;
                            }
                            else if (sender_Grid.ClassId.Equals("Ambulations"))
                            {
                                stackAmbulation.IsVisible = false;
                                fmSafeAmbulationDetails.IsVisible = false;
                            }
                            else if (sender_Grid.ClassId.Equals("WeightStable"))
                            {
                                stackWeight.IsVisible = false;
                                fmStableWeightDetails.IsVisible = false;
                            }
                            else if (sender_Grid.ClassId.Equals("beingMet"))
                            {
                                stackNutritional.IsVisible = false;
                                fmNutritionsDetails.IsVisible = false;
                            }
                            else if (sender_Grid.ClassId.Equals("socialClients"))
                            {
                                stackSocialNeeds.IsVisible = false;
                                fmSocialNeedsDetails.IsVisible = false;
                            }
                            else if (sender_Grid.ClassId.Equals("currentCarePlan"))
                            {
                                stackCCP.IsVisible = false;
                                fmCurrentCarePlanDetails.IsVisible = false;
                            }
                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// Flips a care-plan checkbox image between the checked and unchecked files on each tap.
        /// The three nested attempts differ only in which parent chain they walk before the flip.
        /// Each one does its lookups first, so if a lookup throws, the image has not changed and
        /// the next attempt flips it exactly once.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                var sender_Stack = (sender as StackLayout);
                var sender_Grid = ((sender as StackLayout).Parent as StackLayout).Parent as StackLayout;
                var rep = new StackLayout();

                var listImages = (sender_Stack.Children[0] as Image);
                var ansText = (sender_Stack.Children[1] as Label);

                // The image file name is the checkbox state. An arrow image matches neither state
                // and is left alone.
                if (listImages.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    listImages.Source = "NU_check_box_Checked.png";
                }
                else if (listImages.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    listImages.Source = "NU_check_box_Unchecked.png";
                    rep.IsVisible = false;
                }
                else if (listImages.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }

            }
            catch (Exception ex)
            {
                // Second attempt, for an option whose parent is a Grid rather than a StackLayout.
                try
                {
                    var sender_Stack = (sender as StackLayout);
                    var ansText = (sender_Stack.Children[1] as Label);
                    var sender_Grid = ((sender as StackLayout).Parent as Grid).Parent as StackLayout;
                    var rep = new StackLayout();
                    var root_Location = 0;
                    try
                    {
                        if (ansText.Text.ToString().Contains("General Pain") || ansText.Text.ToString().Contains("Specific Pain"))
                        {
                            root_Location = root.Children.IndexOf(sender_Grid);
                            var stack = root.Children[root_Location + 1] as StackLayout;
                           
                        }
                    }
                    catch (Exception)
                    {
                    }
                    var listImages = (sender_Stack.Children[0] as Image);

                    if (listImages.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        listImages.Source = "NU_check_box_Checked.png";
                    }
                    else if (listImages.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        listImages.Source = "NU_check_box_Unchecked.png";
                    }
                    else if (listImages.Source.ToString().Equals("File: NU_arrowRight.png"))
                    {

                    }
                }
                catch (Exception) {
                    // Last attempt. It reads only the tapped stack's own image and needs no
                    // parents. An error here is ignored and the tap changes nothing.
                    try
                    {
                        var sender_Stack = (sender as StackLayout);
                        var listImages = (sender_Stack.Children[0] as Image);
                        var ansText = (sender_Stack.Children[1] as Label);
                      

                        if (listImages.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                        {
                            listImages.Source = "NU_check_box_Checked.png";
                        }
                        else if (listImages.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                        {
                            listImages.Source = "NU_check_box_Unchecked.png";
                        }
                    } catch (Exception) { }
                }


                
            }
        }
        
        /// <summary>
        /// Opens Goals_Objectives for the same client when "Initial Goals" is tapped. PushAsync is
        /// not awaited, so the try only catches exceptions thrown before it returns its task.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new Goals_Objectives(clientIndex));
            }
            catch (Exception ex)
            {
            }
        }
    }
}
