/*
 * Shows and saves a discharge-planning questionnaire for one client. The constructor starts
 * LoadDataSafely, which runs ServiceCallGetData: that posts the client's UUID to the
 * getDischargeInformation service, copies the returned answers into the str* fields and then calls
 * createUI, which turns them into radio groups and text boxes stacked one per row in the shared
 * root grid. While a service call is in flight, the whole page content is swapped for a single
 * activity indicator, and afterwards it is set back to a scroll view of root. The Save button runs
 * ServiceSaveData, which reads the groups and entries back and posts them to
 * addDischargeInformation. On response code "102" it also records the consents tab as done, in
 * shared lists and in the local database.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using System.Threading.Tasks;
using QualaVio.Models.Responses;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using System.Net.Http.Headers;
using System.Security.Cryptography;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Discharge_Planning : ContentPage
    {

        /// <summary>
        /// Default database manager. It is used only after a successful save, to store the
        /// checked-tab record.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Becomes the entire page content while a request runs, so the form is hidden and cannot
        /// be edited or saved twice meanwhile.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// Its Tapped handler is attached in the constructor; the recognizer itself is not given to
        /// any view built here.
        /// </summary>
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();

        AddElements addElements = new AddElements();
        Button buttonSave;
        /// <summary>
        /// One recognizer shared by every radio option of every group. TappedRadio_Tapped tells the
        /// groups apart through the tapped option's parent grid.
        /// </summary>
        TapGestureRecognizer tappedRadio;
        /// <summary>
        /// Option labels handed to radioGroup.createRadioGroup. After the first group, each later
        /// group gets a freshly assigned list rather than a cleared one.
        /// </summary>
        List<string> strRadioList = new List<string>();

        /// <summary>
        /// Holds every row of the form. Rows are filled top to bottom at index i, both by
        /// createLayout and by the direct root.Children.Add calls in createUI.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        StackLayout stackChild = new StackLayout();
        /// <summary>
        /// Next free row in root. It starts at 0 and only ever increases, once per element placed.
        /// </summary>
        int i;


        /// <summary>
        /// Builds each radio group grid and later reads the chosen value back from that grid in
        /// ServiceSaveData.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// The grid* fields keep each radio group so that ServiceSaveData can ask radioGroup for
        /// its selection.
        /// </summary>
        Grid gridClientParticipate;
        /// <summary>
        /// The str* fields first hold the answers loaded from the service and seed the form.
        /// ServiceSaveData then overwrites the radio ones with the current selections.
        /// </summary>
        string strClientParticipate = "";

        string strWhyParticipate = "";

        Grid gridFamilyPresent;
        string strFamilyPresent = "";

        string strFamilyMemName = "";

        string strFamilyRelationship = "";

        Grid gridFirstPreference;
        string strFirstPreference = "";

        string strFirstPrefSpecific = "";

        Grid gridSecondPreference;
        string strSecondPreference = "";

        string strSecondPrefSpecific = "";

        Grid gridHealth;
        string strHealth = "";

        string strNotes = "";

        StackLayout stackChild1 = new StackLayout { Orientation = StackOrientation.Horizontal };
        StackLayout stackChild2 = new StackLayout { Orientation = StackOrientation.Vertical };
        /// <summary>
        /// Text box for "If no, why?". Unlike the other entries it is created with the page, not in
        /// createUI.
        /// </summary>
        Entry entry1 = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(10, 0, 10, 0), Placeholder = "Enter Here" };
        Entry entryRelation;
        Entry entryName;
        Entry entrySpecific;
        Entry entrySpecific1;
        Editor entryNotes;

        /// <summary>
        /// Position of this client in the parallel Date_Shifts lists. It is used to look up both
        /// the client UUID and the appointment id.
        /// </summary>
        int clientIndex;


        /// <summary>
        /// Builds the discharge-planning form for the client at position clientIndex in the
        /// Date_Shifts lists. ServiceCallGetData is started through LoadDataSafely without being
        /// awaited, so the constructor returns while the page still shows only the spinner. The
        /// form is built once the service replies or fails.
        /// </summary>
        public Discharge_Planning(int clientIndex)
        {


            this.clientIndex = clientIndex;
            InitializeComponent();
            // Records a screen view in analytics, keyed by the stored phone number.
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Discharge Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            dBConnection = DBConnection.DefaultManager;

            // tappedRadio must be ready before loading starts, because createUI passes it to every
            // radio group it builds.
            tappedRadio = new TapGestureRecognizer();
            tappedRadio.Tapped += TappedRadio_Tapped;

            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            LoadDataSafely();
        }

        /// <summary>
        /// Nothing awaits this async void method, so any exception from the load must be caught
        /// here or it would go unobserved by the page.
        /// </summary>
        private async void LoadDataSafely()
        {
            try
            {
                await ServiceCallGetData();
            }
            catch (Exception ex)
            {
                // Hides the spinner, which ServiceCallGetData turned on and only turns off on its
                // success path.
                indicator.IsVisible = false; indicator.IsRunning = false;
                // buttonSave is assigned near the end of createUI, so null means the form was
                // never fully built. It is then built with the str* values as they stand, which is
                // blank if the reply never arrived.
                if (buttonSave == null)
                    createUI();
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS ConsentsWS/getDischargeInformation", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
                // The alert is shown after the form is in place, so the nurse can still fill it in
                // and save.
                await DisplayAlert("Message", "Data could not be loaded", "Ok");
            }
        }
        /// <summary>
        /// ServiceSaveData catches its own exceptions and shows its own alerts, so this async void
        /// handler needs no try block.
        /// </summary>
        private async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            await ServiceSaveData();
        }

        /// <summary>
        /// Adds an auto-height row definition, stacks the two views vertically with a 20-unit side
        /// margin inside a borderless, transparent frame, places the frame in column 0 at row i and
        /// advances i. Both arguments are cast to View, so anything else throws
        /// InvalidCastException.
        /// </summary>
        public Frame createLayout(Object child1, Object child2)
        {
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            Frame f = new Frame()
            {
                BackgroundColor = Color.Transparent,
                HasShadow = false,
                BorderColor = Color.Transparent,
                CornerRadius = 0,
                Padding = 0
            };

            StackLayout stackLayout = new StackLayout { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(20, 10, 20, 0) };
            stackLayout.Children.Add((View)child1);
            stackLayout.Children.Add((View)child2);

            f.Content = stackLayout;
            // For example, the first call from createUI finds i at 0 and places the "Can client
            // participate" block in row 0, leaving i at 1 for the "If no, why?" block.
            root.Children.Add(f, 0, i);
            i++;

            return f;
        }
        /// <summary>
        /// Loads the saved discharge answers, fills the str* fields, then builds the form. Until
        /// the reply arrives, the page content is only the activity indicator. No exception is
        /// caught here. A non-success HTTP status throws at EnsureSuccessStatusCode before createUI
        /// runs; LoadDataSafely then builds the form blank.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // The page shows only the spinner until the reply is handled, or until LoadDataSafely
            // rebuilds the page after a failure.
            Content = indicator;
            indicator.IsVisible = true; indicator.IsRunning = true;
            using (var client = new HttpClient())
            {

                var content = "application/json";
                JObject jObjectData = new JObject();
                // An out-of-range clientIndex throws here, before any request is sent, and lands
                // in LoadDataSafely.
                jObjectData.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                HttpResponseMessage response = await client.PostAsync("https://api.carehome.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/getDischargeInformation", new StringContent(jObjectData.ToString(), Encoding.UTF8, content));
                // Throws HttpRequestException on any non-2xx status, so createUI is skipped and
                // LoadDataSafely builds the blank form instead.
                response.EnsureSuccessStatusCode();
                // The typed result is held as dynamic, so responseCode, responseMessage and list
                // are bound at run time against Response_Consent_Discharge.
                dynamic dataObjects = JsonConvert.DeserializeObject<Response_Consent_Discharge>(await response.Content.ReadAsStringAsync());
                indicator.IsVisible = false; indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS ConsentsWS/getDischargeInformation", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Code", dataObjects.responseCode }, { "Response Message", dataObjects.responseMessage } });
                // Only code "102" counts as saved data. Any other code leaves every str* field
                // empty, and the form opens blank.
                if (dataObjects.responseCode.Equals("102"))
                {
                    // Each entry overwrites the same fields, so with several entries the last one
                    // wins. An empty list leaves the form blank.
                    foreach (DataConsentDischarge consentDischarge in dataObjects.list)
                    {
                        strClientParticipate = consentDischarge.canPlanDischarge;
                        strWhyParticipate = consentDischarge.whyNotClientCanPlan;
                        strFamilyPresent = consentDischarge.isFamilyPresent;
                        strFamilyMemName = consentDischarge.nameOfFamilyMember;
                        strFamilyRelationship = consentDischarge.relationship;
                        strFirstPreference = consentDischarge.firstArrangement;
                        strSecondPreference = consentDischarge.secondArrangement;
                        strHealth = consentDischarge.healthPrognosis;
                        strNotes = consentDischarge.notes;
                        strFirstPrefSpecific = consentDischarge.firstSpecifics;
                        strSecondPrefSpecific = consentDischarge.secondSpecifics;
                    }
                }
                // createUI runs after the fields are filled, because it reads them as the default
                // selections and entry texts.
                createUI();
            }

        }

        /// <summary>
        /// Builds every question in a fixed order, one element per row of root. Starting from i = 0
        /// the rows run: 0 client participation, 1 why not, 2 family present, 3 name, 4
        /// relationship, 5 "First Preference" heading, 6 arrangement, 7 specifics, 8 "Second
        /// Preference" heading, 9 arrangement, 10 specifics, 11 prognosis, 12 past-preferences
        /// link, 13 notes, 14 past-notes link and 15 Save.
        /// </summary>
        private void createUI()
        {
            // Adds one row definition ahead of the first createLayout call, which adds its own as
            // well.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Label label = addElements.addLabels("Can client participate in the discharge planning process?", "#000000", 10);

            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            strRadioList.Add("Yes");
            strRadioList.Add("No");

            List<String> defaultValue = new List<string>();

            // An empty or whitespace saved value leaves defaultValue empty, so the group opens
            // with no option preselected. Otherwise the saved text is passed as the one default.
            if (!string.IsNullOrWhiteSpace(strClientParticipate))
            {
                defaultValue.Add(strClientParticipate);
            }

            gridClientParticipate = radioGroup.createRadioGroup(strRadioList, defaultValue, tappedRadio, "clientParticipate");
            createLayout(label, gridClientParticipate);

            label = addElements.addLabels("If no, why?", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            entry1.Text = strWhyParticipate;
            createLayout(label, entry1);

            strRadioList = new List<string>();
            strRadioList.Add("Yes");
            strRadioList.Add("No");

            label = addElements.addLabels("Is family present and participating in the planning process?", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            // The same defaultValue list is reused for each group and cleared first, so a previous
            // group's answer never carries over.
            defaultValue.Clear();
            if (!string.IsNullOrWhiteSpace(strFamilyPresent))
            {
                defaultValue.Add(strFamilyPresent);
            }
            gridFamilyPresent = radioGroup.createRadioGroup(strRadioList, defaultValue, tappedRadio, "familyPresent");
            createLayout(label, gridFamilyPresent);

            label = addElements.addLabels("Name of family member", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;


            entryName = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(10, 0, 10, 0), Placeholder = "Enter Here" };
            entryName.Text = strFamilyMemName;

            createLayout(label, entryName);

            label = addElements.addLabels("Relationship", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            entryRelation = new Entry();
            entryRelation.Text = strFamilyRelationship;
            entryRelation.HorizontalOptions = LayoutOptions.FillAndExpand;
            entryRelation.Margin = new Thickness(10, 0, 10, 0);
            entryRelation.Placeholder = "Enter Here";

            createLayout(label, entryRelation);
            //*************************First Arrangement*****************************


            label = addElements.addLabels("First Preference", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            label.Margin = new Thickness(10, 10, 10, 0);
            // Section headings go straight into root without a createLayout frame and take a row
            // of their own, row 5 here.
            root.Children.Add(label, 0, i);
            i++;
            label = addElements.addLabels("Choice of Arrangement", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            strRadioList = new List<string>();
            strRadioList.Add("Family");
            strRadioList.Add("Nursing Home");
            strRadioList.Add("Community Arrangements");
            strRadioList.Add("Private Company");
            strRadioList.Add("PCP Determination");


            defaultValue.Clear();
            if (!string.IsNullOrWhiteSpace(strFirstPreference))
            {
                defaultValue.Add(strFirstPreference);
            }
            // The group receives the key "FirstPreference" and the same five arrangement options
            // as the second preference.
            gridFirstPreference = radioGroup.createRadioGroup(strRadioList, defaultValue, tappedRadio, "FirstPreference");
            createLayout(label, gridFirstPreference);


            label = addElements.addLabels("Specifics", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            entrySpecific = new Entry();
            entrySpecific.Text = strFirstPrefSpecific;
            entrySpecific.HorizontalOptions = LayoutOptions.FillAndExpand;
            entrySpecific.Margin = new Thickness(10, 0, 10, 0);
            entrySpecific.Placeholder = "Enter Here";

            createLayout(label, entrySpecific);

            //*************************Second Arrangement*****************************


            label = addElements.addLabels("Second Preference", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            label.Margin = new Thickness(10, 10, 10, 0);
            // Same pattern as the first heading. This heading lands in row 8.
            root.Children.Add(label, 0, i);
            i++;
            label = addElements.addLabels("Choice of Arrangement", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            strRadioList = new List<string>();
            strRadioList.Add("Family");
            strRadioList.Add("Nursing Home");
            strRadioList.Add("Community Arrangements");
            strRadioList.Add("Private Company");
            strRadioList.Add("PCP Determination");

            defaultValue.Clear();
            if (!string.IsNullOrWhiteSpace(strSecondPreference))
            {
                defaultValue.Add(strSecondPreference);
            }

            gridSecondPreference = radioGroup.createRadioGroup(strRadioList, defaultValue, tappedRadio, "SecondPreference");
            createLayout(label, gridSecondPreference);

            label = addElements.addLabels("Specifics", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            entrySpecific1 = new Entry();
            entrySpecific1.Text = strSecondPrefSpecific;
            entrySpecific1.HorizontalOptions = LayoutOptions.FillAndExpand;
            entrySpecific1.Margin = new Thickness(10, 0, 10, 0);
            entrySpecific1.Placeholder = "Enter Here";

            createLayout(label, entrySpecific1);


            label = addElements.addLabels("Client's Health Prognosis", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            strRadioList = new List<string>();
            strRadioList.Add("Good");
            strRadioList.Add("Fair");
            strRadioList.Add("Poor");
            strRadioList.Add("Guarded");


            defaultValue.Clear();
            if (!string.IsNullOrWhiteSpace(strHealth))
            {
                defaultValue.Add(strHealth);
            }
            // Prognosis has four options, each offered as a single-choice radio group.
            gridHealth = radioGroup.createRadioGroup(strRadioList, defaultValue, tappedRadio, "Health");
            createLayout(label, gridHealth);



            Label pastPref = addElements.addLabels("Past Preferences", "#000000", 10);
            // Larger, underlined italic text makes this label read as a link. Its tap opens the
            // past-preferences history.
            pastPref.FontSize = pastPref.FontSize + 3; pastPref.TextDecorations = TextDecorations.Underline; pastPref.FontAttributes = FontAttributes.Italic;
            pastPref.Margin = new Thickness(20, 10, 20, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(pastPref, 0, i);
            i++;
            var tapGesturePreferenceChanges = new TapGestureRecognizer();
            tapGesturePreferenceChanges.Tapped += TapGesturePreferenceChanges_Tapped;
            pastPref.GestureRecognizers.Add(tapGesturePreferenceChanges);


            label = addElements.addLabels("Notes", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;

            label.FontAttributes = FontAttributes.Bold;
            // The editor grows as text is entered, so long notes are not clipped to one line.
            entryNotes = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
            entryNotes.Text = strNotes;

            entryNotes.HorizontalOptions = LayoutOptions.FillAndExpand;
            entryNotes.Placeholder = "Enter Here";

            // The frame draws a light border around the editor, which has none of its own here.
            Frame entryframe = new Frame()
            {
                CornerRadius = 0,
                BorderColor = Color.FromHex("#f0efed"),
                HasShadow = false,
                BackgroundColor = Color.Transparent,
            };

            entryframe.Content = entryNotes;

            createLayout(label, entryframe);

            Label pastNotes = addElements.addLabels("View Past Notes", "#000000", 10);
            pastNotes.FontSize = pastNotes.FontSize + 3; pastNotes.TextDecorations = TextDecorations.Underline; pastNotes.FontAttributes = FontAttributes.Italic;
            pastNotes.Margin = new Thickness(20, 10, 20, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(pastNotes, 0, i);
            i++;
            var tapGestureNotes = new TapGestureRecognizer();
            tapGestureNotes.Tapped += TapGestureNotes_Tapped;
            pastNotes.GestureRecognizers.Add(tapGestureNotes);

            // Tablets get a larger font (25 against 20) and a taller button (60 against 40); all
            // other settings match.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                buttonSave = addElements.addButtons("Save", "#000000", 25);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.HeightRequest = 60;
            }
            else
            {
                buttonSave = addElements.addButtons("Save", "#000000", 20);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.HeightRequest = 40;
            }
            // Save takes the last row, row 15 when built from i = 0.
            root.Children.Add(buttonSave, 0, i);
            i++;

            // Replaces the content with a scroll view of root. This is the point where the form
            // becomes visible.
            Content = new ScrollView { Content = root };

        }

        private void TapGesturePreferenceChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                // PushAsync is not awaited, so the catch only sees exceptions thrown before the
                // navigation task is returned.
                Navigation.PushAsync(new PastNotesHistory.PastPreferencesHistory(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class", "Discharge_Planning/TapGesturePreferenceChanges_Tapped" } });
            }
        }

        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            // Assumes each option is a StackLayout sitting directly in its group's Grid, with the
            // radio Image as its first child. Any other shape throws InvalidCastException, which
            // nothing here catches.
            StackLayout stack = (StackLayout)sender;
            Grid grid = (Grid)stack.Parent;

            int selIndex = grid.Children.IndexOf(stack);
            Image imgNew = (Image)stack.Children[0];

            // A file image source prints as "File: " followed by the file name. Tapping an option
            // that is already checked therefore just unchecks it, leaving that group with no
            // selection.
            if (imgNew.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                imgNew.Source = "NU_radio_unchecked.png";
                return;
            }

            // Checks the tapped option and unchecks every other option in the same grid. For
            // example, in the prognosis group, tapping the option at index 2 checks it and
            // unchecks indexes 0, 1 and 3.
            for (int i = 0; i < grid.Children.Count; ++i)
            {
                Image img = (Image)((StackLayout)grid.Children[i]).Children[0];

                if (i == selIndex)
                {
                    img.Source = "NU_checked_radio.png";
                }
                else
                {
                    img.Source = "NU_radio_unchecked.png";
                }

            }
        }

        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Toggles between the two checkbox images. An image whose source is neither of
                // these names is left unchanged.
                StackLayout stack = (StackLayout)sender;

                Image img = (Image)stack.Children[0];

                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";
                }

            }
            catch (Exception)
            {
                Image img = (Image)sender;
                if (img.ClassId.Equals("diagnosis"))
                {

                }

                else if (img.ClassId.Equals("devices"))
                {

                }

            }
        }

        /// <summary>
        /// Collects the form into a request, posts it, and on code "102" counts the consents tab as
        /// done. Failures anywhere in this method are tracked, the form is shown again and the
        /// nurse is told that the data was not saved.
        /// </summary>
        public async Task ServiceSaveData()
        {

            // Hides the form behind the spinner for the whole save. Every path below puts the form
            // back.
            Content = indicator;
            indicator.IsVisible = true; indicator.IsRunning = true;

            try
            {
                Req_Consent_Discharge dataJson = new Req_Consent_Discharge();
                dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];

                // Throws KeyNotFoundException if no "nurseId" has been stored. The outer catch
                // then reports "Data not saved".
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();

                // From here on, the str* fields reflect what is on screen, not what the service
                // returned.
                strClientParticipate = await radioGroup.GetSelectedValue(gridClientParticipate);
                strFamilyPresent = await radioGroup.GetSelectedValue(gridFamilyPresent);
                strFirstPreference = await radioGroup.GetSelectedValue(gridFirstPreference);
                strSecondPreference = await radioGroup.GetSelectedValue(gridSecondPreference);
                strHealth = await radioGroup.GetSelectedValue(gridHealth);

                // A blank selection leaves the request property at its default instead of sending
                // an empty string.
                if (!string.IsNullOrWhiteSpace(strClientParticipate))
                {
                    dataJson.canPlanDischarge = strClientParticipate;
                }


                if (!string.IsNullOrWhiteSpace(strFamilyPresent))
                {
                    dataJson.isFamilyPresent = strFamilyPresent;
                }
                if (!string.IsNullOrWhiteSpace(strFirstPreference))
                {
                    dataJson.firstArrangement = strFirstPreference;
                }
                if (!string.IsNullOrWhiteSpace(strSecondPreference))
                {
                    dataJson.secondArrangement = strSecondPreference;
                }
                if (!string.IsNullOrWhiteSpace(strHealth))
                {
                    dataJson.healthPrognosis = strHealth;
                }

                try
                {
                    // Text is copied as it is, so an empty entry may send null. The try only
                    // matters if the entry field itself is null.
                    dataJson.whyNotClientCanPlan = entry1.Text;
                }
                catch (Exception)
                {
                    dataJson.whyNotClientCanPlan = "";
                }
                try
                {
                    dataJson.nameOfFamilyMember = entryName.Text;
                }
                catch (Exception)
                {
                    dataJson.nameOfFamilyMember = "";
                }
                try
                {
                    dataJson.relationship = entryRelation.Text;
                }
                catch (Exception)
                {
                    dataJson.relationship = "";
                }
                try
                {
                    dataJson.firstSpecifics = entrySpecific.Text;
                }
                catch (Exception)
                {
                    dataJson.relationship = "";
                }
                try
                {
                    dataJson.secondSpecifics = entrySpecific1.Text;
                }
                catch (Exception)
                {
                    dataJson.relationship = "";
                }
                try
                {
                    dataJson.notes = entryNotes.Text;
                }
                catch (Exception)
                {

                }

                // A new HttpClient is created for this one request and disposed at the end of the
                // block.
                using (var client = new HttpClient())
                {
                    var content = "application/json";
                    var weburl = "";
                    weburl = "https://api.carehome.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/addDischargeInformation";

                    HttpResponseMessage response = await client.PostAsync(weburl, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, content));
                    JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    // A non-2xx status throws here and goes to the outer catch, which shows "Data
                    // not saved".
                    response.EnsureSuccessStatusCode();
                    dynamic dataObject = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                    var responseObj = dataObject.responseCode;
                    indicator.IsVisible = false; indicator.IsRunning = false;
                    // The form is restored before the alerts, so it is visible behind them.
                    Content = new ScrollView { Content = root };
                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS ConsentsWS/addDischargeInformation", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Code", dataObject.responseCode }, { "Response Message", dataObject.responseMessage } });
                    // "102" is the only success code. Any other code keeps the form as entered and
                    // reports "Data not saved".
                    if (responseObj.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        // Errors in the tab bookkeeping below are swallowed, so the success alert
                        // that was already shown stands.
                        try
                        {
                            // Each successful save adds one, so saving twice from a count of 0
                            // leaves ConsentsCount at 2. That value is stored as examTabCount.
                            RecurringAssessment_Home.ConsentsCount += 1;
                            CheckTabsModel checkTabsModel = new CheckTabsModel();

                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.examTabCount = RecurringAssessment_Home.ConsentsCount;
                            addCheckTabs.tabName = "Consent_Discharge";
                            checkTabsModel.DataList.Add(addCheckTabs);

                            // The shared AllTabsList gains an entry on every successful save, and
                            // the stored table row refers to that whole list.
                            AssessmentsView.AllTabsList.Add(addCheckTabs);


                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "Consent_Discharge",
                                AppointmentId = QualaVio.Views.Home.Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList,
                            };

                            // Persists the checked-tab record for this appointment in the local
                            // database.
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);

                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the method ends here: it is tracked in analytics, the form is
                // restored and the nurse is told nothing was saved.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS ConsentsWS/addDischargeInformation", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
                indicator.IsVisible = false; indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// Records the tap, runs GetNotesHistory for "discharge" and only then opens ViewPastNotes.
        /// If the history call throws, navigation is skipped and the exception is tracked.
        /// </summary>
        private async void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Discharge Plan Past Notes", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });

                NurseNotes_History history = new NurseNotes_History(clientIndex, "discharge");
                // Awaited, so this call finishes before the past-notes page is pushed.
                await history.GetNotesHistory("discharge");

                await Navigation.PushAsync(new ViewPastNotes(clientIndex));

            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class", "Discharge_Planning/TapGestureNotes_Tapped" } });
            }
        }
    }
}
