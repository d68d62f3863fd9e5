/*
 * Loads, shows and saves one client's neurological exam for the current appointment. The
 * constructor starts ServiceCallGetData, which posts the client, nurse and appointment ids, copies
 * the reply into the page's string and flag fields, and then calls createUI once to build every
 * section in the shared root grid. Tap handlers change checkbox and radio images in place and keep
 * limitationsList in step with the ticked boxes. ServiceSaveData reads those controls back into a
 * request, posts it, and after a "102" reply records the Neurology tab as checked in static lists
 * and the local database. While either request runs, the page Content is swapped for the activity
 * indicator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.CognitiveMental
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Neurological : ContentPage
	{
        /// <summary>
        /// Local database manager. It is used only after a successful save, to store the
        /// checked-tab record.
        /// </summary>
        private LocalDB.DBConnection dBConnection;
        /// <summary>
        /// Replaces the whole page Content while a request is running. Each path that finishes a
        /// request hides it again and puts root back inside a new ScrollView.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        AddElements addElements = new AddElements();
        int z, i;
        StackLayout limitationLayout;
        Grid gridEyes;
        Grid gridPuplis, gridBrainInjury, gridSpinalInjury;
        Entry entryLoc;
        /// <summary>
        /// Helper that builds the pupil, eyes, brain and spinal radio grids in createUI and reads
        /// their chosen values back in ServiceSaveData.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        bool noLimitationExist, headaches;
        /// <summary>
        /// One recognizer is shared by every checkbox row in both checkbox groups. The handler
        /// tells the groups apart by the ClassId of the row's parent grid.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// One recognizer is shared by every radio row. TappedRadio_Tapped works out the group from
        /// the parent grid's ClassId.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Labels of the ticked boxes. ServiceCallGetData seeds it, CheckBoxclicked_Tapped edits
        /// it, and ServiceSaveData turns each entry into a request row. A free-text limitation is
        /// held here as the label "Other", and its text is kept apart.
        /// </summary>
        List<string> limitationsList = new List<string>();
        /// <summary>
        /// These strings hold the loaded values until createUI uses them to preselect controls.
        /// ServiceSaveData overwrites the radio ones with the current selections.
        /// </summary>
        string strEyesValue = "";
        bool boolOpenEyes;
        bool boolPuplis;
        string strPuplis = "";
        string strBrainInjury = "";
        string strSpinalInjury = "";
        string strInjuryLocation = "";
        /// <summary>
        /// Reassigned by every createCheckboxGroup call. After createUI it refers to the entry
        /// under the Limitations grid, because that group is built second, and that is the entry
        /// ServiceSaveData reads.
        /// </summary>
        Entry otherLimitation;
        /// <summary>
        /// Page body. Each section is placed in the next row given by index.
        /// </summary>
        Grid root = new Grid
        {
            Margin = new Thickness(20, 10, 20, 5)
        };
        /// <summary>
        /// Holds the Rancho level picker. It is visible only while the Brain Injury radio is chosen
        /// or a level was loaded.
        /// </summary>
        StackLayout stackLevels;
        Editor otherNotes;
        string notesText = "";
        List<String> list;
        /// <summary>
        /// Next free row in root. createUI increments it after adding each child.
        /// </summary>
        int index;
        /// <summary>
        /// Position of this client in the Home.Date_Shifts arrays, which supply the client uuid and
        /// the appointment id.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Free text of a loaded limitation marked isOther "yes". createUI puts it in the Other
        /// entry.
        /// </summary>
        string strOthetLimit = "";
        bool boolOtherLimitation;
        Picker pickerRanchoLevels;
        string strRanchoLevel = "";
        public Neurological(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Handlers are attached before loading starts because createUI hands these same
            // recognizers to every checkbox and radio row.
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            dBConnection = LocalDB.DBConnection.DefaultManager;
            // Not awaited, so the constructor returns while the indicator is shown and the request
            // runs.
            ServiceCallGetData();
        }

        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Not awaited, so the returned task is discarded. Failures are handled by the
                // catches inside ServiceSaveData.
                ServiceSaveData();
            }
            catch (Exception f)
            {

            }
        }
        /// <summary>
        /// Builds a grid of radio rows, each an unchecked image followed by a label, with the tap
        /// recognizer attached. The id becomes the grid's ClassId, which TappedRadio_Tapped uses to
        /// pick the field to update.
        /// </summary>
        public Grid createRadioGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid gridRadio = new Grid
            {
                ClassId = id,
                RowSpacing = 0,
                ColumnSpacing = 5,
            };
            int j = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label label = addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                stackLayout.Children.Add(image);
                stackLayout.GestureRecognizers.Add(radioBtn);
                stackLayout.Children.Add(label);

                gridRadio.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // Items fill three columns, and j moves to the next row after column 2. For
                // example, i=0,1,2 go to row 0 in columns 0,1,2, and i=3 starts row 1 in column 0.
                if (i % 3 == 0)
                {
                    gridRadio.Children.Add(stackLayout, 0, j);
                }
                else if (i % 3 == 1)
                {
                    gridRadio.Children.Add(stackLayout, 1, j);
                }
                else
                {
                    gridRadio.Children.Add(stackLayout, 2, j);
                    j++;
                }

            }

            return gridRadio;
        }
        /// <summary>
        /// Each list entry has the form "Label,State". Returns a StackLayout whose child 0 is the
        /// checkbox grid and whose child 1 is a hidden entry. CheckBoxclicked_Tapped relies on that
        /// layout.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout mainLayout = new StackLayout();
                Grid gridCheckbox = new Grid { ClassId = id };
                int j = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    // An entry with no comma has no arr[1]. The resulting exception is caught
                    // below and the method returns null.
                    string[] arr = list[i].Split(',');
                    Label label = addElements.addLabels(arr[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    if (label.Text.Equals("No Medical Neurological Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    else
                    {
                        label.FontAttributes = FontAttributes.None;
                    }
                    string source = "";
                    // Only the exact text "Checked" shows a ticked box. "Unchecked" and the
                    // "UnChecked" spelling produced by createUI both show an empty box.
                    if (arr[1].Equals("Checked"))
                    {
                        source = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = source, WidthRequest = 20, HeightRequest = 20 };
                    stackLayout.Children.Add(image);
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(label);

                    // The two equal columns are defined once, when the first item is added.
                    if (i == 0)
                    {
                        gridCheckbox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        gridCheckbox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    }
                    // Even indexes go to column 0 and odd ones to column 1, and the row advances
                    // after each odd index. For example, 14 items fill rows 0 to 6.
                    if (i % 2 == 0)
                    {
                        gridCheckbox.Children.Add(stackLayout, 0, j);
                    }
                    else
                    {
                        gridCheckbox.Children.Add(stackLayout, 1, j);
                        j++;
                    }

                }

                mainLayout.Children.Add(gridCheckbox);
                // Free-text box for "Other". It stays hidden until that box is ticked or loaded
                // text is placed in it.
                otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                mainLayout.Children.Add(otherLimitation);
                return mainLayout;
            }
            catch (Exception e)
            {
                return null;
            }
        }
        /// <summary>
        /// Toggles a checkbox row and updates limitationsList. For the "No Medical Neurological
        /// Problems" group, it also shows or hides the whole limitation list.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Walks up from the tapped row to its grid, then to the StackLayout built by
                // createCheckboxGroup, whose child 1 is the free-text entry.
                StackLayout stackTapped = (StackLayout)sender;
                Grid gridChild = (Grid)stackTapped.Parent;
                StackLayout stackParent = (StackLayout)gridChild.Parent;
                Entry entry = (Entry)stackParent.Children[1];
                Image image = (Image)stackTapped.Children[0];
                Label label = (Label)stackTapped.Children[1];
                // The current state is read from the image source's string form, which carries a
                // "File: " prefix before the file name. Any other source matches neither branch,
                // and the tap does nothing.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // Ticking "Other" reveals the free-text entry below the grid.
                    if (label.Text.Equals("Other"))
                    {
                        entry.IsVisible = true;
                        boolOtherLimitation = true;
                    }
                    if (gridChild.ClassId.Equals("Limitations"))
                    {
                        // In the Limitations group, a label already in the list is not added a
                        // second time.
                        if (limitationsList.IndexOf(label.Text) < 0)
                        {
                            limitationsList.Add(label.Text);
                        }
                    }
                    else if (gridChild.ClassId.Equals("noNeurologyProblems"))
                    {
                        // createUI adds this group and limitationLayout as consecutive root
                        // children, so index + 1 is the limitation list. Ticking "none" hides that
                        // list, but labels already ticked stay in limitationsList and are still
                        // sent on save.
                        int index = root.Children.IndexOf(stackParent);
                        StackLayout stackLayout = (StackLayout)root.Children[index + 1];
                        stackLayout.IsVisible = false;
                        limitationsList.Add(label.Text);
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Unticking any box hides its group's entry, whatever the label.
                    entry.IsVisible = false;
                    if (gridChild.ClassId.Equals("noNeurologyProblems"))
                    {
                        int index = root.Children.IndexOf(stackParent);
                        StackLayout stackLayout = (StackLayout)root.Children[index + 1];
                        stackLayout.IsVisible = true;
                        // Removes the first matching label. It expects the label to be present; an
                        // empty match makes the indexing throw, which the catch below absorbs.
                        limitationsList.Remove(limitationsList.Where(c => c == label.Text).ToList()[0]);
                    }
                    if (gridChild.ClassId.Equals("Limitations"))
                    {
                        limitationsList.Remove(limitationsList.Where(c => c == label.Text).ToList()[0]);
                    }
                }
            }
            catch (Exception f)
            {

            }

        }
        /// <summary>
        /// Gives single-choice behaviour inside one radio grid. Tapping the checked row clears it,
        /// and tapping any other row checks it and clears all its siblings.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stackTapped = (StackLayout)sender;
            Grid gridChild = (Grid)stackTapped.Parent;
            int index = gridChild.Children.IndexOf(stackTapped);
            Image image = (Image)stackTapped.Children[0];
            Label label = (Label)stackTapped.Children[1];
            // The checked state is again recognised by the "File: " string form of the image
            // source.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
                if (gridChild.ClassId.Equals("EyesOpen"))
                {
                    boolOpenEyes = false;
                }
                else if (gridChild.ClassId.Equals("pupils"))
                {
                    boolPuplis = false;
                }
                else if (gridChild.ClassId.Equals("Brain_Injury"))
                {
                    // Clearing the Brain Injury radio hides the Rancho picker, but the picker
                    // keeps its selection.
                    stackLevels.IsVisible = false;
                }
            }
            else
            {
                // index is the tapped row's position among the grid's children, so only that row
                // gets the checked image. The ClassId flag is set again on each pass.
                for (int j = 0; j < gridChild.Children.Count; j++)
                {
                    StackLayout layout = (StackLayout)gridChild.Children[j];
                    Image image1 = (Image)layout.Children[0];
                    if (j == index)
                    {
                        image1.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        image1.Source = "NU_radio_unchecked.png";
                    }
                    if (gridChild.ClassId.Equals("EyesOpen"))
                    {
                        boolOpenEyes = true;
                    }
                    else if (gridChild.ClassId.Equals("pupils"))
                    {
                        boolPuplis = true;
                    }
                    else if (gridChild.ClassId.Equals("Brain_Injury"))
                    {
                        // Choosing the Brain Injury radio reveals the Rancho level picker.
                        stackLevels.IsVisible = true;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the exam request from the current controls, posts it, and reports the result. At
        /// least one limitation box must be ticked for anything to be sent.
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                Exam_Neuro_Request dataJson = new Exam_Neuro_Request();
                
                // The client uuid and appointment id come from the Home.Date_Shifts arrays at
                // clientIndex. The nurse id comes from the application properties.
                dataJson.careClientUuid = Home.Date_Shifts.careClientuuid[clientIndex];
                dataJson.nurseUuid = Application.Current.Properties["nurseId"].ToString();
                // The radio fields are re-read from the grids here. The IsNullOrWhiteSpace checks
                // below leave a request field unset when its value is blank.
                strEyesValue = await radioGroup.GetSelectedValue(gridEyes);
                strPuplis = await radioGroup.GetSelectedValue(gridPuplis);
                strBrainInjury = await radioGroup.GetSelectedValue(gridBrainInjury);
                strSpinalInjury = await radioGroup.GetSelectedValue(gridSpinalInjury);
                if (!String.IsNullOrWhiteSpace(strEyesValue))
                {
                    dataJson.eyesOpen = strEyesValue;
                }
                // brainInjuryLevel is set only when the picker has a selection. It gets the picker
                // text if the Rancho radio is chosen, and an explicit null otherwise.
                if (pickerRanchoLevels.SelectedItem != null)
                {
                    if (!String.IsNullOrWhiteSpace(strBrainInjury))
                    {
                        dataJson.brainInjuryLevel = pickerRanchoLevels.SelectedItem.ToString();
                    }
                    else
                    {
                        dataJson.brainInjuryLevel = null;
                    }
                }
                if (!String.IsNullOrWhiteSpace(strSpinalInjury))
                {
                    dataJson.spinalInjuryStatus = strSpinalInjury;
                }
                if (!String.IsNullOrWhiteSpace(strPuplis))
                {
                    dataJson.pupilReaction = strPuplis;
                }
                if (!String.IsNullOrWhiteSpace(entryLoc.Text))
                {
                    dataJson.spinalInjuryLocation = entryLoc.Text;
                }
                dataJson.appointmentId = Home.Date_Shifts.strAppointmentId[clientIndex];
                try
                {
                    // Notes have their own try, so a failure reading them does not stop the save.
                    if (!String.IsNullOrWhiteSpace(otherNotes.Text))
                    {
                        dataJson.notes = otherNotes.Text;
                    }
                }
                catch (Exception e)
                {

                }

                try
                {
                    // An empty list means nothing is ticked. The request is not sent, and the else
                    // branch shows an alert.
                    if (limitationsList.Count > 0)
                    {
                        for (int i = 0; i < limitationsList.Count; i++)
                        {
                            // Each ticked label becomes one limitation row, and isOther marks
                            // whether it holds free text.
                            var data = new QualaVio.Models.Request_Model.AddLimitData
                            {
                                limitation = limitationsList[i]
                            };
                            if (!String.IsNullOrWhiteSpace(limitationsList[i]))
                            {
                                // Ticking "none" sets isCorrespondingLimitation to "No". The label
                                // is also still sent as its own row, with isOther "no".
                                if (limitationsList[i].Equals("No Medical Neurological Problems"))
                                {
                                    dataJson.isCorrespondingLimitation = "No";
                                }
                                // "Other" is replaced by the typed text, or by null when the entry
                                // is blank. For example, ticked ["Vertigo","Other"] with "Tremor"
                                // typed gives rows {Vertigo, no} and {Tremor, yes}.
                                if (limitationsList[i].Equals("Other"))
                                {

                                    if (!String.IsNullOrWhiteSpace(otherLimitation.Text))
                                    {
                                        data.limitation = otherLimitation.Text;
                                    }
                                    else
                                    {
                                        data.limitation = null;
                                    }

                                    data.isOther = "yes";
                                }
                                else
                                {
                                    data.isOther = "no";
                                }
                            }
                            dataJson.limitationList.Add(data);

                        }
                        using (var client = new HttpClient())
                        {
                            var content = "application/json";

                            var url = ""; url = "https://api.homehealth.example/WebServices-0.0.1-SNAPSHOT/api/CareClientNeurologyWS/addcareClientNeurology";

                            // The request object is serialized to JSON and posted as UTF-8
                            // application/json.
                            var response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, content));
                            // A non-success HTTP status throws here. The catch below then restores
                            // the page and shows "Data not saved".
                            response.EnsureSuccessStatusCode();
                            Response_Status Token_Response = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                            string STATUS = Token_Response.responseCode;
                            // The form is put back before any alert, so the user returns to their
                            // entries.
                            indicator.IsVisible = false;
                            indicator.IsRunning = false;
                            Content = new ScrollView
                            {
                                Content = root
                            };


                            // Sends the response code and message to Segment analytics under the
                            // user's phone and email settings.
                            Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS CareClientNeurologyWS/addcareClientNeurology", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Response Code ", Token_Response.responseCode).Add("Response Message ", Token_Response.responseMessage));

                            // Response code "102" is the success code here and in
                            // ServiceCallGetData. Any other code leaves the form as it is and
                            // shows "Data not saved".
                            if (STATUS.Equals("102"))
                            {

                                await DisplayAlert("Message", "Data added successfully.", "Ok");
                                try
                                {
                                    // The static exam tab counter goes up by one on every
                                    // successful save. Each save also appends a new AddCheckTabs
                                    // entry to the shared AllTabsList.
                                    Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount++;
                                    CheckTabsModel checkedTabs = new CheckTabsModel();
                                    AddCheckTabs addCheckTabs = new AddCheckTabs();
                                    addCheckTabs.appointemtnId = Home.Date_Shifts.strAppointmentId[clientIndex];
                                    addCheckTabs.isTabChecked = true;
                                    addCheckTabs.examTabCount = Views.Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount;
                                    addCheckTabs.tabName = "Neurology";
                                    checkedTabs.DataList.Add(addCheckTabs);
                                    Views.Assessments.AssessmentsView.AllTabsList.Add(addCheckTabs);
                                    // The local database record stores the whole shared
                                    // AllTabsList, not only the Neurology entry.
                                    var dataTable = new LocalDB.Tables.CheckedTabs_Table
                                    {
                                        TabName = "Neurology",
                                        AppointmentId = Home.Date_Shifts.strAppointmentId[clientIndex],
                                        IsTabChecked = true,
                                        ListCheckedTabs = Views.Assessments.AssessmentsView.AllTabsList
                                    };
                                    await dBConnection.AddCheckedTabs(dataTable);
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
                    else
                    {
                        await DisplayAlert("Alert", "Please select limitations.", "Ok");
                        indicator.IsVisible = false;
                        indicator.IsRunning = false;
                        Content = new ScrollView
                        {
                            Content = root
                        };
                    }
                }
                catch (Exception d)
                {
                    // Any failure while building rows, posting or reading the reply ends here, and
                    // the form stays on screen.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView
                    {
                        Content = root
                    };
                    await DisplayAlert("Message", "Data not saved", "Ok");
                }
            }
            catch (Exception e)
            {
                // The outer catch sends the stack trace and message to analytics and then returns.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS CareClientNeurologyWS/addcareClientNeurology", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Exception ", e.StackTrace).Add("Exception Message ", e.Message));
                return;
            }
        }
        #region Get save values
        /// <summary>
        /// Fetches the saved exam for this client and appointment, copies it into the page fields,
        /// and then builds the form. The form is built on both success and failure.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
            using (var client = new HttpClient())
            {

                var content = "application/json";
                // The request body holds the same three ids that ServiceSaveData sends.
                JObject DATA = new JObject();
                DATA.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                DATA.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                DATA.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);

                var response = await client.PostAsync("https://api.homehealth.example/WebServices-0.0.1-SNAPSHOT/api/CareClientNeurologyWS/getcareClientNeurology"
                    , new StringContent(DATA.ToString(), Encoding.UTF8, content));

                response.EnsureSuccessStatusCode();

                Exam_Neuro_Resp Token_Response = JsonConvert.DeserializeObject<Exam_Neuro_Resp>(await response.Content.ReadAsStringAsync());
                string STATUS = Token_Response.responseCode;

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is put back before createUI runs. createUI then fills the same grid object,
                // so its rows appear in the ScrollView.
                Content = new ScrollView
                {
                    Content = root
                };
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS CareClientNeurologyWS/getcareClientNeurology", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Response Code ", Token_Response.responseCode).Add("Response Message ", Token_Response.responseMessage));
                List<string> listSelectedLimitation = new List<string>();
                if (STATUS.Equals("102"))
                {
                    // limitationsList is rebuilt only on a "102" reply, so it matches what
                    // createUI will show as ticked.
                    limitationsList.Clear();
                    // Every item overwrites the scalar fields, so with several items the last
                    // one's values are shown.
                    foreach (NueroList resp_menu in Token_Response.list)
                    {                        
                        if (resp_menu.limitationList != null)
                        {
                            for (int j = 0; j < resp_menu.limitationList.Length; j++)
                            {
                                // A free-text limitation is renamed "Other" so that it matches the
                                // checkbox label, and its text moves to strOthetLimit. For
                                // example, {limitation:"Tremor", isOther:"yes"} ticks "Other" and
                                // puts "Tremor" in the entry.
                                if (!String.IsNullOrWhiteSpace(resp_menu.limitationList[j].isOther) && resp_menu.limitationList[j].isOther.Equals("yes"))
                                {
                                    if (!String.IsNullOrWhiteSpace(resp_menu.limitationList[j].limitation))
                                    {
                                        strOthetLimit = resp_menu.limitationList[j].limitation;
                                    }
                                    resp_menu.limitationList[j].limitation = "Other";
                                }
                                listSelectedLimitation.Add(resp_menu.limitationList[j].limitation);
                                limitationsList.Add(resp_menu.limitationList[j].limitation);
                            }
                        }
                        // noLimitationExist changes only when the field is present. A blank value
                        // keeps the previous value, which starts as false.
                        if (!String.IsNullOrWhiteSpace(resp_menu.isCorrespondingLimitation))
                        {
                            if (resp_menu.isCorrespondingLimitation.Equals("No"))
                            {
                                noLimitationExist = true;
                            }
                            else
                            {
                                noLimitationExist = false;
                            }
                        }
                        strEyesValue = resp_menu.eyesOpen;
                        strPuplis = resp_menu.pupilReaction;
                        strBrainInjury = resp_menu.brainInjuryLevel;
                        strSpinalInjury = resp_menu.spinalInjuryStatus;
                        strInjuryLocation= resp_menu.spinalInjuryLocation;
                        notesText = resp_menu.notes;
                    }
                }

                // Runs whatever the status. A non-"102" reply leaves listSelectedLimitation empty,
                // so every box starts unchecked.
                createUI(listSelectedLimitation);
            }
            }
            catch (Exception e)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };
                // The form is still built after a failed load, with every box unchecked, so the
                // nurse can enter the exam.
                createUI(new List<string>());
                await DisplayAlert("Message", "Data not loaded", "Ok");
            }
        }
        #endregion
        #region Create UI
        /// <summary>
        /// Adds every section to root, in order: limitations, pupil reaction, eyes open, brain
        /// injury with the Rancho picker, spinal injury, injury location, notes, the past-notes
        /// link and Save. Each section uses the loaded fields for its preselection, and each child
        /// takes the next row from index.
        /// </summary>
        private void createUI(List<string> checkBoxLimitations)
        {
            try
            {
                Label labelHeading = addElements.addLabels("Limitations", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.FontAttributes = FontAttributes.Bold;
                List<string> neuro_limitations = new List<string>();
                // The "none" group has a single box, which is ticked when the loaded data said
                // there were no limitations.
                neuro_limitations.Add("No Medical Neurological Problems,Unchecked");
                if (noLimitationExist)
                {
                    neuro_limitations.Clear();
                    neuro_limitations.Add("No Medical Neurological Problems,Checked");
                }
                StackLayout gridNNP = createCheckboxGroup(neuro_limitations, checkBoxclicked, "noNeurologyProblems");
                // Fixed option order. Preselection below matches these labels exactly against the
                // loaded strings, so a server value spelled differently stays unchecked.
                list = new List<string>();
                list.Add("Aphasia");
                list.Add("Syncope");
                list.Add("Unequal grasp");
                list.Add("Paralysis");
                list.Add("Vertigo");
                list.Add("Seizures");
                list.Add("Insomnia");
                list.Add("Dizziness");
                list.Add("PERRLA");
                list.Add("Fatigue");
                list.Add("Too much sleep");
                list.Add("Headache - Chronic");
                list.Add("Headache - Sporadic");
                list.Add("Other");

                // When nothing was loaded, every option is marked Unchecked.
                if (checkBoxLimitations.Count == 0)
                {
                    list.Clear();
                    list.Add("Aphasia,Unchecked");
                    list.Add("Syncope,Unchecked");
                    list.Add("Unequal grasp,Unchecked");
                    list.Add("Paralysis,Unchecked");
                    list.Add("Vertigo,Unchecked");
                    list.Add("Seizures,Unchecked");
                    list.Add("Insomnia,Unchecked");
                    list.Add("Dizziness,Unchecked");
                    list.Add("PERRLA,Unchecked");
                    list.Add("Fatigue,Unchecked");
                    list.Add("Too much sleep,Unchecked");
                    list.Add("Headache - Chronic,Unchecked");
                    list.Add("Headache - Sporadic,Unchecked");
                    list.Add("Other,Unchecked");
                    checkBoxLimitations = list;
                }
                else
                {
                    // Each label is replaced in place, so the order is kept. For example, a loaded
                    // ["Vertigo","Other"] makes "Vertigo,Checked" and "Other,Checked", and the
                    // rest get ",UnChecked".
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (checkBoxLimitations.IndexOf(list[i]) < 0)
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
                    checkBoxLimitations = list;
                }
                limitationLayout = createCheckboxGroup(checkBoxLimitations, checkBoxclicked, "Limitations");
                limitationLayout.Margin = new Thickness(6, 0, 0, 0);

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // The heading, the "none" group and the limitation list take consecutive root
                // children. CheckBoxclicked_Tapped depends on this when it finds the list at index
                // + 1.
                root.Children.Add(labelHeading, 0, index);
                index++;
                root.Children.Add(gridNNP, 0, index);
                index++;
                root.Children.Add(limitationLayout, 0, index);
                index++;
                // Child 1 of the limitation layout is its free-text entry. It is shown with the
                // loaded text, if there is any.
                Entry entry = (Entry)limitationLayout.Children[1];
                if (!String.IsNullOrWhiteSpace(strOthetLimit))
                {
                    entry.Text = strOthetLimit;
                    entry.IsVisible = true;
                }
                else
                {
                    entry.IsVisible = false;
                }
                // When the loaded exam reported no limitations, the list starts hidden, just as if
                // "none" had been ticked.
                if (noLimitationExist)
                {
                    limitationLayout.IsVisible = false;
                }

                labelHeading = addElements.addLabels("Pupil Reaction", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.FontAttributes = FontAttributes.Bold;
                neuro_limitations.Clear();
                neuro_limitations.Add("Right");
                neuro_limitations.Add("Left");
                neuro_limitations.Add("Both");
                List<string> listSelected = new List<string>();
                if (!String.IsNullOrWhiteSpace(strPuplis))
                {
                    listSelected.Add(strPuplis);
                }
                // The radio helper receives both the option labels and the list of values to
                // preselect.
                gridPuplis = radioGroup.createRadioGroup(neuro_limitations, listSelected, tappedRadioBtn, "pupils");

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(labelHeading, 0, index);
                index++;
                root.Children.Add(gridPuplis, 0, index);
                index++;

                labelHeading = addElements.addLabels("Eyes Open", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.FontAttributes = FontAttributes.Bold;
                listSelected.Clear();
                if (!String.IsNullOrWhiteSpace(strEyesValue))
                {
                    listSelected.Add(strEyesValue);
                }
                // Eyes Open is built from the same Right/Left/Both list. Only listSelected was
                // cleared, so it gets the same options as Pupil Reaction.
                gridEyes = radioGroup.createRadioGroup(neuro_limitations, listSelected, tappedRadioBtn, "EyesOpen");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(labelHeading, 0, index);
                index++;
                root.Children.Add(gridEyes, 0, index);
                index++;

                labelHeading = addElements.addLabels("Brain Injury", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.FontAttributes = FontAttributes.Bold;
                listSelected = new List<string>();
                listSelected.Clear();
                neuro_limitations = new List<string>();
                // Brain Injury has a single option. It is preselected whenever a level was loaded.
                neuro_limitations.Add("Rancho Level");
                if (!String.IsNullOrWhiteSpace(strBrainInjury))
                {
                    listSelected.Add("Rancho Level");
                }
                gridBrainInjury = radioGroup.createRadioGroup(neuro_limitations, listSelected, tappedRadioBtn, "Brain_Injury");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(labelHeading, 0, index);
                index++;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(gridBrainInjury, 0, index);
                index++;
                //CREATE LEVEL VIEW
                stackLevels = new StackLayout { IsVisible = false };
                labelHeading = addElements.addLabels("Rancho Level Of Congitative Function", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.FontAttributes = FontAttributes.Bold;
                stackLevels.Children.Add(labelHeading);
                // The full item text is what ServiceSaveData sends as brainInjuryLevel. A loaded
                // value is assigned back to SelectedItem below.
                pickerRanchoLevels = new Picker
                {
                    Title = "Select Level"
                };
                pickerRanchoLevels.Items.Add("I Level (No Response)");
                pickerRanchoLevels.Items.Add("II Level (Generalized Response)");
                pickerRanchoLevels.Items.Add("III Level (Localized Response)");
                pickerRanchoLevels.Items.Add("IV Level (Confused and Agitated)");
                pickerRanchoLevels.Items.Add("V Level (Confused, Inappropriate non-agitated)");
                pickerRanchoLevels.Items.Add("VI Level (Automatic and Appropriate)");
                pickerRanchoLevels.Items.Add("VII Level (Confused and Appropriate)");
                pickerRanchoLevels.Items.Add("VIII Level (Purposeful and Appropriate)");
                pickerRanchoLevels.Items.Add("IX Level (No Brain Injury)");
                stackLevels.Children.Add(pickerRanchoLevels);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(stackLevels, 0, index);
                index++;
                // A loaded level selects the picker item and shows the picker section.
                if (!String.IsNullOrWhiteSpace(strBrainInjury))
                {
                    pickerRanchoLevels.SelectedItem = strBrainInjury;
                    stackLevels.IsVisible = true;
                }
                labelHeading = addElements.addLabels("Spinal Injury", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.FontAttributes = FontAttributes.Bold;
                listSelected = new List<string>();
                listSelected.Clear();
                neuro_limitations = new List<string>();
                neuro_limitations.Add("Complete");
                neuro_limitations.Add("Incomplete");
                if (!String.IsNullOrWhiteSpace(strSpinalInjury))
                {
                    listSelected.Add(strSpinalInjury);
                }
                gridSpinalInjury = radioGroup.createRadioGroup(neuro_limitations, listSelected, tappedRadioBtn, "Spinal_Injury");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(labelHeading, 0, index);
                index++;
                root.Children.Add(gridSpinalInjury, 0, index);
                index++;
                labelHeading = addElements.addLabels("Location of Injury", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.FontAttributes = FontAttributes.Bold;
                // Free-text spinal injury location, prefilled with the loaded value.
                entryLoc = new Entry { Placeholder = "Enter Here" };
                if (!String.IsNullOrWhiteSpace(strInjuryLocation))
                {
                    entryLoc.Text = strInjuryLocation;
                }
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(labelHeading, 0, index);
                index++;
                root.Children.Add(entryLoc, 0, index);
                index++;
                Frame frameQues = new Frame { CornerRadius = 0f };
                frameQues.BorderColor = Color.FromHex("#f0efed");
                // The notes editor starts with the loaded notes and grows as text changes. It sits
                // inside a bordered frame.
                otherNotes = new Editor
                {
                    Text = notesText,
                    AutoSize = EditorAutoSizeOption.TextChanges
                };
                labelHeading = addElements.addLabels("Notes", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.FontAttributes = FontAttributes.Bold;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(labelHeading, 0, index);
                index++;
                frameQues.Content = otherNotes;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(frameQues, 0, index);
                index++;

                // Tappable label that opens the past notes page.
                labelHeading = addElements.addLabels("View Past Notes", "#000000", 10);
                labelHeading.FontSize = labelHeading.FontSize + 3;
                labelHeading.TextDecorations = TextDecorations.Underline;
                labelHeading.FontAttributes = FontAttributes.Italic;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(labelHeading, 0, index);
                index++;
                TapGestureRecognizer tapGesturePastNotes = new TapGestureRecognizer();
                tapGesturePastNotes.Tapped += TapGestureNotes_Tapped;
                labelHeading.GestureRecognizers.Add(tapGesturePastNotes);

                Button addbtn = new Button
                {
                    Text = "SAVE",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                    BackgroundColor = Color.FromHex("#FF5A09"),
                    Margin = new Thickness(0, 10, 0, 10),
                    HorizontalOptions = LayoutOptions.Fill,
                    HeightRequest = 50
                };
                // On iOS the Save button uses the large font and a height of 40.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                    addbtn.HeightRequest = 40;
                }
                // Save runs ServiceSaveData through Addbtn_Clicked.
                addbtn.Clicked += Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(addbtn, 0, index);
                index++;
                // The page is wrapped in a new ScrollView so that the long form can scroll.
                Content = new ScrollView
                {
                    Content = root
                };
            }
            catch (Exception e)
            {

            }
        }
        #endregion

        /// <summary>
        /// Opens the past notes page for this client, with the section key "Nuerology". The
        /// navigation call is not awaited.
        /// </summary>
        private void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "Nuerology"));
            }
            catch (Exception ex)
            {

            }
        }
    }
}
