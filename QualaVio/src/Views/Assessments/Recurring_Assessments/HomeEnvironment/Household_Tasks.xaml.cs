/*
 * Loads one client's household, laundry and household-errand task information from a web service,
 * shows it as a form of radio groups and free-text "Specifics" editors, and posts the edited
 * values back when Save is tapped. The constructor starts ServiceCallGetData without awaiting it.
 * That method fills the str* fields from the response and then calls createUI, which builds every
 * control, preselects options from those fields and keeps the radio grids and editors in fields.
 * ServiceSaveData reads the selections back out of those grids, rebuilds the two task lists and
 * posts them. On the success code it also records a checked tab in AssessmentsView.AllTabsList and
 * the local database. The str* fields carry loaded values into createUI and then carry the user's
 * selections into the request, so createUI must have run before a save.
 */
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static QualaVio.Views.Home.Date_Shifts;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomeEnvironment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Household_Tasks : ContentPage
    {
        /// <summary>
        /// Local database handle, used only after a successful save to store the checked-tab row.
        /// </summary>
        DBConnection dBConnection;

        /// <summary>
        /// Spinner that replaces the whole page Content while a service call runs; each call swaps
        /// in a ScrollView around root when it finishes or fails.
        /// </summary>
        ActivityIndicator indicator;

        /// <summary>
        /// Helper that builds the labels and the Save button with a given text, colour and size.
        /// </summary>
        private AddElements addElements;

        private int z, i;

        private TapGestureRecognizer checkBoxclicked;
        /// <summary>
        /// One recognizer is shared by every radio option on the page; TappedRadio_Tapped works out
        /// which option was tapped from the sender.
        /// </summary>
        private TapGestureRecognizer tappedRadioBtn;

        /// <summary>
        /// Builds the radio grids with a preselected value and reads the selected value back from a
        /// grid during save.
        /// </summary>
        private RadioGroup radioGroup;

        /// <summary>
        /// Rebuilt on each save from the Vac/Sweep, Trash, Kitchen, Bathroom and Linens selections
        /// and sent as houseKeepingTaskList.
        /// </summary>
        private List<AddHouseKeeping> houseKeepingsList;

        /// <summary>
        /// Rebuilt on each save from the Bill Pay, Schedule Appointments and Provide CG Relief
        /// selections and sent as loundaryTaskList, the list the service returns those same tasks
        /// in.
        /// </summary>
        private List<AddLoundary> loundariesList;

        /// <summary>
        /// Hidden Entry created by createCheckboxGroup; CheckBoxclicked_Tapped shows it when the
        /// box labelled "Other" is checked.
        /// </summary>
        private Entry otherLimitation;

        /// <summary>
        /// Single-column grid holding the whole form; each section goes into the next row, counted
        /// by index.
        /// </summary>
        private Grid root;

        private Editor otherNotes;

        /// <summary>
        /// Option list reused for several radio groups; createUI clears and refills it between
        /// groups and replaces it with a new list before the laundry section.
        /// </summary>
        private List<string> list;

        /// <summary>
        /// Next free row in root. createUI adds a row definition, places a section at this row and
        /// then increments it; it is never reset.
        /// </summary>
        private int index = 0;

        /// <summary>
        /// Free-text editors for each task's specifics. They stay null until createUI runs, which
        /// is why the save code reads most of them inside try blocks.
        /// </summary>
        private Editor vacSpecific, trashSpecific, kitchenSpecific, bathroomSpecific, linensSpecific, billSpecific, scheduleAptSpecific, cgReliefSpecific;

        /// <summary>
        /// Position of this client in the statically imported careClientuuid and strAppointmentId
        /// arrays.
        /// </summary>
        private int clientIndex;

        /// <summary>
        /// Each radio grid is paired with a string. The string first holds the value loaded from
        /// the service, which createUI preselects, and after a save it holds the selection read
        /// back from the grid.
        /// </summary>
        private Grid gridHouseAssistLevel;
        private string strHouseAssistLeve = "";

        private Grid gridLaundryAssist;
        private string strLaundryAssist = "";

        private Grid gridLaundryEquipment;
        private string strLaundryEquipment = "";

        private Grid gridLaundryTask;
        private string strLaundryTask = "";

        /// <summary>
        /// The sweep task, like each task below, also has a specifics string that seeds its editor.
        /// </summary>
        private Grid gridSweep;
        private string strSweep = "";
        private string strVacSweepSpecific = "";

        private Grid gridTakeOutTrash;
        private string strTakeOutTrash = "";
        private string strTrashSpecific = "";

        private Grid gridKitchen;
        private string strKitchen = "";
        private string strKitchenSpecific = "";

        private Grid gridBathroom;
        private string strBathroom = "";
        private string strBathroomSpecific = "";

        private Grid gridLinens;
        private string strLinens = "";
        private string strLinenSpecific = "";

        private Grid gridBillPay;
        private string strBillPay = "";
        private string strBillPaySpecific = "";

        private Grid gridAppointments;
        private string strAppointments = "";
        private string strAppointSpecific = "";

        private Grid gridRelief;
        private string strRelief = "";
        private string strReliefSpecific = "";

        /// <summary>
        /// Creates the helpers, lists and root grid, wires the radio handler and then starts the
        /// load; clientIndex must be valid for the Date_Shifts arrays used by both service calls.
        /// </summary>
        public Household_Tasks(int clientIndex)
        {
            indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            addElements = new AddElements();

            checkBoxclicked = new TapGestureRecognizer();
            tappedRadioBtn = new TapGestureRecognizer();
            radioGroup = new RadioGroup();
            houseKeepingsList = new List<AddHouseKeeping>();
            loundariesList = new List<AddLoundary>();

            // The 20/10/20/5 margin puts space between the screen edges and every section.
            root = new Grid() { Margin = new Thickness(20, 10, 20, 5) };

            this.clientIndex = clientIndex;

            // Whatever the XAML sets as Content is replaced by the indicator as soon as
            // ServiceCallGetData starts.
            InitializeComponent();

            dBConnection = DBConnection.DefaultManager;

            // Hooked before any radio grid exists; createUI passes this same recognizer to every
            // group.
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

            list = new List<string>();

            // This call is not awaited, so the constructor returns while the load runs. The page
            // shows the indicator until the response arrives or the load fails.
            ServiceCallGetData();
        }

        /// <summary>
        /// Handler for the Save button built in createUI.
        /// </summary>
        void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Not awaited. Exceptions from an async method are stored in the returned Task
                // instead of being thrown here, so ServiceSaveData reports its own failures
                // through its catch.
                ServiceSaveData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Posts the client id, copies matching task values into the str* fields on code "102" and
        /// then builds the form. A call here before createUI has run leaves root with no rows.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // The spinner replaces the page while the request is in flight.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
            using (var cl = new HttpClient())
            {
                var ct = "application/json";

                JObject dataToPass = new JObject();

                // The request body is a one-property JSON object, { "careClientUUID": ... }, taken
                // from the Date_Shifts array at clientIndex.
                dataToPass.Add("careClientUUID", careClientuuid[clientIndex]);

                var url = "https://api.homecare.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientTaskInformationForEnvironmentWS/getTaskInformation";

                var response = await cl.PostAsync(url, new StringContent(dataToPass.ToString(), Encoding.UTF8, ct));

                // A non-2xx status throws here, before the indicator is hidden or createUI runs.
                // The catch below puts the form back and tells the user.
                response.EnsureSuccessStatusCode();

                // The response is parsed into Response_Envirn_Task, whose list holds entries with
                // housekeeping and laundry task lists and four assist-level values.
                Response_Envirn_Task data = JsonConvert.DeserializeObject<Response_Envirn_Task>(await response.Content.ReadAsStringAsync());

                // root is hidden only behind the spinner, so swapping it back before createUI is
                // fine; createUI fills the same grid instance.
                indicator.IsVisible = false;
                indicator.IsRunning = false;

                Content = new ScrollView { Content = root };

                // Logs the response code and message to Segment, keyed by the stored phone number,
                // with the user's email.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientTaskInformationForEnvironmentWS/getTaskInformation", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Code ", data.responseCode).Add("Response Message ", data.responseMessage));

                // Only "102" copies values into the fields; with any other code the fields keep
                // their initial empty strings and the form is built with nothing preselected.
                if (data.responseCode.Equals("102"))
                {
                    // Every entry in the list overwrites the same fields, so with several entries
                    // the last one's values win.
                    foreach (DataEnvirnTaskList list in data.list)
                    {
                        // Matching is by ordinal substring, and the tests are separate ifs rather
                        // than else-ifs. For example, the saved name "Vac,Sweep,Dust,Mop" contains
                        // "Vac,Sweep", so it fills strSweep and strVacSweepSpecific. A task name
                        // matching none of the tests is ignored.
                        for (int i = 0; i < list.houseKeepingTaskList.Count; i++)
                        {
                            if (list.houseKeepingTaskList[i].taskName.Contains("Vac,Sweep"))
                            {
                                strSweep = list.houseKeepingTaskList[i].taskFrequency;
                                strVacSweepSpecific = list.houseKeepingTaskList[i].taskSpecifics;
                            }
                            if (list.houseKeepingTaskList[i].taskName.Contains("Take out"))
                            {
                                strTakeOutTrash = list.houseKeepingTaskList[i].taskFrequency;
                                strTrashSpecific = list.houseKeepingTaskList[i].taskSpecifics;
                            }
                            if (list.houseKeepingTaskList[i].taskName.Contains("Clean Kitchen"))
                            {
                                strKitchen = list.houseKeepingTaskList[i].taskFrequency;
                                strKitchenSpecific = list.houseKeepingTaskList[i].taskSpecifics;
                            }
                            if (list.houseKeepingTaskList[i].taskName.Contains("Clean Bathroom"))
                            {
                                strBathroom = list.houseKeepingTaskList[i].taskFrequency;
                                strBathroomSpecific = list.houseKeepingTaskList[i].taskSpecifics;
                            }
                            if (list.houseKeepingTaskList[i].taskName.Contains("Change Linens"))
                            {
                                strLinens = list.houseKeepingTaskList[i].taskFrequency;
                                strLinenSpecific = list.houseKeepingTaskList[i].taskSpecifics;
                            }
                        }
                        // The laundry list carries the errand tasks. "Bill Pay" and "Relief" are
                        // substring tests, so the saved name "Provide CG Relief" matches, but
                        // "Schedule Appointments" must match exactly.
                        for (int i = 0; i < list.loundaryTaskList.Count; i++)
                        {
                            if (list.loundaryTaskList[i].taskName.Contains("Bill Pay"))
                            {
                                strBillPay = list.loundaryTaskList[i].taskFrequency;
                                strBillPaySpecific = list.loundaryTaskList[i].taskSpecifics;
                            }
                            if (list.loundaryTaskList[i].taskName.Equals("Schedule Appointments"))
                            {
                                strAppointments = list.loundaryTaskList[i].taskFrequency;
                                strAppointSpecific = list.loundaryTaskList[i].taskSpecifics;
                            }
                            if (list.loundaryTaskList[i].taskName.Contains("Relief"))
                            {
                                strRelief = list.loundaryTaskList[i].taskFrequency;
                                strReliefSpecific = list.loundaryTaskList[i].taskSpecifics;
                            }
                        }

                        // These four are copied even when null or blank; createUI's
                        // IsNullOrWhiteSpace checks then skip preselection for them.
                        strHouseAssistLeve = list.houseKeepingAssistLevel;
                        strLaundryAssist = list.loundryAssistLevel;
                        strLaundryEquipment = list.isThereLaundryEquipmentInTheHome;
                        strLaundryTask = list.loundryTaskSchedule;

                    }
                }

                // Runs for any response that parsed, whatever its code; an exception earlier in
                // the try skips it.
                createUI();
            }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS CareClientTaskInformationForEnvironmentWS/getTaskInformation", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message ", ex.Message));
                // The alert is awaited only after the page is restored, so the user is not left
                // looking at the spinner behind it.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Unable to load data.", "Ok");
            }
        }

        /// <summary>
        /// Reads every radio grid and editor created by createUI, builds the request and posts it.
        /// On "102" it confirms to the user and records the Environment_Tasks tab. Any exception
        /// outside the inner tab-recording block restores the form and shows "Unable to save data."
        /// </summary>
        public async Task ServiceSaveData()
        {
            // The form is hidden behind the spinner for the whole save, including the sequential
            // radio reads below.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
                Req_Envirn_Task dataJson = new Req_Envirn_Task();

                dataJson.careClientUUID = careClientuuid[clientIndex];
                // A missing "nurseId" key makes the indexer throw, which ends the save in the
                // outer catch.
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();



                // Overwrites the loaded values with what is selected on screen now; each read is
                // awaited in turn before the next starts.
                strHouseAssistLeve = await radioGroup.GetSelectedValue(gridHouseAssistLevel);
                strSweep = await radioGroup.GetSelectedValue(gridSweep);
                strTakeOutTrash = await radioGroup.GetSelectedValue(gridTakeOutTrash);
                strKitchen = await radioGroup.GetSelectedValue(gridKitchen);
                strBathroom = await radioGroup.GetSelectedValue(gridBathroom);
                strLinens = await radioGroup.GetSelectedValue(gridLinens);

                strLaundryAssist = await radioGroup.GetSelectedValue(gridLaundryAssist);
                strLaundryEquipment = await radioGroup.GetSelectedValue(gridLaundryEquipment);
                strLaundryTask = await radioGroup.GetSelectedValue(gridLaundryTask);
                strBillPay = await radioGroup.GetSelectedValue(gridBillPay);
                strAppointments = await radioGroup.GetSelectedValue(gridAppointments);
                strRelief = await radioGroup.GetSelectedValue(gridRelief);


                // The four top-level fields are set only when a value is selected; otherwise the
                // request keeps whatever Req_Envirn_Task gives them by default.
                if (!string.IsNullOrWhiteSpace(strHouseAssistLeve))
                {
                    dataJson.houseKeepingAssistLevel = strHouseAssistLeve;
                }

                if (!string.IsNullOrWhiteSpace(strLaundryAssist))
                {
                    dataJson.loundryAssistLevel = strLaundryAssist;
                }

                if (!string.IsNullOrWhiteSpace(strLaundryEquipment))
                {
                    dataJson.isThereLaundryEquipmentInTheHome = strLaundryEquipment;
                }

                if (!string.IsNullOrWhiteSpace(strLaundryTask))
                {
                    dataJson.loundryTaskSchedule = strLaundryTask;
                }


                // The lists are emptied first, so a second save does not send the tasks again.
                houseKeepingsList.Clear();
                loundariesList.Clear();

                // A task is sent only when a frequency is selected, so a task with no selection is
                // left out of the list rather than sent blank. The taskName strings must keep
                // matching the substring tests in ServiceCallGetData, or a saved task will not be
                // prefilled on the next load.
                if (!string.IsNullOrWhiteSpace(strSweep))
                {

                    // If vacSpecific is still null, reading Text throws and the catch adds the
                    // same row with empty specifics. For example, with "Weekly" selected the row
                    // becomes {Vac,Sweep,Dust,Mop, Weekly, ""}.
                    try
                    {
                        AddHouseKeeping model = new AddHouseKeeping();
                        model.taskName = "Vac,Sweep,Dust,Mop";
                        model.taskFrequency = strSweep;
                        model.taskSpecifics = vacSpecific.Text;

                        houseKeepingsList.Add(model);
                    }
                    catch (Exception ex)
                    {
                        AddHouseKeeping model = new AddHouseKeeping();
                        model.taskName = "Vac,Sweep,Dust,Mop";
                        model.taskFrequency = strSweep;
                        model.taskSpecifics = "";

                        houseKeepingsList.Add(model);
                    }
                }


                // Same pattern as the sweep row: the selected frequency, plus the editor text or
                // "" if the editor cannot be read.
                if (!string.IsNullOrWhiteSpace(strTakeOutTrash))
                {
                    try
                    {
                        AddHouseKeeping model = new AddHouseKeeping();
                        model.taskName = "Take out Trash";
                        model.taskFrequency = strTakeOutTrash;
                        model.taskSpecifics = trashSpecific.Text;

                        houseKeepingsList.Add(model);
                    }
                    catch (Exception exc2)
                    {
                        AddHouseKeeping model = new AddHouseKeeping();
                        model.taskName = "Take out Trash";
                        model.taskFrequency = strTakeOutTrash;
                        model.taskSpecifics = "";

                        houseKeepingsList.Add(model);
                    }
                }


                if (!string.IsNullOrWhiteSpace(strKitchen))
                {
                    try
                    {
                        AddHouseKeeping model = new AddHouseKeeping();
                        model.taskName = "Clean Kitchen";
                        model.taskFrequency = strKitchen;
                        model.taskSpecifics = kitchenSpecific.Text;

                        houseKeepingsList.Add(model);
                    }
                    catch (Exception exc3)
                    {
                        AddHouseKeeping model = new AddHouseKeeping();
                        model.taskName = "Clean Kitchen";
                        model.taskFrequency = strKitchen;
                        model.taskSpecifics = "";

                        houseKeepingsList.Add(model);
                    }
                }


                if (!string.IsNullOrWhiteSpace(strBathroom))
                {
                    try
                    {
                        AddHouseKeeping model = new AddHouseKeeping();
                        model.taskName = "Clean Bathroom";
                        model.taskFrequency = strBathroom;
                        model.taskSpecifics = bathroomSpecific.Text;

                        houseKeepingsList.Add(model);
                    }
                    catch (Exception exc4)
                    {
                        AddHouseKeeping model = new AddHouseKeeping();
                        model.taskName = "Clean Bathroom";
                        model.taskFrequency = strBathroom;
                        model.taskSpecifics = "";

                        houseKeepingsList.Add(model);
                    }

                }


                // This row has no try block, so a null linensSpecific throws to the outer catch
                // and the whole save ends with "Unable to save data."
                if (!string.IsNullOrWhiteSpace(strLinens))
                {
                    AddHouseKeeping model = new AddHouseKeeping();
                    model.taskName = "Change Linens";
                    model.taskFrequency = strLinens;
                    model.taskSpecifics = linensSpecific.Text;

                    houseKeepingsList.Add(model);
                }


                // The errand rows go into loundariesList, matching where ServiceCallGetData reads
                // them from.
                if (!string.IsNullOrWhiteSpace(strBillPay))
                {
                    try
                    {
                        AddLoundary model = new AddLoundary();
                        model.taskName = "Bill Pay";
                        model.taskFrequency = strBillPay;
                        model.taskSpecifics = billSpecific.Text;

                        loundariesList.Add(model);
                    }
                    catch (Exception exc5)
                    {
                        AddLoundary model = new AddLoundary();
                        model.taskName = "Bill Pay";
                        model.taskFrequency = strBillPay;
                        model.taskSpecifics = "";

                        loundariesList.Add(model);
                    }
                }



                // "Schedule Appointments" must stay character-for-character identical, because the
                // load compares it with Equals.
                if (!string.IsNullOrWhiteSpace(strAppointments))
                {
                    try
                    {
                        AddLoundary model = new AddLoundary();
                        model.taskName = "Schedule Appointments";
                        model.taskFrequency = strAppointments;
                        model.taskSpecifics = scheduleAptSpecific.Text;

                        loundariesList.Add(model);
                    }
                    catch (Exception exc6)
                    {
                        AddLoundary model = new AddLoundary();
                        model.taskName = "Schedule Appointments";
                        model.taskFrequency = strAppointments;
                        model.taskSpecifics = "";

                        loundariesList.Add(model);
                    }
                }


                // The load finds this row through the substring "Relief".
                if (!string.IsNullOrWhiteSpace(strRelief))
                {
                    try
                    {
                        AddLoundary model = new AddLoundary();
                        model.taskName = "Provide CG Relief";
                        model.taskFrequency = strRelief;
                        model.taskSpecifics = cgReliefSpecific.Text;

                        loundariesList.Add(model);
                    }
                    catch (Exception gh)
                    {
                        AddLoundary model = new AddLoundary();
                        model.taskName = "Provide CG Relief";
                        model.taskFrequency = strRelief;
                        model.taskSpecifics = "";

                        loundariesList.Add(model);
                    }
                }




                // Both lists are assigned even when empty, so a save with no frequencies selected
                // sends two empty task lists.
                dataJson.loundaryTaskList = loundariesList;
                dataJson.houseKeepingTaskList = houseKeepingsList;

                using (var cl = new HttpClient())
                {
                    var ct = "application/json";
                    string url = "";

                    url = "https://api.homecare.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientTaskInformationForEnvironmentWS/addTaskInformation";

                    // Newtonsoft serializes the request object with its own property names as the
                    // JSON keys.
                    var response = await cl.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, ct));

                    JObject data1 = JObject.Parse(JsonConvert.SerializeObject(dataJson));

                    // A non-2xx status throws to the outer catch, which tracks the exception and
                    // shows an alert.
                    response.EnsureSuccessStatusCode();

                    Response_Status res = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());


                    // A null responseCode makes the Equals call below throw, which lands in the
                    // outer catch.
                    String status = res.responseCode;

                    // The form is restored before either alert so it is visible once the alert
                    // closes.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;

                    Content = new ScrollView { Content = root };

                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS CareClientTaskInformationForEnvironmentWS/addTaskInformation", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Code ", res.responseCode).Add("Response Message ", res.responseMessage));

                    // Only "102" counts as saved; any other code shows "Data not saved" and
                    // records no tab.
                    if (status.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        // Failures while recording the tab are swallowed, because the success
                        // alert has already been shown.
                        try
                        {
                            CheckTabsModel checkTabsModel;
                            checkTabsModel = new CheckTabsModel();

                            AddCheckTabs checkTabs = new AddCheckTabs();
                            // The appointment id comes from the Date_Shifts array at the same
                            // clientIndex used for the client id.
                            checkTabs.appointemtnId = strAppointmentId[clientIndex];
                            checkTabs.isTabChecked = true;
                            checkTabs.tabName = "Environment_Tasks";

                            checkTabsModel.DataList.Add(checkTabs);

                            // AllTabsList is shared static state. Every successful save appends
                            // another entry, even for a tab already recorded.
                            AssessmentsView.AllTabsList.Add(checkTabs);

                            // The row stores the whole shared list in ListCheckedTabs along with
                            // this tab's own fields.
                            LocalDB.Tables.CheckedTabs_Table checkedTabsTable = new LocalDB.Tables.CheckedTabs_Table
                            {
                                TabName = "Environment_Tasks",
                                AppointmentId = strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };

                            await dBConnection.AddCheckedTabs(checkedTabsTable);
                        }
                        catch (Exception exc)
                        {
                        }



                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception exc)
            {
                // The stack trace and message are tracked, the form comes back and the user is told.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS CareClientTaskInformationForEnvironmentWS/addTaskInformation", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", exc.StackTrace).Add("Exception Message ", exc.Message));
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Unable to save data.", "Ok");
            }
        }

        /// <summary>
        /// Builds five rows in root: the housekeeping assist level, the housekeeping task schedule,
        /// laundry, the household task schedule and the Save button. Each radio group gets a
        /// tempList holding at most one value, the loaded one, to preselect. Each created grid and
        /// editor is kept in its field for ServiceSaveData. It expects list to be empty on entry,
        /// as the constructor leaves it.
        /// </summary>
        private void createUI()
        {
            Frame frame = new Frame() { HasShadow = false };
            frame.BorderColor = Color.FromHex("#393939");
            frame.CornerRadius = 0;
            frame.Padding = 5;

            StackLayout stackLayout = new StackLayout();

            Grid gridMain = new Grid() { ColumnSpacing = 5 };
            gridMain.Margin = new Thickness(0, 15, 0, 0);
            gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


            // Section headings are 3 points larger than the helper's size and bold.
            Label label = addElements.addLabels("Housekeeping Assist Level", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            gridMain.Children.Add(label, 0, 0);
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");

            // tempList is cleared before each group so a group never inherits the previous group's
            // preselection.
            List<string> tempList = new List<string>();

            if (!string.IsNullOrWhiteSpace(strHouseAssistLeve))
            {
                tempList.Add(strHouseAssistLeve);
            }

            // The grid is kept in a field because ServiceSaveData reads the selection from it.
            gridHouseAssistLevel = radioGroup.createRadioGroupVertical(list, tempList, tappedRadioBtn, "HouseAssistLevel");
            gridHouseAssistLevel.Margin = new Thickness(10, 0, 0, 0);
            gridMain.Children.Add(gridHouseAssistLevel, 0, 1);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            frame.Content = gridMain;

            // The first section lands in row 0; index then points at row 1.
            root.Children.Add(frame, 0, index);
            index++;

            StackLayout stackLayout2 = new StackLayout() { Margin = new Thickness(6, 0, 0, 0) };

            Frame frame2 = new Frame() { HasShadow = false };
            frame2.BorderColor = Color.FromHex("#393939");
            frame2.CornerRadius = 0;
            frame2.Padding = 5;

            // The variable frame now points at the section frame; later lines reassign it to each
            // Specifics frame.
            frame = frame2;
            frame.Content = stackLayout2;



            label = addElements.addLabels("Aide Housekeeping Task Schedule", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            stackLayout2.Children.Add(label);


            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // These four frequency options are shared by the sweep, trash, kitchen, bathroom and
            // linens groups.
            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("PRN");
            list.Add("Not Required");

            tempList.Clear();

            if (!string.IsNullOrWhiteSpace(strSweep))
            {
                tempList.Add(strSweep);
            }

            label = addElements.addLabels("Vac, Sweep, Dust, Mop", "#000000", 10);
            gridSweep = radioGroup.createRadioGroupVertical(list, tempList, tappedRadioBtn, "sweep");
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(gridSweep);

            label = addElements.addLabels("Specifics", "#000000", 10);
            frame2 = new Frame();
            frame2.Padding = 5;
            frame2.BorderColor = Color.LightGray;
            frame2.BackgroundColor = Color.White;
            frame2.HasShadow = false;
            frame = frame2;
            // Each editor is prefilled with the specifics text loaded for its task, or stays empty
            // if none was loaded.
            vacSpecific = new Editor { Placeholder = "Enter Here", Text = strVacSweepSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame.Content = vacSpecific;
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(frame);




            label = addElements.addLabels("Take out trash", "#000000", 10);

            tempList.Clear();

            if (!string.IsNullOrWhiteSpace(strTakeOutTrash))
            {
                tempList.Add(strTakeOutTrash);
            }

            gridTakeOutTrash = radioGroup.createRadioGroup(list, tempList, tappedRadioBtn, "trashOut");
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(gridTakeOutTrash);

            label = addElements.addLabels("Specifics", "#000000", 10);
            frame2 = new Frame();
            frame2.Padding = 5;
            frame2.BorderColor = Color.LightGray;
            frame2.BackgroundColor = Color.White;
            frame2.HasShadow = false;
            frame = frame2;
            trashSpecific = new Editor { Placeholder = "Enter Here", Text = strTrashSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame.Content = trashSpecific;
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(frame);




            label = addElements.addLabels("Clean Kitchen", "#000000", 10);

            tempList.Clear();

            if (!string.IsNullOrWhiteSpace(strKitchen))
            {
                tempList.Add(strKitchen);
            }

            gridKitchen = radioGroup.createRadioGroup(list, tempList, tappedRadioBtn, "kitchen");
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(gridKitchen);

            label = addElements.addLabels("Specifics", "#000000", 10);
            frame2 = new Frame();
            frame2.Padding = 5;
            frame2.BorderColor = Color.LightGray;
            frame2.BackgroundColor = Color.White;
            frame2.HasShadow = false;
            frame = frame2;
            kitchenSpecific = new Editor { Placeholder = "Enter Here", Text = strKitchenSpecific, AutoSize = EditorAutoSizeOption.TextChanges };
            frame.Content = kitchenSpecific;
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(frame);




            label = addElements.addLabels("Clean Bathroom", "#000000", 10);

            tempList.Clear();

            if (!string.IsNullOrWhiteSpace(strBathroom))
            {
                tempList.Add(strBathroom);
            }

            gridBathroom = radioGroup.createRadioGroup(list, tempList, tappedRadioBtn, "Bathroom");
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(gridBathroom);

            label = addElements.addLabels("Specifics", "#000000", 10);
            frame2 = new Frame();
            frame2.Padding = 5;
            frame2.BorderColor = Color.LightGray;
            frame2.BackgroundColor = Color.White;
            frame2.HasShadow = false;
            frame = frame2;
            bathroomSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strBathroomSpecific };
            frame.Content = bathroomSpecific;
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(frame);





            label = addElements.addLabels("Change Linens", "#000000", 10);
            tempList.Clear();
            if (!string.IsNullOrWhiteSpace(strLinens))
            {
                tempList.Add(strLinens);
            }
            gridLinens = radioGroup.createRadioGroup(list, tempList, tappedRadioBtn, "Linens");
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(gridLinens);

            label = addElements.addLabels("Specifics", "#000000", 10);
            frame2 = new Frame();
            frame2.Padding = 5;
            frame2.BorderColor = Color.LightGray;
            frame2.BackgroundColor = Color.White;
            frame2.HasShadow = false;
            frame = frame2;
            linensSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strLinenSpecific };
            frame.Content = linensSpecific;
            stackLayout2.Children.Add(label);
            stackLayout2.Children.Add(frame);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // By now frame points at the last Specifics frame, so the section frame is reached
            // through stackLayout2.Parent, which setting frame2.Content earlier made the section
            // frame.
            root.Children.Add((View)stackLayout2.Parent, 0, index);
            index++;





            StackLayout stackLayout3 = new StackLayout() { Margin = new Thickness(6, 0, 0, 0) };

            Frame frame3 = new Frame() { HasShadow = false };
            frame3.BorderColor = Color.FromHex("#393939");
            frame3.CornerRadius = 0;
            frame3.Padding = 5;

            // Here frame is not reassigned again before the section is added, so the frame3
            // reference is the one placed in root below.
            frame = frame3;
            frame.Content = stackLayout3;


            label = addElements.addLabels("Laundry", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.HorizontalOptions = LayoutOptions.Center;
            stackLayout3.Children.Add(label);
            label.FontAttributes = FontAttributes.Bold;
            // A new list instance replaces the one the earlier groups were built from.
            list = new List<string>();



            StackLayout stackLayout21 = new StackLayout();
            Grid gridMaincol1 = new Grid() { ColumnSpacing = 5 };
            gridMaincol1.Margin = new Thickness(0, 15, 0, 0);
            gridMaincol1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridMaincol1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridMaincol1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            label = addElements.addLabels("Laundry Assist Level", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            stackLayout21.Children.Add(label);

            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");

            tempList.Clear();
            if (!string.IsNullOrWhiteSpace(strLaundryAssist))
            {
                tempList.Add(strLaundryAssist);
            }

            gridLaundryAssist = radioGroup.createRadioGroupVertical(list, tempList, tappedRadioBtn, "LoundaryAssist");
            gridLaundryAssist.Margin = new Thickness(10, 0, 0, 0);
            stackLayout21.Children.Add(gridLaundryAssist);
            // The assist-level column goes in column 0; the equipment column joins it in column 1.
            gridMaincol1.Children.Add(stackLayout21, 0, 0);
            stackLayout3.Children.Add(gridMaincol1);



            StackLayout stackLayout22 = new StackLayout();
            label = addElements.addLabels("Is there laundry equipment in the home?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            stackLayout22.Children.Add(label);

            list.Clear();
            list.Add("Yes");
            list.Add("No");

            tempList.Clear();
            if (!string.IsNullOrWhiteSpace(strLaundryEquipment))
            {
                tempList.Add(strLaundryEquipment);
            }

            // The yes/no equipment answer is preselected from the loaded strLaundryEquipment.
            gridLaundryEquipment = radioGroup.createRadioGroupVertical(list, tempList, tappedRadioBtn, "LoundaryEquipment");
            gridLaundryEquipment.Margin = new Thickness(10, 0, 0, 0);
            stackLayout22.Children.Add(gridLaundryEquipment);
            gridMaincol1.Children.Add(stackLayout22, 1, 0);




            Grid gridMaincol2 = new Grid() { ColumnSpacing = 5 };
            gridMaincol2.Margin = new Thickness(0, 15, 0, 0);
            gridMaincol2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridMaincol2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridMaincol2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            label = addElements.addLabels("Laundry Task Schedule", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            gridMaincol2.Children.Add(label, 0, 0);

            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("PRN");
            list.Add("Not Required");

            tempList.Clear();
            if (!string.IsNullOrWhiteSpace(strLaundryTask))
            {
                tempList.Add(strLaundryTask);
            }

            gridLaundryTask = radioGroup.createRadioGroupVertical(list, tempList, tappedRadioBtn, "LoundaryTask");
            gridLaundryTask.Margin = new Thickness(10, 0, 0, 0);
            gridMaincol2.Children.Add(gridLaundryTask, 0, 1);
            stackLayout3.Children.Add(gridMaincol1);
            stackLayout3.Children.Add(gridMaincol2);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // frame still refers to frame3, the laundry section frame.
            root.Children.Add(frame, 0, index);
            index++;



            StackLayout stackLayout4 = new StackLayout() { Margin = new Thickness(6, 0, 0, 0) };

            Frame frame4 = new Frame() { HasShadow = false };
            frame4.BorderColor = Color.FromHex("#393939");
            frame4.CornerRadius = 0;
            frame4.Padding = 5;

            frame = frame4;
            frame.Content = stackLayout4;

            label = addElements.addLabels("Aide Household Task Schedule", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            stackLayout4.Children.Add(label);



            // The household errand groups end with "N/A" instead of "Not Required".
            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("PRN");
            list.Add("N/A");

            label = addElements.addLabels("Bill Pay", "#000000", 10);

            tempList.Clear();

            if (!string.IsNullOrWhiteSpace(strBillPay))
            {
                tempList.Add(strBillPay);
            }

            gridBillPay = radioGroup.createRadioGroup(list, tempList, tappedRadioBtn, "BillPay");
            stackLayout4.Children.Add(label);
            stackLayout4.Children.Add(gridBillPay);

            label = addElements.addLabels("Specifics", "#000000", 10);
            frame2 = new Frame();
            frame2.Padding = 5;
            frame2.BorderColor = Color.LightGray;
            frame2.BackgroundColor = Color.White;
            frame2.HasShadow = false;
            frame = frame2;
            billSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strBillPaySpecific };
            frame.Content = billSpecific;
            stackLayout4.Children.Add(label);
            stackLayout4.Children.Add(frame);




            label = addElements.addLabels("Schedule Appointments", "#000000", 10);

            tempList.Clear();

            if (!string.IsNullOrWhiteSpace(strAppointments))
            {
                tempList.Add(strAppointments);
            }

            gridAppointments = radioGroup.createRadioGroup(list, tempList, tappedRadioBtn, "Appointments");
            stackLayout4.Children.Add(label);
            stackLayout4.Children.Add(gridAppointments);

            label = addElements.addLabels("Specifics", "#000000", 10);
            frame2 = new Frame();
            frame2.Padding = 5;
            frame2.BorderColor = Color.LightGray;
            frame2.BackgroundColor = Color.White;
            frame2.HasShadow = false;
            frame = frame2;
            scheduleAptSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strAppointSpecific };
            frame.Content = scheduleAptSpecific;
            stackLayout4.Children.Add(label);
            stackLayout4.Children.Add(frame);



            label = addElements.addLabels("Provide CG Relief", "#000000", 10);



            tempList.Clear();

            if (!string.IsNullOrWhiteSpace(strRelief))
            {
                tempList.Add(strRelief);
            }

            gridRelief = radioGroup.createRadioGroup(list, tempList, tappedRadioBtn, "Relief");
            stackLayout4.Children.Add(label);
            stackLayout4.Children.Add(gridRelief);

            label = addElements.addLabels("Specifics", "#000000", 10);
            frame2 = new Frame();
            frame2.Padding = 5;
            frame2.BorderColor = Color.LightGray;
            frame2.BackgroundColor = Color.White;
            frame2.HasShadow = false;
            frame = frame2;
            cgReliefSpecific = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges, Text = strReliefSpecific };
            frame.Content = cgReliefSpecific;
            stackLayout4.Children.Add(label);
            stackLayout4.Children.Add(frame);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // Same Parent lookup as the housekeeping schedule section, because frame now points at
            // the Provide CG Relief Specifics frame.
            root.Children.Add((View)stackLayout4.Parent, 0, index);
            index++;



            // The only trigger for a save on this page.
            Button button4 = addElements.addButtons("Save", "#000000", 20);
            button4.BackgroundColor = Color.FromHex("#FF5A09");
            button4.FontAttributes = FontAttributes.Bold;
            button4.Clicked += Addbtn_Clicked;
            button4.Margin = new Thickness(0, 10, 0, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            root.Children.Add(button4, 0, index);
            index++;

            // Replaces the ScrollView set by ServiceCallGetData with a new one around the same
            // root.
            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// Lays out unchecked radio options four to a row, all sharing one tap recognizer. y
        /// advances after every fourth item. For example, six items go to (0,0), (1,0), (2,0),
        /// (3,0), (0,1) and (1,1). A row definition is added for every item, so the grid has more
        /// row definitions than filled rows.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid grid = new Grid();
            grid.ClassId = id;
            grid.RowSpacing = 0;
            grid.ColumnSpacing = 5;

            int y = 0;

            for (int i = 0; i < list.Count; i++)
            {
                StackLayout stackLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
                Label label = addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                // Every option starts unchecked; this builder takes no preselected value.
                Image image = new Image() { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };

                stackLayout.Children.Add(image);
                stackLayout.GestureRecognizers.Add(radioBtn);
                stackLayout.Children.Add(label);

                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                if (i % 4 == 0)
                {
                    grid.Children.Add(stackLayout, 0, y);
                }
                else if (i % 4 == 1)
                {
                    grid.Children.Add(stackLayout, 1, y);
                }
                else if (i % 4 == 2)
                {
                    grid.Children.Add(stackLayout, 2, y);
                }
                else
                {
                    grid.Children.Add(stackLayout, 3, y);
                    y++;
                }
            }

            return grid;
        }

        /// <summary>
        /// Builds a three-per-row grid of checkboxes from entries shaped "Label,State", where a
        /// state of exactly "Checked" shows a ticked box. A hidden Entry is added under the grid.
        /// An entry without a comma makes s1[1] throw, and the method then returns null. Only the
        /// text before the first comma becomes the label.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout mainStack = new StackLayout();
                Grid grid = new Grid();
                grid.ClassId = id;

                int y = 0;

                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stackLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };

                    string[] s1 = list[i].Split(',');

                    Label label = addElements.addLabels(s1[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    string imageSource = "";

                    if (s1[1].Equals("Checked"))
                    {
                       imageSource = "NU_check_box_Checked.png";
                    }
                    else
                    {
                      imageSource = "NU_check_box_Unchecked.png";
                    }

                    Image image = new Image() { Source = imageSource, WidthRequest = 20, HeightRequest = 20 };

                    stackLayout.Children.Add(image);
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(label);

                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    // Three column definitions are added per item, so the column count grows with
                    // the list even though only columns 0 to 2 are used.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    if (i % 3 == 0)
                    {
                        grid.Children.Add(stackLayout, 0, y);
                    }
                    else if (i % 3 == 1)
                    {
                        grid.Children.Add(stackLayout, 1, y);
                    }
                    else
                    {
                        grid.Children.Add(stackLayout, 2, y);
                        y++;
                    }
                }

                mainStack.Children.Add(grid);

                // The Entry must stay the second child of mainStack, because
                // CheckBoxclicked_Tapped finds it at Children[1].
                otherLimitation = new Entry() { Placeholder = "Enter Here", IsVisible = false };
                mainStack.Children.Add(otherLimitation);


                return mainStack;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Toggles a checkbox created by createCheckboxGroup. It walks from the tapped StackLayout
        /// up through the grid to mainStack to find the Entry. Any layout mismatch throws into the
        /// empty catch and the tap is ignored.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                Entry other = (Entry)((StackLayout)((Grid)stackLayout.Parent).Parent).Children[1];
                Image image = (Image)stackLayout.Children[0];
                Label label = (Label)stackLayout.Children[1];

                // The state is read from the image source's string form, which for a file source
                // is "File: " followed by the file name.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    if (label.Text.Equals("Other"))
                    {
                        other.IsVisible = true;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Unchecking any box hides the Other entry, not only unchecking "Other".
                    other.IsVisible = false;
                }
            }
            catch (Exception exe)
            {
            }
        }

        /// <summary>
        /// Radio behaviour for a grid whose children are all StackLayouts with an Image first.
        /// Tapping the checked option unchecks it, leaving nothing selected. Tapping any other
        /// option checks it and unchecks every other option in the same grid. For example, tapping
        /// the second of three options gives unchecked, checked, unchecked.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            Grid grid = (Grid)stackLayout.Parent;

            // This local shadows the index field; it is the tapped option's position among the
            // grid's children.
            int index = grid.Children.IndexOf(stackLayout);
            Image firstImage = (Image)stackLayout.Children[0];


            // The comparison relies on the "File: " form of a file image source, just as the
            // checkbox handler does.
            if (firstImage.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                firstImage.Source = "NU_radio_unchecked.png";
            }
            else
            {
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    Image image = (Image)((StackLayout)grid.Children[i]).Children[0];

                    if (i == index)
                    {
                        image.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        image.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }
    }
}
