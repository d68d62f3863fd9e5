/*
 * Shows a checklist of service policies for one client, loads which ones were already marked from
 * a web service, and posts the ticked ones back. The constructor starts ServiceCallGetData without
 * awaiting it. That call swaps the page content for a spinner, fetches the saved policy names and
 * hands them to createUI. createUI builds the checkbox group, the holiday labels and the Save
 * button into the shared grid root. Saving reads the ticked boxes from stackPolicies, so it
 * depends on createUI having run first, and the field i tracks the next free grid row as each
 * piece is added to root.
 */
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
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
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Response_Status = QualaVio.Models.Request_Model.Response_Status;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Policies : ContentPage
    {
        List<string> strRadioList = new List<string>();
        /// <summary>
        /// Builds the checkbox group in createUI and reads its ticked values back in
        /// ServiceSaveData, so the same instance serves both steps.
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();
        DBConnection dBConnection;
        /// <summary>
        /// Shown alone as page content during each service call; the grid is restored afterwards by
        /// setting Content to a ScrollView around root.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        /// <summary>
        /// Passed to createCheckboxGroupOne; its Tapped handler, set in the constructor, toggles
        /// the tapped row's image.
        /// </summary>
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        AddElements addElements = new AddElements();
      
        /// <summary>
        /// Its handler, wired in the constructor, expects the sender to be a StackLayout whose
        /// parent is a Grid made only of such rows.
        /// </summary>
        TapGestureRecognizer tappedRadio = new TapGestureRecognizer();
        Button buttonSave;
        /// <summary>
        /// Single-column grid holding every section of the page; rows are filled from the top using
        /// the counter i.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        StackLayout stackChild = new StackLayout();
        /// <summary>
        /// Next free row in root; createLayout and createUI place a view at this row and then
        /// increment it.
        /// </summary>
        int i = 0;
        /// <summary>
        /// stackPolicies is assigned in createUI to the checkbox group and read by ServiceSaveData
        /// to get the ticked policy texts.
        /// </summary>
        StackLayout stackPolicies, stackChild1, stackChild2;
        Entry entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(10, 0, 10, 0), Placeholder = "Enter Here" };
        /// <summary>
        /// Index into the Date_Shifts arrays for the client UUID and the appointment id, so it must
        /// be in range for both loading and saving.
        /// </summary>
        int clientIndex = 0;
        public Policies(int clientIndex)
        {

            this.clientIndex = clientIndex;
            InitializeComponent();

            Analytics.Client.Screen(Settings.MobilePhone, "Policies Screen", new Properties() { { "type", "QualaVio App" } });

            dBConnection = DBConnection.DefaultManager;
            stackChild1 = new StackLayout { Orientation = StackOrientation.Vertical };
            stackChild2 = new StackLayout { Orientation = StackOrientation.Horizontal };
            tappedRadio.Tapped += TappedRadio_Tapped;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            // Not awaited: the constructor returns while the request runs, and the page shows the
            // spinner until the call finishes or fails.
            ServiceCallGetData();
        }

        /// <summary>
        /// An async void handler cannot hand an exception to a caller, so anything escaping
        /// ServiceSaveData is swallowed here; ServiceSaveData catches and reports its own failures
        /// first.
        /// </summary>
        async void ButtonSave_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                await ServiceSaveData();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Wraps two views in a grey frame around a vertical stack, adds an auto-height row and
        /// places the frame at row i before advancing it. Both arguments must be Views or the casts
        /// throw.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            Frame frame = new Frame
            {
                BorderColor = Color.FromHex("#f0efed"),
                BackgroundColor = Color.FromHex("#f0efed"),
                HasShadow = false,
                CornerRadius = 0f,
                Padding = 0,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(20, 10, 20, 0),
                    Children = { (View)child1, (View)child2 }
                }
            };
            root.Children.Add(frame, 0, i);
            i++;
            return frame;
        }
        /// <summary>
        /// Tapping a checked radio unchecks it, leaving no option checked; tapping an unchecked one
        /// checks it and unchecks its siblings, so at most one stays checked.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {


            StackLayout stacklayout = (StackLayout)sender;
            Grid grid = (Grid)stacklayout.Parent;
            // Position of the tapped row among its siblings, used below to decide which image gets
            // the checked file.
            int checkedRadio = grid.Children.IndexOf(stacklayout);

            Image image = (Image)(stacklayout.Children[0]);
            // A FileImageSource prints as "File: " plus its file name, so the comparison needs
            // that prefix; any other source is treated as unchecked.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Every child of the grid must be a StackLayout with an Image first, or these
                // casts throw.
                for (int j = 0; j < grid.Children.Count; j++)
                {
                    StackLayout stlayout = (StackLayout)grid.Children[j];
                    Image img = (Image)(stlayout.Children[0]);

                    if (j == checkedRadio)
                    {
                        img.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        img.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Toggles the tapped row's first image between the checked and unchecked files;
                // the arrow image and any other source leave it unchanged.
                StackLayout stkLayout = (StackLayout)sender;
                Image I = (Image)(stkLayout.Children[0]);
                if (I.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    I.Source = "NU_check_box_Checked.png";
                }
                else if (I.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    I.Source = "NU_check_box_Unchecked.png";
                }
                else if (I.Source.ToString().Equals("File: NU_arrowRight.png"))
                {
                }
            }
            catch (Exception ex)
            {
                // Reached when the sender is not a StackLayout with an Image first; the sender is
                // then read as an Image and branched on by its ClassId.
                Image I = (Image)sender;
                if (I.ClassId.Equals("diagnosis"))
                {

                }
                else if (I.ClassId.Equals("devices"))
                {

                }
            }


        }
        /// <summary>
        /// Posts the ticked policies for this client and nurse. A reply code of 102 is treated as
        /// saved, and the Consent_Policies tab is then also recorded as done in the local store.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // Replacing Content with the spinner hides the grid; both the success path and the
            // catch put it back.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                var dataJson = new Req_Consents_Policies();
                dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                // Throws when no nurseId is stored in the application properties, which sends
                // control to the outer catch.
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();


                List<string> listPolicies = new List<string>();
                // stackPolicies is assigned only in createUI, which is also where the Save button
                // is created and wired.
                listPolicies = await checkbox.GetVerticalSelectedValue(stackPolicies);

                // Each ticked text becomes one PoliciesList entry; with nothing ticked, no entries
                // are added.
                for (int j = 0; j < listPolicies.Count; j++)
                {
                    var datalistPolicies = new PoliciesList();
                    datalistPolicies.policiesName = listPolicies[j];
                    dataJson.policieList.Add(datalistPolicies);
                }
                //Pass URL of service.
                using (var httpClient = new HttpClient())
                {
                    //PAss Content-Type.
                    var content = "application/json";
                    string sValue = "";

                    sValue = "https://api.homecare.example/services/api/ConsentsWS/addPoliciesInformation";
                    //Pass data in json format in parameter.
                    var response = await httpClient.PostAsync(sValue, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, content));
                    var data = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    // A non-success status throws here and lands in the outer catch, which
                    // restores the page, logs the exception and shows an alert.
                    response.EnsureSuccessStatusCode();

                    var resContent = await response.Content.ReadAsStringAsync();
                    Response_Status json = JsonConvert.DeserializeObject<Response_Status>(resContent);
                    string responseCode = json.responseCode;

                    // The grid is put back before any alert, so it is visible behind the dialog.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS ConsentsWS/addPoliciesInformation", new Properties() { { "User Email", Settings.Email }, { "Response Code", json.responseCode }, { "Response Message", json.responseMessage } });

                    // Only the code 102 counts as saved; any other code shows the failure alert
                    // and records nothing locally.
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        // Failures in this local bookkeeping are swallowed, because the server
                        // save has already succeeded and its alert has been shown.
                        try
                        {

                            // The shared counter goes up once for each successful save, and its
                            // new value is stored as examTabCount.
                            RecurringAssessment_Home.ConsentsCount++;
                            CheckTabsModel checkTabsModel = new CheckTabsModel();

                            AddCheckTabs verticalBloodChemistryDetails = new AddCheckTabs();
                            verticalBloodChemistryDetails.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            verticalBloodChemistryDetails.isTabChecked = true;
                            verticalBloodChemistryDetails.examTabCount = RecurringAssessment_Home.ConsentsCount;
                            verticalBloodChemistryDetails.tabName = "Consent_Policies";
                            checkTabsModel.DataList.Add(verticalBloodChemistryDetails);
                            // The entry is appended to the shared AllTabsList and the whole list
                            // is written with the table row, so repeated saves add repeated
                            // entries.
                            AssessmentsView.AllTabsList.Add(verticalBloodChemistryDetails);


                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "Consent_Policies",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch (Exception ex)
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
                // Restores the grid hidden at the start, logs the stack trace and message, and
                // reports the save as failed.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };

                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS ConsentsWS/addPoliciesInformation", new Properties() { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
                await DisplayAlert("Message", "Data not saved", "Ok");
                return;
            }
        }

        /// <summary>
        /// Fetches the policy names already saved for this client and builds the page from them,
        /// whether the call succeeds or not.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            List<string> policies = new List<string>();
            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;

                using (var httpClient = new HttpClient())
                {
                    //PAss Content-Type.
                    var content = "application/json";

                    //PAss URL of service.


                    JObject obj = new JObject();
                    // The request body is a JSON object holding only careClientUUID.
                    obj.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    var response = await httpClient.PostAsync("https://api.homecare.example/services/api/ConsentsWS/getPoliciesInformation", new StringContent(obj.ToString(), Encoding.UTF8, content));

                    response.EnsureSuccessStatusCode();
                    var resContent = await response.Content.ReadAsStringAsync();
                    Response_Consent_Policies json = JsonConvert.DeserializeObject<Response_Consent_Policies>(resContent);


                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS ConsentsWS/getPoliciesInformation", new Properties() { { "User Email", Settings.Email }, { "Response Code ", json.responseCode }, { "Response Message", json.responseMessage } });

                    // Any other code skips collection, so policies stays empty and every policy is
                    // shown unticked.
                    if (json.responseCode.Equals("102"))
                    {
                        foreach (DataConsentPolicies text in json.list)
                        {
                            // The list is cleared for each entry, so only the names from the last
                            // entry in json.list survive; for example, two entries with 3 and 2
                            // names leave 2.
                            policies.Clear();
                            foreach (var policiesList in text.policieList)
                            {
                                policies.Add(policiesList.policiesName);
                            }
                        }
                    }
                    // Runs for 102 and for every other code, building the page from whatever names
                    // were collected.
                    createUI(policies);
                }
            }
            catch (Exception ex)
            {
                // Failures from the request or from parsing happen before any name is added, so in
                // those cases the page is built with every policy unticked.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                createUI(policies);

                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS ConsentsWS/getPoliciesInformation", new Properties() { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }
        /// <summary>
        /// Builds the page from top to bottom: the instruction label, the policy checkbox group, a
        /// row of holiday names and the Save button, each at the next row of root. Each policy
        /// string passed to the checkbox group is its text followed by a comma and a state word.
        /// </summary>
        void createUI(List<string> policies)
        {
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            Label label = addElements.addLabels("Please review with client all of the below Service Policies of Homecare agency. Place a checkmark next to each policy that is explained to client.", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;

            List<string> strHabits = new List<string>{"All Schedule changes must go through the Homecare agency Coordinators. Schedules cannot be changed with the aide directly.",
                "Aides are not allowed to give clients any personal information such as cell phone number email address etc. All communication should go through the Homecare agency Coordinators.",
                "Homecare agency reserves the right to conduct unannounced supervisory visits any time services are being provided.",
                "Clients should keep Care Coordinators informed of any complaints or concerns so that the issues may be addressed in a timely manner.",
                "Clients are not allowed to give any ides cash tips or to loan any aide money. Clients will not borrow any money or items from aides.",
                "Services are not extended to other members of the household unless that person is also receiving home care services.",
                "Clients are prohibited from directly contracting or employing any Homecare agency aide. Doing so will result in termination of services.",
                "Homecare agency reserves the right to charge a $30 fee for time and travel if a shift is not cancelled within 1 hour of the scheduled shift. This fee is charged directly to the client regardless of payer source.",
                "Clients receiving hourly service are not required to feed aides. Clients receiving live in service are required to provide staple food items for aides.",
                "Aides will provide light housekeeping services to the client and the client's area only. Permitted services include cleaning the kitchen bathroom living area etc.",
                "Aides are not permitted to do yard work move heavy boxes clean cars clean draperies or baseboard clean inside stove or fireplace or scrub carpets.",
                "PRIVATE PAY ONLY: Educated client that the following list of Holidays are billed at time and a half."};
            // With no saved names, every default policy gets the Unchecked suffix.
            if (policies.Count == 0)
            {
                strHabits.Clear();
                strHabits.Add("All Schedule changes must go through the Homecare agency Coordinators. Schedules cannot be changed with the aide directly.,Unchecked");
                strHabits.Add("Aides are not allowed to give clients any personal information such as cell phone number email address etc. All communication should go through the Homecare agency Coordinators.,Unchecked");
                strHabits.Add("Homecare agency reserves the right to conduct unannounced supervisory visits any time services are being provided.,Unchecked");
                strHabits.Add("Clients should keep Care Coordinators informed of any complaints or concerns so that the issues may be addressed in a timely manner.,Unchecked");
                strHabits.Add("Clients are not allowed to give any ides cash tips or to loan any aide money. Clients will not borrow any money or items from aides.,Unchecked");
                strHabits.Add("Services are not extended to other members of the household unless that person is also receiving home care services.,Unchecked");
                strHabits.Add("Clients are prohibited from directly contracting or employing any Homecare agency aide. Doing so will result in termination of services.,Unchecked");
                strHabits.Add("Homecare agency reserves the right to charge a $30 fee for time and travel if a shift is not cancelled within 1 hour of the scheduled shift. This fee is charged directly to the client regardless of payer source.,Unchecked");
                strHabits.Add("Clients receiving hourly service are not required to feed aides. Clients receiving live in service are required to provide staple food items for aides.,Unchecked");
                strHabits.Add("Aides will provide light housekeeping services to the client and the client's area only. Permitted services include cleaning the kitchen bathroom living area etc.,Unchecked");
                strHabits.Add("Aides are not permitted to do yard work move heavy boxes clean cars clean draperies or baseboard clean inside stove or fireplace or scrub carpets.,Unchecked");
                strHabits.Add("PRIVATE PAY ONLY: Educated client that the following list of Holidays are billed at time and a half.,Unchecked");
                policies = strHabits;
            }
            else
            {
                // Here i is the loop index, which hides the row-counter field inside this loop.
                for (int i = 0; i < strHabits.Count; i++)
                {
                    // A policy is ticked only when the server returned exactly the same text. For
                    // example, if only the first two texts come back, entries 0 and 1 end in
                    // ",Checked" and the other ten end in ",UnChecked".
                    var t = policies.IndexOf(strHabits[i]);

                    if (t < 0)
                    {
                        string strValue = strHabits[i];
                        // Replacing the entry in place keeps the list's length and order, so the
                        // loop index stays valid.
                        strHabits.RemoveAt(i);
                        strHabits.Insert(i, strValue + ",UnChecked");
                    }

                    else
                    {

                        string strValue = strHabits[i];
                        strHabits.RemoveAt(i);
                        strHabits.Insert(i, strValue + ",Checked");
                    }

                }
                // Server names that match no default text are dropped, since only the defaults are
                // shown.
                policies = strHabits;
            }
            // The group goes into stackChild and is framed together with the label in the next
            // row.
            stackPolicies = checkbox.createCheckboxGroupOne(policies, checkBoxBtn, "Reviews");
            stackChild.Children.Add(stackPolicies);
            createLayout(label, stackChild);

            // These names belong to the last policy, which refers to them; they are placed
            // straight into the next grid row without a frame.
            StackLayout stackHolidays = new StackLayout();
            stackHolidays.Orientation = StackOrientation.Horizontal;
            stackHolidays.Padding = new Thickness(10);
            stackHolidays.Margin = new Thickness(10, 10, 10, 10);
            label = addElements.addLabels("New Years Day", "#000000", 10);
            stackHolidays.Children.Add(label);
            label = addElements.addLabels("MLK Jr Day", "#000000", 10);
            stackHolidays.Children.Add(label);
            label = addElements.addLabels("Labor Day", "#000000", 10);
            stackHolidays.Children.Add(label);
            label = addElements.addLabels("4th of July", "#000000", 10);
            stackHolidays.Children.Add(label);
            label = addElements.addLabels("Memorial Day", "#000000", 10);
            stackHolidays.Children.Add(label);
            label = addElements.addLabels("Thanksgiving Day", "#000000", 10);
            stackHolidays.Children.Add(label);
            label = addElements.addLabels("Christmas Day", "#000000", 10);
            stackHolidays.Children.Add(label);
            root.Children.Add(stackHolidays, 0, i);
            i++;

            // Tablets get a larger font and a taller button; the rest of the button setup is
            // identical.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                buttonSave = addElements.addButtons("Save", "#000000", 25);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20, 0, 20, 0);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.HeightRequest = 60;
            }
            else
            {
                buttonSave = addElements.addButtons("Save", "#000000", 20);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20, 0, 20, 0);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.HeightRequest = 40;
            }
            // The button takes the last row, after the holiday names.
            root.Children.Add(buttonSave, 0, i);
            i++;
            Content = new ScrollView { Content = root };
        }
    }
}
