/*
 * Shows and saves the ambulation part of a caregiver skills evaluation for one client. The
 * constructor starts ServiceCallGetData. That method posts the client, evaluation and appointment
 * ids, copies any returned answers into the str fields, then calls createUI to build the form rows
 * in the shared root grid. Every radio option shares one tap handler, which checks the tapped
 * option and clears its siblings by swapping image files. The SAVE button runs ServiceSaveData,
 * which reads each group's selection and the notes editor, posts them and reports the outcome in
 * an alert. During each request the page content is swapped for a spinner, then restored as a new
 * scroll view around root.
 */
using Analytics = Segment.Analytics;

using System;
using QualaVio.Models.Responses;
using QualaVio.Models.Request_Model;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Text;
using QualaVio.Utils;

namespace QualaVio.Views.Evaluation
{
	public partial class Ambulation : ContentPage
	{
		/// <summary>
		/// Spinner used as the whole page content while a request runs; the same instance serves
		/// both the load and every save.
		/// </summary>
		ActivityIndicator indicator;
        /// <summary>
        /// Single-column grid holding every form row. It is built once and rewrapped in a new
        /// ScrollView after each request, so the rows and their selections survive a save.
        /// </summary>
        Grid root = new Grid() { RowSpacing = 0, ColumnSpacing = 0 };
        /// <summary>
        /// Assigned only in createUI, so it stays null if the form was never built.
        /// </summary>
        Editor otherNotes;
        Models.OtherModels.RadioGroup radioGroup = new Models.OtherModels.RadioGroup();
        Models.OtherModels.AddElements addElements = new Models.OtherModels.AddElements();
        /// <summary>
        /// Kept so ServiceSaveData can read the checked option of each group after the form is
        /// built.
        /// </summary>
        Grid transfersLayout = null;
        Grid walkingLayout = null;
        Grid repositioningLayout = null;
        Grid cueLayout = null;
        Grid placeLayout = null;
        /// <summary>
        /// One recognizer is attached to every option of every group; the handler tells them apart
        /// through the sender.
        /// </summary>
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Filled from the loaded record before createUI, used there to preselect options, then
        /// overwritten with the current selections during each save. An empty value means nothing
        /// is selected.
        /// </summary>
        string strTransfer = "", strWalking = "", strReposition = "", strCue = "", strPlace = "", strNotes = "";
        /// <summary>
        /// index is the next free row of root. It starts at 0 and createUI advances it once per
        /// row, seven in all. clientIndex picks this client's entry in the Date_Shifts arrays.
        /// </summary>
        int index, clientIndex;


        /// <summary>
        /// The load is started without await, so the constructor returns while the request is in
        /// flight and the page first shows the spinner.
        /// </summary>
        public Ambulation(int clientIndex)
        {
            indicator = new ActivityIndicator()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Ambulation Screen", new Segment.Model.Properties { { "type", "QualaVio App" } });
            this.clientIndex = clientIndex;
            radioBtn.Tapped += TappedRadio_Tapped;
            ServiceCallGetData();
        }


        /// <summary>
        /// Loads any saved answers and builds the form; it returns nothing useful and reports only
        /// through the page and the analytics client. Any exception, such as clientIndex out of
        /// range for the Date_Shifts arrays or a null dataList, goes to the catch.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // Stays empty; createUI takes it as a parameter but does not read it.
            List<string> listNew = new List<string>();

            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;

                using (var httpClient = new HttpClient())
                {
                    string contentType = "application/json", wsURL = "";

                    JObject jsonData = new JObject();
                    // clientIndex must be valid for both Date_Shifts arrays; otherwise no request
                    // is sent and the catch builds an empty form.
                    jsonData.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    jsonData.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);
                    jsonData.Add("appointmentId", Views.Home.Date_Shifts.strAppointmentId[clientIndex]);
                    wsURL = "https://api.service-host.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/getAmbulation";
                    var response = await httpClient.PostAsync(wsURL, new StringContent(jsonData.ToString(), Encoding.UTF8, contentType));
                    // A non-success status throws here; the catch then builds the form.
                    response.EnsureSuccessStatusCode();

