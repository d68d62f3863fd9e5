/*
 * Loads a care client's mouth examination record from a web service, builds the whole form in code
 * inside the `root` grid, and posts the edited form back. The constructor wires three shared tap
 * recognizers and starts ServiceCallGetData, which copies the response into the page's string
 * fields and lists and then calls createUI and SetPickersData to build rows and fill the four
 * pickers. Checkbox and radio state lives in each row's image file name. The tap handlers keep
 * limitationsList, strDentures, strDX and strDXSurgery in step with those images, and often find
 * the row to show or hide as the next child after the tapped group. ServiceSaveData reads those
 * fields and controls back into a request. On a "102" reply it records the Mouth tab as checked in
 * shared lists and the local database.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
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
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Digestion
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Mouth_Condition : ContentPage
    {
        /// <summary>
        /// Shown as the entire page Content while a load or save is in flight, then swapped back
        /// out for a ScrollView around root.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        AddElements addElements = new AddElements();
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// The Dentures group built by createCheckboxSubGroup. The "No Medical Problems" box hides
        /// and shows it together with the main limitation list.
        /// </summary>
        StackLayout limitationLayout;
        /// <summary>
        /// Set from the loaded isCorrespondingLimitation. createUI reads it to decide whether the
        /// none box starts checked and whether both limitation lists start hidden.
        /// </summary>
        bool noLimitationExist = false;
        private Picker dxPicker1 = new Picker { Title = "Select" };
        private Picker dxPicker2 = new Picker { Title = "Select" };
        private Picker surgeryPicker1 = new Picker { Title = "Select" };
        private Picker surgeryPicker2 = new Picker { Title = "Select" };
        /// <summary>
        /// Loaded values for the two "none" boxes. The tap handler also sets them to the box label
        /// when checked and to "" when unchecked, and ServiceSaveData sends them as they stand.
        /// </summary>
        string strDX = "", strDXSurgery = "";
        /// <summary>
        /// Loaded diagnosis picker selections. SetPickersData applies them only when they are
        /// non-blank.
        /// </summary>
        string strDxPicker1 = "", strDxPicker2 = "";
        string strPickerSurgery1 = "", strPickerSurgery2 = "";
        /// <summary>
        /// Typed text of a loaded Other limitation. createUI puts it into otherLimitation_1 and
        /// shows that entry when it is non-blank.
        /// </summary>
        string strOther = "";

        /// <summary>
        /// The fluid restriction radio group. ServiceSaveData asks radioGroup for its selected
        /// value on save.
        /// </summary>
        Grid gridFluidRestri;
        string strFluidRestri = "";
        /// <summary>
        /// Running list of checked limitation names. Loading makes it the same list object passed
        /// to createUI, the tap handlers add and remove labels, and ServiceSaveData turns each name
        /// into one request entry.
        /// </summary>
        List<string> limitationsList = new List<string>();
        List<string> limitDentures = new List<string>();
        /// <summary>
        /// Each of the three recognizers is shared by every row of its kind, so the handlers tell
        /// groups apart by ClassId rather than by recognizer.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        TapGestureRecognizer subCheckBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Free text for the Other limitation. It sits in its own root row under the limitation
        /// list and is shown only while Other is checked or a loaded Other had text.
        /// </summary>
        Entry otherLimitation_1 = new Entry { Placeholder = "Enter Here", IsVisible = false };
        Entry ccSpDay;
        string strCCS = "";
        /// <summary>
        /// Single-column grid holding every form row in build order. Row positions matter because
        /// the tap handlers find a dependent section as the child right after a group.
        /// </summary>
        Grid root = new Grid { Margin = new Thickness(20, 10, 20, 5) };
        Editor otherNotes;
        string notesText = "";
        List<string> list;
        /// <summary>
        /// Next free row in root. createUI adds a RowDefinition and a child at this index and then
        /// advances it for each section.
        /// </summary>
        int index;
        StackLayout noLimitations;
        /// <summary>
        /// Holds the CCs-per-day label and entry. It is visible only while fluid restriction is
        /// "Yes", as set at load and by TappedRadio_Tapped.
        /// </summary>
        StackLayout woundLayout = new StackLayout { IsVisible = false };
        string strDentures = "";
        DBConnection dBConnection;
        /// <summary>
        /// Position of this client in the static Date_Shifts arrays, used for the client uuid, the
        /// appointment id and the diagnosis and surgery lookups.
        /// </summary>
        int clientIndex;

        public Mouth_Condition(int clientIndex)
        {
            // The load is not awaited, so the constructor returns while the request is in flight.
            // Its failures are caught inside ServiceCallGetData, which then builds the form blank
            // and says the data was not loaded.
            this.clientIndex = clientIndex;
            InitializeComponent();
            // The recognizers are wired before loading starts, so every row that createUI later
            // attaches them to responds to taps.
            subCheckBoxclicked.Tapped += SubCheckBoxclicked_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            dBConnection = DBConnection.DefaultManager;
            ServiceCallGetData();
        }

        public async Task ServiceCallGetData()
        {
            try
            {
                // The spinner replaces the page until the response arrives. A non-success status
                // throws into the catch, which logs, builds the form blank and says "Data not loaded".
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;
                using (var cl = new HttpClient())
                {
                    var contentType = "application/json";
                    JObject jobject = new JObject();
                    // The body carries only the client uuid and the nurse id. If
                    // Application.Current.Properties has no "nurseId" key, the indexer throws, and
                    // the catch builds a blank form.
                    jobject.Add("careClientUuid", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    jobject.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    string url = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/DigestionWS/getCareClientDigestionMouthInformation";
                    var response = await cl.PostAsync(url, new StringContent(jobject.ToString(), Encoding.UTF8, contentType));
                    response.EnsureSuccessStatusCode();
                    // If the body does not deserialize to a response object, the later access to
                    // data.responseMessage throws into the catch.
                    var data = JsonConvert.DeserializeObject<Response_DigMouth>(await response.Content.ReadAsStringAsync());
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    // root is put on screen before createUI fills it, so the rows appear as they
                    // are added.
                    Content = new ScrollView { Content = root };
                    List<string> checkBoxLimitations = new List<string>();
                    List<string> checkBoxDentures = new List<string>();

                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS DigestionWS/getCareClientDigestionMouthInformation",
                   new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Response Message ", data.responseMessage).Add("Response Code ", data.responseCode));
                    // Only response code "102" copies record values. With any other code the
                    // fields keep their defaults, and the form is built from empty lists.
                    if (data.responseCode.Equals("102"))
                    {
                        // The two lists are cleared and every scalar field is overwritten for each
                        // entry, so only the last entry's values survive. For example, with two
                        // entries, the second entry's notes and limitations are the ones shown.
                        foreach (var response1 in data.list)
                        {
                            checkBoxLimitations.Clear();
                            checkBoxDentures.Clear();
                            if (response1.limitationList != null)
                            {
                                for (int i = 0; i < response1.limitationList.Length; i++)
                                {
                                    // Only a "yes" entry is the typed Other: strOther takes its
                                    // stored name before it is renamed "Other" to match the
                                    // checkbox label, so the Other entry can show the typed text.
                                    if (!String.IsNullOrWhiteSpace(response1.limitationList[i].isOther))
                                    {
                                        // An entry whose isOther is "yes" keeps its typed text in
                                        // strOther. Its name becomes "Other" so that the "Other"
                                        // checkbox in createUI matches it and starts checked.
                                        if (response1.limitationList[i].isOther.Equals("yes"))
                                        {
                                            strOther = response1.limitationList[i].limitationName;
                                            response1.limitationList[i].limitationName = "Other";
                                        }
                                    }
                                    if (!String.IsNullOrWhiteSpace(response1.limitationList[i].limitationName))
                                    {
                                        checkBoxLimitations.Add(response1.limitationList[i].limitationName);
                                        // A non-null lowers or uppers on any named limitation
                                        // entry adds that denture side, whatever its value.
                                        // createUI later marks the matching sub box checked.
                                        if (response1.limitationList[i].lowers != null)
                                        {
                                            checkBoxDentures.Add("Lower");
                                        }
                                        if (response1.limitationList[i].uppers != null)
                                        {
                                            checkBoxDentures.Add("Upper");
                                        }
                                        // A non-blank strDentures makes createCheckboxSubGroup
                                        // show the Upper/Lower row from the start.
                                        if (response1.limitationList[i].limitationName.Equals("Dentures"))
                                        {
                                            strDentures = response1.limitationList[i].limitationName;
                                        }
                                    }
                                }
                            }
                            // limitationsList now refers to the same list object createUI
                            // receives. Later taps that add or remove names change what
                            // ServiceSaveData sends.
                            limitationsList = checkBoxLimitations;
                            strCCS = response1.ccsPerDay;
                            strFluidRestri = response1.isClientOnFluidRestriction;
                            strDX = response1.noCorrespondinDXForHearing;
                            strDXSurgery = response1.noCorrespondingSurgery;
                            strPickerSurgery1 = response1.firstCorrespondingSurgery;
                            strPickerSurgery2 = response1.secondCorrespondingSurgery;
                            strDxPicker1 = response1.firstCorrespondinDXForHearing;
                            strDxPicker2 = response1.secondCorrespondinDXForHearing;
                            notesText = response1.notes;
                            // A blank value leaves noLimitationExist at its last value, which is
                            // false by default. "No" sets it true, and createUI then checks the
                            // none box and hides the limitation lists. Any other value leaves the
                            // none box unchecked and shows them.
                            if (!string.IsNullOrWhiteSpace(response1.isCorrespondingLimitation))
                            {
                                if (response1.isCorrespondingLimitation.Equals("No"))
                                {
                                    noLimitationExist = true;
                                }
                                else
                                {
                                    noLimitationExist = false;
                                }
                            }
                        }
                    }
                    // createUI is async void, so control comes back here at its first await that
                    // does not finish at once. SetPickersData can then run while the lower half of
                    // the form is still being built.
                    createUI(checkBoxLimitations, checkBoxDentures);

                    await SetPickersData();
                }
            }
            catch (Exception e)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS HeadSkinWS/getCareClientHeadNeckInformation",
                      new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Response Message ", e.Message).Add("Response ", e.StackTrace));
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // Field values set before the failure stay in place, so the blank form can still
                // show some loaded text or selections.
                createUI(new List<string>(), new List<string>());
                await SetPickersData();
                // The alert is awaited after the form and pickers are set up, so the form is
                // already there behind the message.
                await DisplayAlert("Message", "Data not loaded", "Ok");
            }
        }

        async void createUI(List<string> checkBoxLimitations, List<string> checkBoxDentures)
        {
            try
            {
                Label label;
                label = addElements.addLabels("Limitations", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;

                // list is one scratch field reused for each group's items. It is cleared or
                // replaced before each group is built.
                list = new List<string>();
                list.Add("No Medical Problems with Mouth");
                List<string> checkBoxLimitations1 = new List<string>();
                // The none box starts checked only when the loaded record said "No" to
                // limitations. Otherwise its checked set is empty.
                if (noLimitationExist)
                {
                    checkBoxLimitations1.Clear();
                    checkBoxLimitations1.Add("No Medical Problems with Mouth");
                }
                // The id "noMouthProblems" is what CheckBoxclicked_Tapped matches to hide or show
                // the limitation lists when this box is tapped.
                noLimitations = checkbox.createCheckboxGroupLimitationThree(list, checkBoxLimitations1, new Entry(), checkBoxclicked, "noMouthProblems");
                list.Clear();

                list = new List<string>();
                list.Add("Masses/Tumors");
                list.Add("Ulcerations");
                list.Add("Gingivitis");
                list.Add("Dry Mouth");
                list.Add("Swallowing Problems");
                list.Add("Chewing Difficulty");
                list.Add("Missing Teeth");
                list.Add("Broken Teeth");
                list.Add("Toothaches");
                list.Add("Bleeding Gums");
                list.Add("Other");

                StackLayout limitations;
                // Loaded limitation names are the checked set, so "Other" is checked when an
                // isOther entry was loaded. The "Limitations" id makes CheckBoxclicked_Tapped add
                // and remove names in limitationsList.
                limitations = checkbox.createCheckboxGroupLimitationTwo(list, checkBoxLimitations, otherLimitation_1, checkBoxclicked, "Limitations");

                // Heading, none box and limitation list take three consecutive rows.
                // CheckBoxclicked_Tapped takes the child after the none box as the list to toggle,
                // so this order must hold.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index++;
                root.Children.Add(noLimitations, 0, index);
                index++;
                root.Children.Add(limitations, 0, index);
                index++;

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(otherLimitation_1, 0, index);
                index++;
                if (!string.IsNullOrWhiteSpace(strOther))
                {
                    otherLimitation_1.Text = strOther;
                    otherLimitation_1.IsVisible = true;
                }
                else
                {
                    otherLimitation_1.IsVisible = false;
                }

                // Denture options are built as "label,state" strings, and createCheckboxSubGroup
                // splits them at the comma. Only a state of exactly "Checked" draws a checked box,
                // so "Unchecked" and "UnChecked" both draw unchecked.
                list.Clear();
                list.Add("Dentures");
                List<string> optionsDentures = new List<string>();
                optionsDentures.Add("Upper");
                optionsDentures.Add("Lower");
                // With no loaded sides, both options and the Dentures row start unchecked.
                if (checkBoxDentures.Count == 0)
                {
                    optionsDentures.Clear();
                    list.Clear();
                    optionsDentures.Add("Upper" + "," + "Unchecked");
                    optionsDentures.Add("Lower" + "," + "Unchecked");
                    list.Add("Dentures" + "," + "Unchecked");
                    checkBoxDentures = optionsDentures;
                }
                else
                {
                    // Each side is replaced in place with its state. For example, loaded ["Upper"]
                    // gives "Upper,Checked" and "Lower,UnChecked".
                    for (int i = 0; i < optionsDentures.Count; i++)
                    {
                        if (checkBoxDentures.IndexOf(optionsDentures[i]) < 0)
                        {
                            string str = optionsDentures[i];
                            optionsDentures.RemoveAt(i);
                            optionsDentures.Insert(i, str + "," + "UnChecked");
                        }
                        else
                        {
                            string str = optionsDentures[i];
                            optionsDentures.RemoveAt(i);
                            optionsDentures.Insert(i, str + "," + "Checked");
                        }
                    }
                    checkBoxDentures = optionsDentures;
                }
                list = list;
                // When limitations were loaded, the one Dentures row starts checked if an entry
                // contains "Dentures", and unchecked otherwise.
                if (limitationsList.Count > 0)
                {
                    list.Clear();
                    list.Add("Dentures" + ',' + "Unchecked");
                    for (int i = 0; i < limitationsList.Count; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(limitationsList[i]))
                        {
                            if (limitationsList[i].Contains("Dentures"))
                            {
                                list[0] = "Dentures" + ',' + "Checked";
                            }
                        }
                    }
                }
                // The lowercase "limitations" id is what SubCheckBoxclicked_Tapped checks before
                // it changes strDentures and limitationsList for the Dentures row.
                limitationLayout = createCheckboxSubGroup(list, checkBoxDentures, subCheckBoxclicked, "limitations");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(limitationLayout, 0, index);
                index++;
                // noLimitationExist true means the none box was checked above, so both limitation
                // lists start hidden.
                if (noLimitationExist)
                {
                    limitations.IsVisible = false;
                    limitationLayout.IsVisible = false;
                }
                else
                {
                    limitations.IsVisible = true;
                    limitationLayout.IsVisible = true;
                }

                // Fluid restriction is a Yes/No radio group. The loaded value becomes the selected
                // item, and "Yes" also shows the CCs-per-day section.
                label = addElements.addLabels("Is client on fluid restriction?", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                list.Clear();
                list.Add("Yes");
                list.Add("No");
                checkBoxLimitations1.Clear();
                if (!string.IsNullOrWhiteSpace(strFluidRestri))
                {
                    checkBoxLimitations1.Add(strFluidRestri);
                    if (strFluidRestri.Equals("Yes"))
                    {
                        woundLayout.IsVisible = true;
                    }
                }
                // "isRestriction" is the id TappedRadio_Tapped checks before it shows or hides
                // woundLayout.
                gridFluidRestri = radioGroup.createRadioGroupVertical(list, checkBoxLimitations1, tappedRadioBtn, "isRestriction");

                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index++;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(gridFluidRestri, 0, index);
                index++;

                label = addElements.addLabels("If yes, how many CCs per day?", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;

                // ccSpDay exists only after createUI reaches this point. Until then it is null,
                // and ServiceSaveData's inner catch sends cCsPerDay as "".
                ccSpDay = new Entry { Placeholder = "Enter Here", Text = strCCS };
                woundLayout.Children.Add(label);
                woundLayout.Children.Add(ccSpDay);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(woundLayout, 0, index);
                index++;

                // This underlined heading works as a link. Tapping it opens the fluid restriction
                // history for this client.
                label = addElements.addLabels("Past Fluid Restrictions", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.TextDecorations = TextDecorations.Underline;
                label.FontAttributes = FontAttributes.Italic;
                label.Margin = new Thickness(0, 10, 0, 10);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index++;
                TapGestureRecognizer tapGestureFluidChanges;
                tapGestureFluidChanges = new TapGestureRecognizer();
                tapGestureFluidChanges.Tapped += TapGestureFluidChanges_Tapped;
                label.GestureRecognizers.Add(tapGestureFluidChanges);

                // A single-item group whose box starts checked only when strDX holds exactly this
                // label text.
                list.Clear();
                list.Add("No corresponding Diagnosis for Mouth" + ',' + "Unchecked");
                if (!string.IsNullOrWhiteSpace(strDX) && strDX.Equals("No corresponding Diagnosis for Mouth"))
                {
                    list.Clear();
                    list.Add("No corresponding Diagnosis for Mouth" + "," + "Checked");
                }
                StackLayout corresDiagnosis;
                // createCheckboxGroup returns a StackLayout around the grid.
                // CheckBoxclicked_Tapped looks for that StackLayout in root.Children and toggles
                // the next child, which is the picker layout added just below.
                corresDiagnosis = createCheckboxGroup(list, checkBoxclicked, "noDX");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(corresDiagnosis, 0, index);
                index++;

                StackLayout pickerLayout;
                pickerLayout = new StackLayout();
                label = addElements.addLabels("1st corresponding Diagnosis for Mouth", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                pickerLayout.Children.Add(label);
                pickerLayout.Children.Add(dxPicker1);
                label = addElements.addLabels("2nd corresponding Diagnosis for Mouth", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                pickerLayout.Children.Add(label);
                pickerLayout.Children.Add(dxPicker2);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(pickerLayout, 0, index);
                index++;

                // With the none box loaded as checked, the diagnosis pickers start hidden,
                // matching what a tap would do.
                if (!string.IsNullOrWhiteSpace(strDX) && strDX.Equals("No corresponding Diagnosis for Mouth"))
                {
                    pickerLayout.IsVisible = false;
                }

                // A client with no diagnoses gets neither the none box nor the pickers. If the
                // lookup throws, both keep their visibility from above.
                try
                {
                    List<string> dxList = new List<string>();
                    GetClientsData getData = new GetClientsData();
                    dxList = await getData.GetDiagnosisName(clientIndex);
                    if (dxList.Count <= 0)
                    {
                        corresDiagnosis.IsVisible = false;
                        pickerLayout.IsVisible = false;
                    }
                }
                catch (Exception)
                {

                }

                // The surgery section follows the diagnosis section: a none box, then a picker
                // layout that is hidden when none is checked. The same next-child lookup applies.
                list.Clear();
                list.Add("No corresponding surgery" + ',' + "Unchecked");
                if (!string.IsNullOrWhiteSpace(strDXSurgery) && strDXSurgery.Equals("No corresponding surgery"))
                {
                    list.Clear();
                    list.Add("No corresponding surgery" + "," + "Checked");
                }
                // The corresDiagnosis variable is reused here for the surgery none box, so the
                // surgery lookup below hides this box and not the diagnosis one.
                corresDiagnosis = createCheckboxGroup(list, checkBoxclicked, "noDXSurgery");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(corresDiagnosis, 0, index);
                index++;

                pickerLayout = new StackLayout();
                label = addElements.addLabels("1st corresponding surgery", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                pickerLayout.Children.Add(label);
                pickerLayout.Children.Add(surgeryPicker1);
                label = addElements.addLabels("2nd corresponding surgery", "#000000", 10);
                label.FontAttributes = FontAttributes.Bold;
                pickerLayout.Children.Add(label);
                pickerLayout.Children.Add(surgeryPicker2);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(pickerLayout, 0, index);
                index++;

                if (!string.IsNullOrWhiteSpace(strDXSurgery) && strDXSurgery.Equals("No corresponding surgery"))
                {
                    pickerLayout.IsVisible = false;
                }

                // A client with no surgeries gets neither the surgery none box nor its pickers. A
                // failed lookup leaves them as set above.
                try
                {
                    List<string> surgeryList = new List<string>();
                    GetClientsData getData = new GetClientsData();
                    surgeryList = await getData.GetSurgeriesName(clientIndex);
                    if (surgeryList.Count <= 0)
                    {
                        corresDiagnosis.IsVisible = false;
                        pickerLayout.IsVisible = false;
                    }
                }
                catch (Exception)
                {
                }


                Frame frameNotes = new Frame { CornerRadius = 0 };
                frameNotes.BorderColor = Color.FromHex("#f0efed");
                // The notes editor starts with the loaded notes and grows with its text.
                // ServiceSaveData reads its Text on save.
                otherNotes = new Editor { Text = notesText, AutoSize = EditorAutoSizeOption.TextChanges };

                label = addElements.addLabels("Notes", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index++;

                frameNotes.Content = otherNotes;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(frameNotes, 0, index);
                index++;

                // The "View Past Notes" label works as a link to the notes history for this
                // client.
                label = addElements.addLabels("View Past Notes", "#000000", 10);
                label.FontSize = label.FontSize + 3;
                label.TextDecorations = TextDecorations.Underline;
                label.FontAttributes = FontAttributes.Italic;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(label, 0, index);
                index++;

                TapGestureRecognizer tapGesturePastNotes;
                tapGesturePastNotes = new TapGestureRecognizer();
                tapGesturePastNotes.Tapped += TapGestureNotes_Tapped;
                label.GestureRecognizers.Add(tapGesturePastNotes);

                // Save starts ServiceSaveData, which reads the controls built above. The button is
                // the last row.
                Button addbtn = addElements.addButtons("Save", "#000000", 20);
                addbtn.BackgroundColor = Color.FromHex("#FF5A09");
                addbtn.FontAttributes = FontAttributes.Bold;
                addbtn.Clicked += Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(addbtn, 0, index);
                index++;

                // Setting Content again matters on the failed-load path, where Content is still
                // the hidden indicator until this line.
                Content = new ScrollView { Content = root };
            }
            catch (Exception e)
            {
                // A failure here is only logged. Rows added before it stay on the page, and the
                // rest of the form is not built.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of Mouth_Condition - createUI()", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception Message ", e.Message).Add("Exception ", e.StackTrace));

            }
        }

        private void TapGestureFluidChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The push is not awaited, so this catch only sees errors thrown before PushAsync
                // hands back its task.
                Navigation.PushAsync(new PastNotesHistory.FluidRestrictionHistory(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception Message ", ex.Message).Add("Exception ", ex.StackTrace).Add("Exception Class", "Mouth_Conditions/TapGestureFluidChanges_Tapped"));
            }
        }

        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Mouth_Condition Past Notes", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email));
                // The "mouth" history is fetched and awaited before navigation. If it throws, the
                // catch logs and ViewPastNotes is not opened.
                NurseNotes_History nurseNotes_History = new NurseNotes_History(clientIndex, "mouth");
                await nurseNotes_History.GetNotesHistory("mouth");
                await Navigation.PushAsync(new ViewPastNotes(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message ", ex.Message)
                        .Add("Exception Class", "Mouth_Condition/TapGestureNotes_Tapped"));
            }
        }

        public async Task SetPickersData()
        {
            try
            {
                // Both diagnosis pickers share one list, and both surgery pickers share another,
                // each fetched for this client.
                List<string> dxList = new List<string>();
                List<string> surgeryList = new List<string>();
                GetClientsData getData = new GetClientsData();
                dxList = await getData.GetDiagnosisName(clientIndex);
                surgeryList = await getData.GetSurgeriesName(clientIndex);
                dxPicker1.ItemsSource = dxList;
                dxPicker2.ItemsSource = dxList;
                surgeryPicker1.ItemsSource = surgeryList;
                surgeryPicker2.ItemsSource = surgeryList;
                // Only non-blank loaded values are applied, so a picker with no loaded value stays
                // unselected. Any failure in the fetch or assignment leaves all four pickers as
                // they were.
                if (!string.IsNullOrWhiteSpace(strDxPicker1))
                {
                    dxPicker1.SelectedItem = strDxPicker1;
                }
                if (!string.IsNullOrWhiteSpace(strDxPicker2))
                {
                    dxPicker2.SelectedItem = strDxPicker2;
                }
                if (!string.IsNullOrWhiteSpace(strPickerSurgery1))
                {
                    surgeryPicker1.SelectedItem = strPickerSurgery1;
                }
                if (!string.IsNullOrWhiteSpace(strPickerSurgery2))
                {
                    surgeryPicker2.SelectedItem = strPickerSurgery2;
                }
            }
            catch (Exception e)
            {
            }
        }

        private void Addbtn_Clicked(object sender, EventArgs e)
        {

            try
            {
                // ServiceSaveData is not awaited. Its own catch reports request failures, so this
                // catch sees only errors thrown before its first await.
                ServiceSaveData();
            }
            catch (Exception e1)
            {
            }
        }

        public async Task ServiceSaveData()
        {
            // The spinner replaces the form while saving. The form comes back with the response,
            // or with "Data not saved" when the request fails.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                Model_DigestionMouth dataJson = new Model_DigestionMouth();
                // The same client uuid and nurse id as the load request identify the record being
                // saved.
                dataJson.careClientUuid = Views.Home.Date_Shifts.careClientuuid[clientIndex];
                dataJson.nurseUuid = Application.Current.Properties["nurseId"].ToString();
                try
                {
                    // Blank text is sent as "". If either control is still null because createUI
                    // has not built it, the catch sends both values as "".
                    if (!string.IsNullOrWhiteSpace(ccSpDay.Text))
                    {
                        dataJson.cCsPerDay = ccSpDay.Text;
                    }
                    else
                    {
                        dataJson.cCsPerDay = "";
                    }
                    if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                    {
                        dataJson.notes = otherNotes.Text;
                    }
                    else
                    {
                        dataJson.notes = "";
                    }
                }
                catch (Exception e)
                {
                    dataJson.notes = "";
                    dataJson.cCsPerDay = "";
                }
                try
                {
                    // An unselected picker has a null SelectedItem, and calling ToString on it
                    // throws. The rest of that try block is then skipped. For example, with
                    // dxPicker1 unselected, neither diagnosis field is set, even if dxPicker2 has
                    // a value.
                    dataJson.firstCorrespondinDXForHearing = dxPicker1.SelectedItem.ToString();
                    dataJson.secondCorrespondinDXForHearing = dxPicker2.SelectedItem.ToString();
                }
                catch (Exception e)
                {
                }
                try
                {
                    dataJson.firstCorrespondingSurgery = surgeryPicker1.SelectedItem.ToString();
                    dataJson.secondCorrespondingSurgery = surgeryPicker2.SelectedItem.ToString();
                }
                catch (Exception e)
                {
                }
                // A blank selection leaves isClientOnFluidRestriction unset in the request.
                strFluidRestri = await radioGroup.GetSelectedValue(gridFluidRestri);
                // strDX and strDXSurgery carry the none-box label when it is checked and "" or the
                // loaded value otherwise.
                dataJson.noCorrespondinDXForHearing = strDX;
                dataJson.noCorrespondingSurgery = strDXSurgery;
                if (!string.IsNullOrWhiteSpace(strFluidRestri))
                {
                    dataJson.isClientOnFluidRestriction = strFluidRestri;
                }
                // A non-empty result means the "No Medical Problems" box is checked. No limitation
                // entries are sent then, and isCorrespondingLimitation is "No".
                var selectedLimitations = await checkbox.GetSelectedValue(noLimitations);
                if (selectedLimitations.Count == 0)
                {
                    for (int i = 0; i < limitationsList.Count; i++)
                    {
                        AddMouthLimitations limit = new AddMouthLimitations();
                        limit.limitationName = limitationsList[i];
                        // The Upper/Lower selection is read again for every name, but only the
                        // Dentures entry uses it.
                        var subValue = await checkbox.GetSubGroupValueSelected(limitationLayout);
                        if (!string.IsNullOrWhiteSpace(limitationsList[i]))
                        {
                            // For Dentures, each selected side sets uppers or lowers to "yes". For
                            // example, a selection of ["Lower"] gives lowers "yes" and leaves
                            // uppers unset.
                            if (limitationsList[i].Equals("Dentures"))
                            {
                                for (int g = 0; g < subValue.Count; g++)
                                {
                                    if (subValue[g].Equals("Upper"))
                                    {
                                        limit.uppers = "yes";
                                    }
                                    if (subValue[g].Equals("Lower"))
                                    {
                                        limit.lowers = "yes";
                                    }
                                }
                            }
                            else
                            {
                                dataJson.isCorrespondingLimitation = "No";
                            }

                            // An Other entry is sent with the typed text as its name, or null when
                            // blank, and with isOther "yes". That flag is what lets the load path
                            // restore the text into strOther.
                            if (limitationsList[i].Equals("Other"))
                            {
                                if (!string.IsNullOrWhiteSpace(otherLimitation_1.Text))
                                {
                                    limit.limitationName = otherLimitation_1.Text;
                                }
                                else
                                {
                                    limit.limitationName = null;
                                }
                                limit.isOther = "yes";
                            }
                            else
                            {
                                limit.isOther = "no";
                            }
                        }
                        // isCorrespondingLimitation ends as "Yes" whenever at least one name was
                        // processed. With an empty limitationsList and the none box unchecked, it
                        // is never set.
                        dataJson.isCorrespondingLimitation = "Yes";
                        dataJson.limitationList.Add(limit);
                    }
                }
                else
                {
                    dataJson.isCorrespondingLimitation = "No";
                }
                using (var cl = new HttpClient())
                {
                    var contentType = "application/json";
                    var url = "";
                    url = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/DigestionWS/addCareClientDigestionMouthInformation";
                    var response = await cl.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                    JObject jsonObject = JObject.Parse(JsonConvert.SerializeObject(dataJson).ToString());
                    // A non-success status throws into the outer catch, which restores the form
                    // and says "Data not saved".
                    response.EnsureSuccessStatusCode();
                    var data = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                    string responseCode = data.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS DigestionWS/addCareClientDigestionMouthInformation",
                    new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Response Message ", data.responseMessage).Add("Response Code ", data.responseCode));
                    // Only code "102" counts as saved. Every other code restores the form and
                    // shows "Data not saved".
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        try
                        {
                            // Every successful save increments the shared exam tab count and
                            // appends another entry to AssessmentsView.AllTabsList, carrying the
                            // appointment id for this client.
                            Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount++;
                            CheckTabsModel tabsModel = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Views.Home.Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.examTabCount = Assessments.Recurring_Assessments.HomePages.RecurringAssessment_Home.ExamTabCount;
                            addCheckTabs.tabName = "Mouth";
                            tabsModel.DataList.Add(addCheckTabs);
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            // The local row stores the whole shared tab list, not only this entry.
                            // A failure while recording it is ignored after the success message
                            // has already been shown.
                            CheckedTabs_Table checkedTable = new CheckedTabs_Table()
                            {
                                TabName = "Mouth",
                                AppointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            await dBConnection.AddCheckedTabs(checkedTable);
                        }
                        catch (Exception e3)
                        {
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception e)
            {
                // Content is put back on screen here because the indicator replaced it at the
                // start of the save.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS DigestionWS/addCareClientDigestionMouthInformation",
                      new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception Message ", e.Message).Add("Exception ", e.StackTrace));
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is a row StackLayout holding an Image and a Label. Its Grid parent's
                // ClassId says which group was tapped, and the grid's StackLayout parent is what
                // is looked up in root.Children.
                StackLayout layout = (StackLayout)sender;
                Grid grid = (Grid)layout.Parent;
                StackLayout parentLayout = (StackLayout)grid.Parent;
                Image image;
                image = (Image)layout.Children[0];
                Label label;
                label = (Label)layout.Children[1];
                // The checked state is read from the image source's string form for a file source,
                // "File: " followed by the file name. Any other source matches neither branch, so
                // nothing changes.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // Checking Other in any group shows the Other entry. Its text is sent on save
                    // only if "Other" is in limitationsList.
                    if (label.Text.Equals("Other"))
                    {
                        otherLimitation_1.IsVisible = true;
                    }
                    if (grid.ClassId.Equals("Limitations"))
                    {
                        // Names are added only once, so a tap cannot put a duplicate into
                        // limitationsList.
                        if (limitationsList.IndexOf(label.Text) < 0)
                        {
                            limitationsList.Add(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("limitations"))
                    {
                        strDentures = label.Text;
                    }
                    else if (grid.ClassId.Equals("noDX"))
                    {
                        strDX = label.Text;
                    }
                    else if (grid.ClassId.Equals("noDXSurgery"))
                    {
                        strDXSurgery = label.Text;
                    }
                    // Checking the none box hides the root child right after it, which is the
                    // limitation list, and also the Dentures group.
                    if (grid.ClassId.Equals("noMouthProblems"))
                    {
                        int index = root.Children.IndexOf(parentLayout);
                        StackLayout stackLayout = (StackLayout)root.Children[index + 1];
                        stackLayout.IsVisible = false;
                        limitationLayout.IsVisible = false;
                    }
                    // For either "none" box, the picker layout added just after it in root is
                    // hidden while the box is checked.
                    if (grid.ClassId.Equals("noDXSurgery"))
                    {
                        int index = root.Children.IndexOf(parentLayout);
                        StackLayout stackLayout = (StackLayout)root.Children[index + 1];
                        stackLayout.IsVisible = false;
                    }
                    if (grid.ClassId.Equals("noDX"))
                    {
                        int index = root.Children.IndexOf(parentLayout);
                        StackLayout stackLayout = (StackLayout)root.Children[index + 1];
                        stackLayout.IsVisible = false;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    // Unchecking a box in any group hides the Other entry.
                    otherLimitation_1.IsVisible = false;
                    if (grid.ClassId.Equals("Limitations"))
                    {
                        if (limitationsList.IndexOf(label.Text) >= 0)
                        {
                            // Remove drops only the first match. Because adds are kept unique,
                            // that is the only copy.
                            limitationsList.Remove(label.Text);
                        }
                    }
                    else if (grid.ClassId.Equals("limitations"))
                    {
                        strDentures = "";
                    }
                    else if (grid.ClassId.Equals("noDX"))
                    {
                        strDX = "";
                    }
                    else if (grid.ClassId.Equals("noDXSurgery"))
                    {
                        strDXSurgery = "";
                    }
                    // Unchecking the none box shows the limitation list and the Dentures group
                    // again. Other boxes inside them keep their previous states.
                    if (grid.ClassId.Equals("noMouthProblems"))
                    {
                        int index = root.Children.IndexOf(parentLayout);
                        StackLayout stackLayout = (StackLayout)root.Children[index + 1];
                        stackLayout.IsVisible = true;
                        limitationLayout.IsVisible = true;
                    }
                    if (grid.ClassId.Equals("noDXSurgery"))
                    {
                        int index = root.Children.IndexOf(parentLayout);
                        StackLayout stackLayout = (StackLayout)root.Children[index + 1];
                        stackLayout.IsVisible = true;
                    }
                    if (grid.ClassId.Equals("noDX"))
                    {
                        int index = root.Children.IndexOf(parentLayout);
                        StackLayout stackLayout = (StackLayout)root.Children[index + 1];
                        stackLayout.IsVisible = true;
                    }
                }
            }
            catch (Exception e1)
            {
                Image image = sender as Image;
            }
        }

        /// <summary>
        /// Lays the items out four per row, each as an unchecked radio row that uses the given
        /// recognizer. For example, item 5 goes to column 1 of row 1, because the row index
        /// advances only after column 3 is filled.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid grid = new Grid { ClassId = id };
            grid.RowSpacing = 0;
            grid.ColumnSpacing = 5;
            int index = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label labe = addElements.addLabels(list[i], "#000000", 10);
                labe.VerticalTextAlignment = TextAlignment.Center;
                Image image = new Image { Source = "NU_radio_unchecked.png" };
                image.WidthRequest = 20;
                image.HeightRequest = 20;
                layout.Children.Add(image);
                layout.GestureRecognizers.Add(radioBtn);
                layout.Children.Add(labe);
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                if (i % 4 == 0)
                {
                    grid.Children.Add(layout, 0, index);
                }
                else if (i % 4 == 1)
                {
                    grid.Children.Add(layout, 1, index);
                }
                else if (i % 4 == 2)
                {
                    grid.Children.Add(layout, 2, index);
                }
                else
                {
                    grid.Children.Add(layout, 3, index);
                    index++;
                }
            }
            return grid;
        }

        private void SubCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is either the Dentures row or one of its Upper/Lower rows. All of
                // them share subCheckBoxclicked.
                StackLayout layout = (StackLayout)sender;
                StackLayout stackLayout = new StackLayout();
                int index = 0;
                bool isSubGroup = false;
                try
                {
                    // For the Dentures row, the parent is the StackLayout carrying the group id,
                    // and the row's sub-grid is the next child. For an Upper or Lower row the
                    // parent is a Grid, so the cast throws and isSubGroup records that there is
                    // no sub-grid to toggle.
                    stackLayout = (StackLayout)layout.Parent;
                    index = stackLayout.Children.IndexOf(layout);
                }
                catch (Exception e1)
                {
                    isSubGroup = true;
                }
                Image image;
                image = (Image)layout.Children[0];
                Label label;
                label = (Label)layout.Children[1];

                // The same image-name comparison as in CheckBoxclicked_Tapped decides between
                // checking and unchecking.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    if (!isSubGroup)
                    {
                        // Checking the Dentures row shows its Upper/Lower grid, which
                        // createCheckboxSubGroup always adds right after the row.
                        Grid lay = (Grid)stackLayout.Children[index + 1];
                        lay.IsVisible = true;
                    }
                    // For the Dentures row, checking records strDentures and adds "Dentures" to
                    // limitationsList, so the save request includes a Dentures entry with the
                    // chosen sides.
                    if (stackLayout.ClassId.Equals("limitations"))
                    {
                        strDentures = label.Text;
                        if (limitationsList.IndexOf(label.Text) < 0)
                        {
                            limitationsList.Add(label.Text);
                        }
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    if (!isSubGroup)
                    {
                        // Unchecking the Dentures row hides its sides. The Upper/Lower images keep
                        // their states, so they still count if the row is checked again.
                        Grid lay = (Grid)stackLayout.Children[index + 1];
                        lay.IsVisible = false;
                    }
                    if (stackLayout.ClassId.Equals("limitations"))
                    {
                        strDentures = "";
                        if (limitationsList.IndexOf(label.Text) >= 0)
                        {
                            limitationsList.Remove(label.Text);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
            }
        }

        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout layout = (StackLayout)sender;
            Label label = (Label)layout.Children[1];
            Grid grid = (Grid)layout.Parent;
            int index = grid.Children.IndexOf(layout);
            Image image;
            image = (Image)layout.Children[0];
            // Tapping the selected radio clears it and leaves the group with no selection. For
            // fluid restriction, this also hides the CCs section.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
                if (grid.ClassId.Equals("isRestriction"))
                {
                    woundLayout.IsVisible = false;
                }
            }
            else
            {
                // Any other tap selects the tapped row and clears the rest. Every grid child must
                // be a StackLayout whose first child is the Image, or the casts throw.
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    StackLayout layout1 = (StackLayout)grid.Children[i];
                    Image image1 = (Image)layout1.Children[0];
                    if (i == index)
                    {
                        image1.Source = "NU_checked_radio.png";
                        if (grid.ClassId.Equals("isRestriction"))
                        {
                            // Only the fluid restriction group changes woundLayout: "Yes" shows
                            // the CCs section and "No" hides it.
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
        /// Builds one checkbox row per "label,state" item, three per grid row, all sharing the
        /// given recognizer. An item without a comma makes value[1] throw, and the method then
        /// returns null.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout stackLayout = new StackLayout();
                Grid grid = new Grid { ClassId = id, ColumnSpacing = 15 };
                int index = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] value = list[i].Split(',');
                    Label labe = addElements.addLabels(value[0], "#000000", 10);
                    labe.VerticalTextAlignment = TextAlignment.Center;
                    string val = "";
                    if (value[1].Equals("Checked"))
                    {
                        val = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        val = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = val };
                    image.WidthRequest = 20;
                    image.HeightRequest = 20;
                    layout.Children.Add(image);
                    layout.GestureRecognizers.Add(radioBtn);
                    layout.Children.Add(labe);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    // Items fill columns 0, 1, 2 and then move to the next row. For example, item
                    // 4 goes to column 1 of row 1.
                    if (i % 3 == 0)
                    {
                        grid.Children.Add(layout, 0, index);
                    }
                    else if (i % 3 == 1)
                    {
                        grid.Children.Add(layout, 1, index);
                    }
                    else
                    {
                        grid.Children.Add(layout, 2, index);
                        index++;
                    }
                }
                // The grid is wrapped in a StackLayout, followed by a hidden Entry. That
                // StackLayout is the parent CheckBoxclicked_Tapped looks up in root.Children.
                stackLayout.Children.Add(grid);
                Entry entry = new Entry { Placeholder = "Enter Here", IsVisible = false };
                stackLayout.Children.Add(entry);
                return stackLayout;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds, for each "label,state" item, a checkbox row followed by a grid of sub options
        /// from subList on a single row, with option u in column u. Every item gets the same sub
        /// options.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> subList, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout layout = new StackLayout();
                // The ClassId goes on the inner StackLayout, which is the direct parent of each
                // item row and its grid, so SubCheckBoxclicked_Tapped can read it and find the
                // grid at the next index.
                StackLayout stackLayout = new StackLayout { ClassId = id };
                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout layout1 = new StackLayout { Orientation = StackOrientation.Horizontal };
                    string[] value = list[i].Split(',');
                    Label labe = addElements.addLabels(value[0], "#000000", 10);
                    labe.VerticalTextAlignment = TextAlignment.Center;
                    string val = "";
                    if (value[1].Equals("Checked"))
                    {
                        val = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        val = "NU_check_box_Unchecked.png";
                    }
                    Image image = new Image { Source = val };
                    image.WidthRequest = 20;
                    image.HeightRequest = 20;
                    layout1.Children.Add(image);
                    layout1.GestureRecognizers.Add(radioBtn);
                    layout1.Children.Add(labe);
                    // Every sub grid starts visible only when strDentures is non-blank at build
                    // time, which loading sets when a Dentures entry was present.
                    Grid grid = new Grid { IsVisible = false };
                    if (!string.IsNullOrWhiteSpace(strDentures))
                    {
                        grid.IsVisible = true;
                    }
                    else
                    {
                        grid.IsVisible = false;
                    }
                    for (int u = 0; u < subList.Count; u++)
                    {
                        StackLayout layout2 = new StackLayout { Orientation = StackOrientation.Horizontal };
                        layout2.Margin = new Thickness(10, 0, 0, 0);
                        // Sub items use the same "label,state" format. For example,
                        // "Upper,Checked" draws a checked Upper box in column 0.
                        string[] value1 = subList[u].Split(',');
                        Label labe1 = addElements.addLabels(value1[0], "#000000", 10);
                        labe1.VerticalTextAlignment = TextAlignment.Center;
                        string val1 = "";
                        if (value1[1].Equals("Checked"))
                        {
                            val1 = "NU_check_box_Checked.png";
                        }
                        else
                        {
                            val1 = "NU_check_box_Unchecked.png";
                        }
                        Image image1 = new Image { Source = val1 };
                        image1.WidthRequest = 20;
                        image1.HeightRequest = 20;
                        layout2.Children.Add(image1);
                        // Sub rows share the item rows' recognizer, so SubCheckBoxclicked_Tapped
                        // handles both levels. It tells them apart by whether the row's parent is
                        // a StackLayout.
                        layout2.GestureRecognizers.Add(radioBtn);
                        layout2.Children.Add(labe1);
                        grid.Children.Add(layout2, u, 0);
                    }
                    stackLayout.Children.Add(layout1);
                    stackLayout.Children.Add(grid);
                }
                // The method returns an outer StackLayout wrapping the ClassId-carrying one, and
                // that outer layout is the one added to root.
                layout.Children.Add(stackLayout);
                return layout;
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
