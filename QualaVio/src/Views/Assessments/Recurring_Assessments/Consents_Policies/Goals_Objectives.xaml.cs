/*
 * Shows and saves one client's goals and consent answers for an appointment: a goals text, a
 * Yes/No answer on sharing HIV screening results, and a set of photo consents. The constructor
 * starts a load that posts the client and appointment ids and copies the returned goals, HIV
 * answer and photo types into fields. It then builds a single-column grid whose rows are placed in
 * order through a shared row counter. Tap handlers swap radio and checkbox images in place. The
 * Save button asks the helper groups for the current selections, builds a request and posts it;
 * after a save the server accepts, the consent tab is marked done in shared lists and in the local
 * database.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using Segment;
using QualaVio.Models.OtherModels;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory;
using QualaVio.Views.Home;
using Xamarin.Essentials;
using QualaVio.Utils;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Consents_Policies
{
    public partial class Goals_Objectives : ContentPage
    {
        /// <summary>
        /// Local database manager, taken from the shared default in the constructor and used only
        /// after an accepted save, to record the checked tab.
        /// </summary>
        QualaVio.LocalDB.DBConnection dBConnection;
        List<string> strRadioList = new List<string>();
        /// <summary>
        /// Helpers that build the radio and checkbox controls in createUI and later return the
        /// current selections from those same controls when Save is pressed, so gridHIVScreening
        /// and stackPhotos must be the very views they built.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// Photo checkbox group built by createUI; ButtonSave_Clicked passes it back to the
        /// checkbox helper to read which photos are ticked.
        /// </summary>
        StackLayout stackPhotos;
        /// <summary>
        /// Goals text from the last loaded record; it stays empty when the load returns nothing,
        /// which leaves the editor blank.
        /// </summary>
        String strGoals = "";
        /// <summary>
        /// One spinner shared by the load and the save; each call puts it in as the page content
        /// and hides it again afterwards.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        /// <summary>
        /// Recognizer for the photo checkboxes, wired to CheckBoxBtn_Tapped in the constructor and
        /// handed to the checkbox helper so every option shares it.
        /// </summary>
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();

        AddElements addElements = new AddElements();

        /// <summary>
        /// Recognizer for the HIV screening options, created in the constructor and passed to the
        /// radio helper.
        /// </summary>
        TapGestureRecognizer tappedRadio;
        Button buttonSave;
        /// <summary>
        /// Single-column grid holding the whole form; rows are appended in the order createUI
        /// builds them.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        Grid gridHIVScreening;
        String strHIVScreening = "";
        StackLayout stackChild = new StackLayout();
        /// <summary>
        /// Next free row in root. createLayout and createUI place a view at this row and then
        /// increment it, so rows fill top to bottom in call order, starting at zero.
        /// </summary>
        int i;
        StackLayout stackChild1 = new StackLayout { Orientation = StackOrientation.Vertical };
        StackLayout stackChild2 = new StackLayout { Orientation = StackOrientation.Horizontal };
        /// <summary>
        /// Goals editor; createUI fills it from the loaded text and ButtonSave_Clicked requires it
        /// to be non-blank before sending anything.
        /// </summary>
        Editor entry = new Editor
        {
            Margin = new Thickness(10, 0, 10, 0),
            BackgroundColor = Color.White,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HeightRequest = 130,
            AutoSize = EditorAutoSizeOption.TextChanges
        };
        /// <summary>
        /// Index into the Date_Shifts client and appointment arrays, used for every request and for
        /// the past goals page.
        /// </summary>
        int clientIndex;

        /// <summary>
        /// Both tap handlers are wired before the load starts, because createUI hands these
        /// recognizers to the helpers.
        /// </summary>
        public Goals_Objectives(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            tappedRadio = new TapGestureRecognizer();
            tappedRadio.Tapped += TappedRadio_Tapped;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            // Screen Tracking code
            Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Goals Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));
            dBConnection = QualaVio.LocalDB.DBConnection.DefaultManager;
            // The constructor does not wait for this call. The page shows the spinner until the
            // response arrives and the form is built, or until a failed load is reported.
            ServiceCallGetData();
        }
        /// <summary>
        /// Loads the saved goals record, copies it into fields and then builds the form. The form
        /// is built after any successful HTTP response, so a responseCode other than "102" still
        /// shows a form with a blank editor, no radio selection and every photo unchecked.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            List<string> photoTypes = new List<string>();
            try
            {
            using (HttpClient client = new HttpClient())
            {
                var contentType = "application/json";
                JObject jsonClient = new JObject();
                // Both ids come from the parallel Date_Shifts arrays at the same clientIndex, so
                // the request describes one client's one appointment.
                jsonClient.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                jsonClient.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                HttpResponseMessage response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/getGoalsInformation", new StringContent(jsonClient.ToString(), Encoding.UTF8, contentType));
                // A non-success HTTP status throws here and goes to the catch below, which skips
                // building the form.
                response.EnsureSuccessStatusCode();
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Response_Consent_Goals>(await response.Content.ReadAsStringAsync());

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };

                // Tracking Response of WS
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS ConsentsWS/getGoalsInformation", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Code", result.responseCode).Add("Response Message", result.responseMessage));
                // The fields are overwritten only when the response code is "102"; otherwise they
                // keep their empty defaults.
                if (result.responseCode.Equals("102"))
                {
                    foreach (var item in result.list)
                    {
                        // The list is cleared for each item, so when several records come back
                        // only the photo types, HIV answer and goals of the last one remain.
                        // Example: records with photos ["Facial Photo"] then ["Body Part Photo"]
                        // leave only "Body Part Photo".
                        photoTypes.Clear();
                        foreach (var item1 in item.photoList)
                        {
                            photoTypes.Add(item1.photoType);
                        }
                        strHIVScreening = item.doesHIVScreening;
                        strGoals = item.goals;
                    }
                }
                createUI(photoTypes);

            }
            }
            catch (Exception ex)
            {
                // Any failure ends here, including a thrown status check or a JSON parse error;
                // the spinner stops and the alert is shown, and createUI is not called on this
                // path.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS ConsentsWS/getGoalsInformation", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message", ex.Message));
                await DisplayAlert("Message", "Data could not be loaded", "Ok");
            }
        }
        /// <summary>
        /// Builds the four sections in order: goals editor, Past Goals link, HIV screening radio
        /// group and photo checkboxes, then the Save button. Each section takes the next row of
        /// root through the shared counter.
        /// </summary>
        private void createUI(List<string> photoTypes)
        {
            // This extra definition keeps the definitions one ahead of the counter. createLayout
            // and the header each add a definition and then place a view, so after four sections
            // there are five definitions and the Save button fills the last one, row 4, without
            // adding its own.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            var topic = addElements.addLabels("List specific goals and objectives pertaining to client's condition.", "#000000", 10);
            topic.VerticalTextAlignment = TextAlignment.Center;
            topic.FontAttributes = FontAttributes.Bold;

            entry.Text = strGoals;

            createLayout(topic, entry);


            Label header = addElements.addLabels("Past Goals", "#000000", 10);
            header.FontSize = header.FontSize + 3;
            header.TextDecorations = TextDecorations.Underline;
            header.FontAttributes = FontAttributes.Italic;
            header.Margin = new Thickness(20, 10, 20, 10);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // The header is placed directly rather than through createLayout, taking the next row
            // and advancing the counter.
            root.Children.Add(header, 0, i++);
            var tapPastGoals = new TapGestureRecognizer();
            // Tapping the underlined header opens the past goals page for this client.
            tapPastGoals.Tapped += TapGestureGoalsChanges_Tapped;
            header.GestureRecognizers.Add(tapPastGoals);

            // The radio group offers exactly these two options in this order; the save logic
            // compares the chosen value with "No".
            strRadioList.Add("Yes");
            strRadioList.Add("No");

            topic = addElements.addLabels("Does client consent to giving Homecare results of HIV screening if applicable?", "#000000", 10);
            topic.VerticalTextAlignment = TextAlignment.Center;
            topic.FontAttributes = FontAttributes.Bold;

            List<String> strSelectedList = new List<string>();
            // A blank saved answer gives an empty selection list, so no option starts selected.
            if (!String.IsNullOrWhiteSpace(strHIVScreening))
            {
                strSelectedList.Add(strHIVScreening);
            }

            gridHIVScreening = radioGroup.createRadioGroup(strRadioList, strSelectedList, tappedRadio, "GoalsList");
            createLayout(topic, gridHIVScreening);

            strRadioList = new List<string>();
            strRadioList.Add("Yes");
            strRadioList.Add("No");

            topic = addElements.addLabels("Place a checkmark next to each photo that the client consents to having taken. Leave the checkbox blank if client declines photo.", "#000000", 10);
            topic.VerticalTextAlignment = TextAlignment.Center;
            topic.FontAttributes = FontAttributes.Bold;

            // These are the four fixed photo options. Saved types are matched against these exact
            // strings, and a saved type that is not among them is not shown.
            List<String> list = new List<string>();
            list.Add("Facial Photo");
            list.Add("Body Part Photo");
            list.Add("General Photos Allowed");
            list.Add("Declined all photos");
            // With no saved photo types, every option is marked unchecked.
            if (photoTypes.Count == 0)
            {
                list.Clear();
                list.Add("Facial Photo,Unchecked");
                list.Add("Body Part Photo,Unchecked");
                list.Add("General Photos Allowed,Unchecked");
                list.Add("Declined all photos,Unchecked");
                photoTypes = list;
            }
            else
            {
                // Each option is replaced in place with its label plus a state suffix; RemoveAt
                // and Insert at the same index keep the count, so the loop still visits all four.
                // Example: saved ["Facial Photo"] gives "Facial Photo,Checked" followed by the
                // other three ending in ",UnChecked". This loop's own i hides the row counter
                // field, which is left unchanged.
                for (int i = 0; i < list.Count; i++)
                {
                    if (photoTypes.IndexOf(list[i]) < 0)
                    {
                        String strValue = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, strValue + ",UnChecked");
                    }
                    else
                    {
                        String strValue = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, strValue + ",Checked");
                    }
                }
                photoTypes = list;
            }
            // Each string now carries its label and state separated by a comma, and the helper
            // receives them together with the shared tap recognizer.
            stackPhotos = checkbox.createCheckboxGroupOne(photoTypes, checkBoxBtn, "Reviews");
            createLayout(topic, stackPhotos);

            // The two branches differ only in the font size passed to addButtons: 25 on tablets
            // and 20 elsewhere.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                buttonSave = addElements.addButtons("Save", "#000000", 25);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.Padding = 10;
            }
            else
            {
                buttonSave = addElements.addButtons("Save", "#000000", 20);
                buttonSave.BackgroundColor = Color.FromHex("#FF5A09");
                buttonSave.FontAttributes = FontAttributes.Bold;
                buttonSave.VerticalOptions = LayoutOptions.EndAndExpand;
                buttonSave.Margin = new Thickness(20);
                buttonSave.Clicked += ButtonSave_Clicked;
                buttonSave.Padding = 10;
            }

            root.Children.Add(buttonSave, 0, i++);
            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// Opens the past goals history for the same client index.
        /// </summary>
        private void TapGestureGoalsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                // PushAsync is not awaited, so this catch sees only exceptions raised before the
                // navigation task is returned.
                Navigation.PushAsync(new PastGoalsHistory(clientIndex));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message ", ex.Message).Add("Exception Class", "Goals_Objectives/TapGestureGoalsChanges_Tapped"));
            }
        }
        /// <summary>
        /// Posts the request object as JSON and reports the outcome in an alert. Only when the
        /// response code is "102" does it also mark the consent tab as done. It does this by
        /// incrementing the shared consents count, appending a tab record to the shared tab list
        /// and writing that whole list to the local database.
        /// </summary>
        public async Task ServiceSaveData(Object dataJson)
        {
            // The spinner replaces the form while the request runs. The form is put back after a
            // response is read, or in the catch below when the save fails.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var contentType = "application/json";
                    var url = "";
                    url = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/ConsentsWS/addGoalsInformation";
                    // dataJson is serialized with Newtonsoft, so the field names in the body
                    // follow the request model's properties.
                    HttpResponseMessage response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, contentType));
                    JObject jsonClient = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    // A non-success status throws here, skipping the alerts in this block and
                    // landing in the outer catch, which restores the form and shows "Data not
                    // saved".
                    response.EnsureSuccessStatusCode();
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                    var responseCode = result.responseCode;
                    Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS ConsentsWS/addGoalsInformation", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Code", result.responseCode).Add("Response Message", result.responseMessage));
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        // Errors in this tab bookkeeping are dropped by the empty catch, so the
                        // user, who has already seen the success alert, gets no further message.
                        try
                        {
                            // The count rises on every accepted save, so saving twice adds two.
                            // Example: a count of 3 becomes 4, and that 4 is stored as
                            // examTabCount.
                            RecurringAssessment_Home.ConsentsCount = RecurringAssessment_Home.ConsentsCount + 1;
                            CheckTabsModel checkTabs = new CheckTabsModel();
                            AddCheckTabs addCheckTabs = new AddCheckTabs();
                            addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addCheckTabs.isTabChecked = true;
                            addCheckTabs.examTabCount = RecurringAssessment_Home.ConsentsCount;
                            addCheckTabs.tabName = "Consent_Goals";
                            checkTabs.DataList.Add(addCheckTabs);
                            // The record goes into the shared AllTabsList, and the local row below
                            // stores the whole list, not only this record.
                            AssessmentsView.AllTabsList.Add(addCheckTabs);
                            await dBConnection.AddCheckedTabs(new LocalDB.Tables.CheckedTabs_Table
                            {
                                TabName = "Consent_Goals",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            });
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        // A response that parses but carries another code restores the form and
                        // reports failure without touching the tab state.
                        await DisplayAlert("Message", "Data not saved", "Ok");

                    }
                }
            }
            catch (Exception ex)
            {
                // Network errors, a failed status check or an unreadable response all end here.
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS ConsentsWS/addGoalsInformation", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message", ex.Message));
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// Validates the form, builds the goals request and hands it to ServiceSaveData. Nothing is
        /// sent when the goals text is blank, or when the HIV answer is not "No" and no photo is
        /// ticked.
        /// </summary>
        private async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                QualaVio.Models.Request_Model.Req_Consents_Goals req_Consent_Goals = new QualaVio.Models.Request_Model.Req_Consents_Goals();
                req_Consent_Goals.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                // The nurse id is read from the application properties; if the key is absent the
                // lookup throws and the outer catch only records the error.
                req_Consent_Goals.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                req_Consent_Goals.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
                // A blank or whitespace-only goals text stops the save: the editor is focused and
                // turned red with white text.
                if (String.IsNullOrWhiteSpace(entry.Text))
                {
                    await DisplayAlert("Alert", "Can't be null", "Ok");
                    entry.Focus();
                    entry.BackgroundColor = Color.Red;
                    entry.TextColor = Color.White;
                }
                else
                {
                    try
                    {
                        req_Consent_Goals.goals = entry.Text;
                        // The radio selection is read from the grid built in createUI;
                        // doesHIVScreening is left unset when nothing is selected.
                        strHIVScreening = await radioGroup.GetSelectedValue(gridHIVScreening);
                        if (!String.IsNullOrWhiteSpace(strHIVScreening))
                        {
                            req_Consent_Goals.doesHIVScreening = strHIVScreening;
                        }

                        List<String> list = await checkbox.GetVerticalSelectedValue(stackPhotos);
                        // A "No" answer ignores the photo checkboxes and sends a single "Declined
                        // all photos" entry. A null selection would make this Equals call throw,
                        // which the inner catch records with no alert.
                        if (strHIVScreening.Equals("No"))
                        {
                            AddGoalsList addGoalsList = new AddGoalsList();
                            addGoalsList.photoType = "Declined all photos";
                            req_Consent_Goals.photoList.Add(addGoalsList);
                            await ServiceSaveData(req_Consent_Goals);
                        }
                        else
                        {
                            // Otherwise at least one ticked photo is required, and each one
                            // becomes one photoList entry in the order the helper returns them.
                            if (list.Count > 0)
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    AddGoalsList addGoalsList = new AddGoalsList();
                                    addGoalsList.photoType = list[i];
                                    req_Consent_Goals.photoList.Add(addGoalsList);
                                }
                                await ServiceSaveData(req_Consent_Goals);
                            }
                            else
                            {
                                await DisplayAlert("Alert", "Please select a declined photo", "Ok");
                            }
                        }
                        req_Consent_Goals = null;
                    }
                    catch (Exception exa)
                    {
                        Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("Email", Settings.Email).Add("Exception", exa.StackTrace).Add("Exception Message", exa.Message).Add("Exception Function", "ButtonSave_Clicked"));
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("Email", Settings.Email).Add("Exception", ex.StackTrace).Add("Exception Message", ex.Message).Add("Exception Function", "ButtonSave_Clicked"));
            }
        }

        /// <summary>
        /// Wraps two views in a stack inside a borderless, transparent frame and places it in the
        /// next row of root, adding that row's definition first. Both arguments are cast to View,
        /// so anything else throws InvalidCastException. Example: the first call in createUI puts
        /// the goals label and editor in row 0 and moves the counter to 1.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Frame frame = new Frame { HasShadow = false };
            frame.BorderColor = Color.Transparent;
            frame.BackgroundColor = Color.Transparent;
            frame.CornerRadius = 0;
            frame.Padding = 0;

            StackLayout stackChild = new StackLayout { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(20, 10, 20, 0) };
            stackChild.Children.Add((View)child1);
            stackChild.Children.Add((View)child2);
            frame.Content = stackChild;
            root.Children.Add(frame, 0, i++);
            return frame;
        }
        /// <summary>
        /// Acts as a single-choice group: the parent grid of the tapped option stack holds every
        /// option, and the first child of each option is its image.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout ll = (StackLayout)sender;
            Grid cv = (Grid)ll.Parent;

            int index = cv.Children.IndexOf(ll);
            Image image = (Image)ll.Children[0];
            // The string form of the image source is compared with a "File: "-prefixed name.
            // Tapping the selected option clears it, leaving no option selected.
            if (image.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Tapping any other option selects it and clears every sibling; each grid child
                // must be a StackLayout whose first child is an Image, or the casts throw.
                for (int i = 0; i < cv.Children.Count; i++)
                {
                    Image image1 = (Image)((StackLayout)cv.Children[i]).Children[0];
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
        /// Flips one checkbox image between its checked and unchecked files, and leaves a source
        /// matching neither unchanged. Options toggle independently, so several can be ticked at
        /// once.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                Image imageItem = (Image)stackLayout.Children[0];
                // As in the radio handler, the comparison uses the "File: "-prefixed string form
                // of the source.
                if (imageItem.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    imageItem.Source = "NU_check_box_Checked.png";
                }
                else if (imageItem.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    imageItem.Source = "NU_check_box_Unchecked.png";
                }
            }
            catch (Exception ex)
            {
                Image imageItem = (Image)sender;
                if (imageItem.ClassId.Equals("diagnosis"))
                {

                }
                else if (imageItem.ClassId.Equals("devices"))
                {

                }
            }
        }
    }
}
