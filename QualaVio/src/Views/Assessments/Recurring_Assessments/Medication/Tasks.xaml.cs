/*
 * Shows and saves a client's medication task schedule. On construction it posts the client UUID to
 * a web service and copies the frequency and specifics of three named tasks, plus the term names,
 * into fields. createUI then builds a form on the shared root grid: three four-option radio groups
 * with specifics editors, a group of four education checkboxes, and a Save button. Save runs
 * ServiceSaveData, which reads the chosen values back from those controls, posts them, and on
 * success records the Medication_Tasks tab as checked. The grids and editors must exist before a
 * save, and the same indicator covers the page during each call.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Utils;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Medication
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tasks : ContentPage
    {
        /// <summary>
        /// One indicator is shared by the load and the save. Each call swaps it in as the page
        /// content and swaps the root grid back when done.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        /// <summary>
        /// Helper that builds the labels and buttons used in the form.
        /// </summary>
        AddElements addElements = new AddElements();
        DBConnection dBConnection;

        /// <summary>
        /// One recognizer is attached to every checkbox row. The tapped row arrives as the sender,
        /// so one instance can serve all rows.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Shared by the rows of all three radio grids. TappedRadio_Tapped works on the sender's
        /// parent grid, so each task keeps its own selection.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();

        /// <summary>
        /// Rebuilt on every save: cleared, then filled with one entry per task that has a
        /// frequency.
        /// </summary>
        List<AddMedicationTask> medicationTaskList = new List<AddMedicationTask>();
        List<AddMedicationTerms> medicationTermsList = new List<AddMedicationTerms>();

        /// <summary>
        /// Values loaded from the service that createUI uses to preselect and prefill the form.
        /// ServiceSaveData later overwrites the three frequencies with the radio selections.
        /// </summary>
        string strReminders = "", strPickDrop = "", strReportMed = "", strReminderSpecific = "", strRXSpecific = "", strErrorSpecific = "";

        /// <summary>
        /// Builds the three radio grids and reads their selected values back when saving.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// The education checkbox group. ServiceSaveData reads the checked terms from it.
        /// </summary>
        StackLayout educatedLayout1;
        /// <summary>
        /// Builds the education checkbox group and reads its checked values back.
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();

        /// <summary>
        /// Radio grids for the three tasks. They are set in createUI and read in ServiceSaveData.
        /// </summary>
        Grid gridReminders, gridPickOut, gridReport;
        /// <summary>
        /// Free-text entry that createCheckboxGroup places under its grid, hidden until an "Other"
        /// box is checked.
        /// </summary>
        Entry otherLimitation;
        /// <summary>
        /// Single-column grid holding every section. createUI appends one star-sized row per
        /// section.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };

        /// <summary>
        /// Reused list: it holds the four frequency options first, then the four education
        /// statements.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row in root. It stays 0 until createUI places its first section, and
        /// ServiceCallGetData relies on this.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Editors for each task's specifics. They are prefilled from the loaded values, and their
        /// Text is sent on save.
        /// </summary>
        Editor remindrsSpecific, rXSpeific, errorSpecific;
        /// <summary>
        /// Position of this client in the static arrays of Views.Home.Date_Shifts. It picks the
        /// client UUID and the appointment id.
        /// </summary>
        int clientIndex;

        public Tasks(int clientIndex)
        {
            // Stored before loading starts, because ServiceCallGetData reads it at once to look up
            // the client UUID.
            this.clientIndex = clientIndex;
            InitializeComponent();

            // The checkbox tap is handled by an EmergencyContacts instance's CheckBox_Tapped, not
            // by this page's CheckBoxclicked_Tapped.
            Contacts.EmergencyContacts emergencyContacts = new Contacts.EmergencyContacts();

            checkBoxclicked.Tapped += emergencyContacts.CheckBox_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

            dBConnection = DBConnection.DefaultManager;
            // Started without awaiting, so the constructor returns while the indicator shows. The
            // form is built once the call completes or fails.
            ServiceCallGetData();
        }

        /// <summary>
        /// Loads saved task data and then builds the form. Any failure, including a non-success
        /// status, falls to the catch, which still leaves a usable form.
        /// </summary>
        public async System.Threading.Tasks.Task ServiceCallGetData()
        {
            // The page shows only the indicator until the request finishes.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
            using (HttpClient client = new HttpClient())
            {
                var contentType = "application/json";
                // The request body is a single field, {"careClientUUID": <uuid of this client>}.
                var jsonDoctor = new JObject
                {
                    { "careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex] },
                };
                var response = await client.PostAsync("https://api.service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientMadicationTaskInformationWS/getCareClientMadicationTaskInformation", new StringContent(jsonDoctor.ToString(), Encoding.UTF8, contentType));

                // A non-2xx status throws here. The catch below then builds the form without
                // saved values in place of the indicator.
                response.EnsureSuccessStatusCode();
                // This didn't throw, all went well
                var content = await response.Content.ReadAsStringAsync();
                // The response carries a responseCode, a responseMessage and a list of items. Each
                // item has a taskList and a termsList.
                var get_MediTask = JsonConvert.DeserializeObject<Response_Medi_Task>(content);
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // Root is shown before createUI fills it. createUI sets the scroll view again
                // after adding its rows.
                Content = new ScrollView { Content = root };

                //Segment call
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS " + "CareClientMadicationTaskInformationWS/getCareClientMadicationTaskInformation", new Segment.Model.Properties()
                 .Add("User Email", Utils.Settings.Email)
                 .Add("Response Code", get_MediTask.responseCode)
                 .Add("Response Message", get_MediTask.responseMessage));


                // Collects the term names that get pre-checked in the education group. If it stays
                // empty, every box starts unchecked.
                List<string> checkBoxTurms = new List<string>();
                // Only "102" is read as data. Any other code builds the form with blank values and
                // all boxes unchecked.
                if (get_MediTask.responseCode.Equals("102"))
                {
                    foreach (var item in get_MediTask.list)
                    {
                        // Cleared for each item, so only the last item's terms reach createUI.
                        checkBoxTurms.Clear();
                        // Task names are matched exactly. If several items share a name, the last
                        // one's frequency and specifics win.
                        for (int j = 0; j < item.taskList.Count; j++)
                        {
                            if (item.taskList[j].taskName.Equals("Medication Reminders"))
                            {
                                strReminders = item.taskList[j].taskFrequency;
                                strReminderSpecific = item.taskList[j].taskSpecifics;
                            }
                            if (item.taskList[j].taskName.Equals("Pick Up/Drop Off RX"))
                            {
                                strPickDrop = item.taskList[j].taskFrequency;
                                strRXSpecific = item.taskList[j].taskSpecifics;
                            }
                            if (item.taskList[j].taskName.Equals("Report Med Errors"))
                            {
                                strReportMed = item.taskList[j].taskFrequency;
                                strErrorSpecific = item.taskList[j].taskSpecifics;
                            }
                        }
                        // termsList may be null, and such an item then adds no terms.
                        if (item.termsList != null)
                        {
                            for (int i = 0; i < item.termsList.Count; i++)
                            {
                                checkBoxTurms.Add(item.termsList[i].termName);
                            }
                        }
                    }
                }
                // Builds the form with whatever was collected. For example, a response with only
                // "Medication Reminders"/"Daily" preselects Daily for reminders and leaves the
                // other two groups unselected.
                createUI(checkBoxTurms);
            }
            }
            catch (Exception)
            {
                // Reached on a network, status or parse failure. The form still appears so the
                // user can enter data.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // Index 0 means createUI has placed nothing yet, so an empty form is built.
                // Otherwise the rows already in root are shown again, so nothing is added twice.
                if (index == 0)
                {
                    createUI(new List<string>());
                }
                else
                {
                    Content = new ScrollView { Content = root };
                }
            }
        }

        /// <summary>
        /// Appends four sections to root, each in its own row: the title, the task groups with
        /// editors, the education checkboxes and the Save button. Index advances after each one.
        /// Any exception stops the building but still shows root with the rows added so far.
        /// </summary>
        private void createUI(List<string> checkBoxTurms)
        {
            try
            {
               
                // The title is drawn 3 points larger than the default label size and in bold.
                Label lbl = addElements.addLabels("Aide Medication Task Schedule", "#000000", 10);
                lbl.FontSize = lbl.FontSize + 3;
                lbl.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(lbl, 0, index);
                index++;
                // The same four frequency options are passed to all three radio groups.
                list = new List<string>();
                list.Clear();
                list.Add("Daily");
                list.Add("Weekly");
                list.Add("PRN");
                list.Add("Not Required");
                // Holds at most one saved frequency, passed with the options for the current
                // group. It is cleared and refilled before each of the next two groups.
                List<string> check = new List<string>();
                if (!string.IsNullOrWhiteSpace(strReminders))
                {
                    check.Add(strReminders);
                }

                StackLayout layout = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0)
                };
                lbl = addElements.addLabels("Medication Reminders", "#000000", 10);

                // The id strings "Reminders", "PickOut" and "Report" go to createRadioGroupFour
                // along with the shared tap recognizer.
                gridReminders = radioGroup.createRadioGroupFour(list, check, tappedRadioBtn, "Reminders");
                gridReminders.Margin = new Thickness(8, 0, 0, 0);
                
                layout.Children.Add(lbl);
                layout.Children.Add(gridReminders);

                lbl = addElements.addLabels("Specifics", "#000000", 10);
                Frame frame = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    Margin = new Thickness(8, 0, 0, 0)
                };
                // AutoSize makes the editor grow as text is typed. Its Text is read back in
                // ServiceSaveData.
                remindrsSpecific = new Editor
                {
                    Placeholder = "Specifics",
                    Text = strReminderSpecific,
                    AutoSize = EditorAutoSizeOption.TextChanges
                };
                frame.Content = remindrsSpecific;
                layout.Children.Add(lbl);
                layout.Children.Add(frame);
                lbl = addElements.addLabels("Pick Up/Drop Off RX", "#000000", 10);
                // Cleared so the reminder value isn't passed on to the Pick Up/Drop Off group.
                check.Clear();
                if (!string.IsNullOrWhiteSpace(strPickDrop))
                {
                    check.Add(strPickDrop);
                }
                gridPickOut = radioGroup.createRadioGroupFour(list, check, tappedRadioBtn, "PickOut");
                gridPickOut.Margin = new Thickness(8, 0, 0, 0);
                layout.Children.Add(lbl);
                layout.Children.Add(gridPickOut);
                lbl = addElements.addLabels("Specifics", "#000000", 10);
                Frame frame1 = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    Margin = new Thickness(8, 0, 0, 0)
                };
                rXSpeific = new Editor
                {
                    Placeholder = "Specifics",
                    Text = strRXSpecific,
                    AutoSize = EditorAutoSizeOption.TextChanges
                };
                frame1.Content = rXSpeific;
                layout.Children.Add(lbl);
                layout.Children.Add(frame1);
                lbl = addElements.addLabels("Report Med Errors", "#000000", 10);
                // Cleared again so only the Report Med Errors value is passed to its group.
                check.Clear();
                if (!string.IsNullOrWhiteSpace(strReportMed))
                {
                    check.Add(strReportMed);
                }
                gridReport = radioGroup.createRadioGroupFour(list, check, tappedRadioBtn, "Report");
                gridReport.Margin = new Thickness(8, 0, 0, 0);                
                layout.Children.Add(lbl);
                layout.Children.Add(gridReport);
                lbl = addElements.addLabels("Specifics", "#000000", 10);
                Frame frame2 = new Frame
                {
                    Padding = 5,
                    BorderColor = Color.LightGray,
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    Margin = new Thickness(8, 0, 0, 0)
                };
                errorSpecific = new Editor
                {
                    Placeholder = "Specifics",
                    Text = strErrorSpecific,
                    AutoSize = EditorAutoSizeOption.TextChanges
                };
                frame2.Content = errorSpecific;
                layout.Children.Add(lbl);
                layout.Children.Add(frame2);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // All three task blocks share one row of root, inside one StackLayout.
                root.Children.Add(layout, 0, index);
                index++;
                
                /***** Educated checkBox layout **********/
                list.Clear();
                list.Add("Educated client that aides will not fill pill boxes.");
                list.Add("Educated client that aides will not crush pills or put medication in food.");
                list.Add("Educated client that aides will not pull pills out of pill bottles.");
                list.Add("Educated client that aides will not put medications in any feeding tube.");
                // With no saved terms, each statement gets the ",Unchecked" suffix.
                if (checkBoxTurms.Count == 0)
                {
                    list.Clear();
                    list.Add("Educated client that aides will not fill pill boxes." + ",Unchecked");
                    list.Add("Educated client that aides will not crush pills or put medication in food." + ",Unchecked");
                    list.Add("Educated client that aides will not pull pills out of pill bottles." + ",Unchecked");
                    list.Add("Educated client that aides will not put medications in any feeding tube." + ",Unchecked");
                    checkBoxTurms = list;
                }
                else
                {
                    // Each statement is tagged by exact match against the loaded term names. For
                    // example, if "Educated client that aides will not fill pill boxes." was
                    // returned, that entry becomes "...boxes.,Checked" and the other three get
                    // ",UnChecked". The statements contain no commas, so the suffix is the only
                    // text after a comma.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (checkBoxTurms.IndexOf(list[i]) < 0)
                        {
                            string str = list[i];
                            // Removing and reinserting at the same index keeps the list length and
                            // order, so the loop index stays valid.
                            list.RemoveAt(i);
                            list.Insert(i, str + ",UnChecked");
                        }
                        else
                        {
                            string str = list[i];
                            list.RemoveAt(i);
                            list.Insert(i, str + ",Checked");
                        }
                    }
                    checkBoxTurms = list;
                }
                // Each string's text and check state are separated by the last comma, as described
                // above.
                educatedLayout1 = checkbox.createCheckboxGroupOne(checkBoxTurms, checkBoxclicked, "educated1");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(educatedLayout1, 0, index);
                index++;

                /***** Save button **************/
                Button addbtn = addElements.addButtons("Save", "#000000", 20);
                addbtn.BackgroundColor = Color.FromHex("#FF5A09");
                addbtn.FontAttributes = FontAttributes.Bold;
                // The button is created on each createUI run, and its handler starts the save.
                addbtn.Clicked += Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(addbtn, 0, index);
                index++;
            }
            catch (Exception)
            {
                
            }
            // Runs whether or not building succeeded, so the page never stays on the indicator
            // after this.
            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// ServiceSaveData is not awaited. It catches its own exceptions and restores the form, so
        /// this catch only sees errors raised before its first await.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try {
                ServiceSaveData();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Lays the given labels out four per row, each with an unchecked radio image and the
        /// shared tap recognizer. The column is i % 4, and the row advances after the fourth item.
        /// For example, six items fill row 0 with items 0-3 and put items 4 and 5 in row 1, columns
        /// 0 and 1.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid grid = new Grid { ClassId = id };
            grid.RowSpacing = 0;
            grid.ColumnSpacing = 5;
            int k = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label text = addElements.addLabels(list[i], "#000000", 10);
                text.VerticalTextAlignment = TextAlignment.Center;
                // Every option starts unselected, so this builder has no preselection.
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                layout.Children.Add(image);
                layout.GestureRecognizers.Add(radioBtn);
                layout.Children.Add(text);
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                if (i % 4 == 0)
                {
                    grid.Children.Add(layout, 0, k);
                }
                else if (i % 4 == 1)
                {
                    grid.Children.Add(layout, 1, k);

                }
                else if (i % 4 == 2)
                {
                    grid.Children.Add(layout, 2, k);
                }
                else
                {
                    grid.Children.Add(layout, 3, k);
                    k++;
                }
            }
            return grid;
        }

        /// <summary>
        /// Reads the form back, posts it, and reports the result in an alert. Any exception
        /// restores the form and is tracked to Segment with its stack trace and message.
        /// </summary>
        public async System.Threading.Tasks.Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                // The nurse id comes from the "nurseId" key in Application.Current.Properties. If
                // that key is missing, the outer catch handles the error.
                Req_Medication_Task dataJsonArray = new Req_Medication_Task
                {
                    careClientUUID = Views.Home.Date_Shifts.careClientuuid[clientIndex],
                    nurseUUID = Application.Current.Properties["nurseId"].ToString()
                };

                // The selected values replace the loaded ones in the fields. A group with nothing
                // selected yields a blank value, and that task is then left out.
                strReminders = await radioGroup.GetSelectedValue(gridReminders);
                strPickDrop = await radioGroup.GetSelectedValue(gridPickOut);
                strReportMed = await radioGroup.GetSelectedValue(gridReport);

                // Cleared so a second save doesn't send the first save's tasks again.
                medicationTaskList.Clear();
                // Each task is added only when it has a frequency. If reading the editor's text
                // throws, the catch still adds the task, with empty specifics.
                try
                {
                    if (!string.IsNullOrWhiteSpace(strReminders))
                    {
                        medicationTaskList.Add(new AddMedicationTask
                        {
                            taskName = "Medication Reminders",
                            taskFrequency = strReminders,
                            taskSpecifics = remindrsSpecific.Text,
                        });
                    }
                }
                catch (Exception)
                {
                    medicationTaskList.Add(new AddMedicationTask
                    {
                        taskSpecifics = "",
                        taskName = "Medication Reminders",
                        taskFrequency = strReminders
                    });
                }
              
                try
                {
                    if (!string.IsNullOrWhiteSpace(strPickDrop))
                    {
                        medicationTaskList.Add(new AddMedicationTask
                        {
                            taskName = "Pick Up/Drop Off RX",
                            taskFrequency = strPickDrop,
                            taskSpecifics = rXSpeific.Text,
                        });
                    }
                }
                catch (Exception)
                {
                    medicationTaskList.Add(new AddMedicationTask
                    {
                        taskName = "Pick Up/Drop Off RX",
                        taskFrequency = strPickDrop,
                        taskSpecifics = ""
                    });
                }
               
                try
                {
                    if (!string.IsNullOrWhiteSpace(strReportMed))
                    {
                        medicationTaskList.Add(new AddMedicationTask
                        {
                            taskName = "Report Med Errors",
                            taskFrequency = strReportMed,
                            taskSpecifics = errorSpecific.Text,

                        });
                    }
                }
                catch (Exception)
                {
                    medicationTaskList.Add(new AddMedicationTask
                    {
                        taskName = "Report Med Errors",
                        taskFrequency = strReportMed,
                        taskSpecifics = ""
                    });
                }
                

                // The list object itself is assigned, not a copy, and it is cleared on the next
                // save.
                dataJsonArray.taskList = medicationTaskList;

                // Each checked education statement becomes one term in the request.
                List<string> checkArray = await checkbox.GetVerticalSelectedValue(educatedLayout1);
                for (int i = 0; i < checkArray.Count; i++)
                {
                    dataJsonArray.termsList.Add(new AddMedicationTerms
                    {
                        termName = checkArray[i]
                    });

                }
                using (HttpClient client = new HttpClient())
                {
                    var contentType = "application/json";
                    var url = "";
                    url = "https://api.service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientMadicationTaskInformationWS/addCareClientMadicationTaskInformation";
                    // The request body is the serialized Req_Medication_Task with UUIDs, tasks and
                    // terms. A non-success status throws at EnsureSuccessStatusCode and goes to
                    // the outer catch.
                    var response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJsonArray), Encoding.UTF8, contentType));
                    var s = JsonConvert.SerializeObject(dataJsonArray);
                    JObject jwt_dec_payload_obj = JObject.Parse(s);
                    response.EnsureSuccessStatusCode();
                    var content = await response.Content.ReadAsStringAsync();
                    var Status = JsonConvert.DeserializeObject<Response_Status>(content);
                    string statusCode = Status.responseCode;

                    //Segment call
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS " + "CareClientMadicationTaskInformationWS/addCareClientMadicationTaskInformation", new Segment.Model.Properties()
                       .Add("User Email", Utils.Settings.Email)
                       .Add("Response Code", Status.responseCode)
                       .Add("Response Message", Status.responseMessage));

                    // The form is restored before the alert is shown, so it is visible after the
                    // user dismisses the alert.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };

                    // "102" means success, the same code the load treats as having data.
                    if (statusCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        //Check medication tasks tab updation.
                        try
                        {
                            // Marks the Medication_Tasks tab as done for this appointment. A
                            // failure here is ignored, because the data is already saved.
                            CheckTabsModel checkTabs = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs
                            {
                                appointemtnId = Views.Home.Date_Shifts.strAppointmentId[clientIndex],
                                isTabChecked = true,
                                tabName = "Medication_Tasks"
                            };
                            checkTabs.DataList.Add(addCheckTabs);
                            // AllTabsList is a static list shared across the assessment pages, so
                            // each successful save appends another entry.
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            var checkedTabsTable = new CheckedTabs_Table
                            {
                                TabName = "Medication_Tasks",
                                AppointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            // The row stores the whole shared tab list along with this tab's own
                            // flag.
                            await dBConnection.AddCheckedTabs(checkedTabsTable);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS " + "CareClientMadicationTaskInformationWS/addCareClientMadicationTaskInformation", new Segment.Model.Properties()
                   .Add("User Email", Utils.Settings.Email)
                   .Add("Exception", ex.StackTrace)
                   .Add("Exception Message", ex.Message));
            }
        }

        /// <summary>
        /// Builds a three-column checkbox grid from "text,Checked" style strings and puts a hidden
        /// Entry below it. It returns null if any step throws, for example when an item has no
        /// comma.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout layout = new StackLayout();
                Grid grid = new Grid { ClassId = id };
                int k = 0;
                for (int i = 0; i < list.Count; i++)
                {

                    StackLayout inLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    // Split index 0 is the label text and index 1 is the state. Only the exact
                    // text "Checked" shows a ticked box.
                    string[] strArray = list[i].Split(',');
                    Label text = addElements.addLabels(strArray[0], "#000000", 10);
                    text.VerticalTextAlignment = TextAlignment.Center;
                    string str = "";
                    if (strArray[1].Equals("Checked"))
                    {
                        str = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        str = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = str, WidthRequest = 20, HeightRequest = 20 };
                    inLayout.Children.Add(image);
                    inLayout.GestureRecognizers.Add(radioBtn);
                    inLayout.Children.Add(text);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    // Three items per row: the column is i % 3, and k moves down a row after the
                    // third.
                    if (i % 3 == 0)
                    {
                        grid.Children.Add(inLayout, 0, k);
                    }
                    else if (i % 3 == 1)
                    {
                        grid.Children.Add(inLayout, 1, k);
                    }
                    else
                    {
                        grid.Children.Add(inLayout, 2, k);
                        k++;
                    }
                }
                layout.Children.Add(grid);

                // It must be the second child of the outer layout, because CheckBoxclicked_Tapped
                // finds it through the grid's parent at Children[1].
                otherLimitation = new Entry
                {
                    Placeholder = "Enter Here",
                    IsVisible = false
                };
                layout.Children.Add(otherLimitation);
                return layout;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /******** Checkboc Taped Event ********/
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            // It expects the sender to be a row whose children are an image at 0 and a label at 1,
            // inside a grid whose parent holds the Entry.
            try
            {
                StackLayout layout = (StackLayout)sender;
                Grid grid = (Grid)layout.Parent;
                Entry entry = (Entry)((StackLayout)grid.Parent).Children[1];
                Image image = (Image)layout.Children[0];
                Label label = (Label)layout.Children[1];
                // This compares the "File: <name>" text that a file image source gives from
                // ToString, so the names must match exactly.
                if ((image.Source).ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // Checking a box labelled "Other" shows the free-text entry.
                    if (label.Text.Equals("Other"))
                    {
                        entry.IsVisible = true;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Unchecking any box hides the entry.
                    entry.IsVisible = false;
                }
            }
            catch (Exception)
            {
                Image image = (Image)sender;
            }
        }

        /******** radio group taped event ********/
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            // The sender is the tapped option row. Its parent grid is the group, and every child
            // of that grid must be a row whose first child is the radio image.
            StackLayout layout = (StackLayout)sender;
            Grid grid = (Grid)layout.Parent;
            int currentIndex = grid.Children.IndexOf(layout);
            Image image = (Image)layout.Children[0];
            // Tapping the selected option clears it and leaves the group with nothing selected,
            // which the save then treats as no value.
            if ((image.Source).ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Otherwise the tapped option is selected and every other option in the same grid
                // is cleared, so at most one stays selected.
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    StackLayout laye = (StackLayout)grid.Children[i];
                    Image im = (Image)laye.Children[0];
                    if (i == currentIndex)
                    {
                        im.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        im.Source = "NU_radio_unchecked.png";
                    }


                }
            }
        }
    }
}
