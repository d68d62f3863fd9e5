/*
 * Loads a client's earlier supervisory-visit answers, builds the entry form from them, and posts
 * the edited answers back. The constructor starts ServiceCallGetData, which posts the client and
 * appointment ids and copies the reply into string fields. It then fills the diagnosis pickers and
 * calls createUI, which reads those fields to preselect options and stacks every control as a row
 * of the root grid. Tap and focus handlers find related controls by their position in the layout
 * tree, so they rely on the order in which createUI adds children. Addbtn_Clicked runs
 * ServiceSaveData, which reads the current selections, posts them, records the tab as done in the
 * local database and closes the page.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Controls;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Supervisory_Visit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SVStart : ContentPage
	{
        /// <summary>
        /// Holds the last date chosen in the hidden picker. It is set by DatePicker_DateSelected
        /// and never read in this class.
        /// </summary>
        public DateTime? SelectedDate;
        AddElements addElements = new AddElements();
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer tappedCheckVertical = new TapGestureRecognizer();
        public string Format { get; set; }
        /// <summary>
        /// Next free row in root. createUI raises it as it adds each row, so zero means the form
        /// has not been built yet.
        /// </summary>
        int index;
        Entry entryName;
        Picker dxPicker1 = new Picker() { Title = "Select" }, dxPicker2 = new Picker() { Title = "Select" }, dxPicker3 = new Picker() { Title = "Select" };
        Picker dxPrimaryPicker = new Picker() { Title = "Select" };
        Grid gridVisitType, gridVisitReasons, gridVisitNurseConduct;
        /// <summary>
        /// Answers from the load. createUI reads them to preselect options, and ServiceSaveData
        /// overwrites them with the current selections.
        /// </summary>
        string strVisitType="",strVisitReasons="", strVisitNurseConduct="";
        Grid gridPresent;
        string strPresent = "";
        Grid gridUpdate;
        string strUpdate = "";
        string strName = "";
        string lblTertiaryDX = "", lblPrimaryDX = "", lblSecondaryDX = "";
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Every section of the form is a row in column 0 of this grid. The loading indicator
        /// temporarily replaces it as page content.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        Button btnUpdate;
        Frame frameBtn;
        DBConnection dBConnection;
        /// <summary>
        /// Holds the caregiver-name label and entry, shown only while the "Present" answer is
        /// "Yes".
        /// </summary>
        StackLayout stackCGVigit = new StackLayout();
        /// <summary>
        /// Hidden picker behind the visible date entry. It is null until createUI creates it.
        /// </summary>
        CustomPicker datePicker;
        /// <summary>
        /// Position of this client in the parallel Date_Shifts arrays of client ids and appointment
        /// ids.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Loaded visit date as text. createUI shows it in the entry and parses it into the picker.
        /// </summary>
        string strVisitDate="";
        /// <summary>
        /// Date entry that last took focus or completed. DatePicker_DateSelected writes the chosen
        /// date into it.
        /// </summary>
        Entry temp_Entry;

        public SVStart(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;            
            // These two recognizers are shared by every checkbox or radio group. The handlers work
            // out which group was tapped from the sender's place in the layout.
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;            
            Analytics.Client.Screen(Settings.MobilePhone, "SV Start Screen", new Properties { { "type", "QualaVio App" } });            
            // The task is not awaited, so the constructor returns while the load is still running
            // and the page shows the indicator meanwhile.
            ServiceCallGetData();
        }

        public async Task ServiceCallGetData()
        {
            List<string> listNew = new List<string>();
            try
            {
                // The indicator replaces the whole page content until the reply arrives. The form
                // is put back on both the success and the failure path.
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;
                using (var cl = new HttpClient())
                {
                    string type = "application/json";
                    JObject jObject = new JObject();
                    // Both ids come from the same clientIndex, so the client and the appointment
                    // always match.
                    jObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    jObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    var response = await cl.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/SVStartSupervisoryVisit/getSVStartSupervisoryVisit",
                        new StringContent(jObject.ToString(), Encoding.UTF8, type));
                    // A non-success HTTP status throws here and goes to the catch below, which
                    // builds a blank form.
                    response.EnsureSuccessStatusCode();
                    var data = await response.Content.ReadAsStringAsync();
                    Response_SVStart responseObj = JsonConvert.DeserializeObject<Response_SVStart>(data);
                    string code = responseObj.responseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS SVStartSupervisoryVisit/getSVStartSupervisoryVisit",
                        new Properties { { "User Email", Settings.Email }, { "Response Code", responseObj.responseCode}, { "Response Message", responseObj.responseMessage} } );
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };

                    List<SVSDiagnoList>dxModelList = new List<SVSDiagnoList>();
                    // "102" is the success code. For any other code the fields keep their empty
                    // defaults and the form is built with nothing preselected.
                    if (code.Equals("102"))
                    {
                        // Each item overwrites the same fields, so with several items the last one
                        // wins, and its diagnosis list is the one shown.
                        foreach (var z in responseObj.list)
                        {
                            strVisitType = z.typeOfVisit;
                            strVisitReasons = z.reasonForTriggerdVisit;
                            strVisitNurseConduct = z.nurseName;
                            strPresent = z.isCareGiverPresent;
                            strUpdate = z.hasClientInformationChange;
                            strName = z.careGiverName;
                            try
                            {
                                // strVisitDate is stored before the picker assignment, so the text
                                // is kept even if that assignment throws into the empty catch.
                                // createUI parses the stored text again.
                                if (!string.IsNullOrWhiteSpace(z.dateOfVisit))
                                {
                                    strVisitDate = z.dateOfVisit;
                                    datePicker.Date = DateTime.Parse(z.dateOfVisit, CultureInfo.InvariantCulture);
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                            dxModelList = z.diagnosisList;
                        }
                    }

                    // The pickers are filled before createUI, which builds the form from the
                    // fields set above.
                    await SetPickersData();
                    createUI(listNew, dxModelList);
                }

            } catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS SVStartSupervisoryVisit/getSVStartSupervisoryVisit",
                    new Properties { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
                // The form is built only if createUI has not already added rows. This keeps a
                // failure that happens after building from adding a second copy of every row.
                if (index == 0)
                {
                    createUI(listNew, new List<SVSDiagnoList>());
                }
                await DisplayAlert("Message", "Earlier answers could not be loaded.", "Ok");
            }
        }

        public async Task SetPickersData()
        {
            try
            {
                List<string> dxList = new List<string>();
                GetClientsData client = new GetClientsData();
                // Both pickers share one list. If the lookup throws, the empty catch leaves the
                // pickers without items and the load still goes on.
                dxList = await client.GetDiagnosisName(5);
                dxPicker1.ItemsSource = dxList;
                dxPicker2.ItemsSource = dxList;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Appends the form sections to root in a fixed order, each as a label row and a control
        /// row. The same index counter decides each section's row position. Later handlers expect
        /// this structure.
        /// </summary>
        private void createUI(List<string> listNew,List<SVSDiagnoList>dxModelList)
        {
            List<String> listNames = new List<string>();

            //visit type data
            Label lbltype = addElements.addLabels("Type of Visit", "#000000", 10);
            lbltype.FontSize = lbltype.FontSize + 3;
            lbltype.FontAttributes = FontAttributes.Bold;
            listNames.Clear();
            listNames.Add("Schedule");
            listNames.Add("Schedule XV");
            // One selection list is cleared and reused for every group, holding at most one
            // preselected answer taken from the loaded fields.
            List<string> selectedValue = new List<string>();
            selectedValue.Clear();
            if (!string.IsNullOrWhiteSpace(strVisitType))
            {
                selectedValue.Add(strVisitType);
            }

            // The last argument names the group. "Present" and "Update" are the names
            // TappedRadio_Tapped compares with grid.ClassId, so renaming them changes how taps on
            // those groups behave.
            gridVisitType = radioGroup.createRadioGroup(listNames, selectedValue, tappedRadioBtn, "assistLevel");
            gridVisitType.Margin = new Thickness(6, 0, 0, 0);
            // Each control gets its own star-sized row at the current index, and index moves on by
            // one after each Children.Add.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lbltype, 0, index);
            index++;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridVisitType, 0, index);
            index++;

            //visitdate
            StackLayout stackvisitDate = new StackLayout { Orientation = StackOrientation.Horizontal };

            // The picker must be child 0 and the entry child 1 of stackvisitDate. Text_OnFocused
            // and EntryDateP_Completed look the picker up as Children[0] of the entry's parent.
            datePicker = new CustomPicker() { IsVisible = false };
            datePicker.DateSelected += DatePicker_DateSelected;
            stackvisitDate.Children.Add(datePicker);
            var entryDate = new Entry { Placeholder = "Select date of visit", HorizontalOptions = LayoutOptions.FillAndExpand };
            if (!string.IsNullOrWhiteSpace(strVisitDate))
            {
                entryDate.Text = strVisitDate;
                // The picker's DateSelected handler is already attached when this date is set. At
                // this point temp_Entry is still unset, so the entry text is filled directly
                // above.
                datePicker.Date = DateTime.Parse(strVisitDate, CultureInfo.InvariantCulture);
            }
            // Focusing the entry sends focus on to the hidden picker, so the date is chosen in the
            // picker and not typed.
            entryDate.Focused += Text_OnFocused;
            entryDate.Completed += EntryDateP_Completed;
            stackvisitDate.Children.Add(entryDate);
             root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackvisitDate, 0, index);
            index++;

            //reasons for visit
            listNames.Clear();
            lbltype = addElements.addLabels("Reason for Triggered Visit", "#000000", 10);
            lbltype.FontSize = lbltype.FontSize + 3;
            lbltype.FontAttributes = FontAttributes.Bold;
            listNames.Add("Visit After Fall");
            listNames.Add("Visit After Hospitalization");
            listNames.Add("Visit for Condition Change");
            listNames.Add("Visit to Follow Up after Incident");

            selectedValue.Clear();
            if (!string.IsNullOrWhiteSpace(strVisitReasons))
            {
                selectedValue.Add(strVisitReasons);
            }
            gridVisitReasons = radioGroup.createRadioGroup(listNames, selectedValue, tappedRadioBtn, "Reasons");
            gridVisitReasons.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lbltype, 0, index);
            index++;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridVisitReasons, 0, index);
            index++;

            //dx list data
            StackLayout stack1 = new StackLayout();
            lbltype = addElements.addLabels("Diagnosis List", "#000000", 10);
            lbltype.FontSize = lbltype.FontSize + 3;
            lbltype.FontAttributes = FontAttributes.Bold;
            stack1.Children.Add(lbltype);
            List<String> list = new List<string>();
            list.Add("Primary DX");
            list.Add("Secondary DX");
            list.Add("Tertiary DX");
            // The i-th diagnosis is added to the i-th fixed heading. Two entries, "A" and "B",
            // give "Primary DX - A", "Secondary DX - B" and a bare "Tertiary DX". Only three
            // headings exist, so diagnoses past the third are not shown. An empty
            // list leaves out the whole diagnosis section, heading included.
            if (dxModelList.Count > 0)
            {
                for (int i = 0; i < dxModelList.Count && i < list.Count; i++)
                {
                    list[i] = list[i] + " - " + dxModelList[i].diagnosis;
                }
                // One row is added per heading, so a nonempty diagnosis list moves index on by
                // three.
                foreach (string item in list)
                {
                    lbltype = addElements.addLabels(item, "#000000", 8);
                    stack1.Children.Add(lbltype);
                    root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    root.Children.Add(stack1, 0, index);
                    index++;
                }
            }

            // add Caregiver
            listNames.Clear();
            lbltype = addElements.addLabels("Is the caregiver present during this Visit?", "#000000", 10);
            lbltype.FontSize = lbltype.FontSize + 3;
            lbltype.Margin = new Thickness(0, 5, 0, 0);
            lbltype.FontAttributes = FontAttributes.Bold;
            listNames.Add("Yes");
            listNames.Add("No");
            selectedValue.Clear();
            if (!string.IsNullOrWhiteSpace(strPresent))
            {
                selectedValue.Add(strPresent);
            }
            // Selecting "Yes" here shows the caregiver-name block through TappedRadio_Tapped.
            gridPresent = radioGroup.createRadioGroup(listNames, selectedValue, tappedRadioBtn, "Present");
            gridPresent.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lbltype, 0, index);
            index++;
            root.Children.Add(gridPresent, 0, index);
            index++;

            lbltype = addElements.addLabels("If yes, enter name: ", "#000000", 10);
            lbltype.FontSize = lbltype.FontSize + 3;
            lbltype.FontAttributes = FontAttributes.Bold;
            stackCGVigit.Children.Add(lbltype);
            stackCGVigit.IsVisible = false;
            // The entry starts with the loaded caregiver name but stays hidden unless the loaded
            // "Present" answer is exactly "Yes".
            entryName = new Entry { Placeholder = "Enter Here", Text = strName, IsVisible = false };
            if (!string.IsNullOrWhiteSpace(strPresent) && strPresent.Equals("Yes"))
            {
                entryName.IsVisible = true;
                stackCGVigit.IsVisible = true;
            }
            stackCGVigit.Children.Add(entryName);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackCGVigit, 0, index);
            index++;

            //update client information
            lbltype = addElements.addLabels("Has client's address or other demographic information changed?", "#000000", 10);
            lbltype.FontSize = lbltype.FontSize + 3;
            lbltype.FontAttributes = FontAttributes.Bold;
            listNames.Clear();
            listNames.Add("Yes");
            listNames.Add("No");
            selectedValue.Clear();
            if (!string.IsNullOrWhiteSpace(strUpdate))
            {
                selectedValue.Add(strUpdate);
            }
            // Choosing "Yes" in this group can open the client information page from
            // TappedRadio_Tapped.
            gridUpdate = radioGroup.createRadioGroup(listNames, selectedValue, tappedRadioBtn, "Update");
            gridUpdate.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lbltype, 0, index);
            index++;
            root.Children.Add(gridUpdate, 0, index);
            index++;

            Button addBtn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold };
            addBtn.TextColor = Color.White;
            addBtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            addBtn.BackgroundColor = Color.FromHex("#FF5A09");
            addBtn.Margin = new Thickness(0, 10, 0, 0);
            addBtn.HeightRequest = 50;
            // On iOS the button gets a larger font and a lower height than on other platforms.
            if (Device.RuntimePlatform == "iOS")
            {
                addBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                addBtn.HeightRequest = 40;
            }
            addBtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addBtn, 0, index);
            index++;

            // The ScrollView is replaced at the end so the finished grid is shown, whichever path
            // called createUI.
            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// Any exception from ServiceSaveData is caught here: a failed status, an unexpected reply,
        /// or a missing nurse id. The form is put back and the page stays open.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                await ServiceSaveData();
            }
            catch (Exception ex)
            {                
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }    
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                SelectedDate = e.NewDate;
                // Format is set just before it is tested, so it is never empty here, and the entry
                // always gets the fixed month-day-year pattern.
                Format = "MM-dd-yyyy";
                if (!string.IsNullOrEmpty(Format))
                {
                    e.NewDate.ToString("MM-dd-yyyy");
                }
                else
                {
                    e.NewDate.ToString(Format);
                }
                // temp_Entry is set only after the date entry has been focused or completed.
                // Before that this write throws and the empty catch leaves the entry unchanged.
                temp_Entry.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString(Format) : e.NewDate.ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Pressing return in the date entry copies the picker's current date into it, in the same
        /// hyphenated month-day-year form.
        /// </summary>
        private void EntryDateP_Completed(object sender, EventArgs e)
        {
            try
            {
                temp_Entry = (Entry)sender;
                DatePicker picker = (DatePicker)((StackLayout)temp_Entry.Parent).Children[0];
                temp_Entry.Text = picker.Date.ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Redirects focus from the visible entry to the hidden picker found at Children[0] of the
        /// entry's parent.
        /// </summary>
        private void Text_OnFocused(object sender, FocusEventArgs e)
        {
            DatePicker picker;
            try
            {
                temp_Entry = (Entry)sender;
                StackLayout _parent = (StackLayout)temp_Entry.Parent;
                picker = (DatePicker)_parent.Children[0];
                if (Device.RuntimePlatform == "iOS")
                {
                    // On iOS the unfocus and picker focus are queued on the main thread, so they
                    // run after this handler returns, not in the same call.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        temp_Entry.Unfocus();
                        picker.Focus();
                    });
                }
                else
                {
                    temp_Entry.Unfocus();
                    picker.Focus();
                }
                // The entry first shows the picker's current date. DatePicker_DateSelected
                // replaces it once the user picks a new one.
                temp_Entry.Text = picker.Date.ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Nothing in this method catches errors. Its caller catches them, restores the form and
        /// shows a message.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // The indicator covers the form during the save. Addbtn_Clicked or the code below
            // restores the form.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            Req_SVStartModel dataJson = new Req_SVStartModel();
            dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
            // Reading this key throws if no nurse id was stored in the application properties,
            // which ends the save before any request.
            dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
            // Selections are read from the radio grids at save time, replacing the values that
            // were loaded.
            strVisitType = await radioGroup.GetSelectedValue(gridVisitType);
            strVisitReasons = await radioGroup.GetSelectedValue(gridVisitReasons);
            strPresent = await radioGroup.GetSelectedValue(gridPresent);
            strUpdate = await radioGroup.GetSelectedValue(gridUpdate);
            // A blank answer leaves that request field unset instead of sending an empty string.
            if (!string.IsNullOrWhiteSpace(strVisitType))
            {
                dataJson.typeOfVisit = strVisitType;
            }
            if (!string.IsNullOrWhiteSpace(strVisitReasons))
            {
                dataJson.reasonForTriggerdVisit = strVisitReasons;
            }
            // No control edits this value, so only the nurse name from the earlier load is sent
            // back.
            if (!string.IsNullOrWhiteSpace(strVisitNurseConduct))
            {
                dataJson.nurseName = strVisitNurseConduct;
            }
            if (!string.IsNullOrWhiteSpace(strPresent))
            {
                dataJson.isCareGiverPresent = strPresent;
            }
            if (!string.IsNullOrWhiteSpace(strUpdate))
            {
                dataJson.hasClientInformationChange = strUpdate;
            }
            try
            {
                // The picker's date is always sent, even if the user never chose one. The catch
                // covers a picker that createUI never built.
                dataJson.dateOfVisit = datePicker.Date.ToString("MM-dd-yyyy");
                strVisitDate = datePicker.Date.ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {
                dataJson.dateOfVisit = "";
            }
            try
            {
                // The name is sent even when the caregiver block is hidden. The catch covers an
                // entry that was never created.
                dataJson.careGiverName = entryName.Text;
            }
            catch (Exception ex)
            {
                dataJson.careGiverName = "";
            }

            dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
            using (var cl = new HttpClient())
            {
                string type = "application/json";
                string url = "";
                url = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/SVStartSupervisoryVisit/addSVStartSupervisoryVisit";

                var response = await cl.PostAsync(url,
                            new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, type));

                // A non-success status throws to Addbtn_Clicked before the indicator is hidden.
                response.EnsureSuccessStatusCode();
                var data = await response.Content.ReadAsStringAsync();
                Response_Status responseObj = JsonConvert.DeserializeObject<Response_Status>(data);
                string code = responseObj.responseCode;
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS SVStartSupervisoryVisit/addSVStartSupervisoryVisit",
                    new Properties { { "User Email", Settings.Email }, { "Response Code", responseObj.responseCode }, { "Response Message", responseObj.responseMessage } });
                // The same "102" success code as the load. Any other code keeps the page open with
                // a failure message.
                if (code.Equals("102"))
                {
                    await DisplayAlert("Message", "Data added successfully.", "Ok");
                    try
                    {
                        // The static supervisory count goes up once per successful save, and the
                        // new tab entry records that count.
                        AssessmentsView.SupervisoryCount = AssessmentsView.SupervisoryCount + 1;
                        CheckTabsModel dataListModel = new CheckTabsModel();
                        AddCheckTabs tabs = new AddCheckTabs();
                        tabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                        tabs.isTabChecked = true;
                        tabs.supervisoryTabCount = AssessmentsView.SupervisoryCount;
                        tabs.tabName = "SV_Start";
                        dataListModel.DataList.Add(tabs);
                        // The tab entry is appended to the shared static list, and that whole list
                        // is stored with the local record.
                        AssessmentsView.AllTabsList.Add(tabs);
                        CheckedTabs_Table checkedTabs = new CheckedTabs_Table
                        {
                            TabName = "SV_Start",
                            AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                            IsTabChecked = true,
                            ListCheckedTabs = AssessmentsView.AllTabsList
                        };
                        // A failure while recording the tab is swallowed, so the page still closes
                        // after a successful save.
                        await dBConnection.AddCheckedTabs(checkedTabs);
                    }
                    catch (Exception ex)
                    {

                    }
                    // Leaving the page happens only after the success message is dismissed.
                    await Navigation.PopAsync();
                }
                else
                    await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// Toggles a checkbox row made of an Image at child 0 and a Label at child 1, inside a Grid
        /// whose parent StackLayout holds an Entry at child 1. Ticking "Other" shows that entry,
        /// and unticking any box hides it.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            Entry other;
            try
            {
                StackLayout layout = (StackLayout)sender;
                Grid grid = (Grid)layout.Parent;
                other = (Entry)((StackLayout)grid.Parent).Children[1];
                Image image = (Image)layout.Children[0];
                Label label = (Label)layout.Children[1];
                // The state is read from the image's source text, which for a file source is
                // "File: " followed by the file name. Any other source leaves the row unchanged.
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
                    other.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Logs the tap and opens the demographics page for the same client index.
        /// </summary>
        private async void frameUpdateDemo_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Update Demographics", new Properties { { "User Email", Settings.Email } });
                await Navigation.PushAsync(new Update_Demographic(clientIndex));
            }
            catch (Exception ex)
            {
                
            }            
        }

        /// <summary>
        /// Handles a tap on any radio option: a StackLayout with an Image at child 0 and a Label at
        /// child 1, whose parent Grid is the group. Tapping the checked option clears it, and
        /// tapping another checks it and clears the rest.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout layout = (StackLayout)sender;
                Grid grid = (Grid)layout.Parent;
                // This local index is the option's position in its group, not the form's row
                // counter.
                int index = grid.Children.IndexOf(layout);
                // This path expects the group grid inside a StackLayout, with its question label
                // just before it. If the grid's parent is not a StackLayout, such as the root
                // grid, this cast throws and the catch block handles the tap.
                StackLayout parentStack = (StackLayout)grid.Parent;
                int gridIndex = parentStack.Children.IndexOf(grid);
                Label labelCG = (Label)parentStack.Children[gridIndex - 1];
                Image image = (Image)layout.Children[0];
                Label label = (Label)layout.Children[1];
                // Tapping the option that is already checked clears it, so a group can be left
                // with no answer.
                if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    image.Source = "NU_radio_unchecked.png";
                    if (grid.ClassId.Equals("Update"))
                    {

                    }
                }
                else
                {
                    // Only the tapped position is checked. Every other option in the same grid is
                    // reset to unchecked.
                    for (int i = 0; i < grid.Children.Count; i++)
                    {
                        StackLayout stack = (StackLayout)grid.Children[i];
                        Image image1 = (Image)stack.Children[0];
                        Label label1 = (Label)stack.Children[1];
                        if (i == index)
                        {
                            image1.Source = "NU_checked_radio.png";
                            if (!grid.ClassId.Equals("Update"))
                            {
                                if (grid.ClassId.Equals("Present"))
                                {
                                    if (label1.Text.Equals("Yes"))
                                    {
                                        stackCGVigit.IsVisible = true;
                                        entryName.IsVisible = true;
                                    }
                                    else
                                    {
                                        stackCGVigit.IsVisible = false;
                                        entryName.IsVisible = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            image1.Source = "NU_radio_unchecked.png";
                            if (!grid.ClassId.Equals("Update"))
                            {
                                if (grid.ClassId.Equals("Present"))
                                {
                                    entryName.IsVisible = false;
                                    stackCGVigit.IsVisible = false;
                                    entryName.IsVisible = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                // Handles the tap without the parent StackLayout or label lookup. It needs only
                // the option layout and its group grid, so it also works when the grid sits
                // directly in root.
                StackLayout layout = (StackLayout)sender;
                Grid grid = (Grid)layout.Parent;
                int index = grid.Children.IndexOf(layout);
                Image image = (Image)layout.Children[0];
                Label label = (Label)layout.Children[1];
                // Clearing a checked "Present" option also hides the caregiver name block.
                if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    image.Source = "NU_radio_unchecked.png";
                    if (!grid.ClassId.Equals("Update"))
                    {
                        if (grid.ClassId.Equals("Present"))
                        {
                            stackCGVigit.IsVisible = false;
                            entryName.IsVisible = false;
                        }
                    }
                }
                else
                {
                    // Checks the tapped option, unchecks the others, and acts on the group named
                    // by ClassId.
                    for (int i = 0; i < grid.Children.Count; i++)
                    {
                        StackLayout stack = (StackLayout)grid.Children[i];
                        Image image1 = (Image)stack.Children[0];
                        Label label1 = (Label)stack.Children[1];
                        if (i == index)
                        {
                            image1.Source = "NU_checked_radio.png";
                            if (grid.ClassId.Equals("Update"))
                            {
                                // A "Yes" in the "Update" group opens the client information page
                                // with "new" and the client index passed twice. The navigation is
                                // started without being awaited.
                                if (label1.Text.Equals("Yes"))
                                {
                                    //add the update client page and push to that page directly
                                    Navigation.PushAsync(new Information_Home("new",clientIndex,clientIndex));
                                }
                            }
                            else
                            {
                                if (grid.ClassId.Equals("Present"))
                                {
                                    if (label1.Text.Equals("Yes"))
                                    {
                                        stackCGVigit.IsVisible = true;
                                        entryName.IsVisible = true;
                                    }
                                    else
                                    {
                                        stackCGVigit.IsVisible = false;
                                        entryName.IsVisible = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Options other than the tapped one only lose their check mark.
                            // Visibility of the name block depends on the tapped option alone.
                            image1.Source = "NU_radio_unchecked.png";
                        }
                    }
                }
            }
        }
    }
}
