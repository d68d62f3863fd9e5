/*
 * Builds a page that shows a care client's saved diagnoses and lets the nurse add one more through
 * a web service. The constructor lays out three things in order: a review stack, a grid of input
 * rows and an add button. It then starts GetDiagnosisList, which first fills a picker of
 * predefined diagnoses through GetDefinedDxList and then lists the client's saved diagnoses as
 * frames. RadioBtn_Tapped keeps the chosen source and diagnosis type in two string fields, which
 * Addbtn_Clicked checks and packs into a request that AddSingleDiagnosisData posts; on response
 * code "102" it marks the Diagnosis tab as checked locally and adds the new entry to the review
 * stack. Each network method shows a spinner as the page content and then puts back a scroll view
 * over the same parent stack, whose child order both handlers depend on.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace QualaVio.Views.Assessments.Recurring_Assessments.Treatment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Diagnoses_Rec : ContentPage
    {
        /// <summary>
        /// Shared spinner that replaces the whole page content while a request runs; it is only
        /// visible while it is the page's Content.
        /// </summary>
        ActivityIndicator indicator;
        /// <summary>
        /// Radio groups built by createRadioGroup; their ClassId values "sourceDX" and
        /// "diagnosisType" tell RadioBtn_Tapped which selection field to update.
        /// </summary>
        Grid sourceRadio, diagnosisType;
        /// <summary>
        /// One tap recognizer serves every option in both radio groups, so the handler must work
        /// out from the tapped view which group it belongs to.
        /// </summary>
        TapGestureRecognizer radioBtn;
        /// <summary>
        /// Used after a successful add to reset both radio groups to unselected.
        /// </summary>
        RadioGroup radioGroup;
        AddElements addElements;
        Entry diagnosisName, icd10Code, e3, e4, e5, e6, e7;
        /// <summary>
        /// Hold the label text of the selected radio option, or "" when nothing is selected;
        /// Addbtn_Clicked requires source but treats the diagnosis type as optional.
        /// </summary>
        string source, strDisgnosisType;
        /// <summary>
        /// Grid of input rows; each row is a white frame holding a label and its input, placed at
        /// row i.
        /// </summary>
        Grid root;
        DBConnection dBConnection;
        /// <summary>
        /// parent becomes the page content, and its children are added in a fixed order: review
        /// stack at index 0, input grid at 1, add button at 2. Both request methods find the review
        /// stack by that position.
        /// </summary>
        StackLayout parent, pastDiagnosis;
        /// <summary>
        /// Collects the predefined diagnosis texts and is used as the picker's ItemsSource; nothing
        /// in this page clears it.
        /// </summary>
        List<string> dxListSource;
        Picker definedDxList;
        /// <summary>
        /// Next free row index in root, shared by the constructor and createLayout and advanced
        /// after each row is placed.
        /// </summary>
        int i;
        /// <summary>
        /// Position of the client in the Date_Shifts collections, used to read both the client uuid
        /// and the appointment id.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Builds the UI top to bottom. The order of the parent.Children.Add calls sets the indexes
        /// that later code reads by position.
        /// </summary>
        public Diagnoses_Rec(int clientIndex)
        {
            this.indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            radioBtn = new TapGestureRecognizer();
            radioGroup = new RadioGroup();
            addElements = new AddElements();
            source = "";
            strDisgnosisType = "";
            root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            parent = new StackLayout();
            pastDiagnosis = new StackLayout();
            dxListSource = new List<string>();
            definedDxList = new Picker();
            InitializeComponent();
            this.clientIndex = clientIndex;
            // Wired before any radio group is created, because createRadioGroup receives this
            // recognizer and attaches it to each option.
            radioBtn.Tapped += RadioBtn_Tapped;

            // Sets the scroll view before GetDiagnosisList runs, so that method can swap in the
            // spinner and then put back a fresh scroll view over the same parent.
            Content = new ScrollView
            {
                Content = parent
            };
            dBConnection = DBConnection.DefaultManager;

            StackLayout reviewDxStack = new StackLayout();
            // Added first, so it is parent.Children[0]; GetDiagnosisList and
            // AddSingleDiagnosisData cast that child to StackLayout and add diagnosis frames to
            // it.
            parent.Children.Add(reviewDxStack);


            Label label = addElements.addLabels("Review Diagnosis List", "#000000", 12);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            label.Margin = new Thickness(10, 20, 0, 0);
            reviewDxStack.Children.Add(label);
            // Not awaited. The method runs until its first await, which puts the spinner up, and
            // the constructor then goes on building the rest of the layout.
            GetDiagnosisList();

            label = addElements.addLabels("Select a Diagnosis from List or Enter New", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            try
            {
                // Picking a predefined diagnosis copies its text into the Diagnosis Name entry;
                // the user can still edit it or type a new name.
                definedDxList.SelectedIndexChanged += DefinedDxList_SelectedIndexChanged;
            }
            catch (Exception ex) { }
            // The picker row is built inline rather than through createLayout, so it needs its own
            // auto-height row and has to advance i itself; it ends up in row 0.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            Frame lay = new Frame()
            {
                HasShadow = false,
                BorderColor = Color.White,
                BackgroundColor = Color.White,
                CornerRadius = 0,
                Padding = 2,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(30, 20, 20, 0),
                    Children =
                    {
                        label,
                        definedDxList
                    }
                }
            };
            // i is 0 here, so the picker sits in the first row and the following createLayout
            // calls take rows 1 to 4.
            root.Children.Add(lay, 0, i);
            i++;

            label = addElements.addLabels("Diagnosis Name", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            diagnosisName = new Entry
            {
                Placeholder = "Enter here"
            };
            // Row 1 of root: Diagnosis Name, the only field that must not be blank.
            createLayout(label, diagnosisName);

            label = addElements.addLabels("Add Diagnosis", "#000000", 10);
            label.Margin = new Thickness(0, 10, 0, 10);
            label.HorizontalOptions = LayoutOptions.Center;
            label.FontAttributes = FontAttributes.Bold;

            // Added after the review stack and before the button, which makes root
            // parent.Children[1]; rows added to root later still show inside it.
            parent.Children.Add(root);

            label = addElements.addLabels("ICD 10 Code", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            icd10Code = new Entry
            {
                Placeholder = "Enter here"
            };
            createLayout(label, icd10Code);

            label = addElements.addLabels("Source of DX", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            List<string> data = new List<string>();
            data.Add("Medicaid");
            data.Add("Client Given");
            data.Add("Medication Indicated");
            data.Add("Physician Addition");
            data.Add("VA");
            // The option texts become the values stored in source, so the text shown is exactly
            // what is sent as dxSource.
            sourceRadio = addElements.createRadioGroup(data, radioBtn, "sourceDX");
            createLayout(label, sourceRadio);

            label = addElements.addLabels("Diagnosis Type", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            data = new List<string>();
            data.Add("Primary Diagnosis");
            data.Add("Secondary Diagnosis");
            data.Add("Tertiary Diagnosis");
            // The option texts are the exact strings Addbtn_Clicked compares to choose priority
            // "1", "2" or "3".
            diagnosisType = addElements.createRadioGroup(data, radioBtn, "diagnosisType");
            createLayout(label, diagnosisType);

            Button addbtn = new Button
            {
                Text = "Add Diagnosis",
                FontAttributes = FontAttributes.Bold
            };
            addbtn.TextColor = Color.White;
            addbtn.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
            addbtn.BackgroundColor = Color.FromHex("#FF5A09");
            addbtn.Margin = new Thickness(10, 10, 10, 10);
            addbtn.HorizontalOptions = LayoutOptions.Fill;
            // Added last, so the button's Parent is parent and AddSingleDiagnosisData can reach
            // the review stack from the button.
            addbtn.Clicked += Addbtn_Clicked;
            parent.Children.Add(addbtn);

        }

        /// <summary>
        /// Copies the picker's selected text into the name entry. When SelectedItem is null,
        /// ToString throws, the exception is swallowed and the entry keeps its text.
        /// </summary>
        private void DefinedDxList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                diagnosisName.Text = definedDxList.SelectedItem.ToString();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Checks the inputs, builds a request holding exactly one diagnosis and hands it to
        /// AddSingleDiagnosisData together with the tapped button.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                // A blank name stops the add and moves focus to the name entry; no message is
                // shown.
                if (string.IsNullOrWhiteSpace(diagnosisName.Text))
                {
                    diagnosisName.Focus();
                    return;
                }
                // A missing source stops the add and marks the source grid red; a later successful
                // add sets it back to white.
                if (string.IsNullOrWhiteSpace(source))
                {
                    sourceRadio.BackgroundColor = Color.Red;
                    return;
                }
                try
                {
                    // The spinner replaces the page content here, and AddSingleDiagnosisData puts
                    // the scroll view back when it finishes.
                    Content = indicator;
                    indicator.IsRunning = true;
                    indicator.IsVisible = true;
                    AddDiagnosisData addData = new AddDiagnosisData();
                    // The client uuid comes from the shared Date_Shifts collection at clientIndex,
                    // and the nurse id from the application properties as a string.
                    addData.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                    addData.nurseUuid = Application.Current.Properties["nurseId"].ToString();
                    SingleDx[] dx = new SingleDx[1];
                    dx[0] = new SingleDx();
                    dx[0].diagnosis = diagnosisName.Text;
                    dx[0].iCD10 = icd10Code.Text;
                    dx[0].dxSource = source;
                    // Turns the chosen type label into a priority code, for example "Secondary
                    // Diagnosis" gives "2". With no type chosen, diagnosisPriority is left unset.
                    if (!string.IsNullOrWhiteSpace(strDisgnosisType))
                    {
                        if (strDisgnosisType.Equals("Primary Diagnosis"))
                        {
                            dx[0].diagnosisPriority = "1";
                        }
                        else if (strDisgnosisType.Equals("Secondary Diagnosis"))
                        {
                            dx[0].diagnosisPriority = "2";
                        }
                        else if (strDisgnosisType.Equals("Tertiary Diagnosis"))
                        {
                            dx[0].diagnosisPriority = "3";
                        }
                    }

                    addData.diagnosisList = dx;
                    // Passes the button so the success path can find the review stack through the
                    // button's parent.
                    await AddSingleDiagnosisData(btn, addData);
                }
                catch (Exception ex) { }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Posts the request as JSON. On success it records the Diagnosis tab as checked and shows
        /// the new diagnosis; it always puts the page content back at the end.
        /// </summary>
        public async Task AddSingleDiagnosisData(Button btn, AddDiagnosisData data)
        {
            try
            {
                using (HttpClient cl = new HttpClient())
                {

                    string jsonstring = JsonConvert.SerializeObject(data);
                    string api_content = "application/json";
                    // A new HttpClient is created and disposed for each call; the body is the
                    // serialized AddDiagnosisData in UTF-8 JSON.
                    HttpResponseMessage response = await cl.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientDiagnosisWS/addCareClientDiagnosis", new StringContent(jsonstring, Encoding.UTF8, api_content));
                    // A non-success HTTP status throws here and goes to the outer catch, which
                    // logs the error to analytics; the content is still put back below.
                    response.EnsureSuccessStatusCode();
                    JsonResponse regObj = JsonConvert.DeserializeObject<JsonResponse>(await response.Content.ReadAsStringAsync());
                    string responseCode = regObj.ResponseCode;


                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientDiagnosisWS/addCareClientDiagnosis", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Code ", regObj.ResponseCode));



                    // Only the response code "102" counts as success. Any other code skips the
                    // alert, tab marking and display, and the input fields keep their values.
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added succesfully", "Ok");

                        try
                        {
                            // Builds the checked-tab record for this appointment and adds it to
                            // the shared AssessmentsView.AllTabsList, so the saved table row
                            // carries the whole accumulated list.
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.tabName = "Diagnosis";
                            checkTabsModel.DataList.Add(addCheckTabs);
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "Diagnosis",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            // A failure while saving to the local database is swallowed, so the
                            // new diagnosis is still shown below.
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch (Exception ex) { }


                        try
                        {
                            // The button's parent is the parent stack, and its first child is the
                            // review stack created in the constructor.
                            StackLayout stackLayout = (StackLayout)btn.Parent;
                            int index = stackLayout.Children.IndexOf(btn);
                            // The review stack also holds the heading label, so new frames appear
                            // after the heading and after any diagnoses already listed.
                            StackLayout exsitingDxStack = (StackLayout)stackLayout.Children[0];

                            Frame frame = new Frame()
                            {
                                HasShadow = false,
                                BorderColor = Color.LightGray,
                                Margin = new Thickness(10, 10, 10, 10),
                                Content = new Grid
                                {
                                    ColumnDefinitions =
                                {
                                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Auto) },
                                }
                                }
                            };

                            // Each detail goes in its own fixed grid row (name 0, ICD 1, source 2,
                            // type 3), so a blank optional field leaves its row empty instead of
                            // shifting the ones below.
                            Label labelName = addElements.addLabels("Dx Name - " + diagnosisName.Text, "#000000", 10);
                            (frame.Content as Grid).Children.Add(labelName, 0, 0);
                            if (!string.IsNullOrWhiteSpace(icd10Code.Text))
                            {
                                labelName = addElements.addLabels("ICD 10 Code - " + icd10Code.Text, "#000000", 10);
                                (frame.Content as Grid).Children.Add(labelName, 0, 1);
                            }
                            if (!string.IsNullOrWhiteSpace(source))
                            {
                                labelName = addElements.addLabels("Source of Dx - " + source, "#000000", 10);
                                (frame.Content as Grid).Children.Add(labelName, 0, 2);
                            }
                            if (!string.IsNullOrWhiteSpace(strDisgnosisType))
                            {
                                labelName = addElements.addLabels("Diagnosis Type - " + strDisgnosisType, "#000000", 10);
                                (frame.Content as Grid).Children.Add(labelName, 0, 3);
                            }

                            // Made visible because GetDiagnosisList hides the stack when the
                            // client had no diagnoses.
                            exsitingDxStack.Children.Add(frame);
                            exsitingDxStack.IsVisible = true;
                            diagnosisName.Text = null;
                            icd10Code.Text = null;
                            // Clearing the stored selections together with the images keeps the
                            // fields in step with the radio groups, so the next add must pick a
                            // source again.
                            source = "";
                            strDisgnosisType = "";
                            // Resets the radio images; the background colors are set back to white
                            // in case validation had marked them red.
                            await radioGroup.UnsetAllValues(sourceRadio);
                            sourceRadio.BackgroundColor = Color.White;
                            await radioGroup.UnsetAllValues(diagnosisType);
                            diagnosisType.BackgroundColor = Color.White;
                        }
                        catch (Exception ex) { }
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientDiagnosisWS/addCareClientDiagnosis", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Exception Message ", ex.Message)
                        .Add("Exception ", ex.StackTrace));
            }

            // Runs after success, a non-"102" code or a caught exception, so the spinner is always
            // replaced by a new scroll view over the same parent.
            indicator.IsRunning = false;
            indicator.IsVisible = false;
            Content = new ScrollView
            {
                Content = parent
            };
        }

        /// <summary>
        /// Fills the picker first, then fetches the client's saved diagnoses and adds one frame per
        /// diagnosis to the review stack.
        /// </summary>
        public async Task GetDiagnosisList()
        {
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            // Called from the constructor after Content was set, so the spinner replaces the
            // scroll view until both requests finish.
            Content = indicator;

            // GetDefinedDxList catches its own errors, so a failure there does not stop the
            // diagnoses request.
            await GetDefinedDxList();

            try
            {
                using (HttpClient cl = new HttpClient())
                {

                    JObject getData = new JObject();
                    // The request body holds only the client uuid and the nurse id, as a JSON
                    // object.
                    getData.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    getData.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    string api_content = "application/json";
                    HttpResponseMessage response = await cl.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareClientDiagnosisWS/getCareClientDiagnosis", new StringContent(getData.ToString(), Encoding.UTF8, api_content));
                    response.EnsureSuccessStatusCode();
                    JsonGetResponseDiagnosis regObj = JsonConvert.DeserializeObject<JsonGetResponseDiagnosis>(await response.Content.ReadAsStringAsync());
                    string responseCode = regObj.ResponseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientDiagnosisWS/getCareClientDiagnosis", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Code ", regObj.ResponseCode));


                    // Takes the review stack by position, as index 0 of parent.
                    StackLayout exsitingDxStack = (StackLayout)parent.Children[0];

                    if (responseCode.Equals("102"))
                    {
                        try
                        {

                            // Only the first list element is read. An empty list throws here, the
                            // inner catch swallows it, and the stack stays visible with only its
                            // heading.
                            if (regObj.list[0].diagnosisList != null)
                            {
                                // Builds each frame the same way as the add path, with fixed rows
                                // 0 to 3 for name, ICD, source and type.
                                foreach (SingleDx diagnosis in regObj.list[0].diagnosisList)
                                {

                                    Frame frame = new Frame()
                                    {
                                        HasShadow = false,
                                        BorderColor = Color.LightGray,
                                        Margin = new Thickness(10, 10, 10, 10),
                                        Content = new Grid
                                        {
                                            ColumnDefinitions =
                                        {
                                            new ColumnDefinition{Width = new GridLength(1, GridUnitType.Auto) },
                                        }
                                        }
                                    };

                                    Label labelName = addElements.addLabels("Dx Name - " + diagnosis.diagnosis, "#000000", 10);
                                    (frame.Content as Grid).Children.Add(labelName, 0, 0);
                                    if (!string.IsNullOrWhiteSpace(diagnosis.iCD10))
                                    {
                                        labelName = addElements.addLabels("ICD 10 Code - " + diagnosis.iCD10, "#000000", 10);
                                        (frame.Content as Grid).Children.Add(labelName, 0, 1);
                                    }
                                    if (!string.IsNullOrWhiteSpace(diagnosis.dxSource))
                                    {
                                        labelName = addElements.addLabels("Source of Dx - " + diagnosis.dxSource, "#000000", 10);
                                        (frame.Content as Grid).Children.Add(labelName, 0, 2);
                                    }
                                    // Turns the priority code back into its label, using
                                    // strDisgnosisType as scratch. For example "3" gives "Tertiary
                                    // Diagnosis"; an unknown code leaves it "", so the label reads
                                    // only "Diagnosis Type - ".
                                    if (!string.IsNullOrWhiteSpace(diagnosis.diagnosisPriority))
                                    {
                                        if (diagnosis.diagnosisPriority.Equals("1"))
                                        {
                                            strDisgnosisType = "Primary Diagnosis";
                                        }
                                        else if (diagnosis.diagnosisPriority.Equals("2"))
                                        {
                                            strDisgnosisType = "Secondary Diagnosis";
                                        }
                                        else if (diagnosis.diagnosisPriority.Equals("3"))
                                        {
                                            strDisgnosisType = "Tertiary Diagnosis";
                                        }

                                        labelName = addElements.addLabels("Diagnosis Type - " + strDisgnosisType, "#000000", 10);
                                        (frame.Content as Grid).Children.Add(labelName, 0, 3);
                                    }
                                    exsitingDxStack.Children.Add(frame);
                                    // Clears the inputs and selection fields after each item,
                                    // which also resets strDisgnosisType so one diagnosis's type
                                    // cannot carry over to the next.
                                    diagnosisName.Text = null;
                                    icd10Code.Text = null;
                                    source = "";
                                    strDisgnosisType = "";
                                }

                            }
                            else
                            {
                                // Hides the whole review stack, heading included, when the client
                                // has no saved diagnoses.
                                exsitingDxStack.IsVisible = false;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else
                    {
                        // Any response code other than "102" also hides the review stack.
                        exsitingDxStack.IsVisible = false;
                    }

                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS CareClientDiagnosisWS/getCareClientDiagnosis", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Exception ", ex.StackTrace)
                        .Add("Exception Message ", ex.Message));
            }

            // Puts the scroll view back whether the requests succeeded or not.
            indicator.IsRunning = false;
            indicator.IsVisible = false;
            Content = new ScrollView
            {
                Content = parent
            };
        }

        /// <summary>
        /// Loads the predefined diagnosis names into the picker from the care plan question list
        /// service.
        /// </summary>
        public async Task GetDefinedDxList()
        {
            try
            {
                using (HttpClient cl = new HttpClient())
                {
                    JObject getData = new JObject();
                    // The body asks for the "DIAGNOSIS" sub category of type "ltci"; the reply is
                    // read with the same response class, but only servicesListBOList is used.
                    getData.Add("subCategory", "DIAGNOSIS");
                    getData.Add("type", "ltci");
                    string api_content = "application/json";
                    HttpResponseMessage response = await cl.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CarePlanQuestionListWS/getCarePlanQuestionList", new StringContent(getData.ToString(), Encoding.UTF8, api_content));
                    response.EnsureSuccessStatusCode();
                    JsonGetResponseDiagnosis obj = JsonConvert.DeserializeObject<JsonGetResponseDiagnosis>(await response.Content.ReadAsStringAsync());
                    string responseCode = obj.ResponseCode;


                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CarePlanQuestionListWS/getCarePlanQuestionList", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Code ", obj.ResponseCode));


                    if (responseCode.Equals("102"))
                    {
                        try
                        {
                            // Each question text becomes one picker item. A null
                            // servicesListBOList throws, and the inner catch leaves the picker
                            // empty.
                            foreach (DefinedDxList diagnosis in obj.servicesListBOList)
                            {
                                dxListSource.Add(diagnosis.questions);
                            }
                            // ItemsSource is set only when at least one item came back; otherwise
                            // the picker's title shows the not-found message instead.
                            if (dxListSource.Count > 0)
                            {
                                definedDxList.ItemsSource = dxListSource;
                            }
                            else
                            {
                                definedDxList.Title = "Diagnosis list not found.";
                            }
                        }
                        catch (Exception ex) { }
                    }

                }
            }
            catch (Exception ex)
            {
                // Logs the exception message and stack trace to analytics; the picker keeps
                // whatever state it had.
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CarePlanQuestionListWS/getCarePlanQuestionList", new Segment.Model.Properties()
                       .Add("User Email", Settings.Email)
                       .Add("Exception Message ", ex.Message)
                       .Add("Exception ", ex.StackTrace));
            }

        }


        /// <summary>
        /// The sender is an option's StackLayout, with its image at child 0 and its label at child
        /// 1, inside a radio group grid.
        /// </summary>
        private void RadioBtn_Tapped(object sender, EventArgs e)
        {
            StackLayout view = (StackLayout)sender;
            Grid grid = (Grid)view.Parent;
            int index = grid.Children.IndexOf(view);
            Image img = (Image)view.Children[0];
            Label labelName = (Label)view.Children[1];

            // The check relies on the string form of the file image source set below, so tapping a
            // selected option unselects it and clears that group's value.
            if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                img.Source = "NU_radio_unchecked.png";
                // Unknown ClassId values only toggle the image and change no field.
                if (grid.ClassId.Equals("sourceDX"))
                {
                    source = "";
                }
                else if (grid.ClassId.Equals("diagnosisType"))
                {
                    strDisgnosisType = "";
                }
                return;
            }

            // Marks the tapped option as selected and all others in the same grid as unselected,
            // so each group has at most one selection. The label text of the tapped option becomes
            // the stored value.
            for (int i = 0; i < grid.Children.Count; i++)
            {
                Image image = (Image)((StackLayout)grid.Children[i]).Children[0];
                if (i == index)
                {
                    image.Source = "NU_checked_radio.png";
                    if (grid.ClassId.Equals("sourceDX"))
                    {
                        source = labelName.Text;
                    }
                    else if (grid.ClassId.Equals("diagnosisType"))
                    {
                        strDisgnosisType = labelName.Text;
                    }
                }
                else
                {
                    image.Source = "NU_radio_unchecked.png";
                }
            }

        }

        /// <summary>
        /// Adds one input row to root: a new auto-height row, a white frame holding both views,
        /// placed at row i. Both arguments must be Views or the cast throws.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            // Each call adds one row definition, which keeps the number of rows equal to i after
            // the increment below.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            Frame lay = new Frame()
            {
                HasShadow = false,
                BorderColor = Color.White,
                BackgroundColor = Color.White,
                CornerRadius = 0,
                Padding = 2,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(30, 20, 20, 0),
                    Children =
                    {
                        (View)child1,
                        (View)child2
                    }
                }
            };
            // Places the frame at column 0, row i, then moves i on so the next row goes below it.
            root.Children.Add(lay, 0, i);
            i++;
            return lay;
        }

        /// <summary>
        /// Reply shape of the add endpoint; only ResponseCode is read.
        /// </summary>
        public class JsonResponse
        {
            public string ResponseCode { set; get; }
        }


        /// <summary>
        /// Shared reply shape for two endpoints: the diagnoses request fills list, and the defined
        /// list request fills servicesListBOList.
        /// </summary>
        public class JsonGetResponseDiagnosis
        {
            public string ResponseCode
            {
                get;
                set;
            }
            /// <summary>
            /// Each entry has the same shape as the add request, so saved diagnoses come back as
            /// SingleDx items in diagnosisList.
            /// </summary>
            public AddDiagnosisData[] list
            {
                get;
                set;
            }
            public DefinedDxList[] servicesListBOList
            {
                get;
                set;
            }
        }

        public class DefinedDxList
        {
            public string questions { get; set; }
        }

        /// <summary>
        /// Request body for adding diagnoses, serialized as-is, so the property names are the JSON
        /// field names the service sees.
        /// </summary>
        public class AddDiagnosisData
        {
            public string careClientUuid { set; get; }
            public string nurseUuid { set; get; }
            public string changes { set; get; }
            public string anyChanges { set; get; }
            public SingleDx[] diagnosisList { set; get; }
        }

        /// <summary>
        /// One diagnosis as sent and received; diagnosisPriority holds "1", "2" or "3", which this
        /// page maps to the primary, secondary and tertiary labels.
        /// </summary>
        public class SingleDx
        {
            public string diagnosis { set; get; }
            public string iCD10 { set; get; }
            public string dxSource { set; get; }
            public string alteration { set; get; }
            public string diagnosisPriority { get; set; }
        }
    }
}
