/*
 * Shows and saves a client's treatment assessment: whether the client receives medical treatments
 * from other companies, which treatment types with their company and frequency, and the proxy
 * caregiver status. The constructor starts GetClientsTreatments, which posts the client and nurse
 * ids to the web service, copies the returned answers into recieveTreatments, strProxcyCG and
 * treatmentsList, and then builds the whole form into root with those answers pre-selected. The
 * tap handlers toggle radio and checkbox images and show or hide dependent sections by walking
 * parent and child positions that the build code creates, so layout order and tap handling must
 * change together. Addbtn_Clicked appends company and frequency entries to treatmentsList, and
 * SaveBtn_Clicked merges them with the checked types. AddClientsTreatments then posts the result
 * and, on response code 102, marks the Treatment tab as checked in a shared list and the local
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Views.Controls;
using QualaVio.Models.OtherModels;
using System.Net.Http;
using Newtonsoft.Json;
using QualaVio.Utils;
using Segment;
using Segment.Model;
using Newtonsoft.Json.Linq;
using QualaVio.Views.Home;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Treatment
{
    public partial class Treatments_Treat : ContentPage
    {
        /// <summary>
        /// Replaces the whole page Content while a request runs; both web calls swap it in and then
        /// put a ScrollView of root back.
        /// </summary>
        ActivityIndicator indicator;
        DBConnection dBConnection;
        AddElements addElements;
        RadioGroup radioGroup;
        /// <summary>
        /// Holds the entries loaded from the server for a Yes answer, plus each entry appended by
        /// Addbtn_Clicked; it can hold several entries for one type, and SaveBtn_Clicked keeps only
        /// the latest one per checked type.
        /// </summary>
        List<TreatmentsType> treatmentsList;
        CheckboxGroup checkboxGroups;
        /// <summary>
        /// Radio groups for the two questions, kept so SaveBtn_Clicked can read their selections
        /// through radioGroup.
        /// </summary>
        Grid anyTreatments, proxcyCG;
        TapGestureRecognizer tappedCheckBox, tappedRadioBtn;
        /// <summary>
        /// Single-column grid that holds every section; TappedRadio_Tapped finds sections by their
        /// position in root.Children, so the order in which GetClientsTreatments adds children
        /// matters.
        /// </summary>
        Grid root;
        /// <summary>
        /// These start as empty strings rather than null so the Equals("Yes") checks in
        /// GetClientsTreatments work when the server returns nothing; they hold the loaded answers
        /// used for pre-selection and are overwritten by SaveBtn_Clicked.
        /// </summary>
        string recieveTreatments = "", strProxcyCG = "";
        DatePicker datePicker;
        StackLayout treatmentOptions;
        /// <summary>
        /// i is the next free row of root and is advanced after each section; clientIndex selects
        /// this client's client and appointment ids in the Date_Shifts arrays.
        /// </summary>
        int i, clientIndex;
        public Treatments_Treat(int clientIndex)
        {
            indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            addElements = new AddElements();
            radioGroup = new RadioGroup();
            checkboxGroups = new CheckboxGroup();
            tappedCheckBox = new TapGestureRecognizer();
            tappedRadioBtn = new TapGestureRecognizer();
            root = new Grid
            { RowSpacing = 0, ColumnSpacing = 0 };

            treatmentsList = new List<TreatmentsType>();
            this.clientIndex = clientIndex;

            InitializeComponent();
            // The same two recognizers are attached to every radio row and every checkbox line, so
            // each handler finds the tapped row through sender.
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            tappedCheckBox.Tapped += CheckBoxBtn_Tapped;
            dBConnection = DBConnection.DefaultManager;
            // The returned task is not awaited, so the constructor returns while the request runs,
            // and the indicator stays as Content until the form is built.
            GetClientsTreatments();
        }

        /// <summary>
        /// Builds the request from the current form and posts it through AddClientsTreatments.
        /// Nothing is sent and no alert is shown when the Yes/No question is unanswered, and a Yes
        /// with no treatment type checked only shows an alert.
        /// </summary>
        private async void SaveBtn_Clicked(object sender, EventArgs e)
        {
            SendDataTreatment oJsonObject = new SendDataTreatment();
            oJsonObject.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
            oJsonObject.nurseUuid = App.Current.Properties["nurseId"].ToString();

            // Both answers are read back from the radio groups here, replacing whatever the loaded
            // data or the tap handlers stored in these fields.
            recieveTreatments = await radioGroup.GetSelectedValue(anyTreatments);
            strProxcyCG = await radioGroup.GetSelectedValue(proxcyCG);

            // The proxy caregiver choice is sent whatever the treatment answer is.
            oJsonObject.proxyCaregiver = strProxcyCG;

            if(!string.IsNullOrWhiteSpace(recieveTreatments))
                {
                oJsonObject.isReceivingMedicalTreatment = recieveTreatments;

                // Any answer other than Yes is posted without a treatment list, so
                // treatmentTypeList keeps its default null in the request.
                if (recieveTreatments.Equals("Yes"))
                    {
                    List<TreatmentsType> treatList = new List<TreatmentsType>();
                    // The selected type names come from the checkbox panel built by
                    // createCheckboxGroup.
                    List<string> checkSelected = await checkboxGroups.GetTreatmentSelectedValue(treatmentOptions);
                    List<string> alreadyAdded = new List<string>();
                    if(checkSelected.Count > 0)
                        {
                        // Walking treatmentsList backwards makes the most recently added entry win
                        // for each checked type, and alreadyAdded drops older duplicates. Example:
                        // entries [Dialysis A, Dialysis B, Hospice C] with only Dialysis checked
                        // yield just Dialysis B, and Hospice C is skipped because it is unchecked.
                        foreach (TreatmentsType data in Enumerable.Reverse(treatmentsList))
                            {
                            TreatmentsType treat = new TreatmentsType();
                            if(checkSelected.IndexOf(data.treatmentType) >= 0 && alreadyAdded.IndexOf(data.treatmentType) < 0)
                                {
                                treat.companyName = data.companyName;
                                treat.frequency = data.frequency;
                                treat.treatmentType = data.treatmentType;

                                treatList.Add(treat);
                                alreadyAdded.Add(data.treatmentType);
                                }
                            }

                        // Checked types with no stored entry are still sent, with empty company
                        // and frequency. In the example above, also checking Radiation gives
                        // [Dialysis B, Radiation with empty fields].
                        for (int i = 0; i < checkSelected.Count; i++)
                            {
                            if(alreadyAdded.IndexOf(checkSelected[i]) < 0)
                                {
                                TreatmentsType treat = new TreatmentsType();
                                treat.companyName = "";
                                treat.frequency = "";
                                treat.treatmentType = checkSelected[i];

                                treatList.Add(treat);
                                alreadyAdded.Add(checkSelected[i]);
                                }
                            }
                        oJsonObject.treatmentTypeList = treatList.ToArray();

                        await AddClientsTreatments(oJsonObject);
                        }
                    else
                        {
                        await DisplayAlert("Alert", "Please select a treatment.", "Ok");
                        }
                    }
                else
                    await AddClientsTreatments(oJsonObject);
                }

        }

        /// <summary>
        /// Loads the saved answers, then builds the form. The build runs even when the request or
        /// parsing fails, and the page then shows a form with nothing pre-selected.
        /// </summary>
        public async Task GetClientsTreatments()
        {
            try
            {
                Content = indicator;
                indicator.IsRunning = true;
                indicator.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    JObject myDetails = new JObject();
                    // The request body is a JSON object with the client and nurse ids. If nurseId
                    // is missing from App.Current.Properties, the dictionary lookup throws and is
                    // caught below.
                    myDetails.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    myDetails.Add("nurseUuid", App.Current.Properties["nurseId"].ToString());

                    string contentType = "application/json";
                    var content = new StringContent(myDetails.ToString(), Encoding.UTF8, contentType);
                    var message = await client.PostAsync("https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/CareClientTreatmentWS/getCareClientTreatment", content);
                    // A non-success HTTP status throws here and ends in the catch below, so
                    // nothing is loaded.
                    message.EnsureSuccessStatusCode();
                    
                    var json_Response_1 = JsonConvert.DeserializeObject<JsonGetResponse>(await message.Content.ReadAsStringAsync());
                    string status_code_1 = json_Response_1.ResponseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientTreatmentWS/getCareClientTreatment", new Properties() { { "User Email", Settings.Email },
                            { "Response Code ", json_Response_1.ResponseCode} });
                    // Response code 102 is treated as success by both calls. When several records
                    // come back, each later non-blank value overwrites the earlier one, so the
                    // last record wins.
                    if (status_code_1.Equals("102") && json_Response_1.list != null)
                    {
                        foreach (SendDataTreatment treatment in json_Response_1.list)
                        {
                            if(!string.IsNullOrWhiteSpace(treatment.isReceivingMedicalTreatment))
                                {
                                recieveTreatments = treatment.isReceivingMedicalTreatment;
                                // treatmentsList is replaced only for a Yes record that carries a
                                // list; otherwise it stays the empty list from the constructor,
                                // and no checkbox starts checked.
                                if(treatment.isReceivingMedicalTreatment.Equals("Yes") && treatment.treatmentTypeList != null)
                                    {
                                    treatmentsList = treatment.treatmentTypeList.ToList();
                                    }
                                }

                            if(!string.IsNullOrWhiteSpace(treatment.proxyCaregiver))
                                {
                                strProxcyCG = treatment.proxyCaregiver;
                                }
                         
                        }
          
                    }
                    
                }
            }
            catch (Exception e)
            {
                // Failures are only reported to analytics with the stack trace; the user gets no
                // message.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientTreatmentWS/getCareClientTreatment", new Properties() { { "User Email", Settings.Email },
                            { "Exception ", e.StackTrace} });
            }

            Label heading_medTreatment = addElements.addLabels("Is client receiving any medical treatments from other companies?", "#000000", 10);
            heading_medTreatment.Margin = new Thickness(0, 10, 0, 10);
            heading_medTreatment.VerticalTextAlignment = TextAlignment.Center;
            heading_medTreatment.FontAttributes = FontAttributes.Bold;

            List<String> optionsList = new List<string>();
            optionsList.Add("Yes");
            optionsList.Add("No");

            List<string> alreadySelected = new List<string>();

            // A stored answer pre-selects the matching option; when nothing is stored,
            // createRadioGroupFour receives an empty list.
            if(!string.IsNullOrWhiteSpace(recieveTreatments))
                {
                alreadySelected.Add(recieveTreatments);
                }
            addElements.createRadioGroup(optionsList, this.tappedRadioBtn, "anyTreatments");
            // The id anyTreatments is what TappedRadio_Tapped compares with the group's ClassId to
            // decide whether to show or hide the treatment sections.
            anyTreatments = radioGroup.createRadioGroupFour(optionsList, alreadySelected, this.tappedRadioBtn, "anyTreatments");
            // createLayoutStack receives root and the row index, and TappedRadio_Tapped expects
            // the returned frame to sit in root.Children just before the two treatment sections
            // added next.
            Frame layout_anyTreatment = addElements.createLayoutStack(heading_medTreatment, anyTreatments, root, i);
            i++;


            Label heading_anyTreatment = addElements.addLabels("If yes, place a checkmark next the type of treatment being receive. Include the name of the company providing the treatment and the treatment schedule.", "#000000", 10);
            // This label and the frame below must be the next two children after the question
            // frame, because TappedRadio_Tapped reaches them at offsets one and two; both start
            // hidden unless the loaded answer is Yes.
            if (!recieveTreatments.Equals("Yes"))
            {
                heading_anyTreatment.IsVisible = false;
            }
            heading_anyTreatment.Margin = new Thickness(30, 20, 20, 0);
            heading_anyTreatment.VerticalTextAlignment = TextAlignment.Center;
            heading_anyTreatment.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(heading_anyTreatment, 0, i);
            i++;
            Label typeTreatment = addElements.addLabels("Treatment Type", "#000000", 10);
            typeTreatment.VerticalTextAlignment = TextAlignment.Center;
            typeTreatment.FontAttributes = FontAttributes.Bold;

            List<string> typesOfTreatment = new List<string>();
            typesOfTreatment.Add("Physical Therapy");
            typesOfTreatment.Add("Occupational Therapy");
            typesOfTreatment.Add("Speech Therapy");
            typesOfTreatment.Add("Infusion Therapy");
            typesOfTreatment.Add("Home Health");
            typesOfTreatment.Add("Hospice");
            typesOfTreatment.Add("Chemotherapy");
            typesOfTreatment.Add("Radiation");
            typesOfTreatment.Add("Dialysis");
            typesOfTreatment.Add("Acupuncture");
            typesOfTreatment.Add("Other");
            // Rows start checked and expanded for types found in treatmentsList, so the list must
            // be loaded before this call.
            treatmentOptions = createCheckboxGroup(typesOfTreatment, tappedCheckBox, "typesOfTreatment");
            Frame layout_typeTreatment = addElements.createLayoutStack(typeTreatment, treatmentOptions, root, i);
            if (!recieveTreatments.Equals("Yes"))
            {
                layout_typeTreatment.IsVisible = false;
            }
            i++;


            Label proxCG = addElements.addLabels("Proxy Caregiver:", "#000000", 10);
            proxCG.Margin = new Thickness(0, 10, 0, 10);
            proxCG.VerticalTextAlignment = TextAlignment.Center;
            proxCG.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(proxCG, 0, i);
            i++;
            optionsList = new List<string>();
            optionsList.Add("Approved for Use");
            optionsList.Add("Not Approved");
            optionsList.Add("Unknown");

            alreadySelected = new List<string>();
            // As with the first question, a stored proxy value pre-selects its option.
            if (!string.IsNullOrWhiteSpace(strProxcyCG))
            {
                alreadySelected.Add(strProxcyCG);
            }
            // The id anyProxcyCG makes TappedRadio_Tapped handle this group apart from the
            // treatment question, so a tap here never shows or hides other sections.
            proxcyCG = radioGroup.createRadioGroupFour(optionsList, alreadySelected, this.tappedRadioBtn, "anyProxcyCG");
            Frame layout_proxcyCG = addElements.createLayoutStack(proxCG, proxcyCG, root, i);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(layout_proxcyCG, 0, i);
            i++;


            Button saveBtn = new Button
            {
                Text = "SAVE",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                BackgroundColor = Color.FromHex("#FF5A09"),
                Margin = new Thickness(10, 10, 10, 10),
                HorizontalOptions = LayoutOptions.Fill
            };
            // On iOS the button text uses the larger named size.
            if (Device.RuntimePlatform == Device.iOS)
            {
                saveBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            saveBtn.Clicked += SaveBtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(saveBtn, 0, i);
            i++;
            // The built grid replaces the indicator as page content only once every section is in
            // place.
            Content = new ScrollView
            {
                Content = root
            };
            indicator.IsRunning = false;
            indicator.IsVisible = false;

        }
        /// <summary>
        /// Posts the assembled answers and, on response code 102, confirms to the user and marks
        /// the Treatment tab as done for this client's appointment. Any other code returns with no
        /// message, and the form is restored in every case, so entered values remain.
        /// </summary>
        public async Task AddClientsTreatments(SendDataTreatment data)
        {
            try
            {
                Content = indicator;
                indicator.IsRunning = true;
                indicator.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    // With default settings, Newtonsoft writes the property names as declared, so
                    // the JSON keys are careClientUuid, isReceivingMedicalTreatment,
                    // proxyCaregiver, nurseUuid and treatmentTypeList.
                    var jsonString = JsonConvert.SerializeObject(data);
                    string contentType = "application/json";
                    var content = new StringContent(jsonString, Encoding.UTF8, contentType);
                    var message = await client.PostAsync("https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/CareClientTreatmentWS/addCareClientTreatment", content);
                    message.EnsureSuccessStatusCode();

                    var json_Response_1 = JsonConvert.DeserializeObject<JsonGetResponse>(await message.Content.ReadAsStringAsync());
                    string status_code_1 = json_Response_1.ResponseCode;
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientTreatmentWS/addCareClientTreatment", new Properties() { { "User Email", Settings.Email },
                            { "Response Code ", json_Response_1.ResponseCode} });
                    if (status_code_1.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data saved successfully", "Ok");

                        // Errors while recording the tab are swallowed, and by then the success
                        // alert has already been shown.
                        try
                        {
                            CheckTabsModel CheckedTabs_model = new CheckTabsModel();
                            AddCheckTabs check_tabs = new AddCheckTabs();
                            check_tabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            check_tabs.isTabChecked = true;
                            check_tabs.tabName = "Treatment";
                            CheckedTabs_model.DataList.Add(check_tabs);

                            // The tab record goes into the static AssessmentsView.AllTabsList and
                            // is stored together with that whole list through dBConnection; each
                            // successful save appends another record, even for the same
                            // appointment.
                            AssessmentsView.AllTabsList.Add(check_tabs);
                            CheckedTabs_Table checkTabsTable = new CheckedTabs_Table
                            {
                                TabName = "Treatment",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            await dBConnection.AddCheckedTabs(checkTabsTable);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Only the analytics event reports a failure; the user sees no alert for HTTP
                // errors or exceptions.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientTreatmentWS/addCareClientTreatment", new Properties() { { "User Email", Settings.Email },
                            { "Exception ", err.StackTrace}, { "Exception Message ", err.Message} });
            }

            Content = new ScrollView
            {
                Content = root
            };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }
        /// <summary>
        /// Builds one row per treatment type: a tappable checkbox line and a hidden detail panel
        /// with company and frequency entries and an Add button. Addbtn_Clicked reads the panel by
        /// index in the order company label, company entry, frequency label, frequency entry,
        /// button. CheckBoxBtn_Tapped relies on each row holding the line first and the panel
        /// second.
        /// </summary>
        public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            StackLayout layerMain = new StackLayout { ClassId = id };
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout layer = new StackLayout { Margin = new Thickness(0, 0, 0, 10) };
                StackLayout layer1 = new StackLayout
                {
                    IsVisible = false
                };
     
                StackLayout layer2 = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label tvLabel = addElements.addLabels(list[i], "#000000", 10);
                string nameOfCompany = "", frequencyCare = "";
                string imgUri = "NU_check_box_Unchecked.png";
                // A matching stored entry checks the box, shows the panel and fills the entries;
                // if several entries share the type, the last one in treatmentsList supplies the
                // values. An entry with a null treatmentType throws on Equals and is skipped by
                // the empty catch.
                foreach (TreatmentsType data in treatmentsList)
                {
                    try
                    {
                        if (data.treatmentType.Equals(list[i]))
                        {
                            nameOfCompany = data.companyName;
                            frequencyCare = data.frequency;
                            layer1.IsVisible = true;
                            imgUri = "NU_check_box_Checked.png";
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                tvLabel.VerticalTextAlignment = TextAlignment.Center;
                Image imgCheck = new Image
                {
                    Source = imgUri,
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                layer2.Children.Add(imgCheck);

                // The shared recognizer is attached to the checkbox line, so CheckBoxBtn_Tapped
                // receives this horizontal layout as sender.
                layer2.GestureRecognizers.Add(radioBtn);
                layer2.Children.Add(tvLabel);
                layer.Children.Add(layer2);

                tvLabel = addElements.addLabels("Name of Company", "#000000", 10);
                Entry entryNameOfCompany = new Entry
                {
                    Placeholder = "Enter Here",
                    Text = nameOfCompany
                };
                layer1.Children.Add(tvLabel);
                layer1.Children.Add(entryNameOfCompany);

                tvLabel = addElements.addLabels("Frequency", "#000000", 10);
                Entry entryFrequency = new Entry
                {
                    Placeholder = "Enter Details Here",
                    Text = frequencyCare
                };
                layer1.Children.Add(tvLabel);
                layer1.Children.Add(entryFrequency);

                tvLabel = addElements.addLabels("End Date", "#000000", 10);
                new CustomPicker();
             
                // ClassId carries the treatment type, so Addbtn_Clicked knows which type the
                // entries belong to.
                Button buttonAdd = new Button
                {
                    Text = "Add",
                    ClassId = list[i],
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    BackgroundColor = Color.White,
                    BorderWidth = 1,
                    BorderColor = Color.FromHex("#FF5A09"),
                    Margin = new Thickness(0, 10, 10, 10),
                    WidthRequest = 150,
                    HeightRequest = 40
                };
                buttonAdd.Clicked += Addbtn_Clicked;
                buttonAdd.HorizontalOptions = LayoutOptions.EndAndExpand;
                layer1.Children.Add(buttonAdd);
                layer.Children.Add(layer1);

                layerMain.Children.Add(layer);
            }
            return layerMain;

        }
        /// <summary>
        /// Validates the panel's two entries and appends one TreatmentsType to treatmentsList. A
        /// blank company is flagged first: its placeholder turns red and it takes focus. The
        /// frequency is checked only after the company is filled.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            StackLayout parentLayout = (StackLayout)button.Parent;
            Entry textEntry = (Entry)parentLayout.Children[1];
            Entry timeEntry = (Entry)parentLayout.Children[3];
            TreatmentsType treatment = new TreatmentsType();
            if (string.IsNullOrWhiteSpace(textEntry.Text))
            {
                textEntry.PlaceholderColor = Color.Red;
                textEntry.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(timeEntry.Text))
            {
                timeEntry.PlaceholderColor = Color.Red;
                timeEntry.Focus();
                return;
            }
            // The text is captured at click time, so later edits to the entries do not change the
            // stored entry.
            treatment.companyName = textEntry.Text;
            treatment.frequency = timeEntry.Text;
            treatment.treatmentType = button.ClassId;
            // Disabling the button means each row can add at most one entry while the page exists.
            button.Text = "Added";
            button.IsEnabled = false;

            // Entries are appended, never replaced. SaveBtn_Clicked sends the latest entry of each
            // type that is still checked.
            treatmentsList.Add(treatment);
        }
        /// <summary>
        /// Handles taps on any radio row. sender is the row layout with the image first and the
        /// label second, inside a Grid named by ClassId, inside a StackLayout inside a Frame.
        /// Tapping the selected option clears it; tapping another selects it and clears the rest.
        /// Cast or index failures are swallowed, so a layout change that breaks these assumptions
        /// makes taps silently stop working.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                Grid parent_layout = (Grid)stackLayout.Parent;
                int index = parent_layout.Children.IndexOf(stackLayout);
                Image radioBtn_image = (Image)stackLayout.Children[0];
                Frame parentFrame = (Frame)((StackLayout)parent_layout.Parent).Parent;
                if (parent_layout.ClassId.Equals("anyProxcyCG"))
                {
                    // The selection is read back from the image source's string form, the file
                    // name prefixed with "File: ", so the names compared here must match those
                    // assigned below.
                    if (radioBtn_image.Source.ToString().Equals("File: NU_checked_radio.png"))
                    {
                        radioBtn_image.Source = "NU_radio_unchecked.png";
                        strProxcyCG = "";
                    }
                    else
                    {
                        for (int i = 0; i < parent_layout.Children.Count; i++)
                        {
                            StackLayout stkLayout = (StackLayout)parent_layout.Children[i];
                            Image anyImage = (Image)stkLayout.Children[0];
                            Label tv = (Label)stkLayout.Children[1];

                            if (i == index)
                            {
                                anyImage.Source = "NU_checked_radio.png";
                            }
                            else
                            {
                                anyImage.Source = "NU_radio_unchecked.png";
                            }
                            strProxcyCG = tv.Text;
                        }
                    }
                }
                else
                {
                    // The treatment heading and the type frame are found at the two positions
                    // after this question's frame in root.Children.
                    int indexLayout = root.Children.IndexOf(parentFrame);
                    Label childTextAnswer = (Label)root.Children[indexLayout + 1];
                    Frame childAnyLayout = (Frame)root.Children[indexLayout + 2];
                    // Clearing the answer hides both dependent sections, just as a No answer does.
                    if (radioBtn_image.Source.ToString().Equals("File: NU_checked_radio.png"))
                    {
                        radioBtn_image.Source = "NU_radio_unchecked.png";
                        childTextAnswer.IsVisible = false;
                        childAnyLayout.IsVisible = false;
                    }
                    else
                    {
                        for (int i = 0; i < parent_layout.Children.Count; i++)
                        {
                            StackLayout stkLayout = (StackLayout)parent_layout.Children[i];
                            Image anyImage = (Image)stkLayout.Children[0];
                            Label tv = (Label)stkLayout.Children[1];

                            if (i == index)
                            {
                                anyImage.Source = "NU_checked_radio.png";
                                // For the treatment question, Yes shows the heading and the
                                // treatment types and No hides them.
                                if (parent_layout.ClassId.Equals("anyTreatments") && tv.Text.Equals("Yes"))
                                {
                                    childTextAnswer.IsVisible = true;
                                    childAnyLayout.IsVisible = true;
                                }
                                else if (parent_layout.ClassId.Equals("anyTreatments") && tv.Text.Equals("No"))
                                {
                                    childTextAnswer.IsVisible = false;
                                    childAnyLayout.IsVisible = false;
                                }

                            }
                            else
                            {
                                anyImage.Source = "NU_radio_unchecked.png";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Toggles a treatment checkbox. sender is the checkbox line, and the second child of its
        /// parent is the detail panel, which is shown when checked and hidden when unchecked.
        /// Unchecking keeps the type's entries in treatmentsList, but SaveBtn_Clicked only sends
        /// types that GetTreatmentSelectedValue returns as selected.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                StackLayout layout1 = (StackLayout)((StackLayout)stackLayout.Parent).Children[1];
                // The panel is made visible before the image is checked, so if the source matches
                // neither name the panel stays shown.
                layout1.IsVisible = true;
                Image checkBox_image = (Image)stackLayout.Children[0];
                if (checkBox_image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    checkBox_image.Source = "NU_check_box_Checked.png";
                    layout1.IsVisible = true;
                }
                else if (checkBox_image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    checkBox_image.Source = "NU_check_box_Unchecked.png";
                    layout1.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// One treatment entry; its property names are also the JSON keys in both the request and
        /// the response.
        /// </summary>
        public class TreatmentsType
        {
            public string companyName { get; set; }

            public string frequency { get; set; }

            public string treatmentType { get; set; }
        }
        /// <summary>
        /// Serves both as the body of the add request and as each record of the get response.
        /// </summary>
        public class SendDataTreatment
        {
            public string careClientUuid { get; set; }

            public string isReceivingMedicalTreatment { get; set; }

            public string proxyCaregiver { get; set; }

            public string nurseUuid { get; set; }

            public TreatmentsType[] treatmentTypeList { get; set; }
        }
        /// <summary>
        /// Response envelope for both calls; ResponseCode 102 counts as success.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }

            public string careClientUuid { get; set; }
            public string nurseUuid { get; set; }
            /// <summary>
            /// Records of the get call; GetClientsTreatments lets later records override earlier
            /// ones.
            /// </summary>
            public SendDataTreatment[] list { get; set; }

        }     
    }
}
