/*
 * Loads, shows and saves one client's gastrointestinal examination. The constructor starts
 * ServiceCallGetData, which posts the client, nurse and appointment ids, copies the returned
 * values into fields, and then calls createUI to build every control into the single-column grid
 * root, pre-selecting them from those fields. SetPickersData then fills the two surgery pickers.
 * Tap handlers flip checkbox and radio images and show or hide the sections that depend on them,
 * and they keep strBludder and strDX in step with the checked boxes. ServiceSaveData reads the
 * selections back, posts them, and on response code "102" records the tab as checked in the local
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory;
using QualaVio.Views.Controls;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Digestion
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Gastrointestinal : ContentPage
    {
        /// <summary>
        /// Shown as the whole page content while a request runs. Each request path swaps it back to
        /// a ScrollView over root when it finishes or fails.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// strOther holds the free text of an "Other" limitation loaded from the server. strBludder
        /// is "Bowel Incontinence" while that box is checked and empty otherwise, and
        /// ServiceSaveData reads it to decide whether to send the incontinence entry.
        /// </summary>
        string strOther = "", strBludder = "", strBludderFreq = "";
        /// <summary>
        /// Set true only when the server returns isCorrespondingLimitation "No". createUI then
        /// pre-checks the no-problems box and hides the limitation lists.
        /// </summary>
        bool noLimitationExist;
        /// <summary>
        /// Kept as fields so the tap handlers can hide and show these groups, and so
        /// ServiceSaveData can read the checked labels back out of them.
        /// </summary>
        StackLayout limitLayout, limitationLayout2, bladderSub,noLimitations;
        public string Format { get; set; }
        public DateTime? SelectedDate;
        AddElements addElements = new AddElements();
        /// <summary>
        /// Both pickers are filled from the same surgery list in SetPickersData. ServiceSaveData
        /// sends their SelectedItem, or "" when nothing is chosen.
        /// </summary>
        Picker surgeryPicker1 = new Picker { Title = "Select" };
        Picker surgeryPicker2 = new Picker { Title = "Select" };
        /// <summary>
        /// A single radio helper and a single checkbox helper build every group on the page. The
        /// same instances read the selected values back in ServiceSaveData.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// strDX holds the label "No corresponding surgery" while that box is checked and ""
        /// otherwise. It is sent as noCorrespondingSurgery. The two surgery strings are the saved
        /// picker selections that SetPickersData restores.
        /// </summary>
        string strPickerSurgery1 = "", strPickerSurgery2 = "", strDX = "";
        Grid gridbowelProg;
        /// <summary>
        /// Each grid below is paired with a string. The string holds the loaded value that createUI
        /// uses to pre-select the grid, and ServiceSaveData overwrites it with the current
        /// selection.
        /// </summary>
        string strBowelProg = "", strSchedule = "";
        Grid gridPerform; string strPerform = "";
        Grid gridAssistLevel; string strAssistLevel = "";
        Grid gridMonitor; string strMonitoring = "";
        Grid gridIncont; string strInCount = "";
        /// <summary>
        /// Free-text box for the "Other" limitation. It starts hidden and is shown when "Other" is
        /// checked or when a saved "Other" name exists.
        /// </summary>
        Entry otherLimitation_2 = new Entry { Placeholder = "Enter Here", IsVisible = false };
        /// <summary>
        /// Each recognizer is shared by every group of its kind. The handlers tell the groups apart
        /// by the ClassId of the tapped item's parent.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        Entry otherRelationship, programSchedule;
        /// <summary>
        /// dateLastBM is an invisible picker and entryDateP is the visible box beside it. Focusing
        /// the box moves focus to the picker, and the chosen date is written back as "MM-dd-yyyy",
        /// the same form kept in strLastDateBM.
        /// </summary>
        CustomPicker dateLastBM;
        Entry entryDateP;
        string strLastDateBM = "";
        /// <summary>
        /// Every section adds one star-height row and places its control in column 0 at row index,
        /// so rows appear in the order createUI adds them.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        Editor otherNotes; string notesText = "";
        /// <summary>
        /// index is the next free row of root and starts at 0. list is a scratch list that createUI
        /// reuses for the labels of one group after another.
        /// </summary>
        List<string> list; int index; DBConnection dBConnection;
        /// <summary>
        /// Holds the follow-up questions for the bowel program: who performs it and its schedule.
        /// It is shown when "Yes" is tapped or when a saved performer exists.
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// Position of this client in the parallel arrays of Home.Date_Shifts, used for the client
        /// uuid and the appointment id.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// The date entry that last received focus. DatePicker_DateSelected writes the picked date
        /// into it, and it stays null until the entry has been focused once.
        /// </summary>
        Entry temp_Entry;
        /// <summary>
        /// The handlers are wired before loading starts because createUI attaches these recognizers
        /// to the controls it builds. ServiceCallGetData is not awaited, so the constructor returns
        /// while the indicator is showing, and the form appears when the request completes.
        /// </summary>
        public Gastrointestinal(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            subCheckBoxclicked.Tapped += SubCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            dBConnection = DBConnection.DefaultManager;
            ServiceCallGetData();
        }
        /// <summary>
        /// Starts the save without awaiting it. Failures after the save begins are handled in
        /// ServiceSaveData's own catch, not here.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                ServiceSaveData();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Puts the indicator up first, then reads every control, builds a Req_Gastro, and posts
        /// it. root keeps its children while it is off screen, so the grids can still be read. Both
        /// the success path and the failure path put root back before any alert appears.
        /// </summary>
        public async Task ServiceSaveData()
        {
            this.Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                Req_Gastro dataJson = new Req_Gastro();
                dataJson.careClientUuid = Home.Date_Shifts.careClientuuid[clientIndex];
                // Indexing Application.Current.Properties throws if "nurseId" was never stored.
                // The outer catch handles that case, and nothing is sent.
                dataJson.nurseUuid = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();
                dataJson.appointmentId = Home.Date_Shifts.strAppointmentId[clientIndex];
                // When a group has no selection, the value that comes back is checked with
                // IsNullOrWhiteSpace below, and the matching request field is left unset.
                // strMonitoring and strInCount are read the same way.
                strBowelProg = await radioGroup.GetSelectedValue(gridbowelProg);
                strPerform = await radioGroup.GetSelectedValue(gridPerform);
                    strMonitoring = await radioGroup.GetSelectedValue(gridMonitor);
                strInCount = await radioGroup.GetSelectedValue (gridIncont);
               
                if (!string.IsNullOrWhiteSpace(strBowelProg))
                {
                    dataJson.doesRequiredBowelProgram = strBowelProg;
                }
                if (!string.IsNullOrWhiteSpace(strPerform))
                {
                    dataJson.bowelProgramPerformBy = strPerform;
                }
              
                // entryDateP and dateLastBM are created only in createUI. If either is missing,
                // this try keeps the save going, and strLastDateBM keeps its previous value.
                try
                {
                    if (!string.IsNullOrWhiteSpace(entryDateP.Text))
                    {
                        // The saved value comes from the picker, not from the entry text. An
                        // empty entry means no date was chosen, and none is sent.
                        strLastDateBM = dateLastBM.Date.ToString("MM-dd-yyyy");
                    }
                    else
                    {
                        strLastDateBM = "";
                    }
                }
                catch (Exception ex)
                {

                }
               
                if (!string.IsNullOrWhiteSpace(strMonitoring))
                {
                    dataJson.bMMonitoringSchedule = strMonitoring;
                }
                try
                {
                    // programSchedule is also created in createUI. The catch sends "" when it is
                    // missing.
                    dataJson.bowelProgramSchedule = programSchedule.Text;
                }
                catch (Exception ex)
                {
                    dataJson.bowelProgramSchedule = "";
                }
                try
                {
                    dataJson.notes = otherNotes.Text;
                }
                catch (Exception ex)
                {
                    dataJson.notes = "";
                }
                // Either "MM-dd-yyyy" or "" depending on whether the date box has text.
                dataJson.dateOfLastBM = strLastDateBM;
                // This is "" unless the no-surgery box was checked, or unless a server value was
                // loaded and never unchecked.
                dataJson.noCorrespondingSurgery = strDX;
                try
                {
                    // SelectedItem is null when nothing is picked, so ToString throws and the
                    // catch sends "". A selected name is sent as-is.
                    dataJson.firstCorrespondingSurgery = surgeryPicker1.SelectedItem.ToString();
                }
                catch (Exception ex)
                {
                    dataJson.firstCorrespondingSurgery = "";
                }
                try
                {
                    dataJson.secondCorrespondingSurgery = surgeryPicker2.SelectedItem.ToString();
                }
                catch (Exception ex)
                {
                    dataJson.secondCorrespondingSurgery = "";
                }
          
                // Gets the checked labels from the main limitation list. Right after that, the
                // no-problems group decides whether any of them are sent at all.
                List<string> checkedLimits = await checkbox.GetSelectedValue(limitLayout);
                List<AddGastro> gastroLimitations = new List<AddGastro>();
                // Example: with "No Medical Gastrointestinal Problems" checked the count is 1, so
                // isCorrespondingLimitation becomes "No" and no checked limitation is added, even
                // if the hidden list still has some checked.
                if ((await checkbox.GetSelectedValue(noLimitations)).Count == 0)
                {
                    for (int i = 0; i < checkedLimits.Count; i++)
                    {
                        AddGastro add = new AddGastro();
                        add.limitationName = checkedLimits[i];
                        // An "Other" entry is sent with the typed text as its name, or with a null
                        // name when the box is blank, and is flagged isOther "yes".
                        // ServiceCallGetData relies on that flag to rename it back to "Other".
                        if (checkedLimits[i].Equals("Other"))
                        {
                            
                            if (!string.IsNullOrWhiteSpace(otherLimitation_2.Text))
                            {
                                add.limitationName = otherLimitation_2.Text;
                            }
                            else
                            {
                                add.limitationName = null;
                            }
                            add.isOther = "yes";
                        }
                        else
                        {
                            add.isOther = "no";
                        }
                        // This is set inside the loop, so it is "Yes" only when at least one
                        // limitation is checked. When nothing is checked in either group, the
                        // field stays unset.
                        dataJson.isCorrespondingLimitation = "Yes";
                        gastroLimitations.Add(add);
                    }
                }
                else
                {
                    dataJson.isCorrespondingLimitation = "No";
                }
                // Bowel incontinence is its own checkbox group, so it is added separately, with
                // the selected frequency radio value. This test follows strBludder only and does
                // not depend on the no-problems box.
                if (strBludder.Equals("Bowel Incontinence"))
                {
                    AddGastro add = new AddGastro();
                    add.limitationName = strBludder;
                    add.bowelIncontinenceValue = strInCount;
                    add.isOther = "No";
                    gastroLimitations.Add(add);
                }
                dataJson.limitationList = gastroLimitations;
                    // A new client is made for each save and disposed at the end of the using
                    // block.
                    using (HttpClient client = new HttpClient())
                    {

                        string contentType = "application/json";
                        string url = "";
                        url = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/DigestionWS/addCareClientDigestionGastrointestinalInformation";
                    var json = Newtonsoft.Json.Linq.JObject.Parse(
        Newtonsoft.Json.JsonConvert.SerializeObject(dataJson)
    );
                        // The body is dataJson serialized to JSON and sent as UTF-8
                        // application/json.
                        var response = await client.PostAsync(url,
                        new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                        // Any non-success HTTP status throws here. The outer catch then restores
                        // the form and logs the failure without showing an alert.
                        response.EnsureSuccessStatusCode();
                        Response_Status post = Newtonsoft.Json.JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                        string resCode = post.responseCode;
                    // The form is restored before the alert so the user returns to their entries.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    this.Content = new ScrollView { Content = root };
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS DigestionWS/addCareClientDigestionGastrointestinalInformation" ,
                                new Segment.Model.Properties()
                                    .Add("User Email", Settings.Email).Add("Response Message ", post.responseMessage).Add("Response Code ", post.responseCode));
                        // The code treats response code "102" as success. Any other code shows
                        // "Data not saved" and nothing is recorded locally.
                        if (resCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data added successfully.", "Ok");
                            try
                            {
                                // ExamTabCount is shared and goes up on every successful save, so
                                // saving this page twice counts twice. The new entry is appended
                                // to the shared AllTabsList, and the whole list is stored with the
                                // local table row.
                                RecurringAssessment_Home.ExamTabCount++;
                                CheckTabsModel tabsModel = new CheckTabsModel();
                                AddCheckTabs addCheckTabs = new AddCheckTabs();
                                addCheckTabs.appointemtnId = Home.Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTabs.isTabChecked = true;
                                addCheckTabs.examTabCount = RecurringAssessment_Home.ExamTabCount;
                                addCheckTabs.tabName = "Gastrointestinal";
                                tabsModel.DataList.Add(addCheckTabs);
                                AssessmentsView.AllTabsList.Add(addCheckTabs);
                                CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                                {
                                    TabName = "Gastrointestinal",
                                    AppointmentId = Home.Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };
                                // A failure of this local write is swallowed after the success
                                // alert has already been shown.
                                await dBConnection.AddCheckedTabs(checkedTabs_Table);
                            }
                            catch (Exception ex)
                            {

                            }
                            
                            // temp_Entry is null until the date box has been focused once; the
                            // null-conditional skips it then.
                            temp_Entry?.Unfocus();
                            dateLastBM.Unfocus();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not saved", "Ok");
                        }

                }
            }
            catch (Exception ex)
            {
                // Restores the form and sends the exception message and stack trace as an
                // analytics event. The user gets no alert on this path.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView { Content = root };
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS DigestionWS/addCareClientDigestionGastrointestinalInformation",
                              new Segment.Model.Properties()
                                  .Add("User Email", Settings.Email).Add("Exception Message ", ex.Message)
                                     .Add("Exception ", ex.StackTrace));
            }
        }

        /// <summary>
        /// Fetches the saved exam, copies its values into the page's fields, and only then builds
        /// the UI so that createUI can pre-select from them. Each createUI call appends a full set
        /// of rows to root, so this runs once per page, from the constructor.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            this.Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
            using (HttpClient client = new HttpClient())
            {

                string url = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/DigestionWS/getCareClientDigestionGastrointestinalInformation";
                string contentType = "application/json";
                // The request body has three keys: careClientUuid, nurseUuid and appointmentId,
                // taken from the same sources the save uses.
                var json = new JObject();
                json.Add("careClientUuid", Home.Date_Shifts.careClientuuid[clientIndex]);
                json.Add("nurseUuid", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                json.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                
                var response = await client.PostAsync(url,
                 new StringContent(json.ToString(), Encoding.UTF8, contentType));
                response.EnsureSuccessStatusCode();
                Response_Gestro post = Newtonsoft.Json.JsonConvert.DeserializeObject<Response_Gestro>(await response.Content.ReadAsStringAsync());
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS DigestionWS/getCareClientDigestionMouthInformation" ,
                            new Segment.Model.Properties()
                                .Add("User Email", Settings.Email).Add("Response Message ", post.responseMessage).Add("Response Code ", post.responseCode));
                // root is still empty at this point. createUI fills it and sets the page content
                // again at its end.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView { Content = root };
                // These hold the labels that createUI checks in advance. They stay empty when the
                // response code is not "102" or the list holds no limitations.
                List<string> checkBoxLimitations = new List<string>();
                List<string> checkBoxIncontience = new List<string>();
                if (post.responseCode.Equals("102"))
                {
                    try
                    {
                        // The two lists are cleared at the start of each entry, and the scalar
                        // fields are overwritten, so the last entry decides most values. strOther,
                        // strBludder, strInCount and noLimitationExist are only set, never
                        // cleared, so they can carry over from an earlier entry.
                        foreach (DataList dataList in post.list)
                        {
                            checkBoxLimitations.Clear();
                            checkBoxIncontience.Clear();
                            if (dataList.limitationList != null)
                            {
                                for (int i = 0; i < dataList.limitationList.Length; i++)
                                {
                                    if (!string.IsNullOrWhiteSpace(dataList.limitationList[i].isOther))
                                    {
                                        // strOther takes the name of each entry flagged "yes",
                                        // and the last one read is kept. Such an entry is then
                                        // renamed "Other" so it matches the checkbox label built
                                        // in createUI.
                                        if (dataList.limitationList[i].isOther.Equals("yes"))
                                        {
                                            strOther = dataList.limitationList[i].limitationName;
                                            dataList.limitationList[i].limitationName = "Other";
                                        }
                                    }
                                    // Entries with a blank name are skipped. A flagged "Other"
                                    // entry already has the name "Other" at this point, so it is
                                    // kept.
                                    if (!string.IsNullOrWhiteSpace(dataList.limitationList[i].limitationName))
                                    {
                                        checkBoxLimitations.Add(dataList.limitationList[i].limitationName);
                                        if(dataList.limitationList[i].occassionalBowelIncontinence!=null)
                                            checkBoxIncontience.Add(dataList.limitationList[i].occassionalBowelIncontinence);
                                        if (dataList.limitationList[i].totalBowelIncontinence != null)
                                            checkBoxIncontience.Add(dataList.limitationList[i].totalBowelIncontinence);
                                        // A "Bowel Incontinence" entry sets strBludder, which
                                        // checks the separate incontinence box in createUI. Its
                                        // bowelIncontinenceValue selects the frequency radio.
                                        if(dataList.limitationList[i].limitationName.Equals("Bowel Incontinence"))
                                        {
                                            strBludder = dataList.limitationList[i].limitationName;
                                            if(!string.IsNullOrWhiteSpace(dataList.limitationList[i].bowelIncontinenceValue))
                                            {
                                                strInCount = dataList.limitationList[i].bowelIncontinenceValue;
                                            }
                                        }
                                    }
                                }
                            }
                            // A blank value leaves noLimitationExist as it was, which is false
                            // unless an earlier entry set it.
                            if (!string.IsNullOrWhiteSpace(dataList.isCorrespondingLimitation))
                            {
                                if (dataList.isCorrespondingLimitation.Equals("No")){
                                    noLimitationExist = true;
                                }
                                else{
                                    noLimitationExist = false;
                                }
                                    
                            }
                            // These fields drive pre-selection in createUI and the initial picker
                            // selections in SetPickersData.
                            strDX = dataList.noCorrespondingSurgery;
                            strBowelProg = dataList.doesRequiredBowelProgram;
                            strPerform = dataList.bowelProgramPerformBy;
                            strSchedule = dataList.bowelProgramSchedule;
                            strMonitoring = dataList.bMMonitoringSchedule;
                            strPickerSurgery1 = dataList.firstCorrespondingSurgery;
                            strPickerSurgery2 = dataList.secondCorrespondingSurgery;
                            notesText = dataList.notes;
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(dataList.dateOfLastBM))
                                {
                                    // The server date is parsed with the invariant culture and
                                    // stored as "MM-dd-yyyy". createUI parses it back with
                                    // ParseExact in that same format, so the two formats must
                                    // match. A parse failure is swallowed and leaves the previous
                                    // value.
                                    strLastDateBM = DateTime.Parse(dataList.dateOfLastBM,System.Globalization.CultureInfo.InvariantCulture).ToString("MM-dd-yyyy");
                                    dateLastBM.Date = DateTime.Parse(dataList.dateOfLastBM, System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // createUI is async void. It runs synchronously up to its first await, the surgery
                // lookup, so by the time it returns the rows up to the surgery pickers exist.
                // SetPickersData then fills those pickers while createUI finishes the notes and
                // the Save button.
                createUI(checkBoxLimitations, checkBoxIncontience);
                await SetPickersData();
            }
            }
            catch (Exception ex)
            {
                // On any failure the form is still built, but with nothing pre-checked and only
                // the field values set so far, and then the user is told loading failed.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                createUI(new List<string>(), new List<string>());
                await SetPickersData();
                await DisplayAlert("Message", "Data not loaded", "Ok");
            }
        }
        /// <summary>
        /// Builds every section in a fixed top-to-bottom order. Each control gets a new row at
        /// index, and index then goes up by one. Any exception stops the build at that point
        /// without a message, and the page keeps whatever content it had.
        /// </summary>
        private async void createUI(List<string>checkBoxLimitations,List<string>checkBoxIncontience)
        {
            try
            {
            //------------Limitations
            Label lblLimits = addElements.addLabels("Limitations", "#000000", 10);
            lblLimits.FontSize += 3;
            lblLimits.FontAttributes = FontAttributes.Bold;
            // The label list and the pre-checked list are separate. Here the single box is
            // pre-checked only when noLimitationExist is true. The ClassId "noGastroProblems" is
            // what CheckBoxclicked_Tapped tests for.
            list = new List<string>() { "No Medical Gastrointestinal Problems" };
            List<string> list1= new List<string>();
            if (noLimitationExist)
            {
                list1.Clear(); list1.Add("No Medical Gastrointestinal Problems");
            }
            // Each group is handed an Entry. The checkbox handler hides the Entry that sits as the
            // second child of the group's outer layout when a box is unchecked, so groups without
            // free text get a throwaway one.
            noLimitations = checkbox.createCheckboxGroupLimitationThree(list, list1, new Entry(), checkBoxclicked, "noGastroProblems");
            list.Clear();
            list.Add("Nausea");
            list.Add("Belching");
            list.Add("Vomiting");
            list.Add("Diarrhea");
            list.Add("Heartburn");
            list.Add("Flatus");
            list.Add("Constipation");
            list.Add("Colostomy Bag");
            list.Add("Wears Pads");
            list.Add("Masses/Cholecystitis");
            list.Add("ABD pain/tenderness");
            list.Add("Laxative/Enema use");
            list.Add("Hemorrhoids");
            list.Add("Ileostomy");
            list.Add("Other");
            // Labels found in checkBoxLimitations start checked, and "Other" is checked when a
            // saved "Other" entry was renamed on load. otherLimitation_2 is passed in as this
            // group's Entry.
            limitLayout = checkbox.createCheckboxGroupLimitationTwo(list,checkBoxLimitations,otherLimitation_2, checkBoxclicked, "limitations");

            // Three rows are added for the heading, the no-problems box and the limitation list,
            // which are placed next.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblLimits, 0, index);
            index++;
            root.Children.Add(noLimitations, 0, index);
            index++;
            root.Children.Add(limitLayout, 0, index);
            index++;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(otherLimitation_2, 0, index);
            index++;
            // A saved "Other" text fills the box and shows it. Otherwise the box stays hidden
            // until "Other" is tapped.
            if(!string.IsNullOrWhiteSpace(strOther))
            {
                otherLimitation_2.Text = strOther;
                otherLimitation_2.IsVisible = true;
            }
            else { otherLimitation_2.IsVisible = false; }
            List<string> list1Incon = new List<string>();
            list.Clear();
            // Bowel incontinence is its own group with ClassId "BowelIncont". It is pre-checked
            // when strBludder was loaded.
            list.Add("Bowel Incontinence");
            if (!string.IsNullOrWhiteSpace(strBludder))
            {
                list1Incon.Add("Bowel Incontinence");
            }
            bladderSub = checkbox.createCheckboxGroupLimitationThree(list, list1Incon, new Entry(), checkBoxclicked, "BowelIncont");
            bladderSub.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(bladderSub, 0, index);
            index++;
            list1 = new List<string>();
            list1.Add("Total Bowel Incontinence");
            list1.Add("Occassional Bowel Incontinence");
            list1Incon.Clear();
            if (!string.IsNullOrWhiteSpace(strInCount))
            {
                list1Incon.Add(strInCount);
            }
            // The frequency radios are pre-selected from strInCount but start hidden. The checkbox
            // handlers show them when the incontinence box is checked, or when the no-problems box
            // is unchecked.
            gridIncont = radioGroup.createRadioGroup(list1, list1Incon, tappedRadioBtn, "Incontience");
            gridIncont.Margin = new Thickness(6, 0, 0, 0);
            gridIncont.IsVisible = false;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridIncont, 0, index);
            index++;
            // With no problems on record, the lists are hidden; unchecking the no-problems box
            // shows them again.
            if (noLimitationExist)
            {
                limitLayout.IsVisible = false;
                gridIncont.IsVisible = false;
                bladderSub.IsVisible = false;
            }


            //--------------Bowel Program
            Label lblBowelProgram = addElements.addLabels("Bowel Program", "#000000", 10);
            lblBowelProgram.FontSize += 3;
            lblBowelProgram.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblBowelProgram, 0, index);
            index++;
            Label lblRequired = addElements.addLabels("Does client require a bowel program?", "#000000", 10);
            lblRequired.FontAttributes = FontAttributes.Bold;
            // ClassId "isBowel": TappedRadio_Tapped shows woundLayout when "Yes" is tapped and
            // hides it on "No" or on deselect.
            list = new List<string>() { "Yes", "No" };
            list1 = new List<string>();
            if (!string.IsNullOrWhiteSpace(strBowelProg))
            {
                list1.Add(strBowelProg);
            }
            gridbowelProg = radioGroup.createRadioGroup(list, list1, tappedRadioBtn, "isBowel");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblRequired, 0, index);
            index++;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridbowelProg, 0, index);
            index++;
            Label lblPerform = addElements.addLabels("Who performs program?", "#000000", 10);
            lblPerform.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list = new List<string>() { "Son", "Daughter", "Spouse", "Brother", "Sister","Grand Daughter","Grand Son", "Others" };

            // A saved performer opens woundLayout on load, whatever the saved bowel-program answer
            // is.
            if (!string.IsNullOrWhiteSpace(strPerform))
            {
                list1.Add(strPerform);
                woundLayout.IsVisible = true;
            }
            gridPerform = radioGroup.createRadioGroup(list, list1, tappedRadioBtn, "programPerforms");
            woundLayout.Children.Add(lblPerform);
            woundLayout.Children.Add(gridPerform);
            // Shown only while "Others" is the selected performer.
            otherRelationship = new Entry { Placeholder = "Enter Here", IsVisible = false };
            woundLayout.Children.Add(otherRelationship);
            Label lblSchedule = addElements.addLabels("Program Schedule", "#000000", 10);
            lblSchedule.FontAttributes = FontAttributes.Bold;
            // Prefilled from the loaded schedule. ServiceSaveData sends its Text.
            programSchedule = new Entry { Placeholder = "Enter Here", Text = strSchedule };
            woundLayout.Children.Add(lblSchedule);
            woundLayout.Children.Add(programSchedule);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(woundLayout, 0, index);
            index++;
            Label lblDateOfLastBM = addElements.addLabels("Date of Last BM", "#000000", 10);
            lblDateOfLastBM.FontSize += 3;
            lblDateOfLastBM.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblDateOfLastBM, 0, index);
            index++;
            // The picker must be the first child and the entry the second. Text_OnFocused finds
            // the picker as child 0 of the focused entry's parent.
            StackLayout stackLayout_PCAStaff = new StackLayout { Orientation = StackOrientation.Horizontal };
            dateLastBM = new CustomPicker { IsVisible = false };
            dateLastBM.DateSelected += DatePicker_DateSelected;
            stackLayout_PCAStaff.Children.Add(dateLastBM);
            entryDateP = new Entry { Placeholder = "Select Date", HorizontalOptions = LayoutOptions.FillAndExpand };
            // Shows the loaded date and sets the picker to it, so the picker opens on that day.
            if (!string.IsNullOrWhiteSpace(strLastDateBM))
            {
                entryDateP.Text = strLastDateBM;
                dateLastBM.Date = DateTime.ParseExact(strLastDateBM, "MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            // The entry is only a display: focusing it moves focus to the hidden picker.
            entryDateP.Focused += Text_OnFocused;
            stackLayout_PCAStaff.Children.Add(entryDateP);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackLayout_PCAStaff, 0, index);
            index++;

            //--------BM Monitoring Schedule
            Label lblBMMonitoringSchedule = addElements.addLabels("BM Monitoring Schedule", "#000000", 10);
            lblBMMonitoringSchedule.FontSize += 3;
            lblBMMonitoringSchedule.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblBMMonitoringSchedule, 0, index);
            index++;

            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("Waived/PRN");
            list.Add("Waived/Refused");
            list.Add("Not Required");
            list.Add("Unable to weigh");
            list1.Clear();
            if (!string.IsNullOrWhiteSpace(strMonitoring))
            {
                list1.Add(strMonitoring);
            }
            // "Waived/Refused", "Not Required" and the other labels are sent back exactly as
            // written here.
            gridMonitor = radioGroup.createRadioGroup(list, list1, tappedRadioBtn, "bmSchedule");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridMonitor, 0, index);
            index++;
            Label lblPast = addElements.addLabels("Past Bowel Programs", "#000000", 10);
            lblPast.FontSize += 3;
            lblPast.TextDecorations = TextDecorations.Underline;
            lblPast.FontAttributes = FontAttributes.Italic;
            lblPast.Margin = new Thickness(0, 10, 0, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblPast, 0, index);
            index++;
            // Tapping the label opens the bowel monitoring history for this client.
            var tapGestureRecognizerPast = new TapGestureRecognizer();
            tapGestureRecognizerPast.Tapped += TapGestureBowelChanges_Tapped;
            lblPast.GestureRecognizers.Add(tapGestureRecognizerPast);

            //--------Surgeries
            list.Clear();
            // createCheckboxGroup takes each item as "label,state". Example: with strDX empty, the
            // text "No corresponding surgery,Unchecked" becomes the label "No corresponding
            // surgery" with an unchecked image.
            if (string.IsNullOrWhiteSpace(strDX))
            {
                list.Add("No corresponding surgery,Unchecked");
            }
            else
            {
                list.Add("No corresponding surgery,Checked");
            }
            // The checkbox handler finds this group's row in root and toggles the child right
            // after it. stackSurgeries must therefore be added to root immediately after dx.
            StackLayout dx = createCheckboxGroup(list, checkBoxclicked, "noSurgery");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(dx, 0, index);
            index++;
            StackLayout stackSurgeries = new StackLayout();
            // When the no-surgery box starts checked, the pickers start hidden.
            if (!string.IsNullOrWhiteSpace(strDX))
            {
                stackSurgeries.IsVisible = false;
            }
            else { stackSurgeries.IsVisible = true; }
            Label lblSurgeries = addElements.addLabels("1st corresponding surgery", "#000000", 10);
            lblSurgeries.FontAttributes = FontAttributes.Bold;
            stackSurgeries.Children.Add(lblSurgeries);
            stackSurgeries.Children.Add(surgeryPicker1);
            lblSurgeries = addElements.addLabels("2nd corresponding surgery", "#000000", 10);
            lblSurgeries.FontAttributes = FontAttributes.Bold;
            stackSurgeries.Children.Add(lblSurgeries);
            stackSurgeries.Children.Add(surgeryPicker2);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stackSurgeries, 0, index);
            index++;
            // When the client has no surgeries, both the no-surgery box and the pickers are
            // hidden. This await is where createUI first hands control back to ServiceCallGetData.
            try
            {
                List<string> surelist = new List<string>();
                surelist = await new GetClientsData().GetSurgeriesName(clientIndex);
                if (surelist.Count <= 0)
                {
                    dx.IsVisible = false;
                    stackSurgeries.IsVisible = false;
                }
            }
            catch (Exception)
            {
            }
            //---------Notes
            
            Frame frame1 = new Frame { CornerRadius = 0 }; frame1.BorderColor = Color.FromHex("#f0efed");
            // The editor grows with its text and is prefilled with the loaded notes.
            // ServiceSaveData sends its Text.
            otherNotes = new Editor { AutoSize = EditorAutoSizeOption.TextChanges, Text = notesText };
            Label lblotherNotes = addElements.addLabels("Notes", "#000000", 10);
            lblotherNotes.FontSize += 3;
            lblotherNotes.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(lblotherNotes, 0, index);
            index++;
            frame1.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frame1, 0, index);
            index++;

            Label view = addElements.addLabels("View Past Notes", "#000000", 10);
            view.FontSize += 3;
            view.TextDecorations = TextDecorations.Underline;
            view.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(view, 0, index);
            index++;
            // Tapping "View Past Notes" runs TapGestureNotes_Tapped.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureNotes_Tapped;
            view.GestureRecognizers.Add(tapGestureRecognizer);
            //-----Add Button
            Button addbtn = addElements.addButtons("Save", "#000000", 20);
            addbtn.BackgroundColor = Color.FromHex("#FF5A09");
            addbtn.FontAttributes = FontAttributes.Bold;
            addbtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addbtn, 0, index);
            index++;
            // Replaces the content set earlier so that the finished root is shown inside a fresh
            // ScrollView.
            this.Content = new ScrollView { Content = root };
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Opens the bowel monitoring history page for the same client. The push is not awaited, so
        /// only exceptions thrown before it returns reach the catch.
        /// </summary>
        private void TapGestureBowelChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new BowelMonitorHistory(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                              new Segment.Model.Properties()
                                  .Add("User Email", Settings.Email)
                                 .Add("Exception Message ", ex.Message)
                                 .Add("Exception ", ex.StackTrace).Add("Exception Class", "Gastrointestinal/TapGestureFluidChanges_Tapped"));
            }
        }

      
        /// <summary>
        /// Fires when the hidden picker's date changes. Format is set to "MM-dd-yyyy" just before
        /// use, so both branches of the conditional give the same text. When no date box has been
        /// focused yet, temp_Entry is null and the catch ends the handler.
        /// </summary>
        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                SelectedDate = e.NewDate;

                Format = "MM-dd-yyyy";
                temp_Entry.Text = string.IsNullOrEmpty(Format) ? e.NewDate.ToString(Format) : e.NewDate.ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Logs the tap, awaits GetNotesHistory with the "gastrointestinal" key, and only then
        /// pushes ViewPastNotes for this client.
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Gastrointestinal Past Notes",
                             new Segment.Model.Properties()
                                 .Add("User Email", Settings.Email));
                NurseNotes_History history = new NurseNotes_History(clientIndex, "gastrointestinal");
                await history.GetNotesHistory("gastrointestinal");
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                            new Segment.Model.Properties()
                                .Add("User Email", Settings.Email)
                                .Add("Exception ", ex.StackTrace).Add("Exception Message ", ex.Message).Add("Exception Class", "Mouth_Condition/TapGestureNotes_Tapped"));
            }
        }
        /// <summary>
        /// Turns a tap on the date box into opening the date picker. The picker is found as child 0
        /// of the box's parent layout. On iOS the swap of focus is posted to the main thread, so it
        /// runs after the current focus event. The box is filled with the picker's current date at
        /// once, even if the user then closes the picker without choosing.
        /// </summary>
        private void Text_OnFocused(object sender, FocusEventArgs e)
        {
            try
            {
                temp_Entry = (Entry)sender;
                StackLayout grid = (StackLayout)temp_Entry.Parent;
                var picker = (DatePicker)grid.Children[0];
                if (Device.RuntimePlatform == Device.iOS)
                {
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
                temp_Entry.Text = picker.Date.ToString("MM-dd-yyyy");
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// The sender is a horizontal row made of an image and a label. That row sits in the
        /// group's Grid, which sits in an outer StackLayout. The checked state is read from the
        /// image source: assigning a file name string creates a file source whose ToString is
        /// "File: " followed by the name.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout tappedSL = (StackLayout)sender;
                Grid parentGrid = (Grid)tappedSL.Parent;
                StackLayout stack2 = (StackLayout)parentGrid.Parent;
                // The outer layout of a group built by createCheckboxGroup holds only the Grid, so
                // reading a second child throws. For the no-surgery group, the catch block below
                // then performs the toggle.
                Entry checkBoxEntry = (Entry)stack2.Children[1];
                Image checkImageSource = (Image)tappedSL.Children[0];
                Label txtLabel = (Label)tappedSL.Children[1];

                if (checkImageSource.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    checkImageSource.Source = "NU_check_box_Checked.png";
                    // Checking "Other" reveals its text box. Checking the incontinence box records
                    // its label in strBludder and shows the frequency radios.
                    if (txtLabel.Text.Equals("Other"))
                    {
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        otherLimitation_2.IsVisible = true;
                    }
                    else if (parentGrid.ClassId.Equals("BowelIncont"))
                    {
                        strBludder = txtLabel.Text;
                        gridIncont.IsVisible = true;
                    }
                    // Checking the no-problems box hides the root child placed right after this
                    // group, along with the limitation list and the incontinence controls.
                    // Unchecking it shows them all again.
                    if (parentGrid.ClassId.Equals("noGastroProblems"))
                    {
                        int i = root.Children.IndexOf(stack2);
                        ((StackLayout)root.Children[i + 1]).IsVisible = false;
                        limitLayout.IsVisible = false;
                        gridIncont.IsVisible = false;
                        bladderSub.IsVisible = false;
                    }
                    // For the surgery box, the child after the group is stackSurgeries, so
                    // checking hides the pickers and stores the label in strDX. Unchecking shows
                    // the pickers and clears strDX.
                    if (parentGrid.ClassId.Equals("noSurgery") || parentGrid.ClassId.Equals("noDX"))
                    {
                        int i = root.Children.IndexOf(stack2);
                        ((StackLayout)root.Children[i + 1]).IsVisible = false;
                        strDX = txtLabel.Text;
                    }
                }
                else if (checkImageSource.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // Unchecking any box also hides the group's Entry, which for the limitation
                    // list is the "Other" text box handed to its builder.
                    checkImageSource.Source = "NU_check_box_Unchecked.png";
                    checkBoxEntry.IsVisible = false;
                    if (parentGrid.ClassId.Equals("BowelIncont"))
                    {
                        strBludder = "";
                        gridIncont.IsVisible = false;
                    }
                    if (parentGrid.ClassId.Equals("noGastroProblems"))
                    {
                        int i = root.Children.IndexOf(stack2);
                        ((StackLayout)root.Children[i + 1]).IsVisible = true;
                        limitLayout.IsVisible = true;
                        gridIncont.IsVisible = true;
                        bladderSub.IsVisible = true;
                    }
                    if (parentGrid.ClassId.Equals("noSurgery") || parentGrid.ClassId.Equals("noDX"))
                    {
                        int i = root.Children.IndexOf(stack2);
                        ((StackLayout)root.Children[i + 1]).IsVisible = true;
                        strDX = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Handles groups whose outer layout has no Entry as its second child. It repeats
                // the image toggle and the surgery show/hide logic without touching an Entry.
                StackLayout tappedSL = (StackLayout)sender;
                Grid parentGrid = (Grid)tappedSL.Parent;
                StackLayout stack2 = (StackLayout)parentGrid.Parent;
                Image checkImageSource = (Image)tappedSL.Children[0];
                Label txtLabel = (Label)tappedSL.Children[1];

                if (checkImageSource.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    checkImageSource.Source = "NU_check_box_Checked.png";
                    if (parentGrid.ClassId.Equals("noSurgery") || parentGrid.ClassId.Equals("noDX"))
                    {
                        int i = root.Children.IndexOf(stack2);
                        ((StackLayout)root.Children[i + 1]).IsVisible = false;
                        strDX = txtLabel.Text;
                    }

                }
                else if (checkImageSource.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    checkImageSource.Source = "NU_check_box_Unchecked.png";
                    if (parentGrid.ClassId.Equals("noSurgery") ||
                        parentGrid.ClassId.Equals("noDX"))
                    {
                        int i = root.Children.IndexOf(stack2);
                        ((StackLayout)root.Children[i + 1]).IsVisible = true;
                        strDX = "";
                    }
                }
            }
        }
        /// <summary>
        /// Lays the items out four to a row, all unselected, in a Grid whose ClassId lets
        /// TappedRadio_Tapped identify the group. Example: the item at i = 5 goes to column 1 of
        /// row 1, because j increases only after column 3 is filled.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid parentGrid = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 5 };
            var grid = parentGrid;
            int j = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout outLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label label = addElements.addLabels(list[i], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                Image image = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                outLayout.Children.Add(image);
                outLayout.GestureRecognizers.Add(radioBtn);
                outLayout.Children.Add(label);
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                if (i % 4 == 0)
                {
                    grid.Children.Add(outLayout, 0, j);
                }
                else if (i % 4 == 1)
                {
                    grid.Children.Add(outLayout, 1, j);
                }
                else if (i % 4 == 2)
                {
                    grid.Children.Add(outLayout, 2, j);
                }
                else
                {
                    grid.Children.Add(outLayout, 3, j);
                    j++;
                }
            }

            return grid;
        }
        /// <summary>
        /// Handles layouts built by createCheckboxSubGroup, where each checkbox row is followed in
        /// the same StackLayout by its hidden sub Grid. Checking a row shows the Grid at j + 1 and
        /// unchecking hides it. For a sub item, the parent is a Grid, the cast fails, and
        /// isSubGroup marks that there is no following Grid to toggle.
        /// </summary>
        private void SubCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout tappedSL = (StackLayout)sender;
                StackLayout stack2 = new StackLayout();
                int j = 0;
                bool isSubGroup = false;
                try { stack2 = (StackLayout)tappedSL.Parent; j = stack2.Children.IndexOf(tappedSL); } catch (Exception ex) { isSubGroup = true; }
                Image checkImageSource = (Image)tappedSL.Children[0];
                Label txtLabel = (Label)tappedSL.Children[1];

                if (checkImageSource.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    checkImageSource.Source = "NU_check_box_Checked.png";
                    if (!isSubGroup)
                    {
                        ((Grid)stack2.Children[j + 1]).IsVisible = true;
                    }
                    if (stack2.ClassId.Equals("BowelIncont"))
                    {
                        strBludder = txtLabel.Text;
                        gridIncont.IsVisible = true;
                    }
                }
                else if (checkImageSource.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    checkImageSource.Source = "NU_check_box_Unchecked.png";
                    if (!isSubGroup)
                    {
                        ((Grid)stack2.Children[j + 1]).IsVisible = false;
                    }
                    if (stack2.ClassId.Equals("BowelIncont"))
                    {
                        strBludder = "";
                        gridIncont.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Works as a radio group that can be cleared. Tapping the selected item unselects it.
        /// Tapping any other item selects it and unselects every sibling, which assumes each child
        /// of the grid is a row whose first child is an Image. Example: tapping "No" in "isBowel"
        /// selects it and hides woundLayout.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout tappedSL = (StackLayout)sender;
            Label txtLabel = (Label)tappedSL.Children[1];
            Grid grid = (Grid)tappedSL.Parent;
            int j = grid.Children.IndexOf(tappedSL);
            Image image = (Image)tappedSL.Children[0];
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
                if (grid.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
                else if (grid.ClassId.Equals("programPerforms"))
                {
                    otherRelationship.IsVisible = false;
                }

            }
            else
            {

                for (int i = 0; i < grid.Children.Count; i++)
                {
                    Image img = (Image)((StackLayout)grid.Children[i]).Children[0];
                    if (i == j)
                    {
                        img.Source = "NU_checked_radio.png";
                        if (grid.ClassId.Equals("isBowel"))
                        {
                            if (txtLabel.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (txtLabel.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else if (grid.ClassId.Equals("programPerforms"))
                        {
                            // Only the "Others" performer reveals the free-text relationship box.
                            // Any other choice hides it.
                            if (txtLabel.Text == "Others")
                            {
                                otherRelationship.IsVisible = true;
                            }
                            else { otherRelationship.IsVisible = false; }
                        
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
        /// Each item must be "label,Checked" or "label,Unchecked". An item without a comma makes
        /// array[1] throw, and the method then returns null. Items fill three columns per row. The
        /// Grid is wrapped in a StackLayout so that the tap handler can use the wrapper's position
        /// in root to find the next row.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout parent = new StackLayout { };
                Grid parentGrid = new Grid { ClassId = id, ColumnSpacing = 15 };
                var grid = parentGrid;
                int j = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] array = list[i].Split(',');
                    Label label = addElements.addLabels(array[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    var imgSrc = "";
                    if ((array[1]).Equals("Checked"))
                    {
                        imgSrc = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imgSrc = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = imgSrc, WidthRequest = 20, HeightRequest = 20 };
                    stackLayout.Children.Add(image);
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(label);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    if (i % 3 == 0)
                    {
                        grid.Children.Add(stackLayout, 0, j);
                    }
                    else if (i % 3 == 1)
                    {
                        grid.Children.Add(stackLayout, 1, j);
                    }
                    else
                    {
                        grid.Children.Add(stackLayout, 2, j);
                        j++;
                    }
                }
                parent.Children.Add(parentGrid);
                return parent;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a vertical list in which each checkbox row is immediately followed by a hidden
        /// Grid holding its sub items, one per column. The sub items copy the parent's checked
        /// image, and SubCheckBoxclicked_Tapped depends on that row-then-Grid order. An item
        /// without a comma makes the method return null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout parent = new StackLayout { };
                StackLayout parentGrid = new StackLayout { ClassId = id };
                var grid = parentGrid;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] array = list[i].Split(',');
                    Label label = addElements.addLabels(array[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    var imgSrc = "";
                    if ((array[1]).Equals("Checked"))
                    {
                        imgSrc = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imgSrc = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = imgSrc, WidthRequest = 20, HeightRequest = 20 };
                    stackLayout.Children.Add(image);
                    stackLayout.GestureRecognizers.Add(radioBtn);
                    stackLayout.Children.Add(label);


                    Grid subGrid = new Grid { IsVisible = false };
                    for (int c = 0; c < subList.Count; c++)
                    {
                        StackLayout stackLayout2 = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };
                        string[] arraySub = subList[c].Split(',');
                        Label label2 = addElements.addLabels(arraySub[0], "#000000", 10);
                        label2.VerticalTextAlignment = TextAlignment.Center;
                        image = new Image { Source = imgSrc, WidthRequest = 20, HeightRequest = 20 };
                        stackLayout2.Children.Add(image);
                        stackLayout2.GestureRecognizers.Add(radioBtn);
                        stackLayout2.Children.Add(label2);
                        subGrid.Children.Add(stackLayout2, c, 0);
                    }
                    grid.Children.Add(stackLayout);
                    grid.Children.Add(subGrid);
                }
                parent.Children.Add(parentGrid);
                return parent;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Loads the client's surgery names, shows the same list in both pickers, and restores the
        /// loaded selections. Any failure leaves the pickers as they were, without a message.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> listName = new List<string>();
                List<string> listDx = new List<string>();
                GetClientsData getClientsData = new GetClientsData();
                listName = await getClientsData.GetDiagnosisName(clientIndex);
                listDx = await getClientsData.GetSurgeriesName(clientIndex);
                surgeryPicker1.ItemsSource = listDx;
                surgeryPicker2.ItemsSource = listDx;
                if (!string.IsNullOrWhiteSpace(strPickerSurgery1))
                {
                    surgeryPicker1.SelectedItem = strPickerSurgery1;
                }
                if (!string.IsNullOrWhiteSpace(strPickerSurgery2))
                {
                    surgeryPicker2.SelectedItem = strPickerSurgery2;
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
