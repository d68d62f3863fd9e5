/*
 * A page where a nurse records the teaching given to one client during an admission: a required
 * teaching-list editor and an optional narrative editor. The constructor builds a one-column Grid
 * in code, adding one row per element with a shared row counter. It starts a request that fills
 * both editors from the server, then wraps the grid in a ScrollView. On Save the text is posted
 * back. Both requests swap the page content for an activity indicator and put the form back when a
 * response or exception arrives. A "102" save response also marks the consents tab as checked in
 * shared lists and the local database.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Net.Http;
using QualaVio.Utils;
using System.Text;
using Newtonsoft.Json.Linq;
using QualaVio.Models;
using QualaVio.Models.Request_Model;
using QualaVio.Models.OtherModels;
using System.Collections.Generic;
using Segment;
using Segment.Model;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.LocalDB.Tables;
using QualaVio.LocalDB;
 
namespace QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Teaching_Provided : ContentPage
	{
        List<string> strRadioList = new List<string>();
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        AddElements addElements = new AddElements();
        TapGestureRecognizer tappedRadio;
        Button buttonSave;
        /// <summary>
        /// Static, so the teaching text from the most recent save outlives the page instance. It is
        /// written while the save request is built, before anything is sent, so it changes even
        /// when the save later fails.
        /// </summary>
        public static string strTeaching = "";
        string strEntry = "";
        /// <summary>
        /// i is the next free grid row. Each element is added at column 0, row i, and i is then
        /// incremented, so elements stack top to bottom in the order they are added.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0, Margin = new Thickness(20) }; StackLayout stackChild = new StackLayout(); int i;
        DBConnection dBConnection;
        StackLayout stackChild1 = new StackLayout { Orientation = StackOrientation.Horizontal };
        StackLayout stackChild2 = new StackLayout { Orientation = StackOrientation.Vertical };
        /// <summary>
        /// entry holds the teaching list and must contain non-whitespace text before Save sends
        /// anything. edtrNotes holds the optional narrative.
        /// </summary>
        Editor entry = new Editor { Margin = new Thickness(10, 0, 10, 0), BackgroundColor = Color.White, AutoSize = EditorAutoSizeOption.TextChanges, Placeholder = "Enter Here" }, edtrNotes = new Editor { Placeholder = "Enter Here", AutoSize = EditorAutoSizeOption.TextChanges };
        /// <summary>
        /// Index into the parallel static arrays Home.Date_Shifts.careClientuuid and
        /// strAppointmentId. Both requests read them, so an out-of-range value throws there.
        /// </summary>
        int clientIndex;

        public Teaching_Provided(int clientIndex)
		{
            this.clientIndex = clientIndex;
            // An exception from InitializeComponent or the screen-tracking call is swallowed, so
            // the page is still built entirely in code below.
            try
            {
				InitializeComponent();
				Analytics.Client.Screen(Utils.Settings.MobilePhone, "Teaching Screen", new Dictionary<string, object>{ { "type", "QualaVio App" }});
			}
			catch(Exception e)
			{

			}
            // The shared database manager is used only after a successful save, to store the
            // checked tab.
            dBConnection = DBConnection.DefaultManager;

            tappedRadio = new TapGestureRecognizer();
            tappedRadio.Tapped += TappedRadio_Tapped;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Not awaited. The method runs synchronously up to its first await and then returns,
            // so the constructor keeps building while the request is pending. When the response
            // arrives it writes into entry and edtrNotes, which by then already sit inside the
            // grid.
            ServiceCallGetData();
            Label labelPropertyAddress = addElements.addLabels("List specific teaching provided to client and/or family during admission consistent with diagnoses or environment.", "#000000", 10);
            labelPropertyAddress.VerticalTextAlignment = TextAlignment.Center;
            labelPropertyAddress.FontAttributes = FontAttributes.Bold;
            labelPropertyAddress.Margin = new Thickness(0, 0, 0, 5);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(labelPropertyAddress, 0, i); i++;
            Frame frame = new Frame();
            frame.BackgroundColor = Color.White;
            frame.BorderColor = Color.LightGray;
            frame.HasShadow = false;
            frame.Padding = new Thickness(5);
            // frame1 is the same object as frame, so the teaching editor ends up inside this
            // white, light-gray-bordered frame.
            Frame frame1 = frame;
            frame1.Content = entry;


            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame1, 0, i); i++;
            // The variable is reassigned on the next line, so this margin lands on the prompt
            // label already placed in the grid, not on the "Narrative" label.
            labelPropertyAddress.Margin = new Thickness(0, 5, 0, 5);
            labelPropertyAddress = addElements.addLabels("Narrative", "#000000", 10);
            labelPropertyAddress.VerticalTextAlignment = TextAlignment.Center;
            labelPropertyAddress.FontAttributes = FontAttributes.Bold;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(labelPropertyAddress, 0, i); i++;
            Frame frame2 = new Frame();
            frame2.BackgroundColor = Color.White;
            frame2.BorderColor = Color.LightGray;
            frame2.Padding = new Thickness(5);
            frame2.HasShadow = false;
            // frame1 now refers to the second frame, which wraps the narrative editor and goes in
            // the next row.
            frame1 = frame2;
            frame1.Content = edtrNotes;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame1, 0, i); i++;

            Label labelPastTeaching = addElements.addLabels("Past Teaching", "#000000", 10);

            // Three points larger than the size addLabels produced for a size-10 label.
            labelPastTeaching.FontSize = labelPastTeaching.FontSize + 3;

            labelPastTeaching.TextDecorations = TextDecorations.Underline;
            labelPastTeaching.FontAttributes = FontAttributes.Italic;
            labelPastTeaching.Margin = new Thickness(0, 10, 0, 10);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(labelPastTeaching, 0, i); i++;
            // Tapping "Past Teaching" opens the history page for the same clientIndex, so it lists
            // the same client's earlier entries.
            TapGestureRecognizer tapPastTeaching = new TapGestureRecognizer();
            tapPastTeaching.Tapped += TapGestureTeachingChanges_Tapped;
            labelPastTeaching.GestureRecognizers.Add(tapPastTeaching);
            
            // The tablet and phone branches differ only in the font size passed to addButtons (25
            // vs 20) and the margin: vertical 20 on tablets, 20 on every side on phones.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                buttonSave = addElements.addButtons("Save", "#000000", 25);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(0, 20, 0, 20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.Padding = new Thickness(10);
            }
            else
            {
                buttonSave = addElements.addButtons("Save", "#000000", 20);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.Padding = new Thickness(10);
            }

            root.Children.Add(buttonSave, 0, i); i++;
            this.Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// Only exceptions thrown while starting the navigation reach the catch. They are sent to
        /// analytics tagged with this class and method, and the user sees nothing.
        /// </summary>
        void TapGestureTeachingChanges_Tapped(object sender, EventArgs e)
        {
            try {
                Navigation.PushAsync(new PastNotesHistory.PastTeachingHistory(clientIndex));
            } catch(System.Exception exx) {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Dictionary<string, object> { { "User Email", Utils.Settings.Email }, { "Exception ", exx.StackTrace }, { "Exception Message ", exx.Message },{ "Exception Class", "Teaching_Provided/TapGestureTeachingChanges_Tapped" } });
            }
        }

        /// <summary>
        /// Whitespace-only text counts as empty. For example, "   " shows the alert, focuses the
        /// editor and turns it red with white text. If the alert itself throws, the editor is still
        /// focused and turned red, but the text color stays as it was.
        /// </summary>
        async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(entry.Text))
            {
                await ServiceSaveData();
            }
            else
            {
                try
                {

                    await DisplayAlert("Alert", "Can't be null", "Ok");
                    entry.Focus();
                    entry.BackgroundColor = Color.Red;
                    entry.TextColor = Color.White;
                }
                catch (Exception)
                {
                    entry.Focus();
                    entry.BackgroundColor = Color.Red;
                }

            }

        }

        /// <summary>
        /// Builds the request from the client arrays, the "nurseId" application property and both
        /// editors, then posts it. The reply's responseCode decides between the success and failure
        /// alerts.
        /// </summary>
        public async Task ServiceSaveData()
        {
            // The indicator replaces the whole page while the request runs. The form comes back on
            // the response path further down, or in the outer catch.
            this.Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                Req_Consents_Teaching dataJson = new Req_Consents_Teaching();
                dataJson.careClientUUID = Home.Date_Shifts.careClientuuid[clientIndex];
                // If the "nurseId" property is missing, this throws. The outer catch then records
                // it and tells the user, and no request is sent.
                dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                dataJson.appointmentId = Home.Date_Shifts.strAppointmentId[clientIndex];
				// If reading the editor throws, the request carries an empty teaching list.
				// strTeaching keeps its old value, because its assignment comes after the read.
				try
				{
					dataJson.teachingList = entry.Text;
					strTeaching = entry.Text;
				}
				catch (Exception ex)
				{
					dataJson.teachingList = "";
				}
                // When the narrative is blank, notes stays null. With default Newtonsoft settings
                // it is then still written to the body as a null value.
                if (!string.IsNullOrWhiteSpace(edtrNotes.Text))
                {
                    dataJson.notes = edtrNotes.Text;
                }
                // A new HttpClient is created for each save and disposed when the block ends.
                using (HttpClient client = new HttpClient())
                {
                    string contentType = "application/json";
                    var path = "";
                    path = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/addTeachingInformation";
                    // The body is the whole serialized Req_Consents_Teaching object, so
                    // responseCode and responseMessage are sent as nulls beside the filled-in
                    // fields.
                    var response = await client.PostAsync(path, new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                    var json = JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(dataJson));
                    // A non-2xx status throws here. The outer catch records it and tells the user.
                    response.EnsureSuccessStatusCode();
                    var result = await response.Content.ReadAsStringAsync();
                    Response_Status repsonse_Status = Newtonsoft.Json.JsonConvert.DeserializeObject<Response_Status>(result);
                    // If the reply has no responseCode, the Equals call below throws and the outer
                    // catch shows "Data not saved", even though the server returned a 2xx status.
                    string responseCode = repsonse_Status.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    // The form is restored before the analytics call and the alerts, so the user
                    // sees the editors again behind the result alert.
                    this.Content = new ScrollView { Content = root };

                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS ConsentsWS/addTeachingInformation", new Dictionary<string, object> { { "User Email", Utils.Settings.Email }, { "Response Code", repsonse_Status.responseCode }, { "Response Message", repsonse_Status.responseMessage } });

                    // Only "102" counts as success. Any other code shows "Data not saved" and
                    // leaves the text in the editors for another try.
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        try
                        {
                            // The shared counter is incremented before the tab record is built, so
                            // examTabCount gets the new value: for example, 2 becomes 3 and 3 is
                            // stored.
                            RecurringAssessment_Home.ConsentsCount++;
                            CheckTabsModel checkTabsModel = new CheckTabsModel();
                            AddCheckTabs checkTabs = new AddCheckTabs();
                            checkTabs.appointemtnId = Home.Date_Shifts.strAppointmentId[clientIndex];
                            checkTabs.isTabChecked = true;
                            checkTabs.examTabCount = RecurringAssessment_Home.ConsentsCount;
                            checkTabs.tabName = "Consent_Teaching";
                            checkTabsModel.DataList.Add(checkTabs);
                            // The record goes into the shared AllTabsList. The whole list, not
                            // just this record, is then stored in the table row as
                            // ListCheckedTabs.
                            AssessmentsView.AllTabsList.Add(checkTabs);
                            CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                            {
                                TabName = "Consent_Teaching",
                                AppointmentId = Home.Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
                            // Any failure in this bookkeeping is swallowed. The success alert has
                            // already been shown by then.
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch(Exception ex)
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
                this.Content = new ScrollView { Content = root };
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS ConsentsWS/addTeachingInformation", new Dictionary<string, object> { { "User Email", Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// Adds one auto-height row and places a borderless white frame at row i. The frame holds a
        /// stack with both children in order. Both arguments must be Views, or the casts throw
        /// before the frame is placed. The returned frame is already in the grid.
        /// </summary>
        public Frame createLayout(Object child1, Object child2)
        {
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Frame frame = new Frame
            {
                HasShadow = false,
                BorderColor = Color.LightGray,
                BackgroundColor = Color.White,
                CornerRadius = 0,
                Padding = 0,
            };
            StackLayout stackLayout2 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 10, 20, 0)
            };
            stackLayout2.Children.Add((View)child1);
            stackLayout2.Children.Add((View)child2);
            frame.Content = stackLayout2;
            root.Children.Add(frame, 0, i); i++;
            return frame;
        }

        /// <summary>
        /// Expects sender to be a StackLayout inside a Grid, where every sibling is a StackLayout
        /// whose first child is an Image. The comparison relies on a file image source printing as
        /// "File: name".
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            Grid parent = (Grid)stackLayout.Parent;
            int index = parent.Children.IndexOf(stackLayout);
            var image = (Image)stackLayout.Children[0];
            // Tapping the checked option clears it, so no option is selected. Tapping any other
            // option selects it and clears the rest, so at most one option is checked at a time.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // This loop's i is a local variable that hides the grid row counter, so the loop
                // never moves the next layout row.
                for (int i = 0; i < parent.Children.Count; i = i + 1)
                {
                    var image1 = (Image)((StackLayout)parent.Children[i]).Children[0];
                    if (i == index)
                    {
                        image1.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        image1.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// Flips the first Image of the tapped StackLayout between the checked and unchecked box
        /// files. Any other image source is left as it is.
        /// </summary>
        void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;

                var image = (Image)stackLayout.Children[0];
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                }
            }
            catch (Exception er)
            {
                Image image = (Image)sender;
                image.ClassId.Equals("diagnosis");
            }
        }

        /// <summary>
        /// Posts the client UUID and appointment id as a small JSON object and deserializes the
        /// reply into GetTeachingList.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // The indicator is shown until the response arrives. If the request throws, the catch
            // below restores the form and tells the user.
            this.Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
            using (HttpClient client = new HttpClient())
            {
                string contentType = "application/json";
                JObject newUser = new JObject();
                newUser.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                newUser.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                var path = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/getTeachingInformation";

                var response = await client.PostAsync(path, new StringContent(newUser.ToString(), Encoding.UTF8, contentType));
                response.EnsureSuccessStatusCode();
                var result = await response.Content.ReadAsStringAsync();
                GetTeachingList getTeachingList = Newtonsoft.Json.JsonConvert.DeserializeObject<GetTeachingList>(result);
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView { Content = root };
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS ConsentsWS/getTeachingInformation", new Dictionary<string, object> { { "User Email", Utils.Settings.Email }, { "Response Code", getTeachingList.responseCode }, { "Response Message", getTeachingList.responseMessage } });
                // Each returned record overwrites both editors, so the last record wins. With
                // three records, the editors show the third. An empty list leaves the editors
                // unchanged.
                if (getTeachingList.responseCode.Equals("102"))
                {
                    foreach (var item in getTeachingList.list)
                    {
                        entry.Text = item.teachingList;
                        edtrNotes.Text = item.notes;
                    }
                }
            }
            }
            catch (Exception ex)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView { Content = root };
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS ConsentsWS/getTeachingInformation", new Dictionary<string, object> { { "User Email", Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message", ex.Message } });
                await DisplayAlert("Message", "Data could not be loaded", "Ok");
            }
        }

        /// <summary>
        /// JSON body for the save call. Property names are serialized exactly as written, so they
        /// must match the field names the service expects.
        /// </summary>
        public class Req_Consents_Teaching
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public string careClientUUID { get; set; }
            public string nurseUUID { get; set; }
            public string teachingList { get; set; }
            public string appointmentId { get; set; }
            public string notes { get; set; }
        }

        /// <summary>
        /// The list field starts as an empty list, so a reply without a "list" member gives a loop
        /// with no iterations. Newtonsoft also fills public fields, not only properties.
        /// </summary>
        public class GetTeachingList
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public List<GetTeachingList1> list = new List<GetTeachingList1>();
        }
        /// <summary>
        /// One stored teaching record. Only teachingList and notes are read back into the editors.
        /// </summary>
        public class GetTeachingList1
        {
            public string careClientUUID { get; set; }
            public string nurseUUID { get; set; }
            public string teachingList { get; set; }
            public string notes { get; set; }
        }
    }
}
