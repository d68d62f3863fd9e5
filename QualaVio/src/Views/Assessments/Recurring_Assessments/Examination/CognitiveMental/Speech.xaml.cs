/*
 * Builds and saves a speech examination form for one care client. The constructor starts a POST
 * that fetches any saved speech record and copies it into the page's fields, then loads diagnosis
 * names into two pickers and builds the whole form into the root grid. Each checkbox and radio
 * button is an image-plus-label stack, and its tap handler swaps the image file and keeps shared
 * fields in step with the screen: the checked speech patterns, the verbal answer and the
 * no-diagnosis flag. Tapping SAVE reads those fields and the radio grids into a request and posts
 * it; on response code 102 it records the Speech tab as checked both in memory and in the local
 * database. While each call runs, a centred activity indicator replaces the page content, and the
 * scrolling root grid is put back when the call returns.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Resources;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Multilingual;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.CognitiveMental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Speech : ContentPage
    {
        /// <summary>
        /// Set to the shared default manager in the constructor and used only after a successful
        /// save, to store the checked-tab record.
        /// </summary>
        readonly DBConnection dBConnection;
        /// <summary>
        /// Shown as the entire page content while a web call runs; the scrolling root grid replaces
        /// it when the call returns.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        private AddElements addElements = new AddElements();
        private int z, i;

        /// <summary>
        /// Diagnosis values loaded from the server. createUI applies them to the pickers only when
        /// non-blank, and only after SetPickersData has filled the picker items.
        /// </summary>
        string strFirstDX = "", strSecondDX = "";
        Picker dxPicker1 = new Picker { Title = "Select" }, dxPicker2 = new Picker { Title = "Select" };

        /// <summary>
        /// Answer to the verbal question. It is set from the loaded record (only "Yes" gives true)
        /// and changed by taps on the "speechPattern1" radio grid; at save it becomes "Yes" or "No"
        /// only when that grid has a selection.
        /// </summary>
        bool speechVerbally;
        /// <summary>
        /// Loaded values that preselect the two radio grids in createUI; ServiceSaveData overwrites
        /// both with whatever is selected in gridSpeech and gridAssist.
        /// </summary>
        string strAssistValue = "", strSpeech = "";
        Grid gridSpeech, gridAssist;
        /// <summary>
        /// Builds the radio grids and reads back their selected values at save time.
        /// </summary>
        private RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// Holds the label text of the no-diagnosis checkbox while it is checked and is empty
        /// otherwise. It is sent as isCorrespondingDiagnosis, and when it equals that label the
        /// diagnosis pickers start hidden.
        /// </summary>
        string strDX = "";
        /// <summary>
        /// Each recognizer is shared by every row it is attached to; the handlers find the tapped
        /// row through the sender.
        /// </summary>
        readonly TapGestureRecognizer tappedCheckVertical = new TapGestureRecognizer();
        readonly TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer(), tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Labels of the checked speech-pattern boxes, filled from the server and kept in step with
        /// taps; each entry is sent as one pattern item on save.
        /// </summary>
        List<string> speechPatternList = new List<string>();
        /// <summary>
        /// Entry placed under a checkbox group and shown only while a box labelled "Other" is
        /// checked; every call to createCheckboxGroup replaces it with a new one.
        /// </summary>
        Entry otherLimitation;
        /// <summary>
        /// Form grid that sits inside a ScrollView as the page content; createUI gives each element
        /// its own auto-height row.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        Editor otherNotes;
        string notesText = "";
        /// <summary>
        /// Scratch list that createUI reuses for each group's options and then for the diagnosis
        /// names.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row of root; it goes up by one after each element is placed.
        /// </summary>
        int index;
        /// <summary>
        /// Position of this client in the Date_Shifts arrays, used to look up the client uuid and
        /// the appointment id.
        /// </summary>
        readonly int clientIndex;
        /// <summary>
        /// Handlers are wired before ServiceCallGetData runs because the form it builds attaches
        /// these recognizers. The load is not awaited, so the constructor returns while the
        /// indicator is still showing.
        /// </summary>
        public Speech(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            tappedCheckVertical.Tapped += CheckBoxBtn_Tapped2;
            dBConnection = DBConnection.DefaultManager;
            ServiceCallGetData();
        }

        /// <summary>
        /// ServiceSaveData reports its own failures with an alert; here the task is only started.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                ServiceSaveData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lays out one checkbox row per item. Each item has the form "label,state", and only a
        /// state of exactly "Checked" shows the checked image. The group's Entry is added below the
        /// grid, and the whole group comes back as one StackLayout.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout mainLayout = new StackLayout();
                // ClassId marks the group; CheckBoxclicked_Tapped updates speechPatternList only
                // for "speechPattern".
                Grid grid = new Grid
                {
                    ClassId = id
                };
                int index = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stackLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    };
                    // The text before the first comma becomes the label and the second piece is
                    // the state. An item with no comma makes strChange[1] throw, and the method
                    // then returns null.
                    string[] strChange = list[i].Split(',');
                    Label label = addElements.addLabels(strChange[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    string strSrc = "";
                    if (strChange[1].Equals("Checked"))
                    {
                        strSrc = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        strSrc = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image
                    {
                        Source = strSrc,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    stackLayout.Children.Add(image);
                    // The same recognizer goes on every row; the handler tells rows apart by the
                    // sender.
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(label);

                    // A row and three auto-width columns are added for each item, so five items
                    // give five rows and fifteen column definitions.
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });

                    // Items are placed two per row. Item 0 goes to column 0 row 0, item 1 to
                    // column 1 row 0 and the row then advances, item 2 goes to column 0 row 1.
                    // Five items fill rows 0, 0, 1, 1, 2.
                    if (i % 2 == 0)
                    {
                        grid.Children.Add(stackLayout, 0, index);
                    }
                    else
                    {
                        grid.Children.Add(stackLayout, 1, index);
                        index = index + 1;
                    }
                }
                mainLayout.Children.Add(grid);
                // The Entry is the second child of mainLayout, and CheckBoxclicked_Tapped finds it
                // by that position.
                otherLimitation = new Entry
                {
                    Placeholder = "Enter Here",
                    IsVisible = false
                };
                mainLayout.Children.Add(otherLimitation);
                return mainLayout;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Toggles a box built by createCheckboxGroup. The tapped row holds the Image at child 0
        /// and the Label at child 1. Going up to the grid and then to the outer group layout
        /// reaches the Entry, which is that layout's child 1.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout StackLayout = (StackLayout)sender;
                Grid grid = (Grid)StackLayout.Parent;
                StackLayout stackLayout = (StackLayout)grid.Parent;
                Entry entryOther = (Entry)stackLayout.Children[1];
                Image image = (Image)StackLayout.Children[0];
                Label label = (Label)StackLayout.Children[1];

                // The state is read from the string form of the image source, which for the file
                // sources set here carries a "File: " prefix. A source in any other form matches
                // neither branch, so the tap changes nothing.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";

                    if (label.Text.Equals("Other"))
                    {
                        entryOther.IsVisible = true;
                    }

                    if (grid.ClassId.Equals("speechPattern"))
                    {
                        // Any existing copy of the label is removed before it is added again, so
                        // each label appears in the list at most once.
                        if (speechPatternList.Count > 0)
                        {
                            List<string> listOld = speechPatternList.Where(arg => arg.Equals(label.Text)).ToList();
                            if (listOld.Count > 0)
                            {
                                speechPatternList.Remove(listOld[0]);
                            }
                        }


                        if (speechPatternList.IndexOf(label.Text) < 0)
                        {
                            speechPatternList.Add(label.Text);
                        }
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Unchecking any box hides the entry, not only the "Other" box.
                    entryOther.IsVisible = false;

                    if (grid.ClassId.Equals("speechPattern") && speechPatternList.Count > 0)
                    {
                        List<string> listOld = speechPatternList.Where(arg => arg.Equals(label.Text)).ToList();
                        if (listOld.Count > 0)
                        {
                            speechPatternList.Remove(listOld[0]);
                        }
                    }
                }
            }
            catch (Exception)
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

        /// <summary>
        /// Handles taps for both radio grids. Tapping the row that is already selected clears it
        /// and leaves nothing selected. Tapping any other row selects it and clears every other row
        /// in the same grid.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            Grid grid = (Grid)stackLayout.Parent;
            // Position of the tapped row among the grid's children, compared with each child's
            // position in the loop below. The loop expects every child to be a StackLayout whose
            // first child is an Image.
            int index = grid.Children.IndexOf(stackLayout);
            Image image = (Image)stackLayout.Children[0];
            Label label = (Label)stackLayout.Children[1];

            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";

                if (grid.ClassId.Equals("speechPattern1"))
                {
                    speechVerbally = false;
                }
            }
            else
            {
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    Image img = (Image)((StackLayout)grid.Children[i]).Children[0];

                    if (i == index)
                    {
                        img.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        img.Source = "NU_radio_unchecked.png";
                    }

                    // speechVerbally follows the tapped row's label, so tapping "No" sets it to
                    // false; taps on the assist grid leave it unchanged.
                    if (grid.ClassId.Equals("speechPattern1"))
                    {
                        if (label.Text.Equals("Yes"))
                        {
                            speechVerbally = true;
                        }
                        else
                        {
                            speechVerbally = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the no-diagnosis checkbox. The sender's parent is the group layout with ClassId
        /// "noDX". Checking the box stores the label in strDX and hides the element that follows
        /// that layout in root; unchecking clears strDX and shows the element again. The
        /// "noSurgery" id follows the same next-sibling rule.
        /// </summary>
        private void CheckBoxBtn_Tapped2(object sender, EventArgs e)
        {
            try
            {
                StackLayout SL = (StackLayout)sender;
                StackLayout stackLayout = (StackLayout)SL.Parent;
                Image image = (Image)SL.Children[0];
                Label label = (Label)SL.Children[1];

                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";

                    if (stackLayout.ClassId.Equals("noDX"))
                    {
                        strDX = label.Text;
                    }

                    if (stackLayout.ClassId.Equals("noSurgery") || stackLayout.ClassId.Equals("noDX"))
                    {
                        // root.Children keeps the order in which createUI adds elements, so b + 1
                        // is the element placed right after the group: the diagnosis picker
                        // layout.
                        int b = root.Children.IndexOf(stackLayout);
                        StackLayout SL2 = (StackLayout)root.Children[b + 1];
                        SL2.IsVisible = false;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";

                    if (stackLayout.ClassId.Equals("noDX"))
                    {
                        strDX = "";
                    }

                    if (stackLayout.ClassId.Equals("noSurgery") || stackLayout.ClassId.Equals("noDX"))
                    {
                        int b = root.Children.IndexOf(stackLayout);
                        StackLayout SL2 = (StackLayout)root.Children[b + 1];
                        SL2.IsVisible = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gathers the form into an Exam_Speech_Req, posts it, and shows the outcome in an alert.
        /// </summary>
        public async Task ServiceSaveData()
        {
            this.Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
                // assistLevel starts with the value from before this save and is replaced below
                // only when the assist grid has a selection.
                Exam_Speech_Req dataJson = new Exam_Speech_Req
                {
                    careClientUuid = Date_Shifts.careClientuuid[clientIndex],
                    nurseUuid = Application.Current.Properties["nurseId"].ToString(),
                    isCorrespondingDiagnosis = strDX,
                    assistLevel = strAssistValue
                };

                // Radio values are read from the grids at save time, not taken from the tap
                // handlers.
                strSpeech = await radioGroup.GetSelectedValue(gridSpeech);
                strAssistValue = await radioGroup.GetSelectedValue(gridAssist);

                // With "Yes" selected, speechVerbally is true and "Yes" is sent. With nothing
                // selected, isSpeechAppropriate is left unset.
                if (!string.IsNullOrWhiteSpace(strSpeech))
                {
                    if (speechVerbally)
                    {
                        dataJson.isSpeechAppropriate = "Yes";
                    }
                    else
                    {
                        dataJson.isSpeechAppropriate = "No";
                    }
                }

                if (!string.IsNullOrWhiteSpace(strAssistValue))
                {
                    dataJson.assistLevel = strAssistValue;
                }

                // SelectedItem is null when no diagnosis is chosen, so ToString throws and the
                // catch sends an empty string.
                try
                {
                    dataJson.firstCorrespondingDiagnosis = dxPicker1.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.firstCorrespondingDiagnosis = "";
                }

                try
                {
                    dataJson.secondCorrespondingDiagnosis = dxPicker2.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    dataJson.secondCorrespondingDiagnosis = "";
                }

                if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                {
                    dataJson.notes = otherNotes.Text;
                }

                // One AddSpeechData is added per checked label, in the order the labels were
                // loaded or checked.
                for (int i = 0; i < speechPatternList.Count; i++)
                {
                    AddSpeechData addSpeechData = new AddSpeechData
                    {
                        speechPattern = speechPatternList[i]
                    };
                    dataJson.patternList.Add(addSpeechData);
                }

                using (var httpClient = new HttpClient())
                {
                    var contentType = "application/json";
                    var url = "";
                    url = "https://api.care-records.example/WebServices-0.0.1-SNAPSHOT/api/CareClientSpeechInformationWS/addCareClientSpeechInformation";
                    // The body is the request serialized by Newtonsoft.Json and sent as UTF-8
                    // JSON.
                    var response = await httpClient.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                    JObject.Parse(JsonConvert.SerializeObject(dataJson));

                    // A non-success HTTP status throws here, and the outer catch restores the form
                    // and shows "Data not saved".
                    response.EnsureSuccessStatusCode();
                    var json = await response.Content.ReadAsStringAsync();
                    Response_Status dataList = JsonConvert.DeserializeObject<Response_Status>(json);
                    String strStatus = dataList.responseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientSpeechInformationWS/addCareClientSpeechInformation", new Properties(){{"User Email",Settings.Email},{"Response Code ",dataList.responseCode},{"Response Message ",dataList.responseMessage}});

                    // The form is put back before any alert, so the user sees their entries again.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    this.Content = new ScrollView
                    {
                        Content = root
                    };

                    // Only response code "102" counts as success; any other code shows "Data not
                    // saved" even though the HTTP call succeeded.
                    if (strStatus.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        try
                        {
                            // Raises the shared exam tab count and stores the new value in the tab
                            // record; a count of 3 becomes 4, and the record carries 4.
                            RecurringAssessment_Home.ExamTabCount = RecurringAssessment_Home.ExamTabCount + 1;
                            CheckTabsModel checkTabsModel = new CheckTabsModel();

                            AddCheckTabs addCheckTabs = new AddCheckTabs
                            {
                                appointemtnId = Date_Shifts.strAppointmentId[clientIndex],
                                isTabChecked = true,
                                examTabCount = RecurringAssessment_Home.ExamTabCount,
                                tabName = "Speech"
                            };
                            checkTabsModel.DataList.Add(addCheckTabs);

                            // The record goes into the shared AllTabsList, and that whole list is
                            // stored with the database row. A failure in this block is swallowed
                            // after the success alert has already been shown.
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            CheckedTabs_Table dataTable = new CheckedTabs_Table
                            {
                                TabName = "Speech",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            await dBConnection.AddCheckedTabs(dataTable);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception es)
            {
                // Logs the stack trace and message to Segment analytics, then puts the form back
                // and tells the user.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientSpeechInformationWS/addCareClientSpeechInformation", new Properties() { { "User Email", Settings.Email }, { "Exception ", es.StackTrace }, { "Exception Message ", es.Message } });
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView
                {
                    Content = root
                };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }

        }

        /// <summary>
        /// Fetches the client's saved speech record and then builds the form. The request body is
        /// JSON holding the client uuid and the nurse id taken from the application properties.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            this.Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
            using (var httpClient = new HttpClient())
            {
                var contentType = "application/json";
                JObject JB = new JObject();
                JB.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                JB.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                var response = await httpClient.PostAsync("https://api.care-records.example/WebServices-0.0.1-SNAPSHOT/api/CareClientSpeechInformationWS/getCareClientSpeechInformation", new StringContent(JB.ToString(), Encoding.UTF8, contentType));

                response.EnsureSuccessStatusCode();
                var json = await response.Content.ReadAsStringAsync();
                Exam_Speech_Resp dataList = JsonConvert.DeserializeObject<Exam_Speech_Resp>(json);
                // Code "102" means record data is present. Any other code still builds the form,
                // with no boxes checked and empty fields.
                String strStatus = dataList.responseCode;

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView
                {
                    Content = root
                };

                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientSpeechInformationWS/getCareClientSpeechInformation", new Properties() { { "User Email", Settings.Email }, { "Response Code ", dataList.responseCode }, { "Response Message ", dataList.responseMessage } });

                // createUI uses checkBoxSpeech to decide which boxes to tick, and
                // speechPatternList is what gets saved; both start from the same loaded patterns.
                List<string> checkBoxSpeech = new List<string>();
                if (strStatus.Equals("102"))
                {
                    speechPatternList.Clear();
                    checkBoxSpeech.Clear();
                    // With several records, patterns from all of them are collected. The diagnosis
                    // fields keep the last non-blank value, while the speech, assist and notes
                    // fields take the last record's values even when blank.
                    foreach (DataSpeechList dataSpeechList in dataList.list)
                    {
                        for (int i = 0; i < dataSpeechList.patternList.Length; i++)
                        {
                            checkBoxSpeech.Add(dataSpeechList.patternList[i].speechPattern);
                            speechPatternList.Add(dataSpeechList.patternList[i].speechPattern);
                        }

                        if (!string.IsNullOrWhiteSpace(dataSpeechList.isCorrespondingDiagnosis))
                        {
                            strDX = dataSpeechList.isCorrespondingDiagnosis;
                        }

                        if (!string.IsNullOrWhiteSpace(dataSpeechList.firstCorrespondingDiagnosis))
                        {
                            strFirstDX = dataSpeechList.firstCorrespondingDiagnosis;
                        }

                        if (!string.IsNullOrWhiteSpace(dataSpeechList.secondCorrespondingDiagnosis))
                        {
                            strSecondDX = dataSpeechList.secondCorrespondingDiagnosis;
                        }

                        strSpeech = dataSpeechList.isSpeechAppropriate;
                        // Only an exact "Yes" gives true; "No" or null gives false.
                        speechVerbally = "Yes".Equals(strSpeech);
                        strAssistValue = dataSpeechList.assistLevel;
                        notesText = dataSpeechList.notes;
                    }
                }
                // Picker items are loaded before the form is built so that createUI can select the
                // loaded diagnoses.
                await SetPickersData();
                createUI(checkBoxSpeech);
            }
            }
            catch (Exception es)
            {
                // On failure createUI is not reached and the content stays as the stopped
                // indicator, so no form appears.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientSpeechInformationWS/getCareClientSpeechInformation", new Properties() { { "User Email", Settings.Email }, { "Exception ", es.StackTrace }, { "Exception Message ", es.Message } });
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                await DisplayAlert("Message", "Data not loaded", "Ok");
            }
        }

        /// <summary>
        /// Builds each section into root in this order: pattern checkboxes, verbal radio, assist
        /// radio, no-diagnosis checkbox, diagnosis pickers, notes, past-notes link, save button. It
        /// relies on ServiceCallGetData having set the loaded fields and on SetPickersData having
        /// filled the pickers.
        /// </summary>
        async void createUI(List<string> ts)
        {
            try
            {

                Label label = addElements.addLabels("Speech Pattern", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;

                list = new List<string>
                {
                    "Clear",
                    "Non Verbal",
                    "Mumbling",
                    "Word Choice Difficulty",
                    "Slurred"
                };
                // With no loaded patterns, every option is marked ",Unchecked".
                if (ts.Count == 0)
                {
                    list.Clear();
                    list.Add("Clear,Unchecked");
                    list.Add("Non Verbal,Unchecked");
                    list.Add("Mumbling,Unchecked");
                    list.Add("Word Choice Difficulty,Unchecked");
                    list.Add("Slurred,Unchecked");
                    ts = list;
                }
                else
                {
                    // Each option is replaced in place with a state suffix. For ts = ["Mumbling"]
                    // the result is "Mumbling,Checked", and the other four get ",UnChecked", which
                    // createCheckboxGroup treats as unchecked. Loaded patterns that are not among
                    // the five options get no box but stay in speechPatternList.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (ts.IndexOf(list[i]) < 0)
                        {
                            string str = list[i];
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
                    // The group is built from list right away, before list is cleared and reused
                    // below.
                    ts = list;
                }
                StackLayout speechPatternLayout = createCheckboxGroup(ts, checkBoxclicked, "speechPattern");
                speechPatternLayout.Margin = new Thickness(6, 0, 0, 0);
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(label, 0, index);
                index = index + 1;
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(speechPatternLayout, 0, index);
                index = index + 1;

                label = addElements.addLabels("Speech verbally appropriate?", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;

                list.Clear();
                list.Add("Yes");
                list.Add("No");

                List<string> listCheckedValue = new List<string>();
                // A loaded speech value preselects the matching option.
                if (!string.IsNullOrWhiteSpace(strSpeech))
                {
                    listCheckedValue.Add(strSpeech);
                }
                // The ClassId "speechPattern1" is what makes TappedRadio_Tapped update
                // speechVerbally for this grid.
                gridSpeech = radioGroup.createRadioGroup(list, listCheckedValue, tappedRadioBtn, "speechPattern1");
                gridSpeech.Margin = new Thickness(6, 0, 0, 0);
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(label, 0, index);
                index = index + 1;
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(gridSpeech, 0, index);
                index = index + 1;

                label = addElements.addLabels("Assist Level for Speech", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;

                list.Clear();
                list.Add("Independent");
                list.Add("Standby Assist");
                list.Add("Hands on Assist");
                list.Add("Dependent");

                listCheckedValue.Clear();
                if (!string.IsNullOrWhiteSpace(strAssistValue))
                {
                    listCheckedValue.Add(strAssistValue);
                }

                gridAssist = radioGroup.createRadioGroup(list, listCheckedValue, tappedRadioBtn, "assistLevel");
                gridAssist.Margin = new Thickness(6, 0, 0, 0);
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(label, 0, index);
                index = index + 1;
                root.Children.Add(gridAssist, 0, index);
                index = index + 1;

                list.Clear();
                if (string.IsNullOrWhiteSpace(strDX))
                {
                    list.Add("No corresponding Diagnosis for Speech,Unchecked");
                }
                else
                {
                    list.Add("No corresponding Diagnosis for Speech,Checked");
                }

                // AddElements builds this group with the "noDX" id that CheckBoxBtn_Tapped2 checks
                // for.
                StackLayout stackLayout = addElements.createCheckboxGroup(list, tappedCheckVertical, "noDX");
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(stackLayout, 0, index);
                index = index + 1;
                StackLayout layout = new StackLayout();

                // Diagnosis names are fetched again. With none, both the checkbox and the picker
                // section are hidden.
                list = await new GetClientsData().GetDiagnosisName(clientIndex);

                if (list.Count <= 0)
                {
                    layout.IsVisible = false;
                    stackLayout.IsVisible = false;
                }

                label = addElements.addLabels("1st corresponding Diagnosis for Speech", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                layout.Children.Add(label);
                layout.Children.Add(dxPicker1);

                label = addElements.addLabels("2nd corresponding Diagnosis for Speech", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                layout.Children.Add(label);
                layout.Children.Add(dxPicker2);

                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                // This must come right after the checkbox group, because CheckBoxBtn_Tapped2
                // toggles whatever element follows the group in root.
                root.Children.Add(layout, 0, index);
                index = index + 1;

                // Hides the pickers when the loaded strDX equals the checkbox label, the same
                // state a tap on the box would give.
                if (!string.IsNullOrWhiteSpace(strDX) && strDX.Equals("No corresponding Diagnosis for Speech"))
                {
                    layout.IsVisible = false;
                }

                if (!string.IsNullOrWhiteSpace(strFirstDX))
                {
                    dxPicker1.SelectedItem = strFirstDX;
                }

                if (!string.IsNullOrWhiteSpace(strSecondDX))
                {
                    dxPicker2.SelectedItem = strSecondDX;
                }

                Frame frame = new Frame
                {
                    CornerRadius = 0,
                    BorderColor = Color.FromHex("#f0efed")
                };
                // The editor starts with the loaded notes, and ServiceSaveData reads its text on
                // save.
                otherNotes = new Editor
                {
                    Text = notesText,
                    AutoSize = EditorAutoSizeOption.TextChanges
                };

                label = addElements.addLabels("Notes", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(label, 0, index);
                index = index + 1;
                frame.Content = otherNotes;

                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(frame, 0, index);
                index = index + 1;

                label = addElements.addLabels("View Past Notes", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.TextDecorations = TextDecorations.Underline;
                label.FontAttributes = FontAttributes.Italic;

                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(label, 0, index);
                index = index + 1;
                // Tapping the underlined label opens the past notes for this client.
                TapGestureRecognizer tapGestureNotes = new TapGestureRecognizer();
                tapGestureNotes.Tapped += TapGestureNotes_Tapped;
                label.GestureRecognizers.Add(tapGestureNotes);

                Button btnAdd = new Button
                {
                    Text = "SAVE",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                    BackgroundColor = Color.FromHex("#FF5A09"),
                    Margin = new Thickness(0, 10, 0, 0),
                    HorizontalOptions = LayoutOptions.Fill,
                    HeightRequest = 50
                };
                // Button text is larger on iOS.
                if (Device.RuntimePlatform == "iOS")
                {
                    btnAdd.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                }
                btnAdd.Clicked += Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                root.Children.Add(btnAdd, 0, index);
                index = index + 1;

                // The finished form replaces the indicator as the page content.
                Content = new ScrollView
                {
                    Content = root
                };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills both pickers with the same diagnosis names. An empty result leaves the placeholder
        /// "Diagnosis list not found." as the only item in each, which can be selected and is then
        /// sent like a diagnosis.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> diagnosisList = new List<string>();

                diagnosisList = await new GetClientsData().GetDiagnosisName(clientIndex);

                if (diagnosisList.Count > 0)
                {
                    dxPicker1.Items.Clear();
                    dxPicker2.Items.Clear();
                    dxPicker1.ItemsSource = diagnosisList;
                    dxPicker2.ItemsSource = diagnosisList;
                }
                else
                {
                    dxPicker1.Items.Clear();
                    dxPicker2.Items.Clear();
                    dxPicker1.Items.Add("Diagnosis list not found.");
                    dxPicker2.Items.Add("Diagnosis list not found.");
                }
            }
            catch (Exception)
            {
            }
        }

        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The "Speech" argument names the assessment section whose past notes are shown.
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "Speech"));
            }
            catch (Exception)
            {
            }
        }
    }
}
