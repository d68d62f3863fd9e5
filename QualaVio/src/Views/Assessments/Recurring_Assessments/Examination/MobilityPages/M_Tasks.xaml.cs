/*
 * Loads, shows and saves a client's mobility task schedule: sixteen named tasks, each with a
 * frequency picked from four radio options and a free-text specifics box. The constructor starts
 * ServiceCallGetData, which posts the client and nurse ids and copies each returned task's
 * frequency and specifics into the str fields by matching its exact task name. It then calls
 * createUI, which builds the radio grids and editors from those fields. On Save, ServiceSaveData
 * reads the selected option back from each grid, pairs it with that task's editor text under the
 * same task name, and posts the list; a response code of "102" is treated as success and records
 * the Tasks tab as checked in shared lists and the local database. Both service methods swap the
 * page content to an activity indicator and later put a ScrollView over root back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Segment;
using Segment.Model;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Views.Home;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Path = System.IO.Path;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.MobilityPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class M_Tasks : ContentPage
    {
        /// <summary>
        /// Shared local database manager, taken from DBConnection.DefaultManager in the
        /// constructor; it is used only after a successful save, to persist the checked-tab record.
        /// </summary>
        DBConnection dBConnection;

        /// <summary>
        /// Centered spinner that replaces the whole page Content while a web call is in flight;
        /// each service method turns it off and puts a ScrollView over root back.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        /// <summary>
        /// Helper that builds the styled labels and the Save button for createUI and
        /// createRadioGroup4.
        /// </summary>
        AddElements addElements = new AddElements();
        int z, i;
        /// <summary>
        /// Serves both directions: it builds the frequency grids in createUI and reads their
        /// selections back in ServiceSaveData.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
      
        List<AddNutriTaskList> nutriTaskList = new List<AddNutriTaskList>();
        /// <summary>
        /// Each task has a grid field holding its radio group and a str field holding its
        /// frequency. The string is filled from the server on load, passed as the preselected
        /// option when the grid is built, then overwritten with the grid's selection on save.
        /// </summary>
        Grid gridAssistInOut;
        string strAssistInOut = "";
        Grid gridAssistWalking;
        string strAssistWalking = "";
        Grid gridReposition;
        string strReposition = "";
        Grid gridPhysicalAct;
        string strPhysicalAct = "";
        Grid gridEncoRangeMotion;
        string strEncoRangeMotion = "";
        Grid gridPlacePhone;
        string strPlacePhone = "";
        Grid gridBathing;
        string strBathing = "";
        Grid gridDressing;
        string strDressing = "";
        Grid gridGrooming;
        string strGrooming = "";
        Grid gridNails;
        string strNails = "";
        Grid gridFAid;
        string strFAid = "";
        Grid gridUnivPrecautions;
        string strUnivPrecautions = "";
        Grid gridIntake;
        string strIntake = "";
        Grid gridReporting;
        string strReporting = "";
        Grid gridIncident;
        string strIncident = "";
        Grid gridBowel;
        string strBowel = "";
        string strPrescrDiet = "";
        string strAdditionalDiet = "";
        string strTubeFeeding = "";
        string strSupplement = "";
        /// <summary>
        /// Specifics text per task as loaded from the server. It only seeds the matching Editor's
        /// Text in createUI; the save reads the Editor, not these fields.
        /// </summary>
        string strAssistInOutSpecific = "";
        string strAssistWalkingSpecifics = "";
        string strRepositionSpecifics = "";
        string strPhysicalActSpecifics = "";
        string strRangeMotionSpecifics = "";
        string strPlacePhoneSpecifics = "";
        string strBathingSpecifics = "";
        string strDressingSpecific = "";
        string strGroomingSpecific = "";
        string strNailsSpecific = "";
        string strFAidSpecific = "";
        string strPrecautionsSpecific = "";
        string strIntakeSpecific = "";
        string strReportingSpecific = "";
        string strIncidentSpecific = "";
        string strBowelSpecific = "";


        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// A single recognizer attached to every radio option on the page; TappedRadio_Tapped tells
        /// options apart through the sender and its parent grid.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Request payload list. It is cleared and rebuilt on each save so that repeated saves do
        /// not send earlier tasks again.
        /// </summary>
        List<AddMobilityTasksList> mobilityTaskList = new List<AddMobilityTasksList>();

        /// <summary>
        /// Editors for the per-task specifics, created in createUI. The Save button is also added
        /// only by createUI, so these exist before any save reads their Text.
        /// </summary>
        Editor assistChairSpecific;
        Editor assistWalkingSpecifics;
        Editor repositionSpecifics;
        Editor encouragePhysicalSpecifics;
        Editor encourageMotionSpecifics;
        Editor placePhoneSpecifics;
        Editor bathingSpecifics;
        Editor dressingSpecifics;
        Editor groomingSpecifics;
        Editor nailCareSpecifics;
        Editor firstAidSpecifics;
        Editor universalPrecautionsSpecifics;
        Editor intakeOPSpecifics;
        Editor reportingConditionSpecifics;
        Editor reportingFallsSpecifics;
        Editor specialNeedsSpecifics;

        DatePicker dateLastBM;


        /// <summary>
        /// Single layout container for the page. createUI fills it with the title, the task stack
        /// and the Save button, and both service methods wrap it in a new ScrollView when restoring
        /// the page.
        /// </summary>
        Grid root = new Grid
        {
            Margin = new Thickness(20, 10, 20, 5)
        };
        Editor otherNotes;
        List<string> list;
        /// <summary>
        /// Next free row in root. createUI adds a row definition and a child per step, so on the
        /// first build the title, task stack and button take rows 0, 1 and 2; calling createUI
        /// again would add a second set of rows below the first.
        /// </summary>
        int index;
        /// <summary>
        /// Hidden by default. TappedRadio_Tapped shows it when a "Yes" option is picked in a grid
        /// whose ClassId is "isBowel", and hides it on "No" or when that option is cleared.
        /// </summary>
        StackLayout woundLayout = new StackLayout
        {
            IsVisible = false
        };
        /// <summary>
        /// Position of this client in the Date_Shifts arrays; the same index picks both the client
        /// uuid and the appointment id.
        /// </summary>
        int clientIndex;

        /// <summary>
        /// The tap handler is wired before any radio grid exists, because createUI passes
        /// tappedRadioBtn into every grid it builds.
        /// </summary>
        public M_Tasks(int clientIndex)
		{
            this.clientIndex = clientIndex;
			InitializeComponent ();

            tappedRadioBtn.Tapped += TappedRadio_Tapped;


           

            dBConnection = DBConnection.DefaultManager;
            // Not awaited: the constructor returns with the indicator already showing, because
            // ServiceCallGetData sets Content before its first await. The form appears once the
            // fetch finishes or fails.
            ServiceCallGetData();
        }

        /// <summary>
        /// Save button handler. ServiceSaveData is called without await, so the handler returns at
        /// once while the request runs; the save method does its own error handling and restores
        /// the UI itself.
        /// </summary>
        void Addbtn_Clicked(object sender, EventArgs e)
        {
            try{
                ServiceSaveData();
            }catch(Exception x){
                
            }

        }

        /// <summary>
        /// Collects the selected frequency and specifics of every task, posts them, and reports the
        /// outcome to Segment analytics. While the request runs the page shows only the indicator,
        /// which also keeps the Save button off screen so it cannot be tapped again until Content
        /// is restored.
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
                Req_Mobility_Tasks dataJson = new Req_Mobility_Tasks();

                // careClientuuid and strAppointmentId are both indexed with clientIndex, so they
                // must stay aligned. An out-of-range index throws and lands in the outer catch
                // before any request is sent.
                dataJson.careClientUuid = Date_Shifts.careClientuuid[clientIndex];

                // Reads the nurse id from the application's Properties dictionary; if the key is
                // absent the indexer throws and the outer catch restores the page without sending
                // anything.
                dataJson.nurseUuid = Application.Current.Properties["nurseId"].ToString();

                try
                {
                    // GetSelectedValue is awaited for each grid in turn. An empty or whitespace
                    // result means no option is selected, and the matching block below then leaves
                    // that task out of the request.
                    strAssistInOut = await radioGroup.GetSelectedValue(gridAssistInOut);
                    strAssistWalking = await radioGroup.GetSelectedValue(gridAssistWalking);
                    strReposition = await radioGroup.GetSelectedValue(gridReposition);
                    strEncoRangeMotion = await radioGroup.GetSelectedValue(gridEncoRangeMotion);
                    strPhysicalAct = await radioGroup.GetSelectedValue(gridPhysicalAct);
                    strPlacePhone = await radioGroup.GetSelectedValue(gridPlacePhone);
                    strBathing = await radioGroup.GetSelectedValue(gridBathing);
                    strDressing = await radioGroup.GetSelectedValue(gridDressing);
                    strGrooming = await radioGroup.GetSelectedValue(gridGrooming);
                    strNails = await radioGroup.GetSelectedValue(gridNails);
                    strFAid = await radioGroup.GetSelectedValue(gridFAid);
                    strUnivPrecautions = await radioGroup.GetSelectedValue(gridUnivPrecautions);
                    strIntake = await radioGroup.GetSelectedValue(gridIntake);
                    strReporting = await radioGroup.GetSelectedValue(gridReporting);
                    strIncident = await radioGroup.GetSelectedValue(gridIncident);
                    strBowel = await radioGroup.GetSelectedValue(gridBowel);
                    // The list is cleared only after all sixteen grids have been read, then
                    // rebuilt from the values just collected.
                    mobilityTaskList.Clear();


                    // Each block pairs a frequency with its Editor text under a fixed task name.
                    // These names must match, character for character, the names
                    // ServiceCallGetData compares against, or a saved task will not show again on
                    // the next load. For example, with only "Weekly" selected for Bathing, the
                    // request holds one task: Bathing, Weekly, plus the Bathing editor text.
                    if (!string.IsNullOrWhiteSpace(strAssistInOut))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strAssistInOut;
                        mobilityTask.taskName = "Assist in/out of chair/bed";
                        mobilityTask.taskSpecifics = assistChairSpecific.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strAssistWalking))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strAssistWalking;
                        mobilityTask.taskName = "Assist with walking";
                        mobilityTask.taskSpecifics = assistWalkingSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strReposition))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strReposition;
                        mobilityTask.taskName = "Reposition every 2 hours";
                        mobilityTask.taskSpecifics = repositionSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    // Range of motion is added before physical activity here, while createUI lays
                    // them out the other way round; this order only sets the order of tasks in the
                    // request.
                    if (!string.IsNullOrWhiteSpace(strEncoRangeMotion))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strEncoRangeMotion;
                        mobilityTask.taskName = "Encourage range of motion";
                        mobilityTask.taskSpecifics = encourageMotionSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strPhysicalAct))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strPhysicalAct;
                        mobilityTask.taskName = "Encourage physical activity";
                        mobilityTask.taskSpecifics = encouragePhysicalSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strPlacePhone))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strPlacePhone;
                        mobilityTask.taskName = "Place Phone/ERS by client";
                        mobilityTask.taskSpecifics = placePhoneSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strBathing))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strBathing;
                        mobilityTask.taskName = "Bathing";
                        mobilityTask.taskSpecifics = bathingSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strDressing))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strDressing;
                        mobilityTask.taskName = "Dressing";
                        mobilityTask.taskSpecifics = dressingSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strGrooming))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strGrooming;
                        mobilityTask.taskName = "Grooming";
                        mobilityTask.taskSpecifics = groomingSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strNails))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strNails;
                        mobilityTask.taskName = "Nail Care";
                        mobilityTask.taskSpecifics = nailCareSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strFAid))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strFAid;
                        mobilityTask.taskName = "First Aid";
                        mobilityTask.taskSpecifics = firstAidSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strUnivPrecautions))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strUnivPrecautions;
                        mobilityTask.taskName = "Universal Precautions";
                        mobilityTask.taskSpecifics = universalPrecautionsSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strIntake))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strIntake;
                        mobilityTask.taskName = "Intake and Output";
                        mobilityTask.taskSpecifics = intakeOPSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strReporting))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strReporting;
                        mobilityTask.taskName = "Reporting change in condition";
                        mobilityTask.taskSpecifics = reportingConditionSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    if (!string.IsNullOrWhiteSpace(strIncident))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strIncident;
                        mobilityTask.taskName = "Reporting falls/incidents";
                        mobilityTask.taskSpecifics = reportingFallsSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                    // The last block reads gridBowel, whose frequency is sent under the name
                    // "Special Needs(ex Bowel Program)" together with the specialNeedsSpecifics
                    // text.
                    if (!string.IsNullOrWhiteSpace(strBowel))
                    {
                        AddMobilityTasksList mobilityTask = new AddMobilityTasksList();
                        mobilityTask.taskFrequency = strBowel;
                        mobilityTask.taskName = "Special Needs(ex Bowel Program)";
                        mobilityTask.taskSpecifics = specialNeedsSpecifics.Text;
                        mobilityTaskList.Add(mobilityTask);
                    }
                }
                catch (Exception x)
                {
                }


                // Whatever mobilityTaskList holds at this point is sent, including when reading
                // the grids above threw and was caught.
                dataJson.taskList = mobilityTaskList;

                // A new HttpClient is created for this call and disposed when the using block
                // ends.
                using (HttpClient httpClient = new HttpClient())
                {
                    string send;
                    const string contentMediaType = "application/json";

                    // Save endpoint; ServiceCallGetData posts to the matching get operation on the
                    // same service path.
                    send = "https://api.homecare.example/WebServicesHomecare-0.0.1-SNAPSHOT/api/CareClientMobilityWS/addCareClientMobilityTaskScheduleInformation";

                    // The body is the Req_Mobility_Tasks object serialized by Json.NET and sent as
                    // UTF-8 JSON.
                    var response = await httpClient.PostAsync(send, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentMediaType));

                    var json = JObject.Parse(JsonConvert.SerializeObject(dataJson));

                    // A non-success HTTP status throws here and skips both alerts; the outer catch
                    // then restores the form and tracks the exception instead.
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    // Only responseCode and responseMessage are read from the parsed response.
                    Response_Status res = JsonConvert.DeserializeObject<Response_Status>(content);

                    // A null responseCode would throw at the Equals call below and land in the
                    // outer catch.
                    String responseCode = res.responseCode;

                    indicator.IsVisible = false;
                    indicator.IsRunning = false;

                    // The new ScrollView wraps the same root, so the user's selections and editor
                    // text are still on screen behind the alert.
                    Content = new ScrollView
                    {
                        Content = root
                    };

                    // Every parsed response is tracked, success or not, under the user's phone
                    // number, with the email, message and code as properties.
                    Client client = Analytics.Client;
                    var userID = Settings.MobilePhone;
                    string eventname = "Response of WS CareClientMobilityWS/addCareClientMobilityTaskScheduleInformation";
                    var properties = new Segment.Model.Properties
                    {
                        {"User Email", Settings.Email},
                        {"Response Message ", res.responseMessage},
                        {"Response Code ", res.responseCode}
                    };

                    client.Track(userID, eventname, properties);

                    // Only the code "102" counts as success; any other code leaves the entered
                    // values on screen and shows the not-saved alert.
                    if (responseCode.Equals("102"))
                    {
                        // The alert is awaited, so the tab bookkeeping and database write below
                        // run only after the user dismisses it.
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            // ExamTabCount is a static counter on RecurringAssessment_Home and
                            // grows by one on every successful save; saving this page twice counts
                            // it twice and appends a second Tasks entry to AllTabsList.
                            RecurringAssessment_Home.ExamTabCount += 1;
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            // The tab record is tied to this client's appointment, taken with the
                            // same clientIndex as the client uuid.
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.examTabCount = RecurringAssessment_Home.ExamTabCount;
                            addCheckTabs.tabName = "Tasks";
                            checkTabsModel.DataList.Add(addCheckTabs);

                            // AllTabsList is a static list on AssessmentsView shared across tabs;
                            // the database row below stores the whole list, not just this entry.
                            AssessmentsView.AllTabsList.Add(addCheckTabs);

                            CheckedTabs_Table data = new CheckedTabs_Table
                            {
                                TabName = "Tasks",
                                AppointmentId=Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            // A failure while writing locally is caught by the inner handler, so
                            // the success alert already shown still stands.
                            await dBConnection.AddCheckedTabs(data);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception x)
            {
                // Reached when anything in the outer try throws. The form comes back with its
                // entries unchanged so the user can retry, and this path shows no alert of its
                // own.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };
                // Tracks the exception message and stack trace under the same user id as the
                // response event, with an event name that tells the two apart.
                Client client = Analytics.Client;
                var userID = Settings.MobilePhone;
                string eventname = "Exception of WS CareClientMobilityWS/addCareClientMobilityTaskScheduleInformation";
                var properties = new Segment.Model.Properties
                {
                    {"User Email", Settings.Email},
                    {"Exception Message ", x.Message},
                    {"Exception ", x.StackTrace}
                };

                client.Track(userID, eventname, properties);
            }     
        }
      

        /// <summary>
        /// Fetches the saved schedule for this client and nurse, copies it into the str fields,
        /// then builds the form. createUI runs whether or not the fetch succeeds; on failure the
        /// form is built from whatever the fields hold, which is empty strings if nothing was
        /// copied yet.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // On the first call the form does not exist yet, so the indicator is the only thing on
            // the page until createUI finishes.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
            using (HttpClient httpClient = new HttpClient())
            {
                const string contentType = "application/json";
                JObject dataJson;
                string postbody;

                dataJson = new JObject();
                // The request body is a two-field JSON object carrying the same client and nurse
                // ids as the save request.
                dataJson.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                dataJson.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                postbody = dataJson.ToString();
                HttpResponseMessage responses = await httpClient.PostAsync("https://api.homecare.example/WebServicesHomecare-0.0.1-SNAPSHOT/api/CareClientMobilityWS/getCareClientMobilityTaskScheduleInformation", new StringContent(postbody, Encoding.UTF8, contentType));

                // A non-success status throws into the catch below, which still builds the form.
                responses.EnsureSuccessStatusCode();
                var content1 = await responses.Content.ReadAsStringAsync();
                Response_Mob_Tasks res = JsonConvert.DeserializeObject<Response_Mob_Tasks>(content1);

                indicator.IsVisible = false;
                indicator.IsRunning = false;

                // This ScrollView is replaced again at the end of createUI; that later assignment
                // is the one that remains.
                Content = new ScrollView
                {
                    Content = root
                };

                // When the code is not "102", no field is filled and every grid is built with
                // nothing preselected.
                if (res.responseCode.Equals("102"))
                {
                    // Every entry of res.list and every task in it is scanned; if the same task
                    // name appears more than once, the last one wins. For example, Bathing "Daily"
                    // followed later by Bathing "PRN" leaves strBathing as "PRN".
                    foreach (var data in res.list)
                    {
                        for (int i = 0; i < data.taskList.Count; i++)
                        {
                            // Matching is exact and case-sensitive, so a task whose name differs
                            // in any character from the names ServiceSaveData sends is ignored. A
                            // null taskName throws here and sends control to the catch.
                            if (data.taskList[i].taskName.Equals("Assist in/out of chair/bed"))
                            {
                                // Frequency and specifics are copied together; createUI later uses
                                // the frequency as the grid's preselected option and the specifics
                                // as the editor's initial text.
                                strAssistInOut = data.taskList[i].taskFrequency;
                                strAssistInOutSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Assist with walking"))
                            {
                                strAssistWalking = data.taskList[i].taskFrequency;
                                strAssistWalkingSpecifics = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Reposition every 2 hours"))
                            {
                                strReposition = data.taskList[i].taskFrequency;
                                strRepositionSpecifics= data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Encourage range of motion"))
                            {
                                strEncoRangeMotion = data.taskList[i].taskFrequency;
                                strRangeMotionSpecifics = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Encourage physical activity"))
                            {
                                strPhysicalAct = data.taskList[i].taskFrequency;
                                strPhysicalActSpecifics = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Place Phone/ERS by client"))
                            {
                                strPlacePhone = data.taskList[i].taskFrequency;
                                strPlacePhoneSpecifics = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Bathing"))
                            {
                                strBathing = data.taskList[i].taskFrequency;
                                strBathingSpecifics = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Dressing"))
                            {
                                strDressing = data.taskList[i].taskFrequency;
                                strDressingSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Grooming"))
                            {
                                strGrooming = data.taskList[i].taskFrequency;
                                strGroomingSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Nail Care"))
                            {
                                strNails = data.taskList[i].taskFrequency;
                                strNailsSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("First Aid"))
                            {
                                strFAid = data.taskList[i].taskFrequency;
                                strFAidSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Universal Precautions"))
                            {
                                strUnivPrecautions = data.taskList[i].taskFrequency;
                                strPrecautionsSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Intake and Output"))
                            {
                                strIntake = data.taskList[i].taskFrequency;
                                strIntakeSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Reporting change in condition"))
                            {
                                strReporting = data.taskList[i].taskFrequency;
                                strReportingSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Reporting falls/incidents"))
                            {
                                strIncident = data.taskList[i].taskFrequency;
                                strIncidentSpecific = data.taskList[i].taskSpecifics;
                            }
                            if (data.taskList[i].taskName.Equals("Special Needs(ex Bowel Program)"))
                            {
                                strBowel = data.taskList[i].taskFrequency;
                                strBowelSpecific = data.taskList[i].taskSpecifics;
                            }
                        }
                    }
                } 
                // Built inside the try and after the loops, so the str fields are final before any
                // radio grid or editor reads them.
                createUI();
            }
            }
            catch (Exception)
            {
                // Content is not replaced here because createUI sets the ScrollView at its end.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                createUI();
            }
        }

        /// <summary>
        /// Builds the whole form into root from the current str fields: a bold title, then for each
        /// of the sixteen tasks a bold label, a radio grid preselected with the loaded frequency
        /// and a framed Editor seeded with the loaded specifics, and finally the Save button.
        /// </summary>
        void createUI()
        {
            // The four frequency options; the same list instance is passed to every grid built
            // below.
            list = new List<string>();
            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("PRN");
            list.Add("Not Required");

            Label label;

            // Title row; its font size is raised by 3 over what addLabels gave it.
            label = addElements.addLabels("Mobility Task Schedule", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // The title sits directly in root, while all task views go into rootStack, which takes
            // the next row.
            root.Children.Add(label, 0, index); index++;
            StackLayout rootStack = new StackLayout();
            rootStack.Margin = new Thickness(6, 0, 0, 0);


            label = addElements.addLabels("Assist in/out of chair/bed", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            // One selectedId list is reused for all sixteen grids. It holds the loaded frequency,
            // or nothing when the field is blank, in which case that grid starts with no option
            // selected.
            List<string> selectedId = new List<string>();

            if (!string.IsNullOrWhiteSpace(strAssistInOut)){
                selectedId.Add(strAssistInOut);
            }
            // The grid is stored in a field because ServiceSaveData reads the selection from this
            // same instance.
            gridAssistInOut = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "AssistChair");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridAssistInOut);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame00 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            // AutoSize TextChanges lets the editor grow with its text. Text starts as the loaded
            // specifics, so an editor left untouched saves that value back.
            assistChairSpecific = new Editor { Placeholder = "Enter Here",Text=strAssistInOutSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame00.Content = assistChairSpecific;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame00);


            label = addElements.addLabels("Assist with walking", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            // Clearing before each grid keeps the previous task's frequency from being preselected
            // in this one.
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strAssistWalking))
            {
                selectedId.Add(strAssistWalking);
            }
            gridAssistWalking = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "AssistChair");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridAssistWalking);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame11 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
    Color.White,
                HasShadow = false
            };
            assistWalkingSpecifics = new Editor { Placeholder = "Enter Here",Text=strAssistWalkingSpecifics, AutoSize = EditorAutoSizeOption.TextChanges };
            frame11.Content = assistWalkingSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame11);


            label = addElements.addLabels("Reposition every 2 hours", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strReposition))
            {
                selectedId.Add(strReposition);
            }
            gridReposition = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "Reposition");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridReposition);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame22 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            repositionSpecifics = new Editor { Placeholder = "Enter Here", Text = strRepositionSpecifics, AutoSize = EditorAutoSizeOption.TextChanges };
            frame22.Content = repositionSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame22);


            // Physical activity is placed above range of motion on screen; this only affects
            // layout.
            label = addElements.addLabels("Encourage physical activity", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strPhysicalAct))
            {
                selectedId.Add(strPhysicalAct);
            }
            gridPhysicalAct = radioGroup.createRadioGroup(list, selectedId, tappedRadioBtn, "physicalActivity");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridPhysicalAct);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame33 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            encouragePhysicalSpecifics = new Editor { Placeholder = "Enter Here", Text = strPhysicalActSpecifics, AutoSize = EditorAutoSizeOption.TextChanges };
            frame33.Content = encouragePhysicalSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame33);

            label = addElements.addLabels("Encourage range of motion", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strEncoRangeMotion))
            {
                selectedId.Add(strEncoRangeMotion);
            }

            gridEncoRangeMotion = radioGroup.createRadioGroup(list, selectedId, tappedRadioBtn, "RangeMotion");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridEncoRangeMotion);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame99 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            encourageMotionSpecifics = new Editor { Placeholder = "Enter Here", Text = strRangeMotionSpecifics, AutoSize = EditorAutoSizeOption.TextChanges };
            frame99.Content = encourageMotionSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame99);

            label = addElements.addLabels("Place Phone/ERS by client", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strPlacePhone))
            {
                selectedId.Add(strPlacePhone);
            }
            gridPlacePhone = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "PlacePhone");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridPlacePhone);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame5 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            placePhoneSpecifics = new Editor { Placeholder = "Enter Here", Text = strPlacePhoneSpecifics, AutoSize = EditorAutoSizeOption.TextChanges };
            frame5.Content = placePhoneSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame5);


            label = addElements.addLabels("Bathing", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strBathing))
            {
                selectedId.Add(strBathing);
            }
            // Bathing follows the same pattern as the blocks above: label, preselected grid kept
            // in its field, then a framed editor that seeds from the loaded specifics.
            gridBathing = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "Bathing");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridBathing);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame6 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            bathingSpecifics = new Editor { Placeholder = "Enter Here",Text=strBathingSpecifics, AutoSize = EditorAutoSizeOption.TextChanges };
            frame6.Content = bathingSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame6);


            label = addElements.addLabels("Dressing", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strDressing))
            {
                selectedId.Add(strDressing);
            }
            gridDressing = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "Dressing");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridDressing);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame7 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            dressingSpecifics = new Editor { Placeholder = "Enter Here", Text = strDressingSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame7.Content = dressingSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame7);


            label = addElements.addLabels("Grooming", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strGrooming))
            {
                selectedId.Add(strGrooming);
            }
            gridGrooming = radioGroup.createRadioGroup(list, selectedId, tappedRadioBtn, "Grooming");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridGrooming);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame8 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            groomingSpecifics = new Editor { Placeholder = "Enter Here", Text = strGroomingSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame8.Content = groomingSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame8);


            label = addElements.addLabels("Nail Care", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strNails))
            {
                selectedId.Add(strNails);
            }
            gridNails = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "Nails");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridNails);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame9 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            nailCareSpecifics = new Editor { Placeholder = "Enter Here", Text = strNailsSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame9.Content = nailCareSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame9);


            label = addElements.addLabels("First Aid", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strFAid))
            {
                selectedId.Add(strFAid);
            }
            gridFAid = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "FAid");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridFAid);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame10 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            firstAidSpecifics = new Editor { Placeholder = "Enter Here", Text = strFAidSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame10.Content = firstAidSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame10);


            label = addElements.addLabels("Universal Precautions", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strUnivPrecautions))
            {
                selectedId.Add(strUnivPrecautions);
            }
            gridUnivPrecautions = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "UnivPrecautions");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridUnivPrecautions);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame16 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            universalPrecautionsSpecifics = new Editor { Placeholder = "Enter Here",Text=strPrecautionsSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame16.Content = universalPrecautionsSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame16);


            label = addElements.addLabels("Intake and Output","#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;

            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strIntake))
            {
                selectedId.Add(strIntake);
            }

            gridIntake = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "IntakeOutput");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridIntake);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame12 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            intakeOPSpecifics = new Editor { Placeholder = "Enter Here", Text = strIntakeSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame12.Content = intakeOPSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame12);


            label = addElements.addLabels("Reporting change in condition", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strReporting))
            {
                selectedId.Add(strReporting);
            }
            gridReporting = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "Reporting");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridReporting);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame13 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            reportingConditionSpecifics = new Editor { Placeholder = "Enter Here",Text=strReportingSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame13.Content = reportingConditionSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame13);


            label = addElements.addLabels("Reporting falls/incidents", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strIncident))
            {
                selectedId.Add(strIncident);
            }
            gridIncident = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "incidents");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridIncident);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame14 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            reportingFallsSpecifics = new Editor { Placeholder = "Enter Here", Text = strIncidentSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame14.Content = reportingFallsSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame14);


            label = addElements.addLabels("Special Needs(ex Bowel Program)", "#000000", 10);
            label.Margin = new Thickness(0, 8, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            selectedId.Clear();
            if (!string.IsNullOrWhiteSpace(strBowel))
            {
                selectedId.Add(strBowel);
            }
            // The grid for the last task is stored in gridBowel; ServiceSaveData sends its
            // selection under the name "Special Needs(ex Bowel Program)".
            gridBowel = radioGroup.createRadioGroup(list,selectedId, tappedRadioBtn, "Bowel");
            rootStack.Children.Add(label);
            rootStack.Children.Add(gridBowel);
            label = addElements.addLabels("Specifics", "#000000", 10);
            var frame15 = new Frame
            {
                Padding = 5,
                BorderColor = Color.LightGray,
                BackgroundColor =
                Color.White,
                HasShadow = false
            };
            specialNeedsSpecifics = new Editor { Placeholder = "Enter Here", Text = strBowelSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame15.Content = specialNeedsSpecifics;
            rootStack.Children.Add(label);
            rootStack.Children.Add(frame15);

            // All sixteen task blocks share this one star-height row of root.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(rootStack, 0, index); index++;

            // The Save button goes in the last row, and its handler is attached only here, so a
            // save can only start after the grids and editors it reads have been created.
            Button btn = addElements.addButtons("Save", "#000000", 20);
            btn.BackgroundColor = Color.FromHex("#FF5A09");
            btn.FontAttributes = FontAttributes.Bold;
            btn.Clicked += Addbtn_Clicked;
            btn.Margin = new Thickness(10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(btn, 0, index);
            index++;

            // This assignment is what the user sees after either loading path finishes.
            Content = new ScrollView
            {
                Content = root
            };
        }

        /// <summary>
        /// Lays out one option per list item, each a horizontal stack of a radio image and then its
        /// label, four per row: item i goes to column i % 4 of row j, and j moves on after every
        /// fourth item. For example, five items fill columns 0 to 3 of row 0 and column 0 of row 1.
        /// The id becomes the grid's ClassId, which TappedRadio_Tapped compares against.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid grid = new Grid
            {
                ClassId = id,
                RowSpacing = 0,
                ColumnSpacing = 5
            };

            // j is the current row; it only advances after column 3 has been filled.
            int j = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout stack_layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Label label = addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;

                // Every option starts with the unchecked image; nothing here marks a preselected
                // option.
                Image radioBtnImage = new Image
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };

                // The image is added before the label, matching the child order TappedRadio_Tapped
                // reads: image at 0, label at 1.
                stack_layout.Children.Add(radioBtnImage);
                // The same recognizer instance is added to each stack, so one handler serves all
                // options.
                stack_layout.GestureRecognizers.Add(radioBtn);
                stack_layout.Children.Add(label);

                // A star-height row definition is added for each item.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                if (i % 4 == 0)
                {
                    grid.Children.Add(stack_layout, 0, j);
                }
                else if (i % 4 == 1)
                {
                    grid.Children.Add(stack_layout, 1, j);
                }
                else if (i % 4 == 2)
                {
                    grid.Children.Add(stack_layout, 2, j);
                }
                else
                {
                    grid.Children.Add(stack_layout, 3, j);
                    j++;
                }
            }

            return grid;
        }

        /// <summary>
        /// Makes the tapped option the only checked one in its grid, or unchecks it when it was
        /// already checked, so a task's frequency can be cleared back to none. It expects the
        /// sender to be a StackLayout whose first child is the radio Image and second the Label,
        /// placed directly in a Grid whose other children are built the same way; any other shape
        /// fails the casts.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            
            StackLayout tappedStack = (StackLayout)sender;
            Label label = (Label)tappedStack.Children[1];
            Grid mainGrid = (Grid)tappedStack.Parent;
            // The tapped option's position among the grid's children, compared below with the loop
            // index to decide which option gets the checked image.
            int tappedIndex = mainGrid.Children.IndexOf(tappedStack);

            Image tappedRadioImage = (Image)tappedStack.Children[0];

            // Checked state is read from the image itself: a FileImageSource's string form carries
            // a "File: " prefix, so the full text is compared against the checked image file.
            if (tappedRadioImage.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                // Tapping the checked option clears it, leaving no option selected in that grid.
                tappedRadioImage.Source = "NU_radio_unchecked.png";
                if (mainGrid.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
            }
            else
            {
                // Every option in the grid is visited, getting the checked image only at
                // tappedIndex and the unchecked image elsewhere, so at most one option per grid
                // ends up checked.
                for (int i = 0; i < mainGrid.Children.Count; i++)
                {
                    Image stackImage = (Image)((StackLayout)mainGrid.Children[i]).Children[0];
                    if (i == tappedIndex)
                    {
                        stackImage.Source = "NU_checked_radio.png";

                        if (mainGrid.ClassId.Equals("isBowel"))
                        {
                            // Only the exact texts "Yes" and "No" change woundLayout; any other
                            // label leaves its visibility as it was.
                            if (label.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;

                            }
                            else if(label.Text=="No")
                            {
                                woundLayout.IsVisible = false;
                                
                            }
                        }
                    }
                    else
                    {
                        stackImage.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }
    }
}
