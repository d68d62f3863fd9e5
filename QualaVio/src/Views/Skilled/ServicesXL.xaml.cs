/*
 * Shows and edits a client's skilled nursing service settings: service types, schedule frequency,
 * visits per frequency and required discipline. On construction the page posts the client, nurse
 * and session token to a web service to load saved values, then builds the whole form in code
 * inside one grid, one row per element, preselecting what was loaded. Checkbox and radio images
 * toggle through the two tap handlers, and the stepper writes its value into a label. Saving reads
 * the selections back out of those same layouts, builds a request and posts it. A spinner replaces
 * the page while each call runs.
 */
using QualaVio.Models;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Plugin.Multilingual;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Skilled
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesXL : ContentPage
    {
        /// <summary>
        /// Single-column grid that holds the whole form; each element gets its own row, and the
        /// grid is wrapped in a new ScrollView whenever the spinner is taken off the page.
        /// </summary>
        Grid root;
        /// <summary>
        /// Replaced by the checkbox group built in GetSkilledServices; Addbtn_Clicked reads the
        /// checked service types from whatever layout is held here at save time.
        /// </summary>
        StackLayout serviceLayout = new StackLayout();
        /// <summary>
        /// scheduleLayout and discipline_Layout are likewise replaced by the radio groups built in
        /// GetSkilledServices and read back on save.
        /// </summary>
        Grid scheduleLayout = new Grid(), visits_Layout = new Grid(), discipline_Layout = new Grid();
        /// <summary>
        /// Becomes the page's entire Content during network calls, so the form cannot be tapped
        /// while a load or save runs.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// The same radioGroup builds and reads both the schedule and the discipline groups; the
        /// layout passed to it decides which group is read.
        /// </summary>
        Models.OtherModels.RadioGroup radioGroup = new Models.OtherModels.RadioGroup();
        Models.OtherModels.CheckboxGroup checkbox = new Models.OtherModels.CheckboxGroup();
        Models.OtherModels.AddElements addElements = new Models.OtherModels.AddElements();
        /// <summary>
        /// Replaced in GetSkilledServices by the label under "Visit Per Frequency"; its text, not
        /// the stepper's Value, is what gets saved, and "0" there means no value was loaded or
        /// chosen.
        /// </summary>
        Label stepperValue = new Label();
        /// <summary>
        /// One recognizer for all checkbox rows and one for all radio rows; their handlers expect
        /// the tapped row, a StackLayout, as sender.
        /// </summary>
        TapGestureRecognizer tappedCheckBox = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// clientIndex selects this client's id from Date_Shifts.careClientuuid; index is the next
        /// free grid row, starting at 0 and raised after each child is added.
        /// </summary>
        int clientIndex, index;
        /// <summary>
        /// Saved values from the load call, used only to preselect the form; they stay empty if the
        /// load fails or returns no data.
        /// </summary>
        string frequency = "", visitFrequency = "", requiredDiscipline = "";
        List<string> listOofServices = new List<string>();
        /// <summary>
        /// GetSkilledServices is started but not awaited, so the constructor returns with the
        /// spinner as content and the form appears when the load finishes.
        /// </summary>
        public ServicesXL(int clientIndex)
        {
            this.clientIndex = clientIndex;
            root = new Grid { Margin = new Thickness(10, 10, 10, 0) };
            InitializeComponent();
            tappedCheckBox.Tapped += CheckBoxBtn_Tapped;
            tappedRadioBtn.Tapped += TappedRadioBtn_Tapped;
            GetSkilledServices();
        }

        /**
         * Adding data 
         */
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            // The page is swapped for the spinner while saving and restored after the try block,
            // even when the save throws, because the exception is caught there.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            try
            {
                // Properties left unset stay null; default Newtonsoft serialization writes them as
                // JSON nulls rather than leaving them out.
                var dataRequest = new Request_ServicesJson();
                dataRequest.jwtToken = Settings.SessionId;
                dataRequest.careClientUuid = Date_Shifts.careClientuuid[clientIndex];
                // The indexer throws if no nurseId is stored in the application properties; the
                // catch below then shows the failure alert.
                dataRequest.nurseUuid = Application.Current.Properties["nurseId"].ToString();

                // When no service is checked, serviceList stays null instead of being sent as an
                // empty array.
                var serviceTypeList = await checkbox.GetSelectedValue(serviceLayout);
                if (serviceTypeList.Count > 0)
                {
                    List<ServiceList> listOfServices = new List<ServiceList>();

                    // Each selected label becomes one ServiceList entry, in the order
                    // GetSelectedValue returns them; checking Wound Care and Catheter Care sends
                    // two entries.
                    for (int i = 0; i < serviceTypeList.Count; i++)
                    {
                        ServiceList listOService = new ServiceList();
                        listOService.serviceType = serviceTypeList[i];
                        listOfServices.Add(listOService);
                    }

                    dataRequest.serviceList = listOfServices.ToArray();
                }

                // When value is 0 is not posting the values
                if (!stepperValue.Text.Equals("0"))
                {
                    dataRequest.visitsPerFrequency = stepperValue.Text;
                }


                // A blank result leaves scheduleFrequency null in the request.
                var scheduleType = await radioGroup.GetSelectedValue(scheduleLayout);
                if (!string.IsNullOrWhiteSpace(scheduleType))
                {
                    dataRequest.scheduleFrequency = scheduleType;
                }

                // Same helper as the schedule read, pointed at the discipline group.
                var disciplineType = await radioGroup.GetSelectedValue(discipline_Layout);
                if (!string.IsNullOrWhiteSpace(disciplineType))
                {
                    dataRequest.requiredDiscipline = disciplineType;
                }
              
                // Exceptions from the save call, including a non-success HTTP status, land in the
                // catch below.
                await AddSkilledNursingServices(dataRequest);
            }
            catch (Exception)
            {
                // Every failure in the try block ends here with one generic message.
                await DisplayAlert("Message", "Data could not be saved", "Ok");
            }
            // Runs on both success and failure and puts back the same root grid, so the user's
            // selections remain on screen.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Stepper values capturing to label
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StepperIncrement_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The double becomes text in its default format, so a value of 3 gives "3"; this text
            // is what Addbtn_Clicked sends.
            stepperValue.Text = e.NewValue + "";
        }

        /// <summary>
        /// Get Skilled Nursing Services
        /// </summary>
        /// <returns></returns>
        public async Task GetSkilledServices()
        {
            // Spinner shows until the form is built at the end of this method.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;

            try
            {
                // Failures in this block, such as a non-success status from
                // EnsureSuccessStatusCode or a missing responseCode, are only logged to analytics,
                // and the form is still built with whatever values were read before the failure.
                using (var client = new HttpClient())
                {
                    // The load request carries only the client id, nurse id and session token.
                    var jsonObject = new Newtonsoft.Json.Linq.JObject();
                    jsonObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    jsonObject.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    jsonObject.Add("jwtToken", Settings.SessionId);

                    var url = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ClientServiceInformation/getServiceInformation";
                    var contentType = "application/json";
                    HttpResponseMessage response = await client.PostAsync(url, new StringContent(jsonObject.ToString(), Encoding.UTF8, contentType));
                    response.EnsureSuccessStatusCode();
                    var json = await response.Content.ReadAsStringAsync();
                    var dataResponse = JsonConvert.DeserializeObject<Response_ServicesJson>(json);
                    var responseCode = dataResponse.responseCode;

                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS ClientServiceInformation/getServiceInformation", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Response Code ", dataResponse.responseCode)
                    .Add("Response Message", dataResponse.responseMessage)
            );

                    // "102" is treated as success; any other code leaves the preselection values
                    // empty.
                    if (responseCode.Equals("102"))
                    {
                        // With several dataList entries, the last entry's schedule, visits and
                        // discipline win, while service types from every entry accumulate in
                        // listOofServices.
                        foreach (var data in dataResponse.dataList)
                        {
                            frequency = data.scheduleFrequency;
                            visitFrequency = data.visitsPerFrequency;
                            requiredDiscipline = data.requiredDiscipline;

                            foreach (var serviceList in data.serviceList)
                            {
                                // Adding to List
                                listOofServices.Add(serviceList.serviceType);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception of WS ClientServiceInformation/getServiceInformation", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Exception ", ex.StackTrace)
                    .Add("Exception Message", ex.Message)
            );
            }
            // The form is built even when the load failed. Each element below first appends a
            // star-sized row and then goes into row index, keeping rows and children one-to-one;
            // the first label lands in row 0.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var serviceLabel = addElements.addLabels("Type of Services", "#000000", 10);
            serviceLabel.Margin = new Thickness(0, 10, 0, 10);
            serviceLabel.FontSize = serviceLabel.FontSize + 3;
            serviceLabel.FontAttributes = FontAttributes.Bold;

            root.Children.Add(serviceLabel, 0, index);
            index = index + 1;

            List<string> checkboxItems = new List<string>();
            List<string> listOfSelectedValue = new List<string>();


            // Both names now refer to the same list, so listOfSelectedValue.Clear() below also
            // empties listOofServices.
            listOfSelectedValue = listOofServices;

            checkboxItems.Add("Medication Management");
            checkboxItems.Add("Ostomy Care");
            checkboxItems.Add("Wound Care");
            checkboxItems.Add("IV/Infusion Therapy");
            checkboxItems.Add("Catheter Care");


            // The checkbox group gets the loaded service types for preselection and the shared
            // tappedCheckBox recognizer.
            serviceLayout = checkbox.createCheckboxGroupLimitationTwo(checkboxItems, listOfSelectedValue, new Entry(), tappedCheckBox, "services");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(serviceLayout, 0, index);
            index = index + 1;

            //  Service Schedule
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            var scheduleLabel = addElements.addLabels("Service Schedule", "#000000", 10);
            scheduleLabel.Margin = new Thickness(0, 10, 0, 0);
            scheduleLabel.FontSize = scheduleLabel.FontSize + 3;
            scheduleLabel.FontAttributes = FontAttributes.Bold;
            root.Children.Add(scheduleLabel, 0, index);
            index = index + 1;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            var frequencyLabel = addElements.addLabels("Frequency", "#000000", 10);
            frequencyLabel.Margin = new Thickness(0, 0, 0, 10);
            frequencyLabel.FontAttributes = FontAttributes.Bold;
            root.Children.Add(frequencyLabel, 0, index);
            index = index + 1;

            // Clear List
            checkboxItems.Clear();
            listOfSelectedValue.Clear();

            checkboxItems.Add("Daily");
            checkboxItems.Add("Weekly");
            checkboxItems.Add("Bi-Weekly");
            checkboxItems.Add("Monthly");
            checkboxItems.Add("Bi-Monthly");
            checkboxItems.Add("PRN");

            // The loaded frequency is passed as the selected value for the schedule radios.
            listOfSelectedValue.Add(frequency);

            scheduleLayout = radioGroup.createRadioGroupThree(checkboxItems, listOfSelectedValue, tappedRadioBtn, "schedule");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(scheduleLayout, 0, index);
            index = index + 1;

            // Visits per frequency
            var visitStacklayout = new StackLayout();

            var visitPerLabel = addElements.addLabels("Visit Per Frequency", "#000000", 10);
            visitPerLabel.Margin = new Thickness(0, 0, 0, 10);
            visitPerLabel.FontAttributes = FontAttributes.Bold;
            visitStacklayout.Children.Add(visitPerLabel);

            // Replaces the field, so this label is the one the stepper handler updates and the
            // save reads; it starts at "0".
            stepperValue = addElements.addLabels("0", "#000000", 10);
            stepperValue.Margin = new Thickness(20, -10, 0, 10);
            stepperValue.FontSize = stepperValue.FontSize + 1;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            visitStacklayout.Children.Add(stepperValue);
            root.Children.Add(visitStacklayout, 0, index);
            index = index + 1;

            // The stepper allows 1 to 7 visits in steps of 1.
            var stepper = new Stepper
            {
                Minimum = 1,
                Maximum = 7,
                Increment = 1,
                WidthRequest = 200
            };

            // A loaded value is copied to both the label and the stepper; it must be numeric text
            // for double.Parse.
            if (!string.IsNullOrWhiteSpace(visitFrequency))
            {
                stepperValue.Text = visitFrequency;
                stepper.Value = double.Parse(visitFrequency);
            }

            // Subscribing only after the initial Value is set keeps that assignment from running
            // StepperIncrement_ValueChanged; the label was already set directly above.
            stepper.ValueChanged += StepperIncrement_ValueChanged;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(stepper, 0, index);
            index = index + 1;


            //  Required Discipline 
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            var disciplinetypeLabel = addElements.addLabels("Required Discipline", "#000000", 10);
            disciplinetypeLabel.Margin = new Thickness(0, 10, 0, 10);
            disciplinetypeLabel.FontAttributes = FontAttributes.Bold;
            root.Children.Add(disciplinetypeLabel, 0, index);
            index = index + 1;

            checkboxItems.Clear();
            listOfSelectedValue.Clear();

            checkboxItems.Add("RN");
            checkboxItems.Add("LPN");

            listOfSelectedValue.Add(requiredDiscipline);

            // Built with the same helper and tag string as the schedule radios; on save the two
            // are told apart only by which layout is read.
            discipline_Layout = radioGroup.createRadioGroupThree(checkboxItems, listOfSelectedValue, tappedRadioBtn, "schedule");
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(discipline_Layout, 0, index);
            index = index + 1;


            /****Save Button****/
            Button submitbtn = new Button
            {
                Text = "SAVE",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                BackgroundColor = Color.FromHex("#FF5A09"),
                Margin = new Thickness(10, 10, 10, 10),
                HorizontalOptions = LayoutOptions.Fill
            };
            // iOS gets the larger named font size for the button.
            if (Device.RuntimePlatform == Device.iOS)
            {
                submitbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            submitbtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(submitbtn, 0, index);
            index = index + 1;

            // Root
            Content = new ScrollView { Content = root };
            // The indicator is stopped after it has left the page, so it is reset for the next
            // save.
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Adding Skilled Nursing Services 
        /// </summary>
        /// <param name="data1"></param>
        /// <returns></returns>
        public async Task AddSkilledNursingServices(Request_ServicesJson data1)
        {
            // Serialized with default settings, so null properties are written as JSON nulls.
            var requestJson = JsonConvert.SerializeObject(data1);
            using (var client = new HttpClient())
            {
                var url = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ClientServiceInformation/addServiceInformation";
                var contentType = "application/json";

                var response = await client.PostAsync(url, new StringContent(requestJson, Encoding.UTF8, contentType));
                // Errors here are not caught in this method. When it is called from Addbtn_Clicked
                // they are caught there, and an alert is shown.
                response.EnsureSuccessStatusCode();

                var json = await response.Content.ReadAsStringAsync();
                var dataResponse = JsonConvert.DeserializeObject<Response_ServicesJson>(json);
                var responseCode = dataResponse.responseCode;

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS ClientServiceInformation/addServiceInformation", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Response Code ", dataResponse.responseCode)
                    .Add("Response Message", dataResponse.responseMessage)
            );

                // Only code "102" shows the success alert; other codes return silently, and a
                // missing responseCode makes Equals throw, which reaches the caller's catch.
                if (responseCode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                }
            }
            // Reached only when nothing above threw; Addbtn_Clicked then restores the form a
            // second time with the same grid.
            Content = new ScrollView { Content = root };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }

        /// <summary>
        /// Checkbox Tapped
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            // The sender's first child must be the checkbox Image; any other shape throws, and the
            // empty catch leaves the tap without effect.
            try
            {
                var view = (StackLayout)sender;
                Image img = (Image)view.Children[0];

                // A file image source's ToString gives "File: " followed by the file name, which
                // is why the comparison includes that prefix. Sources matching neither name are
                // left unchanged.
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
            }
        }

        /// <summary>
        /// TappedRadioBtn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TappedRadioBtn_Tapped(object sender, EventArgs e)
        {
            // Expects the tapped row to be a StackLayout whose parent Grid holds the whole radio
            // group.
            var view = (StackLayout)sender;
            Grid grid = (Grid)view.Parent;
            var indexOf = grid.Children.IndexOf(view);

            Image img = (Image)view.Children[0];
            Label label = (Label)view.Children[1];

            // Tapping the checked radio clears it, so a group can end with nothing selected.
            if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                img.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Otherwise every row of the group is reset and only the tapped one checked, which
                // needs every child of the grid to be a StackLayout with its Image first. Tapping
                // Weekly while Daily is checked unchecks Daily and checks Weekly.
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    var stackLayout = (StackLayout)grid.Children[i];
                    Image image = (Image)stackLayout.Children[0];

                    if (i == indexOf)
                    {
                        image.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        image.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /**
         * Request and Response model classes
         */

        public class Request_ServicesJson
        {
            /// <summary>
            /// Property names match the JSON keys exactly under default Newtonsoft naming; the
            /// class serves as the save request body and as each entry of a load response's
            /// dataList.
            /// </summary>
            public string careClientUuid { get; set; }
            public string jwtToken { get; set; }
            public string nurseUuid { get; set; }
            public string scheduleFrequency { get; set; }
            public string visitsPerFrequency { get; set; }
            public string requiredDiscipline { get; set; }
            /// <summary>
            /// Sent as null when no service is checked.
            /// </summary>
            public ServiceList[] serviceList { get; set; }
        }

        /// <summary>
        /// One service type per entry, both in save requests and in loaded data.
        /// </summary>
        public class ServiceList
        {
            public string serviceType { get; set; }
        }

        /// <summary>
        /// Both the load and the save responses deserialize into this shape.
        /// </summary>
        public class Response_ServicesJson
        {
            /// <summary>
            /// Compared against "102" as the success code in both calls.
            /// </summary>
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            /// <summary>
            /// Read only after a load; its entries supply the values that preselect the form.
            /// </summary>
            public Request_ServicesJson[] dataList { get; set; }
        }
    }
}
