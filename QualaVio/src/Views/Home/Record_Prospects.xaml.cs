/*
 * Records one interaction with a prospect and posts it to a web service. The constructor builds
 * the whole form in code: two radio groups (interaction type and stage) that share one tap
 * handler, a category picker, a follow-up checkbox that shows or hides a date picker, and a notes
 * editor. It also starts the category request, which fills the picker when a reply with code "102"
 * arrives. The Save handler checks that both radio groups have a choice and then calls saveData,
 * which sends the JSON, reports the outcome to analytics and leaves the page on success. The
 * isSaving flag stops a second save from starting while one is still running.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Multilingual;
using QualaVio.Utils;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;
using Newtonsoft.Json;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;


namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Record_Prospects : ContentPage
    {
        /// <summary>
        /// Backs the category picker; GetInteractionsCategory clears it and refills it from each
        /// "102" reply.
        /// </summary>
        ObservableCollection<IteractionCategoryModel> iteractionCategoriesModel = new ObservableCollection<IteractionCategoryModel>();
        /// <summary>
        /// One RadioGroup helper builds both radio grids and later reads the selected value back
        /// from each of them.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        Grid gridIntractionType;
        Grid stage;
        /// <summary>
        /// Both radio groups are built from these two lists, so each list is cleared and refilled
        /// just before its group is created.
        /// </summary>
        List<string> list = new List<string>();
        List<string> checkedList = new List<string>();
        /// <summary>
        /// A single recognizer serves both radio grids; the handler finds the tapped button's own
        /// grid through its Parent, so taps never affect the other group.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        string strType = "";
        string clientId = "";
        string strNotes ="";
        string strStage = "";
        /// <summary>
        /// Set before saveData's first await and cleared in its finally block, so repeated taps on
        /// Save produce at most one request at a time.
        /// </summary>
        bool isSaving = false;
        Editor lblNotes;
        public Record_Prospects(string clientId)
        {
            this.clientId = clientId;
            InitializeComponent();
            loading.IsVisible = false;

            // The handler is wired before either radio group is created, so every button built
            // from this recognizer already reacts to taps.
            tappedRadioBtn.Tapped += TappedRadio_Tapped;          
            // Not awaited, so the constructor keeps going while the request runs; the picker is
            // filled later, when the reply comes back.
            GetInteractionsCategory();

            Label lblInter = new Label() { Text = "Interaction Type", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblInter);
            list.Clear();
            list.Add("Phone Call");
            list.Add("Visit");
            list.Add("Others");
            checkedList.Clear();
            // One empty entry passed as the checked list, so each group is created with no option
            // selected.
            checkedList.Add("");
            gridIntractionType = radioGroup.createRadioGroup(list, checkedList, tappedRadioBtn,"interactionType");
            stackParent.Children.Add(gridIntractionType);

            Label lblStage = new Label() { Text = "Stage", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblStage);
            list.Clear();
            list.Add("Initial Contact");
            list.Add("Qualification");
            list.Add("Presentation");
            list.Add("Evaluation");
            list.Add("Lost");
            checkedList.Clear();
            checkedList.Add("");
            stage = radioGroup.createRadioGroup(list, checkedList, tappedRadioBtn, "Stage");
            stackParent.Children.Add(stage);

            lblCategoryTitle = new Label() { Text = "Category", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblCategoryTitle);
            pickerCategory = new Picker() { Title = "Select Category", BackgroundColor = Color.White, TextColor= Color.Black };
            stackParent.Children.Add(pickerCategory);

            // Hidden until the follow-up checkbox is ticked; CheckBoxFollowUp_CheckedChanged
            // controls its visibility.
            date_follow = new Controls.CustomPicker();
            date_follow.IsVisible = false;

            Label lblFolowup = new Label() { Text = "Follow-Up Reminder Date", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblFolowup);
            Label lblFolowupQ = new Label() { Text = "Do you want to add a followup reminder ?", FontSize = 18, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblFolowupQ);
            checkBoxFollowUp = new CheckBox { Visual = VisualMarker.Material };
            checkBoxFollowUp.CheckedChanged += this.CheckBoxFollowUp_CheckedChanged;
            Label lblYes = new Label() { Text = "Yes", FontSize = 16, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            StackLayout stackFollowUp = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children = { checkBoxFollowUp, lblYes }
            };
            checkBoxFollowUp.VerticalOptions = LayoutOptions.Center;
            lblYes.VerticalOptions = LayoutOptions.Center;
            stackParent.Children.Add(stackFollowUp);

            stackParent.Children.Add(date_follow);

            Label lblNote = new Label() { Text = "Notes", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblNote);
            Frame fNotes = new Frame() { Padding = new Thickness(5), OutlineColor = Color.Gray, HasShadow = false, BorderColor = Color.FromHex("#21194c") };
            lblNotes = new Editor() { BackgroundColor = Color.White, AutoSize = EditorAutoSizeOption.TextChanges, TextColor = Color.Black };
            fNotes.Content = lblNotes;
            stackParent.Children.Add(fNotes);
        }

        /// <summary>
        /// Each radio button is expected to be a StackLayout with an Image at child 0 and a Label
        /// at child 1, placed inside a Grid that holds only such buttons. Tapping the checked
        /// button unchecks it, so the group can end up with nothing selected. Tapping any other
        /// button checks it and unchecks the rest. For example, tapping "Visit" (index 1 of 3) sets
        /// index 1 to checked and indexes 0 and 2 to unchecked.
        /// </summary>
        private void TappedRadio_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                StackLayout rootBtn = (StackLayout)sender;
                Label lblText = (Label)rootBtn.Children[1];
                Grid buttonGroup = (Grid)rootBtn.Parent;
                int indexBtn = buttonGroup.Children.IndexOf(rootBtn);
                Image rootImage = (Image)rootBtn.Children[0];
                // Selection state is read only from the image source, by comparing its string form
                // with a freshly created checked-radio source.
                if (rootImage.Source.ToString().Equals(ImageSource.FromFile("NU_checked_radio.png").ToString()))
                {
                    rootImage.Source = ImageSource.FromFile("NU_radio_unchecked.png");
                }
                else
                {
                    // This loop assumes every child of the grid is a radio StackLayout; any other
                    // kind of child causes a cast exception, which the catch below sends to
                    // analytics.
                    for (var i = 0; i < buttonGroup.Children.Count; i++)
                    {
                        Image rootImage2 = (Image)((StackLayout)buttonGroup.Children[i]).Children[0];
                        if (i == indexBtn)
                        {
                            rootImage2.Source = ImageSource.FromFile("NU_checked_radio.png");
                        }
                        else
                        {
                            rootImage2.Source = ImageSource.FromFile("NU_radio_unchecked.png");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message } });
            }
        }
        
        /// <summary>
        /// Swaps in profileHome as the new root page, which discards the current navigation stack
        /// instead of popping back.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
        /// <summary>
        /// async void: the caller cannot await this, so every failure must be handled here. The
        /// Save button stays enabled, but a tap while a save is in flight is ignored (isSaving).
        /// </summary>
        private async void saveData(string intractionType, string stage)
        {
            // The check and the set happen before the first await, so two taps cannot both get
            // past this point.
            if (isSaving)
            {
                return;
            }
            isSaving = true;
            
            try
            {
                loading.IsVisible = true;
                strNotes = lblNotes.Text;
                using (var cl = new HttpClient())
                {
                    JObject jObj = new JObject();
                    jObj.Add("jwtToken", QualaVio.Utils.Settings.SessionId);
                    jObj.Add("uuid", clientId);
                    jObj.Add("interactionType", intractionType);
                    jObj.Add("notes", strNotes);
                    // Both values come from the agency entry at Settings.indexOfClient; an index
                    // out of range throws and ends up in the catch below.
                    jObj.Add("createdBy", SwitchAgency.agencyData[QualaVio.Utils.Settings.indexOfClient].UUID);
                    jObj.Add("agencyUUID", SwitchAgency.agencyData[QualaVio.Utils.Settings.indexOfClient].agencyUUID);
                    // The reminder depends only on the checkbox, not on whether the picker is
                    // shown; its date is sent as month-day-year with a four-digit year.
                    if (checkBoxFollowUp.IsChecked)
                    {
                        jObj.Add("followUpReminder", date_follow.Date.ToString("MM-dd-yyyy"));
                    }
                    jObj.Add("stage", stage);
                    if (pickerCategory.SelectedItem != null)
                    {
                        IteractionCategoryModel objCat = pickerCategory.SelectedItem as IteractionCategoryModel;
                        jObj.Add("incidentTypeId",objCat.id);
                    }else{
                        jObj.Add("incidentTypeId", null);
                    }
                    var request = await cl.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/ProspactNewContact/addProspectInteractionFromNotesApp", new StringContent(jObj.ToString(), Encoding.UTF8, "application/json"));
                    // A copy with the session token removed, so the token is not included in the
                    // analytics event.
                    var logObj = (JObject)jObj.DeepClone();
                    logObj.Remove("jwtToken");
                    var reqJson = JsonConvert.SerializeObject(logObj);
                    // Throws on any non-success status, so that case goes to the catch block,
                    // which hides the spinner and records the exception.
                    request.EnsureSuccessStatusCode();
                    var res = JsonConvert.DeserializeObject<Client_Interactions.ClientInteraction_Response>(await request.Content.ReadAsStringAsync());
                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Code ", res.responseCode }, { "Response Message ", res.responseMessage }, { "Req Json", reqJson }, { "WS ", "CareClientInteractionWS/addCareClientInteractionByNotesApp" } });
                    if (request.IsSuccessStatusCode)
                    {
                        // Only code "102" counts as saved; the user sees a confirmation, and the
                        // page is popped only after the alert is dismissed.
                        if (res.responseCode.Equals("102"))
                        {                            
                            await DisplayAlert("Message", "Data added successfully.", "Ok");
                            await Navigation.PopAsync();   
                        }
                        else
                        {
                            // Any other code hides the category title and picker and stops the
                            // spinner; the page stays open so the user can try again.
                            lblCategoryTitle.IsVisible = false;
                            pickerCategory.IsVisible = false;
                            loading.IsVisible = false;                            
                        }
                    }
                    else
                    {
                        lblCategoryTitle.IsVisible = false;
                        pickerCategory.IsVisible = false;
                        loading.IsVisible = false;                        
                    }
                    loading.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                loading.IsVisible = false;
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Response ", ex.StackTrace }, { "Response Message ", ex.Message } });
            }
            finally
            {
                // Runs on success, failure and early exit alike, so a failed save never leaves the
                // Save button permanently ignored.
                isSaving = false;
            }
        }
        /// <summary>
        /// The Save button handler. It checks the interaction type first, then the stage, and shows
        /// an alert for the first one that is missing.
        /// </summary>
        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var intractionType = await radioGroup.GetSelectedValue(gridIntractionType);
                var stage = await radioGroup.GetSelectedValue(this.stage);
                if (String.IsNullOrWhiteSpace(intractionType))
                {
                    await DisplayAlert("Alert", "Please select interaction type.", "Ok");
                    return;
                }
                if (String.IsNullOrWhiteSpace(stage))
                {
                    await DisplayAlert("Alert", "Please select stage.", "Ok");
                    return;
                }

                // Not awaited, because saveData is async void; it handles its own errors and
                // ignores the call if a save is already running.
                saveData(intractionType, stage);

            }
            catch (Exception ex) {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Response ", ex.StackTrace }, { "Response Message ", ex.Message } });
            }
        }
        /// <summary>
        /// Created in the constructor rather than in XAML, and hidden by saveData when the server
        /// rejects a save.
        /// </summary>
        Label lblCategoryTitle;
        /// <summary>
        /// Requests the categories allowed for prospects only, filtered by the current agency
        /// location and the logged-in employee.
        /// </summary>
        async Task GetInteractionsCategory()
        {
            try
            {
                using (var cl = new HttpClient())
                {
                    JObject jObj = new JObject();
                    jObj.Add("isProspect", true);
                    jObj.Add("isCaregiver", false);
                    jObj.Add("isClient", false);
                    jObj.Add("clientLocationId", SwitchAgency.agencyData[QualaVio.Utils.Settings.indexOfClient].ClientLocationId);
                    jObj.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);

                    var request = await cl.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/IncidentTypeForAgency/getIncidentTypeForAgencyForUser", new StringContent(jObj.ToString(), Encoding.UTF8, "application/json"));
                    var reqJson = JsonConvert.SerializeObject(jObj);
                    // The body is read without checking the HTTP status; a body that fails to
                    // parse or has no responseCode throws, and the catch below records it.
                    var res = JsonConvert.DeserializeObject<InteractionCategories_Response>(await request.Content.ReadAsStringAsync());
                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Response Code ", res.responseCode }, { "Response Message ", res.responseMessage }, { "WS ", "IncidentTypeForAgency/getIncidentTypeForAgencyForUser" }, { "Req Json ", reqJson } });
                    // For any code other than "102", the picker keeps whatever items it already
                    // had, which is none the first time it loads.
                    if (res.responseCode.Equals("102"))
                    {
                        iteractionCategoriesModel.Clear();
                        // A null dataList still produces an empty list in the picker, since the
                        // collection has already been cleared.
                        if (res.dataList != null)
                        {
                            foreach (IteractionCategoryModel item in res.dataList)
                            {
                                iteractionCategoriesModel.Add(item);
                            }
                        }
                        pickerCategory.ItemsSource = iteractionCategoriesModel;
                        // Each category is shown by its incidentType property; saveData later
                        // sends the selected item's id.
                        pickerCategory.ItemDisplayBinding = new Binding("incidentType");
                    }
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", QualaVio.Utils.Settings.Email }, { "Exception Message", ex.Message }, { "Exception", ex.StackTrace }, { "WS ", "IncidentTypeForAgency/getIncidentTypeForAgencyForUser" }, { "Exception Class", "Client_Interactions/GetInteractionsCategory()" } });
            }
        }
        /// <summary>
        /// Only shows or hides the date picker; saveData checks the checkbox itself when deciding
        /// whether to send a reminder date.
        /// </summary>
        void CheckBoxFollowUp_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                date_follow.IsVisible = true;
            }
            else
            {
                date_follow.IsVisible = false;
            }
        }

        CheckBox checkBoxFollowUp;
        /// <summary>
        /// Both controls are created in the constructor; pickerCategory gets its items only from
        /// GetInteractionsCategory.
        /// </summary>
        Controls.CustomPicker date_follow;  Picker pickerCategory;
    }

}