                    var jsonResponse = await response.Content.ReadAsStringAsync();
                    var data = JsonConvert.DeserializeObject<Response_Ambulations>(jsonResponse);
                    var responseData = data.responseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/getAmbulation", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Response Code", data.responseCode }, { "Response Message", data.responseMessage } });
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };

                    // Only code "102" is taken as carrying data. Any other code still builds the
                    // form, with nothing preselected.
                    if (responseData.Equals("102"))
                    {

                        // Each pass overwrites the fields, so with two records the second one's
                        // answers win. With no records the fields keep their empty defaults.
                        foreach (var itemGroup in data.dataList)
                        {
                            strTransfer = itemGroup.transfers;
                            strCue = itemGroup.cueActivityAndRom;
                            strWalking = itemGroup.walking;
                            strReposition = itemGroup.repositioning;
                            strPlace = itemGroup.placeERSOrPhone;
                            strNotes = itemGroup.notes;
                        }
                    }
                    // Runs after the fields are set, because createUI reads them to preselect
                    // options and to fill the notes editor.
                    createUI(listNew);
                }
            }
            catch (Exception ex)
            {
                // If the request fails before createUI runs, the form is built here with nothing
                // preselected.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                // index is still 0 only if createUI added no row. If createUI itself threw
                // part-way, index is above 0 and the rows are not appended a second time.
                if (index == 0)
                {
                    createUI(listNew);
                }
                // The stack trace and message are only sent to analytics; the user sees no alert
                // for a failed load.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS SkillsObservationWS/getAmbulation", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }

        /// <summary>
        /// Appends rows to root in a fixed order: the employee line, five radio groups, then notes
        /// with the SAVE button. Rows go at index and are never cleared, so calling this twice
        /// would stack a second form below the first.
        /// </summary>
        private void createUI(List<string> listNew)
        {
            StackLayout stack = new StackLayout() { Orientation = StackOrientation.Horizontal };
            stack.Margin = new Thickness(20, 10, 10, 10);
            Label strlabel = addElements.addLabels("Selected Employee: ", "#000000", 10);
            strlabel.FontAttributes = FontAttributes.Bold;
            strlabel.VerticalTextAlignment = TextAlignment.Center;

            stack.Children.Add(strlabel);

            // Shows the evaluated caregiver's name taken from settings.
            strlabel = addElements.addLabels(Settings.EvaluationCG, "#000000", 10);
            strlabel.VerticalTextAlignment = TextAlignment.Center;
            stack.Children.Add(strlabel);

            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stack, 0, index);
            index++;

            strlabel = addElements.addLabels("Transfers", "#000000", 10);
            strlabel.FontAttributes = FontAttributes.Bold;
            strlabel.VerticalTextAlignment = TextAlignment.Center;

            List<string> strOptions = new List<string>();
            strOptions.Add("Satisfactory");
            strOptions.Add("Improvement Needed");
            strOptions.Add("Not Observed");

            List<string> listItems = new List<string>();

            // A blank stored answer adds nothing, so createRadioGroup gets an empty list instead
            // of a blank entry.
            if (!string.IsNullOrWhiteSpace(strTransfer))
            {
                listItems.Add(strTransfer);
            }

            // The last argument differs per group, while radioBtn is shared by all five.
            transfersLayout = radioGroup.createRadioGroup(strOptions, listItems, radioBtn, "ambulationTrans");

            addElements.createLayoutStack(strlabel, transfersLayout, root, index);
            index++;

            Label label = addElements.addLabels("Walking", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalTextAlignment = TextAlignment.Center;

            // The same list objects are cleared and refilled for each group. Repositioning, Cue
            // and Place reuse strOptions as left here, with the same three options.
            strOptions.Clear();
            strOptions.Add("Satisfactory");
            strOptions.Add("Improvement Needed");
            strOptions.Add("Not Observed");

            listItems.Clear();

            if (!string.IsNullOrWhiteSpace(strWalking))
            {
                listItems.Add(strWalking);
            }
            
            walkingLayout = radioGroup.createRadioGroup(strOptions, listItems, radioBtn, "ambulationWalk");
            walkingLayout.Margin = new Thickness(0, 0, 0, 14);
            addElements.createLayoutStack(label, walkingLayout, root, index);
            index++;

            strlabel = addElements.addLabels("Repositioning", "#000000", 10);
            strlabel.VerticalTextAlignment = TextAlignment.Center;
            strlabel.FontAttributes = FontAttributes.Bold;

            listItems.Clear();

            if (!string.IsNullOrWhiteSpace(strReposition))
            {
                listItems.Add(strReposition);
            }

            // strOptions still holds the three entries added for Walking.
            repositioningLayout = radioGroup.createRadioGroup(strOptions, listItems, radioBtn, "ambulationRepos");
            addElements.createLayoutStack(strlabel, repositioningLayout, root, index);
            
            index++;

            label = addElements.addLabels("Cue Activity and ROM", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalTextAlignment = TextAlignment.Center;

            listItems.Clear();

            if (!string.IsNullOrWhiteSpace(strCue))
            {
                listItems.Add(strCue);
            }

            cueLayout = radioGroup.createRadioGroup(strOptions, listItems, radioBtn, "ambulationCue");
            cueLayout.Margin = new Thickness(0, 0, 0, 14);

            addElements.createLayoutStack(label, cueLayout, root, index);
            index++;

            strlabel = addElements.addLabels("Place ERS/Phone by Client", "#000000", 10);
            strlabel.FontAttributes = FontAttributes.Bold;
            strlabel.VerticalTextAlignment = TextAlignment.Center;

            listItems.Clear();

            if (!string.IsNullOrWhiteSpace(strPlace))
            {
                listItems.Add(strPlace);
            }

            placeLayout = radioGroup.createRadioGroup(strOptions, listItems, radioBtn, "ambulationPlace");

            addElements.createLayoutStack(strlabel, placeLayout, root, index);
            index++;

            StackLayout notesStack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical

            };

            Frame frame = new Frame()
            {
                CornerRadius = 0,
                BorderColor = Color.FromHex("#393939"),
                Margin = new Thickness(5, 0, 5, 0)
            };
            // Starts with the loaded notes, or empty when none were loaded.
            otherNotes = new Editor { Text = strNotes ,Margin = new Thickness(2) };
            strlabel = addElements.addLabels("Notes", "#000000", 10);
            strlabel.FontSize = 18;
            strlabel.Margin = new Thickness(10, 20, 0, 0);
            strlabel.FontAttributes = FontAttributes.Bold;
            notesStack.Children.Add(strlabel);
            frame.Content = otherNotes;
            notesStack.Children.Add(frame);

            Button button = new Button { Text = "SAVE" };
            button.TextColor = Color.White;
            button.FontAttributes = FontAttributes.Bold;
            button.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            button.BackgroundColor = Color.FromHex("#FF5A09");
            button.Margin = new Thickness(10);
            button.HorizontalOptions = LayoutOptions.Fill;
            // iOS gets the Large named font size; other platforms keep Medium.
            if (Device.RuntimePlatform == "iOS")
            {
                button.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            notesStack.Children.Add(button);
            root.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            // Notes, editor and button share one row, the last one in root.
            root.Children.Add(notesStack, 0, index);

            index++;
            button.Clicked += Addbtn_Clicked;
      
            // Replaces whatever content was set before, including the scroll view set in
            // ServiceCallGetData.
            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// Starts the save without awaiting it; ServiceSaveData catches its own errors and reports
        /// them in an alert.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            
                ServiceSaveData();
            

            
        }

        /// <summary>
        /// Builds the request from this client's ids and the current selections, posts it, and
        /// shows exactly one alert. Success is shown only when the reply code is "102"; any other
        /// code or any exception shows "Data not saved".
        /// </summary>
        public async Task ServiceSaveData()
        {
            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;

                Req_Ambulation dataJson = new Req_Ambulation();
                dataJson.careClientUUID = Views.Home.Date_Shifts.careClientuuid[clientIndex];
                // Throws if the nurseId property is missing; the outer catch then restores the
                // form and shows the failure alert.
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                dataJson.appointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex];
                dataJson.caregiverEvaluationId = Settings.CaregiverEvaluationId;

                // The selections are also written back into the fields, which createUI would use
                // as preselected values.
                strTransfer = await radioGroup.GetSelectedValue(transfersLayout);
                strWalking = await radioGroup.GetSelectedValue(walkingLayout);
                strReposition = await radioGroup.GetSelectedValue(repositioningLayout);
                strPlace = await radioGroup.GetSelectedValue(placeLayout);
                strCue = await radioGroup.GetSelectedValue(cueLayout);

                // Only non-blank selections are set. A group with nothing checked leaves that
                // property at whatever Req_Ambulation holds by default.
                if (!string.IsNullOrWhiteSpace(strTransfer))
                {
                    dataJson.transfers = strTransfer;
                }

                if (!string.IsNullOrWhiteSpace(strWalking))
                {
                    dataJson.walking = strWalking;
                }

                if (!string.IsNullOrWhiteSpace(strReposition))
                {
                    dataJson.repositioning = strReposition;
                }

                if (!string.IsNullOrWhiteSpace(strPlace))
                {
                    dataJson.placeERSOrPhone = strPlace;
                }

                if (!string.IsNullOrWhiteSpace(strCue))
                {
                    dataJson.cueActivityAndRom = strCue;
                }

                // Any exception while reading the editor sends an empty string instead of aborting
                // the save.
                try
                {
                    dataJson.notes = otherNotes.Text;
                }
                catch (Exception ex)
                {
                    dataJson.notes = "";
                }

                using (var httpClient = new HttpClient())
                {
                    var content = JsonConvert.SerializeObject(dataJson);
                    string contentType = "application/json", wsURL = "";

                    wsURL = "https://api.service-host.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/addAmbulation";
                    
                    var response = await httpClient.PostAsync(wsURL, new StringContent(content, Encoding.UTF8, contentType));

                    JObject jsonData = JObject.Parse(JsonConvert.SerializeObject(dataJson));

                    // A non-success status throws here, so the outer catch runs and shows the
                    // failure alert.
                    response.EnsureSuccessStatusCode();

                    var jsonResponse = await response.Content.ReadAsStringAsync();

                    var data = JsonConvert.DeserializeObject<Response_Status>(jsonResponse);
                    var responseData = data.responseCode;

                    // The form is restored before the alert, so the message appears over the form
                    // and not over the spinner.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS SkillsObservationWS/addAmbulation", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Response Code", data.responseCode }, { "Response Message", data.responseMessage } });

                    // "102" is the only code this page accepts as saved.
                    if (responseData.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                    }

                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // Restores the form so a failure never leaves the spinner showing.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Exception ", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, { "Response WS", "SkillsObservationWS/addAmbulation" }, { "Exception Message", ex.Message } });
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// Shared by every option. It expects the sender to be a StackLayout with an Image first
        /// and a Label second, inside a Grid whose children are all such stacks; any other shape
        /// makes a cast throw.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout tappedLayout = (StackLayout)sender;
            var label = (Label)tappedLayout.Children[1];
            Grid parentLayout = (Grid)tappedLayout.Parent;
            int tappedIndex = parentLayout.Children.IndexOf(tappedLayout);
            var image = (Image)tappedLayout.Children[0];

            // Checks against the string form of a file image source, "File: " plus the file name.
            // Tapping the checked option unchecks it and leaves the group with no selection.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
            }

            else
            {
                // Otherwise checks the tapped option and unchecks every sibling. Tapping the third
                // of three options gives unchecked, unchecked, checked.
                for (int i = 0; i < parentLayout.Children.Count; i++)
                {
                    var innerImage = (Image)((StackLayout)parentLayout.Children[i]).Children[0];

                    if (i == tappedIndex)
                    {
                        innerImage.Source = "NU_checked_radio.png";
                    }

                    else
                    {
                        innerImage.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

    }
}
