/*
 * Loads one care client's appearance assessment for the current appointment from a web service,
 * builds the whole form in code, and posts the answers back. The constructor starts
 * getClientsAppearance, which fetches the saved record and the client's diagnoses, copies them
 * into the string fields, fills the diagnosis pickers through SetPickersData, then appends rows to
 * the root grid through createLayout. Taps on radio rows go to TappedRadio_Tapped, which can start
 * TakePicture, and TakePicture gets the photo bytes back through MessagingCenter. SAVE runs
 * Addbtn_Clicked, which reads every control into a JObject and hands it to addClientsAppearance.
 * While a request runs, the page shows indicator in place of the form.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Responses;
using QualaVio.Utils;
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
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using QualaVio.Views.Assessments.Recurring_Assessments.Treatment;
using QualaVio.Views.Home;
using QualaVio.Interfaces;
using System.IO;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Appearance_Rec : ContentPage
    {
        /// <summary>
        /// This indicator is swapped in as the page's whole Content while a request runs. Each path
        /// that finishes puts a ScrollView around root back. A failed load is the exception: it
        /// leaves the stopped indicator on screen.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        DBConnection dBConnection;
        /// <summary>
        /// photoStream holds the bytes of the chosen photo for upload and stays null until the
        /// ImageSelected message arrives. strNoDX is true while "No corresponding Diagnosis" is
        /// ticked; it hides the diagnosis pickers and is sent as isCorrespondigDiagnosis.
        /// </summary>
        Stream photoStream; bool strNoDX;
        /// <summary>
        /// These fields are working copies of every answer. getClientsAppearance fills them from
        /// the server record and builds the form from them. Addbtn_Clicked overwrites them from the
        /// controls before posting. An empty default gives a radio group with nothing preselected.
        /// </summary>
        bool isRefused; String heightText = "", weightText = "", oxygenLitresText = "", generalAppearance = "", weightSchedule = "",
              splitShift = "", onOxygenText = "", clientRapport = "", clientDecision = "",
              strNursingCare = "", strProvAssessment = "", strPCInit,
              strScheduleDiscussed = "", firstDx = "", twoDx = "",
              strNurseFollow = "", strProviderNo = "", strClientVerbalize = "",
              strConsentCopy = "", strPictureTaken = "", strProfilePic = "", strPictureUrl = "", strReasonRefused = "";
        AddElements addElements = new AddElements();
        bool isProfile;
        /// <summary>
        /// These grids are the radio groups returned by radioGroup.createRadioGroup. Addbtn_Clicked
        /// reads each one back with GetSelectedValue, so they must exist before SAVE can be tapped.
        /// </summary>
        Grid clientAppearance, onOxygen, weightMonitor, splitShiftSchedule, gridRapport, gridDecision,
             gridNursingCare, gridProvAssessment, gridPCInit, gridScheduleDiscussed, gridNurseFollow,
             gridProviderNo, gridClientVerbalize, gridConsentCopy, gridPictureTaken, gridProfilePic;
        /// <summary>
        /// i is the next free row of root. Every appended row adds one Auto RowDefinition and then
        /// increments i, so rows appear on screen in the order they are appended. Labels turn red
        /// when z is above zero.
        /// </summary>
        int z = 0; int i = 0; Grid root = new Grid();
        /// <summary>
        /// stackDiagnosis holds both diagnosis pickers and is hidden while strNoDX is true. dxList
        /// collects the names found by GetDiagnosisName and is the source for both pickers.
        /// </summary>
        Xamarin.Forms.StackLayout stackDiagnosis = new Xamarin.Forms.StackLayout { Margin = new Thickness(20, 0, 20, 0) }; List<string> dxList = new List<string>();
        Models.OtherModels.GetClientsData getData = new Models.OtherModels.GetClientsData();
        /// <summary>
        /// picker1 to picker4 are never placed on screen; only their Items serve as option lists
        /// for radio groups. dxPicker1 and dxPicker2 are the visible diagnosis pickers.
        /// </summary>
        Xamarin.Forms.Picker picker1, picker2 = null, picker3 = null, picker4 = null, dxPicker1 = new Xamarin.Forms.Picker { Title = "Select" },
                                                        dxPicker2 = new Xamarin.Forms.Picker { Title = "Select" };
        /// <summary>
        /// This is the "Set as Profile Picture" row. It stays hidden until a saved profile flag is
        /// loaded or a new photo arrives.
        /// </summary>
        Xamarin.Forms.StackLayout stackProfilePic = new Xamarin.Forms.StackLayout { IsVisible = false, Margin = new Thickness(20, 0, 20, 0) };
        Entry assessmentReason, heightEntry, weightEntry, oxygenLitres, e4, entryRefused;
        /// <summary>
        /// st1 is toggled by a radio group whose ClassId is "isOxygen". Its child at index 1 is
        /// cast to Entry and cleared when "No" is chosen.
        /// </summary>
        StackLayout st1 = new Xamarin.Forms.StackLayout { IsVisible = false };
        /// <summary>
        /// One recognizer is shared by every radio group built on this page. TappedRadio_Tapped
        /// therefore tells groups apart by the tapped row's parent grid.
        /// </summary>
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        /// <summary>
        /// clientIndex indexes the parallel Date_Shifts arrays, careClientuuid and
        /// strAppointmentId. Together they identify the client and the appointment in every
        /// request.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// PhotoImage shows either the saved picture URL or the newly chosen photo. It sits in its
        /// own row right after the "Client picture was taken?" group.
        /// </summary>
        Xamarin.Forms.Image PhotoImage = new Xamarin.Forms.Image { HeightRequest = 100, WidthRequest = 100, Source = "" };
        /// <summary>
        /// createRadioGroup builds each group of radio rows. GetSelectedValue later returns the
        /// label of the checked row, or a blank if none is checked.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();

        public Appearance_Rec(int clientIndex)
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "Back");
            this.clientIndex = clientIndex;

            // Content is replaced in code right afterwards, first by the indicator and then by the
            // built form.
            InitializeComponent();

            dBConnection = DBConnection.DefaultManager;
            strPictureUrl = "";
            // The call is not awaited, so the constructor returns while the request runs. The
            // method catches its own failures and reports them as alerts.
            getClientsAppearance();


            // The handler is attached here, before any radio group exists. The groups are built
            // later with this same recognizer, so taps reach the handler as soon as the form
            // appears.
            radioBtn.Tapped += TappedRadio_Tapped;
        }
        /// <summary>
        /// Builds the save body from the controls. Answers become JSON keys only when non-blank, so
        /// the server receives just what was filled in. weightRefused and isCorrespondigDiagnosis
        /// are always sent.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            // validationTxt ends non-empty only if general appearance, height, weight, weight
            // schedule, split shift or a diagnosis has a value. Yes/no answers alone never set it.
            // Example: if only "Rapport" is "Yes", validationTxt stays "", the alert shows and
            // nothing is posted.
            string validationTxt = ""; JObject oJsonObject = new JObject();
            oJsonObject.Add("careCientUuid", Date_Shifts.careClientuuid[clientIndex]); oJsonObject.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

            //Adding data to JsonObject
            generalAppearance = await radioGroup.GetSelectedValue(clientAppearance);
            weightSchedule = await radioGroup.GetSelectedValue(weightMonitor);
            splitShift = await radioGroup.GetSelectedValue(splitShiftSchedule);
            clientRapport = await radioGroup.GetSelectedValue(gridRapport);
            clientDecision = await radioGroup.GetSelectedValue(gridDecision);
            strNursingCare = await radioGroup.GetSelectedValue(gridNursingCare);
            strProvAssessment = await radioGroup.GetSelectedValue(gridProvAssessment);
            strPCInit = await radioGroup.GetSelectedValue(gridPCInit);
            strScheduleDiscussed = await radioGroup.GetSelectedValue(gridScheduleDiscussed);
            strNurseFollow = await radioGroup.GetSelectedValue(gridNurseFollow);
            strProviderNo = await radioGroup.GetSelectedValue(gridProviderNo);
            strClientVerbalize = await radioGroup.GetSelectedValue(gridClientVerbalize);
            strConsentCopy = await radioGroup.GetSelectedValue(gridConsentCopy);
            strPictureTaken = await radioGroup.GetSelectedValue(gridPictureTaken);
            strProfilePic = await radioGroup.GetSelectedValue(gridProfilePic);
            if (!string.IsNullOrWhiteSpace(strProfilePic)) { oJsonObject.Add("isProfile", strProfilePic); }
            if (!string.IsNullOrWhiteSpace(clientRapport)) { oJsonObject.Add("clientAdequate", clientRapport); }
            if (!string.IsNullOrWhiteSpace(clientDecision)) { oJsonObject.Add("clientAppropriateDecisions", clientDecision); }
            if (!string.IsNullOrWhiteSpace(strNursingCare)) { oJsonObject.Add("clientReceiveNursingCare", strNursingCare); }
            // This is always sent as a JSON boolean taken from the Refused checkbox, unlike the
            // string answers around it.
            oJsonObject.Add("weightRefused", isRefused);
            // The reason text is sent whenever it is non-blank, even after Refused has been
            // unticked, because unticking hides the entry without clearing it.
            if (!string.IsNullOrWhiteSpace(entryRefused.Text)) { oJsonObject.Add("weightRefusedReason", entryRefused.Text); }
            if (!string.IsNullOrWhiteSpace(strProvAssessment)) { oJsonObject.Add("providerAssessmentCompletedByRn", strProvAssessment); }
            if (!string.IsNullOrWhiteSpace(strPCInit)) { oJsonObject.Add("planOfCareDiscussesWithClient", strPCInit); }
            if (!string.IsNullOrWhiteSpace(strScheduleDiscussed)) { oJsonObject.Add("scheduleDisscuseWithClient", strScheduleDiscussed); }
            if (!string.IsNullOrWhiteSpace(strNurseFollow)) { oJsonObject.Add("followUp62Days", strNurseFollow); }
            if (!string.IsNullOrWhiteSpace(strProviderNo)) { oJsonObject.Add("clientContactNumberForProvider", strProviderNo); }
            if (!string.IsNullOrWhiteSpace(strConsentCopy)) { oJsonObject.Add("clientConsentFormSigned", strConsentCopy); }
            if (!string.IsNullOrWhiteSpace(strClientVerbalize)) { oJsonObject.Add("understaningFrequencyServices", strClientVerbalize); }
            if (!string.IsNullOrWhiteSpace(strPictureTaken)) { oJsonObject.Add("clientPicture", strPictureTaken); }
            // The upload is attempted on every save. Any exception it throws is swallowed, so the
            // save goes on without clientPictureUrl. On success, the URL is a fixed media prefix
            // followed by the name the upload returns.
            try
            {
                string imageName = await BlobTesting.Instance.UploadFileAsync(photoStream);
                strPictureUrl = "https://media.homecare.example/media/" + imageName;
                if (!string.IsNullOrWhiteSpace(strPictureUrl)) { oJsonObject.Add("clientPictureUrl", strPictureUrl); }
            }
            catch (Exception ex) { }
            // These fields both add keys and set validationTxt. Later ones overwrite the earlier
            // text, but only whether it ends up empty matters.
            if (!string.IsNullOrWhiteSpace(generalAppearance)) { validationTxt = generalAppearance; oJsonObject.Add("clientGeneralAppearance", generalAppearance); }
            if (!string.IsNullOrWhiteSpace(heightEntry.Text)) { validationTxt = heightEntry.Text; oJsonObject.Add("height", heightEntry.Text); }
            if (!string.IsNullOrWhiteSpace(weightEntry.Text)) { validationTxt = weightEntry.Text; oJsonObject.Add("weight", weightEntry.Text); }
            if (!string.IsNullOrWhiteSpace(weightSchedule)) { oJsonObject.Add("weightMonitoringSchedule", weightSchedule); validationTxt = weightSchedule; }
            if (!string.IsNullOrWhiteSpace(splitShift)) { oJsonObject.Add("weightMonitorShift", splitShift); validationTxt = splitShift; }
            // When strNoDX is true, short-circuiting skips SelectedItem entirely. When nothing is
            // selected, SelectedItem is null, ToString throws, and the catch drops only this key.
            try { if (!strNoDX && !string.IsNullOrWhiteSpace(dxPicker1.SelectedItem.ToString())) { oJsonObject.Add("firstCorrespondingDiagnosis", dxPicker1.SelectedItem.ToString()); validationTxt = dxPicker1.SelectedItem.ToString(); } }
            catch (Exception ex) { }
            try
            {
                // appointmentId is added before the second-diagnosis check, so a null SelectedItem
                // on dxPicker2 cannot drop it.
                oJsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                if (!strNoDX && !string.IsNullOrWhiteSpace(dxPicker2.SelectedItem.ToString())) { oJsonObject.Add("secondCorrespondigDiagnosis", dxPicker2.SelectedItem.ToString()); validationTxt = dxPicker2.SelectedItem.ToString(); }
            }
            catch (Exception ex) { }
            oJsonObject.Add("isCorrespondigDiagnosis", strNoDX);
            // A failed check restores the form around the same root grid, so the values already
            // typed stay in place.
            if (string.IsNullOrWhiteSpace(validationTxt)) { await DisplayAlert("Alert", "Please select any choice.", "Ok"); Content = new ScrollView { Content = root }; indicator.IsRunning = false; indicator.IsVisible = false; }
            else
            {
                try
                {
                    // Network errors, a non-success status and an unreadable response all land in
                    // this catch. It restores the form and reports "Unable to save data."
                    await addClientsAppearance(oJsonObject);
                }
                catch (Exception ex)
                {
                    Content = new ScrollView { Content = root }; indicator.IsRunning = false; indicator.IsVisible = false;
                    await DisplayAlert("Alert", "Unable to save data.", "Ok");
                }
            }
        }
        /// <summary>
        /// Posts the body and checks the reply. EnsureSuccessStatusCode throws HttpRequestException
        /// for a non-2xx status, and that exception propagates to Addbtn_Clicked. A ResponseCode of
        /// "102" counts as success and marks the Appearance tab as done. Any other code shows no
        /// message and just restores the form.
        /// </summary>
        public async Task addClientsAppearance(JObject data)
        {
            using (HttpClient client = new HttpClient())
            {
                string strRequestBody = "application/json";
                HttpResponseMessage responseNew = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CareClientAppearanceWS/addCareClientAppearance",
                                                                          new StringContent(data.ToString(), Encoding.UTF8, strRequestBody));

                responseNew.EnsureSuccessStatusCode();
                string strResponseBody = await responseNew.Content.ReadAsStringAsync();
                // If the reply has no ResponseCode, strResponseCode is null. The Equals call below
                // then throws NullReferenceException, which reaches the caller's catch.
                JsonGetResponse jsonResponse = JsonConvert.DeserializeObject<JsonGetResponse>(strResponseBody);
                string strResponseCode = jsonResponse.ResponseCode;
                // Every reply, successful or not, is tracked with the user's phone as id and the
                // email, message and code as properties.
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientAppearanceWS/addCareClientAppearance", new Properties { { "User Email", Settings.Email }, { "Response Message ", jsonResponse.ResponseMessages }, { "Response Code ", jsonResponse.ResponseCode } });
                if (strResponseCode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                    // The tab record is appended to the shared AssessmentsView.AllTabsList, and
                    // the whole list is stored with the row through AddCheckedTabs. Failures here
                    // are swallowed, so the success alert already shown stands.
                    try
                    {
                        CheckTabsModel checkTabsModel = new CheckTabsModel();
                        AddCheckTabs addCheckTabs = new AddCheckTabs();
                        addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex]; addCheckTabs.isTabChecked = true; addCheckTabs.tabName = "Appearance";
                        checkTabsModel.DataList.Add(addCheckTabs);
                        AssessmentsView.AllTabsList.Add(addCheckTabs);
                        CheckedTabs_Table checkedTabs = new CheckedTabs_Table { TabName = "Appearance", AppointmentId = Date_Shifts.strAppointmentId[clientIndex], IsTabChecked = true, ListCheckedTabs = AssessmentsView.AllTabsList };
                        await dBConnection.AddCheckedTabs(checkedTabs);
                    }
                    catch (Exception ex)
                    { }
                }
            }
            // This runs for every outcome that did not throw, including codes other than "102".
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false; indicator.IsVisible = false;
        }

        /// <summary>
        /// Loads in a fixed order: the appearance request, then GetDiagnosisName, then parsing,
        /// then SetPickersData, and only then the form rows. dxList must be filled before
        /// SetPickersData and before the placeholder check further down read it.
        /// </summary>
        public async Task getClientsAppearance()
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            JObject oJsonObject = new JObject();
            oJsonObject.Add("careCientUuid", Date_Shifts.careClientuuid[clientIndex]); oJsonObject.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
            oJsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

            // This outer try covers the network call and the parsing. On failure it stops the
            // indicator, alerts and returns before any row is built, so the page keeps showing the
            // stopped indicator.
            try
            {
            using (HttpClient client = new HttpClient())
            {
                string strRequestBody = "application/json";
                HttpResponseMessage responseNew = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CareClientAppearanceWS/getCareClientAppearance",
                                                                          new StringContent(oJsonObject.ToString(), Encoding.UTF8, strRequestBody));

                // On a non-success status this throws before the form is built, and the catch
                // below stops the indicator.
                responseNew.EnsureSuccessStatusCode();
                try
                {
                    // Fills dxList. Its failures are swallowed so the appearance record still
                    // loads, and the pickers then get placeholder items.
                    await GetDiagnosisName(clientIndex);
                }
                catch (Exception ex)
                { }
                string strResponseBody = await responseNew.Content.ReadAsStringAsync();
                JsonGetResponse jsonResponse = JsonConvert.DeserializeObject<JsonGetResponse>(strResponseBody);
                string strResponseCode = jsonResponse.ResponseCode;
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientAppearanceWS/getCareClientAppearance", new Properties { { "User Email", Settings.Email }, { "Response Message ", jsonResponse.ResponseMessages }, { "Response Code ", jsonResponse.ResponseCode } });
                if (strResponseCode.Equals("102"))
                {

                    // With several records the fields are overwritten on each pass, so the last
                    // record's values win. A null or empty list leaves every default in place.
                    if (jsonResponse.list != null && jsonResponse.list.Count > 0)
                    {
                        foreach (JsonGetClientsAppearance appearance in jsonResponse.list)
                        {
                            generalAppearance = appearance.clientGeneralAppearance;
                            heightText = appearance.height;
                            weightText = appearance.weight;
                            weightSchedule = appearance.weightMonitoringSchedule;
                            splitShift = appearance.weightMonitorShift;
                            firstDx = appearance.firstCorrespondingDiagnosis;
                            twoDx = appearance.secondCorrespondigDiagnosis;
                            clientRapport = appearance.clientAdequate;
                            clientDecision = appearance.clientAppropriateDecisions;
                            strNursingCare = appearance.clientReceiveNursingCare;
                            strProvAssessment = appearance.providerAssessmentCompletedByRn;
                            strPCInit = appearance.planOfCareDiscussesWithClient;
                            strScheduleDiscussed = appearance.scheduleDisscuseWithClient;
                            strNurseFollow = appearance.followUp62Days;
                            strProviderNo = appearance.clientContactNumberForProvider;
                            strClientVerbalize = appearance.understaningFrequencyServices;
                            strConsentCopy = appearance.clientConsentFormSigned;
                            strPictureUrl = appearance.clientPictureUrl;
                            strPictureTaken = appearance.clientPicture;
                            strReasonRefused = appearance.weightRefusedReason;
                            isRefused = appearance.weightRefused;
                            strNoDX = appearance.correspondigDiagnosis;
                            strProfilePic = appearance.isProfile;
                          try {
                          // Only a non-blank URL containing "https" is loaded into PhotoImage. Any
                          // error while setting the source is ignored.
                          if (!string.IsNullOrWhiteSpace(strPictureUrl) && strPictureUrl.Contains("https"))
                            {
                                 PhotoImage.Source = strPictureUrl;
                            }
                            }
                            catch (Exception ex)
                            { }
                        }
                    }

                }
                // This runs even when the code is not "102", so the pickers always receive either
                // dxList or placeholders.
                await SetPickersData();
            }
            }
            catch (Exception ex)
            {
                indicator.IsRunning = false; indicator.IsVisible = false;
                await DisplayAlert("Alert", "Unable to load data.", "Ok");
                return;
            }
            // Builds the form top to bottom, and the order of these steps is the on-screen order.
            // An exception here is swallowed before the Content assignment at the end, leaving the
            // indicator showing.
            try
            {
                //**************append client's appearance**********************
                Label l1 = addElements.addLabels("Client's General Appearance", "#000000", 8);
                l1.FontAttributes = FontAttributes.Bold; l1.VerticalTextAlignment = TextAlignment.Center; l1.Margin = new Thickness(0, 10, 0, 0);
                if (z > 0)
                {
                    l1.TextColor = Color.Red;
                }
                // picker1 only supplies option texts. The radio group shown is built from its
                // Items and checks the row matching listPicker1's value.
                picker1 = new Xamarin.Forms.Picker() { Title = "Select" };
                picker1.Items.Add("Good"); picker1.Items.Add("Fair"); picker1.Items.Add("Poor"); picker1.Items.Add("Dishelved");
                // listPicker1 is reused by every group below. It is cleared before each group and
                // holds at most one preselected value. Example: a saved weightSchedule of "Weekly"
                // gives ["Weekly"], so the "Weekly" radio starts checked.
                List<string> listPicker1 = new List<string>();
                if (!string.IsNullOrWhiteSpace(generalAppearance))
                {
                    listPicker1.Add(generalAppearance);
                }
                clientAppearance = radioGroup.createRadioGroup(picker1.Items.ToList(), listPicker1, radioBtn, "generalAppearance");
                createLayout(l1, clientAppearance);
                Label l2 = addElements.addLabels("Height", "#000000", 8);
                l2.FontAttributes = FontAttributes.Bold; l2.VerticalTextAlignment = TextAlignment.Center;
                if (z > 0)
                {
                    l2.TextColor = Color.Red;
                }
                // The numeric keyboard only affects input. The text is sent as typed, as a string,
                // without parsing.
                heightEntry = new Entry { Placeholder = "Inch", Keyboard = Keyboard.Numeric, Text = heightText };
                createLayout(l2, heightEntry);
                Label l3 = addElements.addLabels("Weight", "#000000", 8);
                l3.FontAttributes = FontAttributes.Bold; l3.VerticalTextAlignment = TextAlignment.Center;
                if (z > 0)
                {
                    l3.TextColor = Color.Red;
                }
                weightEntry = new Entry { Placeholder = "lb", Text = weightText, Keyboard = Keyboard.Numeric };
                createLayout(l3, weightEntry);
                #region Refused

                StackLayout stackrefused = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(20, 0, 20, 0) };

                CheckBox checkB = new CheckBox { Visual = VisualMarker.Material, HeightRequest = 30, WidthRequest = 30 };
                // The handler is attached before IsChecked is set below, so restoring a refused
                // record raises CheckedChanged while entryRefused is not yet assigned. The reason
                // check further down then sets the entry's visibility and locks weightEntry.
                checkB.CheckedChanged += CheckBRefused_CheckedChanged;
                stackrefused.Children.Add(checkB);
                Label labelRefused = addElements.addLabels("Refused", "#000000", 8); labelRefused.FontAttributes = FontAttributes.Bold;
                labelRefused.VerticalTextAlignment = TextAlignment.Center;
                stackrefused.Children.Add(labelRefused);


                if (isRefused)
                {
                    checkB.IsChecked = true;
                }
                // The reason entry starts hidden. It appears when Refused is ticked, or at load
                // when a saved reason exists.
                entryRefused = new Entry()
                {
                    Text = strReasonRefused,
                    Placeholder = "Reason",
                    IsVisible = false,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                // A saved reason shows the entry and disables weight input, matching the
                // ticked-checkbox state.
                if (!string.IsNullOrWhiteSpace(strReasonRefused))
                {
                    entryRefused.IsVisible = true;
                    weightEntry.IsEnabled = false;
                }
                stackrefused.Children.Add(entryRefused);

                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(stackrefused, 0, i); i++;


                #endregion

                // picker2's Yes/No items are the option list for every yes/no group below and for
                // the profile-picture group.
                picker2 = new Xamarin.Forms.Picker() { Title = "Select" };
                picker2.Items.Add("Yes"); picker2.Items.Add("No");

                Label l4 = addElements.addLabels("Weight Monitoring Schedule", "#000000", 8);
                if (z > 0)
                {
                    l4.TextColor = Color.Red;
                }
                l4.FontAttributes = FontAttributes.Bold; l4.VerticalTextAlignment = TextAlignment.Center;
                picker3 = new Xamarin.Forms.Picker() { Title = "Select" };
                // These are the six weight-schedule options. The saved weightSchedule string
                // preselects one of them only when it matches an option text.
                picker3.Items.Add("Daily"); picker3.Items.Add("Weekly"); picker3.Items.Add("Waived/PRN"); picker3.Items.Add("Waived/Refused"); picker3.Items.Add("Not Required"); picker3.Items.Add("Unable to weight");
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(weightSchedule))
                {
                    listPicker1.Add(weightSchedule);
                }
                weightMonitor = radioGroup.createRadioGroup(picker3.Items.ToList(), listPicker1, radioBtn, "weightSchedule");
                createLayout(l4, weightMonitor);


                Label l5 = addElements.addLabels("If split shift, monitor weight on which shift.", "#000000", 8);
                l5.FontAttributes = FontAttributes.Bold; l5.VerticalTextAlignment = TextAlignment.Center;
                if (z > 0)
                {
                    l5.TextColor = Color.Red;
                }
                picker4 = new Xamarin.Forms.Picker() { Title = "Select" };
                picker4.Items.Add("AM"); picker4.Items.Add("PM"); picker4.Items.Add("All Shifts"); picker4.Items.Add("Waived"); picker4.Items.Add("N/A");
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(splitShift))
                {
                    listPicker1.Add(splitShift);
                }
                splitShiftSchedule = radioGroup.createRadioGroup(picker4.Items.ToList(), listPicker1, radioBtn, "splitShift");
                createLayout(l5, splitShiftSchedule);


                Label l6 = addElements.addLabels("Rapport with Client/Family is Adequate?", "#000000", 8);
                l6.FontAttributes = FontAttributes.Bold; l6.VerticalTextAlignment = TextAlignment.Center;


                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(clientRapport))
                {
                    listPicker1.Add(clientRapport);
                }
                gridRapport = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l6, gridRapport);


                Label l7 = addElements.addLabels("Client makes appropriate decisions?", "#000000", 8);
                l7.FontAttributes = FontAttributes.Bold; l7.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(clientDecision))
                {
                    listPicker1.Add(clientDecision);
                }
                gridDecision = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l7, gridDecision);



                Label l8 = addElements.addLabels("Client receives nursing care?", "#000000", 8);
                l8.FontAttributes = FontAttributes.Bold; l8.VerticalTextAlignment = TextAlignment.Center;

                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strNursingCare))
                {
                    listPicker1.Add(strNursingCare);
                }
                gridNursingCare = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l8, gridNursingCare);


                Label l9 = addElements.addLabels("Provider Assessment completed by an RN?", "#000000", 8);
                l9.FontAttributes = FontAttributes.Bold; l9.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strProvAssessment))
                {
                    listPicker1.Add(strProvAssessment);
                }
                gridProvAssessment = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l9, gridProvAssessment);



                Label l10 = addElements.addLabels("Plan of Care initialized and discussed with client?", "#000000", 8);
                l10.FontAttributes = FontAttributes.Bold; l10.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strPCInit))
                {
                    listPicker1.Add(strPCInit);
                }
                gridPCInit = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l10, gridPCInit);

                Label l11 = addElements.addLabels("Schedule discussed with client?", "#000000", 8);
                l11.FontAttributes = FontAttributes.Bold; l11.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strScheduleDiscussed))
                {
                    listPicker1.Add(strScheduleDiscussed);
                }
                gridScheduleDiscussed = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l11, gridScheduleDiscussed);


                Label l13 = addElements.addLabels("Nurse will follow up every 60-62 days?", "#000000", 8);
                l13.FontAttributes = FontAttributes.Bold; l13.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strNurseFollow))
                {
                    listPicker1.Add(strNurseFollow);
                }
                gridNurseFollow = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l13, gridNurseFollow);


                Label l14 = addElements.addLabels("Client was given contact number for provider?", "#000000", 8);
                l14.FontAttributes = FontAttributes.Bold; l14.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strProviderNo))
                {
                    listPicker1.Add(strProviderNo);
                }
                gridProviderNo = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l14, gridProviderNo);


                Label l15 = addElements.addLabels("Client verbalized understanding of services and frequency of services", "#000000", 8);
                l15.FontAttributes = FontAttributes.Bold; l15.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strClientVerbalize))
                {
                    listPicker1.Add(strClientVerbalize);
                }
                gridClientVerbalize = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l15, gridClientVerbalize);


                Label l16 = addElements.addLabels("Client was given copies of all consent forms signed?", "#000000", 8);
                l16.FontAttributes = FontAttributes.Bold; l16.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strConsentCopy))
                {
                    listPicker1.Add(strConsentCopy);
                }
                gridConsentCopy = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "isRapport");
                createLayout(l16, gridConsentCopy);


                Label l17 = addElements.addLabels("Client picture was taken?", "#000000", 8);
                l17.FontAttributes = FontAttributes.Bold; l17.VerticalTextAlignment = TextAlignment.Center;
                listPicker1.Clear();
                if (!string.IsNullOrWhiteSpace(strPictureTaken))
                {
                    listPicker1.Add(strPictureTaken);
                }
                gridPictureTaken = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "PictureTaken");
                createLayout(l17, gridPictureTaken);

                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                // PhotoImage is placed right under the picture question, so a loaded or newly
                // chosen photo shows next to it.
                root.Children.Add(PhotoImage, 0, i); i++;

                Label l18 = addElements.addLabels("Set as Profile Picture", "#000000", 8);
                l18.FontAttributes = FontAttributes.Bold; l18.VerticalTextAlignment = TextAlignment.Center;
                stackProfilePic.Children.Add(l18);
                listPicker1.Clear();
                // A saved profile flag makes the row visible at load. Without one, the row appears
                // once a new photo arrives.
                if (!string.IsNullOrWhiteSpace(strProfilePic))
                {
                    listPicker1.Add(strProfilePic);
                    stackProfilePic.IsVisible = true;
                }
                gridProfilePic = radioGroup.createRadioGroup(picker2.Items.ToList(), listPicker1, radioBtn, "ProfilePicture");
                stackProfilePic.Children.Add(gridProfilePic);

                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(stackProfilePic, 0, i); i++;


                StackLayout s1 = new StackLayout() { Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 20, 0) };
                CheckBox checkBoxNoDiagnosis = new CheckBox { Visual = VisualMarker.Material, HeightRequest = 30, WidthRequest = 30, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                s1.Children.Add(checkBoxNoDiagnosis);
                Label l = addElements.addLabels("No corresponding Diagnosis for Weight", "#000000", 8);
                l.FontAttributes = FontAttributes.Bold; l.VerticalTextAlignment = TextAlignment.Center;
                s1.Children.Add(l);


                // Setting IsChecked from false to true raises CheckedChanged, which sets the same
                // state. Setting it to false when it is already false raises nothing, so both
                // branches also set stackDiagnosis.IsVisible directly.
                checkBoxNoDiagnosis.CheckedChanged += CheckBNoDX_CheckedChanged;
                if (strNoDX)
                {
                    checkBoxNoDiagnosis.IsChecked = true; stackDiagnosis.IsVisible = false;
                }
                else {
                    checkBoxNoDiagnosis.IsChecked = false; stackDiagnosis.IsVisible = true;
                }
                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(s1, 0, i); i++;


                Label l19 = addElements.addLabels("1st corresponding Diagnosis for weight", "#000000", 8);
                l19.FontAttributes = FontAttributes.Bold; l19.VerticalTextAlignment = TextAlignment.Center;
                stackDiagnosis.Children.Add(l19);
                // When no diagnoses were loaded, a placeholder item is appended to each picker so
                // neither shows empty.
                if (dxList.Count <= 0)
                {
                    dxPicker1.Items.Add("Diagnosis not found.");
                    dxPicker2.Items.Add("Diagnosis not found.");
                }
                stackDiagnosis.Children.Add(dxPicker1);


                Label l20 = addElements.addLabels("2nd corresponding Diagnosis for weight", "#000000", 8);
                l20.FontAttributes = FontAttributes.Bold; l20.VerticalTextAlignment = TextAlignment.Center;
                stackDiagnosis.Children.Add(l20);
                stackDiagnosis.Children.Add(dxPicker2);

                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(stackDiagnosis, 0, i); i++;


                Button addBtn = new Button() { Text = "SAVE", FontAttributes = FontAttributes.Bold };
                addBtn.TextColor = Color.White; addBtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                addBtn.BackgroundColor = Color.FromHex("#FF5A09");
                addBtn.Margin = new Thickness(10, 10, 10, 10);

                addBtn.HorizontalOptions = LayoutOptions.Fill;
                addBtn.HeightRequest = 40;
                // iOS gets a larger font, while Android gets a taller button instead.
                if (Device.RuntimePlatform == "iOS")
                {
                    addBtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    addBtn.HeightRequest = 60;
                }
                addBtn.Clicked += Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(addBtn, 0, i); i++;

                // The form replaces the indicator only here, once every row exists.
                Content = new ScrollView { Content = root };
            }
            catch (Exception e1) { }

        }

        /// <summary>
        /// Keeps strNoDX and stackDiagnosis in step. Ticked hides the pickers, and Addbtn_Clicked
        /// then skips both diagnosis keys.
        /// </summary>
        private void CheckBNoDX_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (((CheckBox)sender).IsChecked) { strNoDX = true;stackDiagnosis.IsVisible = false; } else { strNoDX = false;stackDiagnosis.IsVisible = true;}
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Posts the client and nurse ids. On "102" it appends each diagnosis name of the first
        /// list entry to the dxList field, without clearing it first. The names reach the page
        /// through dxList, which SetPickersData and the placeholder check read. The parameter
        /// shadows the clientIndex field.
        /// </summary>
        public async Task<List<string>> GetDiagnosisName(int clientIndex)
        {
            List<string> listDx = new List<string>();
            using (HttpClient client = new HttpClient())
            {
                JObject oJsonObject = new JObject();
                oJsonObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]); oJsonObject.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());

                string strRequestBody = "application/json";
                HttpResponseMessage responseNew = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CareClientDiagnosisWS/getCareClientDiagnosis",
                                                                          new StringContent(oJsonObject.ToString(), Encoding.UTF8, strRequestBody));

                responseNew.EnsureSuccessStatusCode();
                string strResponseBody = await responseNew.Content.ReadAsStringAsync();
                Diagnoses_Rec.JsonGetResponseDiagnosis jsonResponse = JsonConvert.DeserializeObject<Diagnoses_Rec.JsonGetResponseDiagnosis>(strResponseBody);
                string strResponseCode = jsonResponse.ResponseCode;
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientDiagnosisWS/getCareClientDiagnosis", new Properties { { "User Email", Settings.Email }, { "Response Code ", jsonResponse.ResponseCode } });
                if (strResponseCode.Equals("102"))
                {
                    // Only jsonResponse.list[0] is read. An empty list throws
                    // ArgumentOutOfRangeException here, and getClientsAppearance's catch swallows
                    // it.
                    foreach (Diagnoses_Rec.SingleDx singleDx in jsonResponse.list[0].diagnosisList)
                    {
                        dxList.Add(singleDx.diagnosis);
                    }
                }
            }
            return listDx;
        }

        /// <summary>
        /// Ticking Refused shows the reason entry, disables weight input and blanks it, so
        /// Addbtn_Clicked omits the weight key. Unticking hides the reason entry and re-enables
        /// weight, but keeps the typed reason.
        /// </summary>
        private void CheckBRefused_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (((CheckBox)sender).IsChecked) { entryRefused.IsVisible = true; weightEntry.IsEnabled = false; weightEntry.Text = ""; isRefused = true; } else { entryRefused.IsVisible = false; isRefused = false; weightEntry.IsVisible = true; weightEntry.IsEnabled = true; }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Both pickers share dxList as their ItemsSource, then each gets its saved diagnosis name
        /// as SelectedItem. The indicator is stopped here, before the form is built. It stays as
        /// Content until the form replaces it.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                if (dxList.Count > 0)
                {
                    dxPicker1.Items.Clear(); dxPicker2.Items.Clear();
                    dxPicker1.ItemsSource = dxList;
                    dxPicker2.ItemsSource = dxList;
                    dxPicker2.SelectedItem = twoDx;
                    dxPicker1.SelectedItem = firstDx;
                }
                else
                {
                    dxPicker1.Items.Clear(); dxPicker2.Items.Clear();
                    dxPicker1.Items.Add("Diagnosis list not found.");
                    dxPicker2.Items.Add("Diagnosis list not found.");
                }
            }
            catch (Exception ex)
            { }

            indicator.IsRunning = false; indicator.IsVisible = false;

        }


        private void RadioBtn_Tapped(object sender, EventArgs e)
        {
            StackLayout clickedStackLayout = (StackLayout)sender;

            Grid parent = (Grid)clickedStackLayout.Parent;
            int tappedIndex = parent.Children.IndexOf(clickedStackLayout);
            Image tappedRadio = (Image)clickedStackLayout.Children[0];

            if (tappedRadio.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                tappedRadio.Source = "NU_radio_unchecked.png";
            }
            else
            {

                for (int i = 0; i < parent.Children.Count; i++)
                {
                    Image radioImg = (Image)((StackLayout)parent.Children[i]).Children[0];
                    if (i == tappedIndex)
                    {
                        radioImg.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        radioImg.Source = "NU_radio_unchecked.png";
                    }
                }


            }
        }
        /// <summary>
        /// Each radio row is a StackLayout inside a Grid, holding an Image at index 0 and a value
        /// Label at index 1, and the casts rely on that shape. Tapping the checked row unchecks it
        /// and leaves the group with no answer. Tapping another row checks it and unchecks all
        /// siblings, then runs the branch for the parent grid's ClassId.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout clickedStackLayout = (StackLayout)sender;
            Label lblValue = (Label)clickedStackLayout.Children[1];
            Grid parent = (Grid)clickedStackLayout.Parent;
            int tappedIndex = parent.Children.IndexOf(clickedStackLayout);
            Image tappedRadio = (Image)clickedStackLayout.Children[0];
            // FileImageSource.ToString returns "File: " followed by the file name, so the checked
            // state is detected by comparing against this text.
            if (tappedRadio.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                tappedRadio.Source = "NU_radio_unchecked.png";
                if (parent.ClassId.Equals("isOxygen"))
                {
                    st1.IsVisible = false;
                }
                else if (parent.ClassId.Equals("WNLAbnormal"))
                {
                    // For "WNLAbnormal", the detail stack is the sibling placed right after the
                    // grid in its parent StackLayout. It is shown only when "Abnormal" is picked.
                    StackLayout parentStack = (StackLayout)parent.Parent;
                    StackLayout s1 = (StackLayout)parentStack.Children[parentStack.Children.IndexOf(parent) + 1];
                    s1.IsVisible = false;
                }
            }
            else
            {

                for (int i = 0; i < parent.Children.Count; i++)
                {
                    Image radioImg = (Image)((StackLayout)parent.Children[i]).Children[0];
                    if (i == tappedIndex)
                    {
                        radioImg.Source = "NU_checked_radio.png";
                        if (parent.ClassId.Equals("isOxygen"))
                        {
                            if (lblValue.Text == "Yes")
                            {
                                st1.IsVisible = true;
                            }
                            else if (lblValue.Text == "No")
                            {
                                st1.IsVisible = false;
                                ((Entry)st1.Children[1]).Text = "";
                            }
                        }
                        else if (parent.ClassId.Equals("WNLAbnormal"))
                        {
                            StackLayout parentStack = (StackLayout)parent.Parent;
                            StackLayout s1 = (StackLayout)parentStack.Children[parentStack.Children.IndexOf(parent) + 1];
                            if (lblValue.Text == "Abnormal")
                            {
                                s1.IsVisible = true;
                            }
                            else
                            {
                                s1.IsVisible = false;
                            }
                        }
                        else if (parent.ClassId.Equals("PictureTaken"))
                        {
                            // "Yes" opens TakePicture on every tap. "No" hides the photo and drops
                            // photoStream, the bytes Addbtn_Clicked would upload.
                            if (lblValue.Text.Equals("Yes"))
                            {
                                TakePicture();

                            }
                            else
                            {
                                PhotoImage.IsVisible = false; PhotoImage.Source = null; photoStream = null;
                            }

                        }
                    }
                    else
                    {
                        radioImg.Source = "NU_radio_unchecked.png";
                    }
                }

            }
        }

        /// <summary>
        /// Asks whether to choose an existing image or take a new one, then calls the platform
        /// ImagePicker service: Android calls pass a file name and JPEG format, iOS calls pass
        /// neither. The image bytes come back later as a byte[] "ImageSelected" message.
        /// </summary>
        private void TakePicture()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    string action = await DisplayActionSheet("Add Photo", "Cancel", null, "Choose Existing", "Take Photo");

                    if (action == "Choose Existing")
                    {
                        if (Device.RuntimePlatform == "Android")
                        {
                            var get_ImageFileName = SetImageFileName();

                            DependencyService.Get<ImagePicker>().LaunchGallery(FileFormat_Enum.JPEG, get_ImageFileName);
                        }
                        else if (Device.RuntimePlatform == "iOS")
                            DependencyService.Get<ImagePicker>().BringUpPhotoGallery();
                    }
                    else if (action == "Take Photo")
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (Device.RuntimePlatform == "Android")
                            {
                                var get_ImageFileName = SetImageFileName();

                                DependencyService.Get<ImagePicker>().LaunchCamera(FileFormat_Enum.JPEG, get_ImageFileName);
                            }
                            else if (Device.RuntimePlatform == "iOS")
                            {
                                DependencyService.Get<ImagePicker>().BringUpCamera();

                            }


                        });
                    }

                });

                // The subscription is registered synchronously, while the action sheet runs inside
                // the queued lambda. It is therefore in place before any picker can send an image.
                MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", (args) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Two MemoryStreams wrap the same bytes. photoStream is kept for upload,
                        // while the FromStream factory makes a fresh stream whenever the image
                        // source needs one, so displaying never moves photoStream's position.
                        photoStream = new MemoryStream(args);
                        PhotoImage.Source = ImageSource.FromStream(() => new MemoryStream(args));
                        stackProfilePic.IsVisible = true;


                    });
                });

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// On Android this always sets App.ImageIdToSave, to the given name or to
        /// App.DefaultImageId, and returns it. On other platforms it stores and returns only a
        /// given name, and returns null otherwise. TakePicture passes no name, so Android uses the
        /// default id.
        /// </summary>
        public static string SetImageFileName(string fileName = null)
        {
            if (Device.RuntimePlatform == Device.Android)
            {

                if (fileName != null)
                    App.ImageIdToSave = fileName;
                else
                    App.ImageIdToSave = App.DefaultImageId;

                return App.ImageIdToSave;
            }
            else
            {

                if (fileName != null)
                {
                    App.ImageIdToSave = fileName;

                    return fileName;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Appends one Auto-height row to root, holding a white frame with the two views stacked
        /// vertically, then advances i. Arguments that are not Views throw InvalidCastException.
        /// Callers ignore the returned Frame.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            Frame f = new Frame
            {
                BorderColor = Color.White,
                BackgroundColor = Color.White,
                HasShadow = false,
                CornerRadius = 0,
                Padding = 0
            };
            StackLayout layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 20, 0)
            };
            layout.Children.Add((View)child1);
            layout.Children.Add((View)child2);

            f.Content = layout;
            root.Children.Add(f, 0, i); i = i + 1;
            return f;
        }

        public class JsonResponse
        {
            public string ResponseCode { get; set; }
            public string ResponseMessages { get; set; }
            public List<JsonGetQuestionsMand> list { get; set; }
        }

        /// <summary>
        /// This is the deserialization target for both appearance replies. Loading reads list,
        /// while saving reads only ResponseCode and ResponseMessages.
        /// </summary>
        public class JsonGetResponse
        {
            public string ResponseCode { get; set; }
            public string ResponseMessages { get; set; }
            public List<JsonGetClientsAppearance> list { get; set; }
        }
    }
}
