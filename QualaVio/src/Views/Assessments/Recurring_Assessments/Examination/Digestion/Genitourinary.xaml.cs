/*
 * Loads, shows and saves one care client's genitourinary assessment. The constructor starts
 * ServiceCallGetData, which posts the client and nurse ids to a web service and copies the last
 * saved answers into the string, bool and LimitationListGen fields. It then calls createUI, which
 * builds every section into the root grid and uses those fields to preselect boxes and radios, and
 * calls SetPickersData to fill the surgery pickers. The tap handlers toggle check and radio images
 * and show or hide the section that follows the tapped group. ServiceSaveData reads the same
 * controls back through the RadioGroup and CheckboxGroup helpers and posts a Req_DigestionGen. On
 * response code "102" it also records the tab as done in the local database, so createUI must have
 * run before any save.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Digestion
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Genitourinary : ContentPage
    {
        /// <summary>
        /// The page's whole Content is swapped to this spinner during a load or a save, and each
        /// path puts a ScrollView of root back when it ends.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// limitLayout is the ten-option limitations group, and the code treats its second child as
        /// the "Other" entry. limitationLayout2 holds pads and diapers, bladderSub holds the
        /// bladder box with its Total and Occassional sub options, and surgeryLayout holds the "No
        /// corresponding surgery" box.
        /// </summary>
        StackLayout limitLayout, limitationLayout2, bladderSub, surgeryLayout;
        AddElements addElements = new AddElements();
        /// <summary>
        /// Set true when the loaded isCorrespondingLimitation is "No". createUI then ticks "No
        /// Medical Genitourinary Problems" and hides limitLayout.
        /// </summary>
        bool noLimitationExist;
        StackLayout noLimitations;
        /// <summary>
        /// Each radio grid has a matching string. Before createUI the string holds the loaded
        /// answer used for preselection, and ServiceSaveData overwrites it with the current
        /// selection.
        /// </summary>
        Grid gridCather;
        string strIsCather = "";
        Grid gridCatherType;
        string strCatherType = "";
        Grid gridAssistLevel;
        string strAssistLevel = "";
        Grid gridToilet;
        string strToilet = "";
        string strIncontience = "";
        /// <summary>
        /// These recognizers are shared: the same instance goes to every option row of the groups
        /// built with it, so one Tapped handler serves all of them.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer(), tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// otherLimitation is reassigned by each createCheckboxGroup call, so after createUI it
        /// refers to the hidden entry of the last group built, the one under surgeryLayout.
        /// </summary>
        Entry otherLimitation, careSchedule;
        string strCareSchedule = "";
        DatePicker dateLastBM;
        /// <summary>
        /// A single-column grid that gets one row per section. Its child order matters, because
        /// CheckBoxclicked_Tapped hides or shows the child that directly follows a tapped group.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        Editor otherNotes;
        /// <summary>
        /// Scratch option list that is cleared and refilled for each section in createUI.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row in root. createUI adds one to it after each child, and nothing resets it.
        /// </summary>
        int index;
        /// <summary>
        /// Holds the catheter type radios and the care schedule entry. It is shown only while the
        /// catheter answer is "Yes".
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        /// <summary>
        /// Both pickers get the same surgery list in SetPickersData. If that fetch fails their
        /// ItemsSource stays null, and ServiceSaveData then falls back to strPickerSurgery1 and
        /// strPickerSurgery2.
        /// </summary>
        Picker surgeryPicker1 = new Picker { Title = "Select" }, surgeryPicker2 = new Picker { Title = "Select" };
        string strPickerSurgery1 = "", strPickerSurgery2 = "";
        /// <summary>
        /// A non-blank loaded noCorrespondingSurgery ticks the "No corresponding surgery" box and
        /// hides the two pickers.
        /// </summary>
        string strDX = "";
        /// <summary>
        /// The typed "Other" name loaded from the service. createUI puts it into limitLayout's
        /// entry and shows that entry.
        /// </summary>
        string strOther = "";

        /// <summary>
        /// Starts empty and is replaced by the loaded "Bladder Incontinence" record if there is
        /// one. subCheckBoxclicked_Tapped sets or blanks its limitationName, and ServiceSaveData
        /// sends a bladder row only while that name is non-blank.
        /// </summary>
        LimitationListGen strBludder = new LimitationListGen();


        /// <summary>
        /// The loaded notes, used as the Editor's starting text.
        /// </summary>
        string notesText = "";
        List<string> limitationsList = new List<string>();
        List<string> limitDentures = new List<string>();
        /// <summary>
        /// Helpers that build radio and checkbox groups and later read back what is selected in
        /// them.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// Index into the Date_Shifts arrays that picks this client's uuid and appointment id.
        /// </summary>
        int clientIndex;
        DBConnection dBConnection;


        public Genitourinary(int clientIndex)
        {
            // clientIndex is stored before the load starts, because ServiceCallGetData reads it to
            // build the request.
            this.clientIndex = clientIndex;
            InitializeComponent();

            dBConnection = DBConnection.DefaultManager;

            // The load is started but not awaited, so the constructor returns at once while the
            // spinner is shown and the form is built when the response arrives.
            ServiceCallGetData();
            // The handlers are attached to the shared recognizer objects themselves, so controls
            // that createUI builds later still reach these handlers.
            subCheckBoxclicked.Tapped += subCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;

        }

        /// <summary>
        /// Posts the client and nurse ids and maps the reply onto the page fields, then builds the
        /// form with createUI and fills the pickers. Any exception, including a non-2xx status or a
        /// missing "nurseId" property, leads to a blank form and a "Data not loaded" alert.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
            // A new HttpClient is created for this request and disposed when the block ends.
            using (var cl = new HttpClient())
            {
                var contentType = "application/json";


                JObject jObject = new JObject();
                jObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                // Reading "nurseId" from the application properties throws if the key is absent,
                // and that exception also lands in the catch below.
                jObject.Add("nurseUuid", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                var res = await cl.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api/DigestionWS/getCareClientDigestionGenitourinaryInformation", new StringContent(jObject.ToString(), Encoding.UTF8, contentType));
                // A non-2xx status throws HttpRequestException here; the catch below then builds the form blank and says "Data not loaded".
                res.EnsureSuccessStatusCode();
                var data = await res.Content.ReadAsStringAsync();

                // Response_Genitory carries responseCode, responseMessage and a list of saved
                // records.
                var clientList = JsonConvert.DeserializeObject<Response_Genitory>(data);
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is still empty at this point. createUI fills it and sets Content again when
                // it ends.
                Content = new ScrollView { Content = root };
                List<string> checkBoxLimitations = new List<string>();
                List<string> checkBoxIncontience = new List<string>();


                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS DigestionWS/getCareClientDigestionGenitourinaryInformation", new Properties()
                {
                    {"User Email", QualaVio.Utils.Settings.Email},
                      {"Response Message ", clientList.responseMessage},
                    {"Response Code ", clientList.responseCode}
                });


                // "102" is the only code treated as success. Any other code skips the mapping and
                // builds an empty form without an alert.
                if (clientList.responseCode.Equals("102"))
                {
                    // Both lists are cleared and every string field is overwritten for each
                    // record, so when several records come back only the last one shapes the form.
                    foreach (var item in clientList.list)
                    {

                        checkBoxLimitations.Clear();
                        checkBoxIncontience.Clear();

                        if (item.limitationList != null)
                        {
                            // Every limitation name goes into checkBoxLimitations, which createUI
                            // uses for the limitations group and for the pads and diapers boxes.
                            // The occassional and total values go into the second list.
                            for (int i = 0; i < item.limitationList.Length; i++)
                            {
                                checkBoxLimitations.Add(item.limitationList[i].limitationName);

                                if (item.limitationList[i].occassional != null)
                                {
                                    checkBoxIncontience.Add(item.limitationList[i].occassional);

                                }
                                if (item.limitationList[i].total != null)
                                {
                                    checkBoxIncontience.Add(item.limitationList[i].total);

                                }
                                // The whole bladder record is kept so that createUI can tick Total
                                // or Occassional from its "yes" values.
                                if (item.limitationList[i].limitationName.Equals("Bladder Incontinence"))
                                {
                                    strBludder = item.limitationList[i];
                                }
                                // The save sends the typed Other name in isOther ("no" when none was typed).
                                if (item.limitationList[i].limitationName.Equals("Other") && item.limitationList[i].isOther != "no")
                                {
                                    strOther = item.limitationList[i].isOther;
                                }

                            }
                        }
                        // A blank or missing value leaves noLimitationExist as it was, which is
                        // false on a fresh page.
                        if (!string.IsNullOrWhiteSpace(item.isCorrespondingLimitation))
                        {
                            if (item.isCorrespondingLimitation.Equals("No"))
                            {
                                noLimitationExist = true;
                            }
                            else
                            {
                                noLimitationExist = false;
                            }
                        }

                        strIsCather = item.isRequireCatheter;
                        strCatherType = item.catheterType;
                        strCareSchedule = item.careSchedule;
                        strToilet = item.toileting;
                        strAssistLevel = item.assistLevelForToileting;

                        strPickerSurgery1 = item.firstCorrespondingSurgery;
                        strPickerSurgery2 = item.secondCorrespondingSurgery;
                        strDX = item.noCorrespondingSurgery;
                        notesText = item.notes;


                    }
                }
                // createUI is async void, so it runs until its own surgery fetch and then returns.
                // SetPickersData then runs while that fetch is still pending.
                createUI(checkBoxLimitations, checkBoxIncontience);
                await SetPickersData();
            }
            }
            catch (Exception ex)
            {
                // The fallback builds the same form with no preselected boxes, but any fields the
                // mapping set before the exception still shape the radios and entries.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                createUI(new List<string>(), new List<string>());
                await SetPickersData();
                await DisplayAlert("Message", "Data not loaded", "Ok");
            }

        }
        /// <summary>
        /// Fills both surgery pickers from GetClientsData for this client and reselects the saved
        /// surgeries. GetDiagnosisName is awaited first and its result is not kept. Every exception
        /// is swallowed, which leaves ItemsSource null.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> list = new List<string>();
                List<string> pickerSurgeryData = new List<string>();
                GetClientsData getData = new GetClientsData();
                await getData.GetDiagnosisName(clientIndex);
                pickerSurgeryData = await getData.GetSurgeriesName(clientIndex);

                surgeryPicker1.ItemsSource = pickerSurgeryData;
                surgeryPicker2.ItemsSource = pickerSurgeryData;
                // Blank saved names leave the picker without a selection.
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

        /// <summary>
        /// Builds the form top to bottom into root, one section per row, with the loaded fields as
        /// preselections. The order is required: noLimitations must sit directly before
        /// limitLayout, and surgeryLayout directly before surgeryLayout1, because the checkbox
        /// handler hides root.Children[index + 1].
        /// </summary>
        async void createUI(List<string> checkBoxLimitations, List<string> checkBoxIncontience)
        {
            //Limots Start

            List<string> subList = new List<string>();
            Label addLabel = addElements.addLabels("Limitations", "#000000", 10);
            addLabel.FontSize = addLabel.FontSize + 3;
            addLabel.FontAttributes = FontAttributes.Bold;
            list = new List<string>();
            list.Add("No Medical Genitourinary Problems");
            // subList holds the names to show ticked. Here it holds the single no-problems option
            // when the saved answer was "No".
            if (noLimitationExist)
            {
                subList.Clear();
                subList.Add("No Medical Genitourinary Problems");
            }
            noLimitations = checkbox.createCheckboxGroupLimitationThree(list, subList, new Entry(), checkBoxclicked, "noGeniProblems");
            list.Clear();
            list.Add("Dribbling");
            list.Add("Nocturia");
            list.Add("Urgency");
            list.Add("Dialysis");
            list.Add("Burning");
            list.Add("Stones");
            list.Add("Stoma");
            list.Add("Current UTI");
            list.Add("History of UTI");
            list.Add("Other");
            // The ten options are preselected from checkBoxLimitations, so a saved name ticks the
            // box with the same text.
            limitLayout = checkbox.createCheckboxGroupLimitationThree(list, checkBoxLimitations, new Entry(), checkBoxclicked, "Limitations1");
            // The code treats the second child of limitLayout as the Other entry, so the loaded
            // text is put there and the entry is shown.
            if (!string.IsNullOrWhiteSpace(strOther))
            {
                ((Entry)limitLayout.Children[1]).Text = strOther;
                limitLayout.Children[1].IsVisible = true;
            }
            // One row definition is added per child placed below, which keeps root's row count in
            // step with index.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            root.Children.Add(addLabel, 0, index);
            index++;
            root.Children.Add(noLimitations, 0, index);
            index++;

            root.Children.Add(limitLayout, 0, index);
            index++;
            if (noLimitationExist)
            {
                limitLayout.IsVisible = false;
            }
            //Limitation End

            // Incontience Start
            addLabel = addElements.addLabels("Incontinence", "#000000", 10);
            addLabel.FontSize = addLabel.FontSize + 3;
            addLabel.FontAttributes = FontAttributes.Bold;

            try
            {
                // createCheckboxGroup expects "Name,State" strings. For example, if the saved
                // names are ["Dribbling", "Wears Pads"], list becomes ["Wears Pads,Checked",
                // "Wears Diapers,Unchecked"].
                list.Clear();
                list.Add("Wears Pads,Unchecked");
                list.Add("Wears Diapers,Unchecked");
                if (checkBoxLimitations.Count>0)
                {
                    for (int i = 0; i < checkBoxLimitations.Count; i++)
                    {
                        if (checkBoxLimitations[i].Equals("Wears Pads"))
                        {
                            list[0] = "Wears Pads,Checked";
                        }
                        if (checkBoxLimitations[i].Equals("Wears Diapers"))
                        {
                            list[1] = "Wears Diapers,Checked";
                        }
                    }
                }
               
                // This call also points otherLimitation at this group's hidden entry, until the
                // surgery group replaces it.
                limitationLayout2 = createCheckboxGroup(list, checkBoxclicked, "Limitations2");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                root.Children.Add(addLabel, 0, index);
                index++;
                root.Children.Add(limitationLayout2, 0, index);
                index++;
            }
            catch (Exception ex)
            {

            }

            // The bladder group has one parent box with two sub options. bludderSubList names the
            // parent when a bladder record was loaded, and checkList names the sub options whose
            // saved value is "yes". For example, total "yes" and occassional "no" give checkList
            // ["Total"].
            list.Clear();
            list.Add("Bladder Incontinence");
            List<string> subListBludder = new List<string>();
            subListBludder.Add("Total");
            subListBludder.Add("Occassional");
            List<string> bludderSubList = new List<string>();
            List<string> checkList = new List<string>();
           
            if (!string.IsNullOrWhiteSpace(strBludder.limitationName))
            {
                bludderSubList.Add(strBludder.limitationName);
                if (!string.IsNullOrWhiteSpace(strBludder.total) && strBludder.total.Equals("yes"))
                {
                    checkList.Add("Total");
                }
                if (!string.IsNullOrWhiteSpace(strBludder.occassional) && strBludder.occassional.Equals("yes"))
                {
                    checkList.Add("Occassional");
                }
            }
            bladderSub = checkbox.createCheckboxSubGroup(list, bludderSubList, subListBludder, checkList, subCheckBoxclicked, "bladder");
            bladderSub.Margin = new Thickness(6, 0, 0, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            root.Children.Add(bladderSub, 0, index);
            index++;

            //Incontience End
            //Catheter Start
            addLabel = addElements.addLabels("Catheter", "#000000", 10);
            addLabel.FontSize = addLabel.FontSize + 3;
            addLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addLabel, 0, index);
            index++;

            addLabel = addElements.addLabels("Is client require a catheter?", "#000000", 10);
            addLabel.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Yes");
            list.Add("No");
            subList.Clear();
            // Any saved value containing "Yes" shows the catheter details at once, matching what
            // TappedRadio_Tapped does when "Yes" is picked.
            if (!string.IsNullOrWhiteSpace(strIsCather))
            {
                subList.Add(strIsCather);
                if (strIsCather.Contains("Yes"))
                {
                    woundLayout.IsVisible = true;
                }
            }
            gridCather = radioGroup.createRadioGroupVertical(list, subList, tappedRadioBtn, "isCatheter");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addLabel, 0, index);
            index++;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(gridCather, 0, index);
            index++;


            addLabel = addElements.addLabels("Catheter Type?", "#000000", 10);
            addLabel.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Foley");
            list.Add("Condom");
            list.Add("Suprapubic");
            subList.Clear();
            if (!string.IsNullOrWhiteSpace(strCatherType))
            {
                subList.Add(strCatherType);
            }
            // The catheter type grid and the care schedule entry go into woundLayout rather than
            // root, so they show and hide with the catheter answer.
            gridCatherType = radioGroup.createRadioGroupVertical(list, subList, tappedRadioBtn, "catheterType");
            woundLayout.Children.Add(addLabel);
            woundLayout.Children.Add(gridCatherType);



            addLabel = addElements.addLabels("Care Schedule", "#000000", 10);
            addLabel.FontAttributes = FontAttributes.Bold;
            careSchedule = new Entry { Placeholder = "Enter Here", Text = strCareSchedule };
            woundLayout.Children.Add(addLabel);
            woundLayout.Children.Add(careSchedule);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(woundLayout, 0, index);
            index++;
            //Catheter End

            addLabel = addElements.addLabels("Past Catheter Care", "#000000", 10);
            addLabel.FontSize = addLabel.FontSize + 3;
            addLabel.TextDecorations = TextDecorations.Underline;
            addLabel.FontAttributes = FontAttributes.Italic;
            addLabel.Margin = new Thickness(0, 10, 0, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addLabel, 0, index);
            index++;
            TapGestureRecognizer tapGestureNotes = new TapGestureRecognizer();
            tapGestureNotes.Tapped += TapGestureCatheterChanges_Tapped;
            addLabel.GestureRecognizers.Add(tapGestureNotes);

            // Toilting 

            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");
            addLabel = addElements.addLabels("Assist Level for Toileting", "#000000", 10);
            addLabel.FontSize = addLabel.FontSize + 3;
            addLabel.FontAttributes = FontAttributes.Bold;
            // subList is reused for each radio group and holds the saved option to preselect, or
            // nothing when that answer was blank.
            subList.Clear();
            if (!string.IsNullOrWhiteSpace(strAssistLevel))
            {
                subList.Add(strAssistLevel);
            }
            gridAssistLevel = radioGroup.createRadioGroupVertical(list, subList, tappedRadioBtn, "assistLevel");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addLabel, 0, index);
            index++;
            root.Children.Add(gridAssistLevel, 0, index);
            index++;

            list.Clear();
            list.Add("Cue 2 hours");
            list.Add("Not Required");
            addLabel = addElements.addLabels("Toileting Schedule", "#000000", 10);
            addLabel.FontSize = addLabel.FontSize + 3;
            addLabel.FontAttributes = FontAttributes.Bold;
            subList.Clear();
            if (!string.IsNullOrWhiteSpace(strToilet))
            {
                subList.Add(strToilet);
            }
            gridToilet = radioGroup.createRadioGroupVertical(list, subList, tappedRadioBtn, "toilet");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addLabel, 0, index);

            index++;
            root.Children.Add(gridToilet, 0, index);
            index++;

            list.Clear();
            // The checkbox helper's "Name,State" format carries the saved "No corresponding
            // surgery" state: any non-blank strDX ticks it.
            if (string.IsNullOrWhiteSpace(strDX))
            {
                list.Add("No corresponding surgery,Unchecked");
            }
            else
            {
                list.Add("No corresponding surgery,Checked");
            }


            // surgeryLayout is placed directly before surgeryLayout1, so ticking it hides the
            // pickers through the next-sibling rule in CheckBoxclicked_Tapped.
            surgeryLayout = createCheckboxGroup(list, checkBoxclicked, "noSurgery");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(surgeryLayout, 0, index);
            index++;

            StackLayout surgeryLayout1 = new StackLayout();
            Label addLabelSurgery = addElements.addLabels("1st corresponding surgery", "#000000", 10);
            addLabelSurgery.FontAttributes = FontAttributes.Bold;
            surgeryLayout1.Children.Add(addLabelSurgery);
            surgeryLayout1.Children.Add(surgeryPicker1);
            addLabelSurgery = addElements.addLabels("2nd corresponding surgery", "#000000", 10);
            addLabelSurgery.FontAttributes = FontAttributes.Bold;
            surgeryLayout1.Children.Add(addLabelSurgery);
            surgeryLayout1.Children.Add(surgeryPicker2);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(surgeryLayout1, 0, index);
            index++;
            // A ticked "No corresponding surgery" box starts with the pickers hidden, just as a
            // tap would leave them.
            if (!string.IsNullOrWhiteSpace(strDX))
            {
                surgeryLayout1.IsVisible = false;
            }
            // A second surgery fetch decides visibility. An empty list hides both the checkbox and
            // the pickers, while a failed fetch leaves them as they are. Everything below runs
            // only after this await.
            try
            {
                var resultPicker = await new GetClientsData().GetSurgeriesName(clientIndex);
                if (resultPicker.Count <= 0)
                {
                    surgeryLayout.IsVisible = false;
                    surgeryLayout1.IsVisible = false;
                }
            }
            catch (Exception ex)
            {

            }
            // The notes editor grows with its text and starts from the loaded notes.
            Frame frameNotes = new Frame { CornerRadius = 0, BorderColor = Color.White, BackgroundColor = Color.White };
            otherNotes = new Editor { Text = notesText, AutoSize = EditorAutoSizeOption.TextChanges };
            addLabel = addElements.addLabels("Notes", "#000000", 10);
            addLabel.FontSize = addLabel.FontSize + 3;
            addLabel.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addLabel, 0, index);
            index++;
            frameNotes.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(frameNotes, 0, index);
            index++;

            // A tappable link that loads the past notes and then opens ViewPastNotes.
            addLabel = addElements.addLabels("View Past Notes", "#000000", 10);
            addLabel.FontSize = addLabel.FontSize + 3;
            addLabel.TextDecorations = TextDecorations.Underline;
            addLabel.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(addLabel, 0, index);
            index++;
            TapGestureRecognizer tapGestureNotes1 = new TapGestureRecognizer();
            tapGestureNotes1.Tapped += TapGestureNotes_Tapped;
            addLabel.GestureRecognizers.Add(tapGestureNotes1);



            // The Save button runs ServiceSaveData, which reads every control built above.
            Button Addbtn = addElements.addButtons("Save", "#000000", 20);
            Addbtn.BackgroundColor = Color.FromHex("#FF5A09");
            Addbtn.FontAttributes = FontAttributes.Bold;
            Addbtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(Addbtn, 0, index);
            index++;


            // Replaces the Content set during loading with the completed form.
            Content = new ScrollView { Content = root };
        }
        /// <summary>
        /// Opens the catheter care history page. PushAsync is not awaited, so only exceptions
        /// thrown before it returns are tracked here.
        /// </summary>
        void TapGestureCatheterChanges_Tapped(object sender, EventArgs e)
        {

            try
            {
                Navigation.PushAsync(new CatheterCareHistory(clientIndex));
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Properties()
                {
                    {"User Email", QualaVio.Utils.Settings.Email},
                      {"Exception Message ", ex.Message},
                    {"Exception ", ex.StackTrace},
                    {"Exception Class", "Gastrointestinal/TapGestureCatheterChanges_Tapped"}
                });
            }
        }
        /// <summary>
        /// Starts the save without awaiting it. ServiceSaveData handles its own failures with an
        /// alert.
        /// </summary>
        void Addbtn_Clicked(object sender, EventArgs e)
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
        /// Records the tap, awaits the "genitourinary" notes history through NurseNotes_History,
        /// and only then pushes ViewPastNotes. Failures are tracked and no page opens.
        /// </summary>
        async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {

                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Genitourinary Past Notes", new Properties()
                {
                    {"User Email", QualaVio.Utils.Settings.Email}
                });
                NurseNotes_History nurseNotes = new NurseNotes_History(clientIndex, "genitourinary");
                await nurseNotes.GetNotesHistory("genitourinary");
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Properties()
                {
                    {"User Email", QualaVio.Utils.Settings.Email},
                      {"Exception ", ex.StackTrace},
                    {"Exception Message ", ex.Message},
                    {"Exception Class", "Genitourinary/TapGestureNotes_Tapped"}
                });
            }
        }
        /// <summary>
        /// Builds the request from the current controls and posts it. On "102" it also counts and
        /// stores the tab as completed. Any exception restores the form and shows "Data not saved".
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {

                Req_DigestionGen dataJson = new Req_DigestionGen();
                dataJson.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                dataJson.nurseUuid = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();

                // Radio answers are read back from the grids. A blank answer leaves the matching
                // request property unset instead of sending an empty value.
                strIsCather = await radioGroup.GetSelectedValue(gridCather);
                strCatherType = await radioGroup.GetSelectedValue(gridCatherType);
                strToilet = await radioGroup.GetSelectedValue(gridToilet);
                strAssistLevel = await radioGroup.GetSelectedValue(gridAssistLevel);
                if (!string.IsNullOrWhiteSpace(strIsCather))
                {
                    dataJson.isRequireCatheter = strIsCather;
                }
                if (!string.IsNullOrWhiteSpace(strCatherType))
                {
                    dataJson.catheterType = strCatherType;
                }
                if (!string.IsNullOrWhiteSpace(strToilet))
                {
                    dataJson.toileting = strToilet;
                }
                if (!string.IsNullOrWhiteSpace(strAssistLevel))
                {
                    dataJson.assistLevelForToileting = strAssistLevel;
                }

                try
                {
                    dataJson.careSchedule = careSchedule.Text;
                    dataJson.noCorrespondingSurgery = "";


                    // A null SelectedItem on the first picker makes ToString throw, which jumps to
                    // the catch below, and that path sends noCorrespondingSurgery = "yes". Pickers
                    // the surgery list never filled (its fetch failed) send the saved surgeries.
                    dataJson.firstCorrespondingSurgery = (surgeryPicker1.ItemsSource == null ? strPickerSurgery1 : surgeryPicker1.SelectedItem).ToString();
                    // A failure on the second picker blanks only the second surgery and keeps the
                    // first.
                    try
                    {
                        dataJson.secondCorrespondingSurgery = (surgeryPicker2.ItemsSource == null ? strPickerSurgery2 : surgeryPicker2.SelectedItem).ToString();
                    }
                    catch (Exception ex)
                    {
                        dataJson.secondCorrespondingSurgery = "";
                    }
                    dataJson.notes = otherNotes.Text;
                }
                catch (Exception ex)
                {
                    // Reached when anything in this try throws. Both surgeries are then sent
                    // blank and noCorrespondingSurgery is "yes", while the notes and the care
                    // schedule are still kept.
                    dataJson.notes = otherNotes.Text;
                    dataJson.careSchedule = careSchedule.Text;
                    dataJson.noCorrespondingSurgery = "yes";
                    dataJson.secondCorrespondingSurgery = "";
                    dataJson.firstCorrespondingSurgery = "";
                }
                // A ticked "No corresponding surgery" box sends "yes" and no surgery, whatever the
                // pickers it hides still hold.
                if ((await checkbox.GetSelectedValue(surgeryLayout)).Count > 0)
                {
                    dataJson.noCorrespondingSurgery = "yes";
                    dataJson.secondCorrespondingSurgery = "";
                    dataJson.firstCorrespondingSurgery = "";
                }
                // The limitations group is read only when the no-problems box is unticked, as the
                // switch below shows.
                List<string> checkedLimits = await checkbox.GetSelectedValue(limitLayout);
                List<AddGenitour> genitours = new List<AddGenitour>();



                List<string> selectedMedProbData = await checkbox.GetSelectedValue(noLimitations);
                // Any tick in the no-problems group sends "No" and no limitation rows. Otherwise
                // one row is sent per checked limitation, and isCorrespondingLimitation is set to
                // "Yes" only if at least one is checked; with none checked it stays unset.
                switch (selectedMedProbData.Count)
                {
                    case 0:
                        for (int i = 0; i < checkedLimits.Count; i++)
                        {
                            AddGenitour genitour = new AddGenitour();
                            genitour.limitationName = checkedLimits[i];
                            genitour.occassional = "no";
                            // Every limitation row gets the same isOther, the entry's text,
                            // whichever box it is for. For example, checked ["Urgency", "Other"]
                            // with "Pain" typed gives two rows, both with isOther "Pain".
                            genitour.total = "no";
                            // The typed name is in the entry under the limitations group
                            // (limitLayout's second child), the one its "Other" box shows.
                            Entry typedOther = (Entry)limitLayout.Children[1];
                            if (typedOther.Text == null)
                            {
                                genitour.isOther = "no";

                            }
                            else
                            {
                                genitour.isOther = typedOther.Text;
                            }
                            dataJson.isCorrespondingLimitation = "Yes";
                            genitours.Add(genitour);


                        }

                        break;
                    default:
                        dataJson.isCorrespondingLimitation = "No";
                        break;
                }
                // One extra row is added for each ticked pad or diaper box. Its isOther comes from
                // otherLimitation, the entry that createCheckboxGroup stored last.
                List<string> incontiencedata = await checkbox.GetSelectedValue(limitationLayout2);
                for (int i = 0; i < incontiencedata.Count; i++)
                {

                    AddGenitour genitour = new AddGenitour();
                    genitour.limitationName = incontiencedata[i];
                    if (strBludder.Equals("Bladder Incontinence"))
                    {
                        genitour.occassional = "yes";
                        genitour.total = "yes";
                    }
                    else
                    {
                        genitour.occassional = "no";
                        genitour.total = "no";
                    }
                    if (otherLimitation.Text == null)
                    {
                        genitour.isOther = "no";

                    }
                    else
                    {
                        genitour.isOther = otherLimitation.Text;
                    }
                    genitours.Add(genitour);

                }
                // The bladder row is sent only while the parent box is ticked. For example, with
                // only Occassional ticked the row has total "no", occassional "yes" and isOther
                // "no".
                if (!string.IsNullOrWhiteSpace(strBludder.limitationName))
                {
                    List<string> bludderData = await checkbox.GetSubGroupValueSelected(bladderSub);
                    AddGenitour genitour = new AddGenitour();
                    genitour.limitationName = strBludder.limitationName;
                    genitour.total = "no";
                    genitour.occassional = "no";
                    genitour.isOther = "no";
                    for (int i = 0; i < bludderData.Count; i++)
                    {
                        if (bludderData[i].Equals("Total"))
                        {
                            genitour.total = "yes";
                        }
                        else if (bludderData[i].Equals("Occassional"))
                        {
                            genitour.occassional = "yes";
                        }
                    }
                    genitours.Add(genitour);
                }
                dataJson.limitationList = genitours;
                // The whole request is serialized as JSON. A non-2xx status throws at
                // EnsureSuccessStatusCode and ends in the outer catch.
                using (var cl = new HttpClient())
                {
                    var content = "application/json";
                    var res = "";

                    res = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/DigestionWS/addCareClientDigestionGenitourinaryInformation";
                    var allData = await cl.PostAsync(res, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, content));
                    var dataString = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    allData.EnsureSuccessStatusCode();
                    var data = await allData.Content.ReadAsStringAsync();
                    var clientList = JsonConvert.DeserializeObject<Response_Status>(data);

                    var status = clientList.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;

                    // The form comes back before the alert, with the user's entries still in
                    // place.
                    Content = new ScrollView { Content = root };
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS DigestionWS/addCareClientDigestionGenitourinaryInformation", new Properties()
                    {
                        {"User Email", QualaVio.Utils.Settings.Email},
                      {"Response Message ", clientList.responseMessage},
                    {"Response Code ", clientList.responseCode}
                    });
                    // Only "102" counts as saved. Every successful save raises ExamTabCount by one
                    // and adds another "Genitourinary" entry to AssessmentsView.AllTabsList before
                    // storing it through dBConnection. Failures in this bookkeeping are swallowed
                    // after the success alert has already shown.
                    if (status.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        try
                        {
                            RecurringAssessment_Home.ExamTabCount++;
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.examTabCount = RecurringAssessment_Home.ExamTabCount;
                            addCheckTabs.tabName = "Genitourinary";
                            checkTabsModel.DataList.Add(addCheckTabs);
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "Genitourinary",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList,
                            };
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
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
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS DigestionWS/addCareClientDigestionGenitourinaryInformation", new Properties()
                {
                    {"User Email", QualaVio.Utils.Settings.Email},
                      {"Exception Message ", ex.Message},
                    {"Exception ", ex.StackTrace}
                });
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }
        /// <summary>
        /// The sender is an option row holding a tick image and a label. Its parent grid's ClassId
        /// names the group, and the grandparent's second child is taken as the group's entry. The
        /// state is read from the image Source's string form, and only the two check box images
        /// change anything.
        /// </summary>
        void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout ticknBox = (StackLayout)sender;
                Grid mainGrid = (Grid)ticknBox.Parent;
                StackLayout addedLayout = (StackLayout)mainGrid.Parent;
                Entry addEntry = (Entry)addedLayout.Children[1];
                Image tickImg = (Image)ticknBox.Children[0];
                Label nameLbl = (Label)ticknBox.Children[1];

                if (tickImg.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    tickImg.Source = "NU_check_box_Checked.png";
                    if (nameLbl.Text.Equals("Other"))
                    {
                        // Ticking "Other" shows the entry, while unticking any box in the group
                        // hides it again.
                        addEntry.IsVisible = true;
                    }
                    if (mainGrid.ClassId.Equals("Limitations"))
                    {
                        if (limitationsList.IndexOf(nameLbl.Text) >= 0)
                        {
                            limitationsList.Add(nameLbl.Text);
                        }
                    }
                    else if (mainGrid.ClassId.Equals("Limitations2"))
                    {


                        if (limitationsList.IndexOf(nameLbl.Text) >= 0)
                        {
                            limitationsList.Add(nameLbl.Text);
                        }


                    }

                    // Ticking "No Medical Genitourinary Problems" hides the next child of root,
                    // limitLayout. Ticking "No corresponding surgery" hides the picker layout that
                    // follows it. Unticking shows each of them again.
                    if (mainGrid.ClassId.Equals("noGeniProblems"))
                    {
                        int index = root.Children.IndexOf(addedLayout);
                        StackLayout stack = (StackLayout)root.Children[index + 1];
                        stack.IsVisible = false;
                    }
                    if (mainGrid.ClassId.Equals("noSurgery") || mainGrid.ClassId.Equals("noDX"))
                    {
                        int index = root.Children.IndexOf(addedLayout);
                        StackLayout stack = (StackLayout)root.Children[index + 1];
                        stack.IsVisible = false;
                    }




                }
                else if (tickImg.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    tickImg.Source = "NU_check_box_Unchecked.png";
                    addEntry.IsVisible = false;
                    if (mainGrid.ClassId.Equals("Limitations"))
                    {

                        if (limitationsList.IndexOf(nameLbl.Text) >= 0)
                        {
                            limitationsList.Remove(nameLbl.Text);
                        }

                    }
                    else if (mainGrid.ClassId.Equals("Limitations2"))
                    {


                        if (limitationsList.IndexOf(nameLbl.Text) >= 0)
                        {
                            limitationsList.Remove(nameLbl.Text);
                        }


                    }

                    if (mainGrid.ClassId.Equals("noGeniProblems"))
                    {
                        int index = root.Children.IndexOf(addedLayout);
                        StackLayout stack = (StackLayout)root.Children[index + 1];
                        stack.IsVisible = true;
                    }
                    if (mainGrid.ClassId.Equals("noSurgery") || mainGrid.ClassId.Equals("noDX"))
                    {
                        int index = root.Children.IndexOf(addedLayout);
                        StackLayout stack = (StackLayout)root.Children[index + 1];
                        stack.IsVisible = true;
                    }


                }
                else if (tickImg.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }
            }
            catch (Exception ex)
            {
                // Senders that are not option rows in this shape fail the casts and arrive here.
                // Those branches do nothing.
                Image tickImg = sender as Image;
                if ("diagnosis".Equals(tickImg?.ClassId))
                {


                }
                else if ("devices".Equals(tickImg?.ClassId))
                {


                }
            }
        }
        /// <summary>
        /// Places options four to a row in grid columns 0 to 3. gridRow advances after every fourth
        /// option, so six options fill row 0 with items 0 to 3 and row 1 with items 4 and 5. A row
        /// definition is added for each option, and every option starts unchecked.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid myGrid = new Grid { ClassId = id, RowSpacing = 0, ColumnSpacing = 5 };
            int gridRow = 0;
            for (int i = 0; i < list.Count; i++)
            {

                StackLayout nurseLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

                Label nurseType = addElements.addLabels(list[i], "#000000", 10);
                nurseType.VerticalTextAlignment = TextAlignment.Center;
                Image nurseImg = new Image { Source = "NU_radio_unchecked.png", WidthRequest = 20, HeightRequest = 20 };
                nurseLayout.Children.Add(nurseImg);
                nurseLayout.GestureRecognizers.Add(radioBtn);
                nurseLayout.Children.Add(nurseType);
                myGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                if (i % 4 == 0)
                {
                    myGrid.Children.Add(nurseLayout, 0, gridRow);
                }
                else if (i % 4 == 1)
                {
                    myGrid.Children.Add(nurseLayout, 1, gridRow);
                }
                else if (i % 4 == 2)
                {
                    myGrid.Children.Add(nurseLayout, 2, gridRow);
                }
                else
                {
                    myGrid.Children.Add(nurseLayout, 3, gridRow);
                    gridRow++;
                }

            }
            return myGrid;
        }


        /// <summary>
        /// Handles taps in the bladder group. A parent row sits in a StackLayout, so ticking it
        /// shows the Grid that follows it and sets strBludder.limitationName to the label, and
        /// unticking hides that Grid and blanks the name. A sub option sits in a Grid, so the cast
        /// fails, isChild is set and only its image flips.
        /// </summary>
        void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout ticknBox = (StackLayout)sender;
                StackLayout mainLayout = new StackLayout();
                int index = 0;
                bool isChild = false;
                try
                {
                    mainLayout = (StackLayout)ticknBox.Parent;
                    index = mainLayout.Children.IndexOf(ticknBox);
                }
                catch (Exception ex)
                {
                    isChild = true;
                }

                Image tickImg = (Image)ticknBox.Children[0];
                Label nameLbl = (Label)ticknBox.Children[1];

                if (tickImg.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    tickImg.Source = "NU_check_box_Checked.png";
                    if (!isChild)
                    {
                        Grid grid = (Grid)mainLayout.Children[index + 1];
                        grid.IsVisible = true;
                    }

                    // For a sub option mainLayout is still the new StackLayout with no ClassId, so
                    // this check throws and the outer catch ends the handler after the image
                    // change.
                    if (mainLayout.ClassId.Equals("limitations"))
                    {
                        strIncontience = nameLbl.Text;
                        if (limitDentures.IndexOf(nameLbl.Text) < 0)
                        {
                            limitDentures.Add(nameLbl.Text);
                        }
                    }
                    else if (mainLayout.ClassId.Equals("bladder"))
                    {
                        strBludder.limitationName = nameLbl.Text;
                    }


                }
                else if (tickImg.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    tickImg.Source = "NU_check_box_Unchecked.png";
                    if (!isChild)
                    {
                        Grid grid = (Grid)mainLayout.Children[index + 1];
                        grid.IsVisible = false;
                    }

                    if (mainLayout.ClassId.Equals("limitations"))
                    {
                        strIncontience = "";
                        if (limitDentures.IndexOf(nameLbl.Text) < 0)
                        {
                            limitDentures.Remove(nameLbl.Text);
                        }
                    }
                    else if (mainLayout.ClassId.Equals("bladder"))
                    {
                        strBludder.limitationName = "";
                    }


                }
                else if (tickImg.Source.ToString().Equals("File: NU_arrowRight.png"))
                {

                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Radio tap handler. Tapping the checked option unchecks it, which leaves the group with
        /// no answer. Tapping another option checks it by its position in the grid and unchecks all
        /// others. In the "isCatheter" group, "Yes" shows woundLayout, while "No" or an uncheck
        /// hides it.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stack = (StackLayout)sender;
            Label radioOption = (Label)stack.Children[1];
            Grid radGrid = (Grid)stack.Parent;
            int pos = radGrid.Children.IndexOf(stack);
            Image sendImage = (Image)stack.Children[0];
            if (sendImage.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                sendImage.Source = "NU_radio_unchecked.png";
                if (radGrid.ClassId.Equals("isCatheter"))
                {
                    woundLayout.IsVisible = false;
                }
            }
            else
            {


                foreach (StackLayout myStack in radGrid.Children)
                {

                    Image myImage = (Image)myStack.Children[0];
                    if (radGrid.Children.IndexOf(myStack) == pos)
                    {
                        myImage.Source = "NU_checked_radio.png";
                        if (radGrid.ClassId.Equals("isCatheter"))
                        {
                            if (radioOption.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (radioOption.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else if (radGrid.ClassId.Equals("programPerforms"))
                        {
                        }
                    }
                    else
                    {
                        myImage.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// Each entry in list has the form "Name,State", and only "Checked" ticks the box, so an
        /// entry without a comma throws and the method returns null. Options are laid out three to
        /// a row. For example, two options fill columns 0 and 1 of row 0. A hidden Entry becomes
        /// the second child and is stored in otherLimitation, which is the shape
        /// CheckBoxclicked_Tapped reads.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout mainLayout = new StackLayout();
                Grid myGrid = new Grid { ClassId = id, ColumnSpacing = 15 };
                int gridRow = 0;
                for (int i = 0; i < list.Count; i++)
                {

                    StackLayout nurseLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] val = list[i].Split(',');

                    Label nurseType = addElements.addLabels(val[0], "#000000", 10);
                    nurseType.VerticalTextAlignment = TextAlignment.Center;
                    string imageName = "";
                    if (val[1].Equals("Checked"))
                    {
                        imageName = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imageName = "NU_check_box_Unchecked.png";
                    }
                    Image nurseImg = new Image { Source = imageName, WidthRequest = 20, HeightRequest = 20 };
                    nurseLayout.Children.Add(nurseImg);
                    nurseLayout.GestureRecognizers.Add(radioBtn);
                    nurseLayout.Children.Add(nurseType);
                    myGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    // Three column definitions are added for every option, so the grid has more
                    // columns than the three that hold options.
                    myGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    myGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    myGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    if (i % 3 == 0)
                    {
                        myGrid.Children.Add(nurseLayout, 0, gridRow);
                    }
                    else if (i % 3 == 1)
                    {
                        myGrid.Children.Add(nurseLayout, 1, gridRow);
                    }
                    else
                    {
                        myGrid.Children.Add(nurseLayout, 2, gridRow);
                        gridRow++;
                    }

                }
                mainLayout.Children.Add(myGrid);
                otherLimitation = new Entry { Placeholder = "Enter Here", IsVisible = false };
                mainLayout.Children.Add(otherLimitation);
                return mainLayout;
            }
            catch (Exception ex)
            {
                return null;
            }

        }
        /// <summary>
        /// Builds each parent option row followed by a Grid of its sub options, which is the
        /// sibling order subCheckBoxclicked_Tapped depends on. Each sub Grid is visible only while
        /// strBludder.limitationName is non-blank. Sub options take their parent's tick image and
        /// sit in columns 0, 1 and on of row 0. The same "Name,State" rule applies, and any
        /// exception returns null.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout mainLayout = new StackLayout();
                StackLayout myGrid = new StackLayout { ClassId = id };
                for (int i = 0; i < list.Count; i++)
                {

                    StackLayout nurseLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] val = list[i].Split(',');

                    Label nurseType = addElements.addLabels(val[0], "#000000", 10);
                    nurseType.VerticalTextAlignment = TextAlignment.Center;
                    string imageName = "";
                    if (val[1].Equals("Checked"))
                    {
                        imageName = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imageName = "NU_check_box_Unchecked.png";
                    }
                    Image nurseImg = new Image { Source = imageName, WidthRequest = 20, HeightRequest = 20 };
                    nurseLayout.Children.Add(nurseImg);
                    nurseLayout.GestureRecognizers.Add(radioBtn);
                    nurseLayout.Children.Add(nurseType);
                    Grid subGrid = new Grid { IsVisible = false };
                    if (!string.IsNullOrWhiteSpace(strBludder.limitationName))
                    {
                        subGrid.IsVisible = true;
                    }
                    else
                    {
                        subGrid.IsVisible = false;
                    }
                    for (int j = 0; j < subList.Count; j++)
                    {
                        StackLayout offTicknBox = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 0) };
                        string[] value = subList[j].Split(',');

                        Label offAddnurseType = addElements.addLabels(value[0], "#000000", 10);
                        offAddnurseType.VerticalTextAlignment = TextAlignment.Center;
                        Image offAddnurseImg = new Image { Source = imageName, WidthRequest = 20, HeightRequest = 20 };
                        offTicknBox.Children.Add(offAddnurseImg);
                        offTicknBox.GestureRecognizers.Add(radioBtn);
                        offTicknBox.Children.Add(offAddnurseType);
                        subGrid.Children.Add(offTicknBox, j, 0);
                    }
                    myGrid.Children.Add(nurseLayout);
                    myGrid.Children.Add(subGrid);
                }
                mainLayout.Children.Add(myGrid);

                return mainLayout;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
