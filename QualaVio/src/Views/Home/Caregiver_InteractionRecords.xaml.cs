/*
 * Builds a form in code, after the XAML loads, for recording one interaction with a caregiver. The
 * form has a radio group for the interaction type, a referral-source picker, a category picker, an
 * optional follow-up date and free-text notes. The constructor lays out the controls and starts
 * getReferralSource, which posts to the referrals service and then loads categories through
 * GetInteractionsCategory, filling both pickers from the responses. Choosing a referral copies its
 * UUID from a list kept parallel to the picker's names. The save button reads the chosen radio
 * value and passes it to saveData, which posts everything gathered in the fields and returns to
 * the previous page when the service answers with code "102". Every request and every caught
 * exception is reported to Segment analytics.
 */
using QualaVio.Models;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Multilingual;
using Segment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Caregiver_InteractionRecords : ContentPage
    {
        /// <summary>
        /// The same instance both builds the interaction-type grid and later reads back its
        /// selection in Handle_Clicked.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        Grid gridIntractionType;
        /// <summary>
        /// Option labels handed to createRadioGroup, in display order.
        /// </summary>
        List<string> list = new List<string>();
        List<string> checkedList = new List<string>();
        /// <summary>
        /// One recognizer is shared by every radio row; TappedRadio_Tapped works out which row was
        /// tapped from the sender.
        /// </summary>
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        string strType = "";
        /// <summary>
        /// UUID of the caregiver the interaction is recorded for, sent as careGiverUUID; it stays
        /// empty when the parameterless constructor is used.
        /// </summary>
        private string caregiverId = "";
        string strNotes = "";
        /// <summary>
        /// True while a save request is in flight, so repeated taps on the save button do not post
        /// the same interaction twice.
        /// </summary>
        bool isSaving = false;
        Editor lblNotes;
        Picker referralSource, pickerCategory;
        Controls.CustomPicker date_follow;
        /// <summary>
        /// nameList and agencyUUIdsList are filled together, one entry per referral, so index i of
        /// the picker's names maps to index i of the UUIDs.
        /// </summary>
        List<string> nameList = new List<string>();
        List<string> agencyUUIdsList = new List<string>();
        /// <summary>
        /// UUID of the chosen referral source; it remains empty if the user never picks one, and is
        /// sent that way.
        /// </summary>
        string strReferralUUID = "";

        /// <summary>
        /// Checking this box reveals date_follow and makes saveData include the follow-up date.
        /// </summary>
        CheckBox checkBoxFollowUp = new CheckBox { Visual = VisualMarker.Material };
        Label lblCategoryTitle;

        /// <summary>
        /// Only loads the XAML: none of the form controls are created and caregiverId stays empty.
        /// </summary>
        public Caregiver_InteractionRecords()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backing collection for pickerCategory; GetInteractionsCategory clears and refills it in
        /// place rather than replacing it.
        /// </summary>
        private ObservableCollection<IteractionCategoryModel> iteractionCategoriesModel = new ObservableCollection<IteractionCategoryModel>();

        public Caregiver_InteractionRecords(string caregiverId)
        {
            this.caregiverId = caregiverId;
            InitializeComponent();

            // Segment Code
            Analytics.Client.Screen(
                Settings.MobilePhone,
                "Record Caregiver Interactions Screen",
                new Segment.Model.Properties() {
                    { "type", "QualaVio App" }
                }
            );

            // loading is declared in the XAML; it stays hidden here until getReferralSource shows
            // it.
            this.loading.IsVisible = false;

            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // Not awaited. getReferralSource writes its results into referralSource and
            // pickerCategory, which are created further down this constructor.
            getReferralSource();

            Label labelInteractionType = new Label
            {
                Text = "Interaction Type",
                FontSize = 20
            };
            labelInteractionType.TextColor = Color.Black;
            labelInteractionType.FontAttributes = FontAttributes.Bold;

            stackParent.Children.Add(labelInteractionType);

            list.Clear();
            list.Add("Phone Call");
            list.Add("Visit");
            list.Add("Others");

            checkedList.Clear();
            checkedList.Add("");
            // The returned grid is kept in a field because Handle_Clicked passes it back to
            // radioGroup to read the selection.
            gridIntractionType = radioGroup.createRadioGroup(list, checkedList, tappedRadioBtn, "interactionType");
            stackParent.Children.Add(gridIntractionType);

            Label labelReferralSource = new Label
            {
                Text = "Referral Source",
                FontSize = 20
            };
            labelReferralSource.TextColor = Color.Black;
            labelReferralSource.FontAttributes = FontAttributes.Bold;

            stackParent.Children.Add(labelReferralSource);
            referralSource = new Picker
            {
                Title = "Select Referral Source"
            };

            // Keeps strReferralUUID in step with the selected name.
            referralSource.SelectedIndexChanged += ReferralSource_SelectedIndexChanged;
            stackParent.Children.Add(referralSource);


            Label dateLable2 = new Label { Text = "Category", FontSize = 20 };
            dateLable2.TextColor = Color.Black;
            dateLable2.FontAttributes = FontAttributes.Bold;

            // Kept in a field so GetInteractionsCategory can hide the title together with the
            // picker when categories cannot be loaded.
            lblCategoryTitle = dateLable2;
            stackParent.Children.Add(lblCategoryTitle);

            pickerCategory = new Picker
            {
                Title = "Select Category",
                BackgroundColor = Color.White,
                TextColor = Color.Black
            };

            stackParent.Children.Add(pickerCategory);

            #region Follow Up Reminder Date Checkbox
            checkBoxFollowUp.CheckedChanged += CheckBoxFollowUp_CheckedChanged;
            Label followUpReminderDateLable = new Label { Text = "Follow-Up Reminder Date", FontSize = 20 };
            followUpReminderDateLable.TextColor = Color.Black;
            followUpReminderDateLable.FontAttributes = FontAttributes.Bold;
            stackParent.Children.Add(followUpReminderDateLable);

            Label typequesLable = new Label { Text = "Do you want to add a followup reminder ?", FontSize = 18 };
            typequesLable.TextColor = Color.Black;
            typequesLable.FontAttributes = FontAttributes.Bold;
            stackParent.Children.Add(typequesLable);

            Label lblYes = new Label { Text = "Yes", FontSize = 16 };
            lblYes.TextColor = Color.Black;
            lblYes.FontAttributes = FontAttributes.Bold;

            StackLayout stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    checkBoxFollowUp,
                    lblYes,
                }
            };
            checkBoxFollowUp.VerticalOptions = lblYes.VerticalOptions = LayoutOptions.Center;

            stackParent.Children.Add(stack);
            // Hidden until the follow-up checkbox is checked.
            date_follow = new Controls.CustomPicker { IsVisible = false };
            stackParent.Children.Add(date_follow);

            Label lblNote = new Label { Text = "Notes", FontSize = 20 };
            lblNote.TextColor = Color.Black;
            lblNote.FontAttributes = FontAttributes.Bold;
            stackParent.Children.Add(lblNote);

            ScrollView scrollView = new ScrollView();
            Frame frame = new Frame
            {
                Padding = 5,
                OutlineColor = Color.Gray,
                HasShadow = false,
                BorderColor = Color.FromHex("#21194c")
            };
            // The notes editor grows with its text; its content is copied into strNotes at save
            // time.
            lblNotes = new Editor
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = Color.Black,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            scrollView.Content = frame;
            frame.Content = lblNotes;
            stackParent.Children.Add(frame);
            #endregion
        }

        /// <summary>
        /// Only toggles visibility. saveData checks the checkbox state itself, so an unchecked box
        /// sends no date even if one was picked earlier.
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

        /// <summary>
        /// Shows the loading indicator and posts the session token and the current agency's UUID.
        /// On response code "102" it rebuilds the two parallel lists from dataList, showing each
        /// name as last name then first name, and binds the names to the picker; any other code
        /// leaves the picker as it was. A non-success HTTP status throws from
        /// EnsureSuccessStatusCode and lands in the catch.
        /// </summary>
        public async void getReferralSource()
        {
            try
            {
                loading.IsVisible = true;
                using (var cl = new HttpClient())
                {
                    var jObj = new JObject();
                    jObj.Add("jwtToken", Settings.SessionId);
                    // The agency is taken from SwitchAgency.agencyData at Settings.indexOfClient;
                    // the same index selects the agency in saveData and GetInteractionsCategory.
                    jObj.Add("agencyUUID", SwitchAgency.agencyData[Settings.indexOfClient].agencyUUID);
                    var request = await cl.PostAsync("https://api.backend.example/WebServices-0.0.1-SNAPSHOT/api/Referrals/getReferralIndividual", new StringContent(jObj.ToString(), Encoding.UTF8, "application/json"));

                    request.EnsureSuccessStatusCode();
                    var referralSource = JsonConvert.DeserializeObject<ClientInteractionRecords.ReferralSource_Response>(await request.Content.ReadAsStringAsync());

                    // Segment Code
                    Analytics.Client.Track(
                        Settings.MobilePhone,
                        "Response of WS",
                        new Segment.Model.Properties() {
                            { "User Email" , Settings.Email },
                            { "Response Code ", referralSource.responseCode },
                            { "Response Message ", referralSource.responseMessage },
                            { "WS ", "Referrals/getReferralIndividual" }
                        }
                    );

                    if (referralSource.responseCode.Equals("102"))
                    {
                        // Both lists are cleared together so their indexes stay aligned with the
                        // picker.
                        nameList.Clear();
                        agencyUUIdsList.Clear();
                        foreach (ClientInteractionRecords.ReferralList reflist in referralSource.dataList)
                        {
                            nameList.Add(reflist.lastName + " " + reflist.firstName);
                            agencyUUIdsList.Add(reflist.referralUUID);
                        }
                        this.referralSource.ItemsSource = nameList;

                    }

                    await GetInteractionsCategory();
                    loading.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Segment Code
                Analytics.Client.Track(
                    Settings.MobilePhone,
                    "Exception",
                    new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email },
                        { "Response ", ex.StackTrace },
                        { "Response Message ", ex.Message }
                    }
                );
                loading.IsVisible = false;
            }
            finally
            {
                // Runs whether the try completed or threw, so categories are requested even when
                // the referral request fails; after a successful try this is a second category
                // request.
                await GetInteractionsCategory();
            }
        }

        /// <summary>
        /// Handler for every radio row. Each row must be a StackLayout placed directly in the grid,
        /// with an Image as its first child and a Label as its second. The tapped row's index in
        /// the grid decides which image gets checked.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                var tappedStakcLayout = (StackLayout)sender;
                var tappedLable = (Label)tappedStakcLayout.Children[1];
                var parendGrid = (Grid)tappedStakcLayout.Parent;
                int index = parendGrid.Children.IndexOf(tappedStakcLayout);

                var tappedImage = (Image)tappedStakcLayout.Children[0];
                // A file image source's ToString gives "File: " followed by the file name, which
                // is how a checked row is recognised. Tapping a checked row clears it and leaves
                // no row selected.
                if (tappedImage.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    tappedImage.Source = "NU_radio_unchecked.png";

                }
                else
                {
                    // Otherwise the tapped row becomes the only checked one, and every other row
                    // in the grid is reset to the unchecked image.
                    for (int i = 0; i < parendGrid.Children.Count; i++)
                    {
                        var image = (Image)((StackLayout)parendGrid.Children[i]).Children[0];

                        if (i == index)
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
            catch (Exception ex)
            {
                // Segment Code
                Analytics.Client.Track(
                    Settings.MobilePhone,
                    "Exception",
                    new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email },
                        { "Exception ", ex.StackTrace },
                        { "Exception Message ", ex.Message }
                    }
                );
            }

        }

        /// <summary>
        /// Posts one interaction built from the form: caregiver, the given interaction mode, notes,
        /// referral UUID, creating user's UUID, an optional follow-up date and a category id.
        /// Response code "102" shows a confirmation and pops the page. Any other code only hides
        /// the loading indicator and stays on the page with no message. Exceptions, including a
        /// non-success HTTP status, show a retry alert.
        /// </summary>
        async void saveData(string iType)
        {
            if (isSaving)
            {
                return;
            }
            // Set before the first await, so a second call that arrives while this one waits
            // returns at the guard; the finally block clears it on every exit.
            isSaving = true;
            try
            {
                loading.IsVisible = true;
                strNotes = lblNotes.Text;
                using (var cl = new HttpClient())
                {
                    var jObj = new JObject();
                    jObj.Add("jwtToken", Settings.SessionId);
                    jObj.Add("careGiverUUID", caregiverId);
                    jObj.Add("interactionMode", iType);
                    jObj.Add("notes", strNotes);
                    jObj.Add("referralSurceUUID", strReferralUUID);
                    jObj.Add("createdBy", SwitchAgency.agencyData[Settings.indexOfClient].UUID);

                    if (checkBoxFollowUp.IsChecked)
                    {
                        // Formatted month-day-year, with a two-digit month and day and a
                        // four-digit year.
                        jObj.Add("followUpReminder", date_follow.Date.ToString("MM-dd-yyyy"));
                    }
                    // The picker's items are IteractionCategoryModel instances from
                    // iteractionCategoriesModel, so the cast yields the chosen model's id.
                    if (pickerCategory.SelectedItem != null)
                    {
                        var data = pickerCategory.SelectedItem as IteractionCategoryModel;
                        jObj.Add("incidentTypeId", data.id);
                    }
                    else
                    {
                        // With no category chosen, the field is still sent, with a JSON null
                        // value.
                        jObj.Add("incidentTypeId", null);
                    }
                    var request = await cl.PostAsync("https://api.backend.example/WebServices-0.0.1-SNAPSHOT/api/CareGiverInteractionWS/addCareGiverInteractionByNotesApp", new StringContent(jObj.ToString(), Encoding.UTF8, "application/json"));
                    // A copy without the session token is what gets logged to analytics as the
                    // request body.
                    var logObj = (JObject)jObj.DeepClone();
                    logObj.Remove("jwtToken");
                    var reqJson = JsonConvert.SerializeObject(logObj);
                    request.EnsureSuccessStatusCode();
                    var addInteractions = JsonConvert.DeserializeObject<Caregiver_Interactions.CaregiverInteraction_Response>(await request.Content.ReadAsStringAsync());

                    // Segment Code
                    Analytics.Client.Track(
                        Settings.MobilePhone,
                        "Response of WS",
                        new Segment.Model.Properties() {
                            { "User Email" , Settings.Email },
                            { "Response Code ", addInteractions.responseCode },
                            { "Response Message ", addInteractions.responseMessage },
                            { "WS ", "CareClientInteractionWS/addCareClientInteractionByNotesApp" },
                            { "Req Json", reqJson }
                        }
                    );

                    if (addInteractions.responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        await Navigation.PopAsync();
                    }
                    loading.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                loading.IsVisible = false;

                // Segment Code
                Analytics.Client.Track(
                    Settings.MobilePhone,
                    "Exception",
                    new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email },
                        { "Response ", ex.StackTrace },
                        { "Response Message ", ex.Message }
                    }
                );
                await DisplayAlert("Alert", "Unable to save the interaction. Please try again.", "Ok");
            }
            finally
            {
                isSaving = false;
            }
        }

        /// <summary>
        /// Save button handler. An empty or whitespace selection from the radio group stops with an
        /// alert. Otherwise saveData is started without being awaited, so its own catch and alerts
        /// handle any failure from there.
        /// </summary>
        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var value = await radioGroup.GetSelectedValue(gridIntractionType);

                if (string.IsNullOrWhiteSpace(value))
                {
                    await DisplayAlert("Alert", "Please select interaction type.", "Ok");
                    return;
                }

                saveData(value);

            }
            catch (Exception ex)
            {
                // Segment Code
                Analytics.Client.Track(
                    Settings.MobilePhone,
                    "Exception",
                    new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email },
                        { "Response ", ex.StackTrace },
                        { "Response Message ", ex.Message }
                    }
                );
            }
        }

        /// <summary>
        /// Maps the picker's selected index into agencyUUIdsList. An index of -1, or one past the
        /// end of the list, throws and is only logged, leaving strReferralUUID unchanged.
        /// </summary>
        private void ReferralSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                strReferralUUID = agencyUUIdsList[referralSource.SelectedIndex];
            }
            catch (Exception ex)
            {
                // Segment Code
                Analytics.Client.Track(
                    Settings.MobilePhone,
                    "Exception",
                    new Segment.Model.Properties() {
                        { "User Email", Settings.Email },
                        { "Response ", ex.StackTrace },
                        { "Response Message ", ex.Message }
                    }
                );
            }

        }

        private void OnClick(object sender, EventArgs e)
        {
            // Replaces the application's root page instead of pushing one, so the current
            // navigation stack, this page included, is discarded.
            Application.Current.MainPage = new profileHome();

        }


        /// <summary>
        /// Posts the caregiver flags (isCaregiver true, the other two false), the agency's client
        /// location and the employee's login UUID to fetch the categories the user may pick. On
        /// HTTP success with code "102", the collection is refilled from dataList and bound to the
        /// picker, which displays each item's incidentType. On any other code, or on HTTP failure,
        /// the category title and picker are hidden. An exception only hides the loading indicator
        /// and is logged, leaving the picker visible and unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task GetInteractionsCategory()
        {
            try
            {
                using (var cl = new HttpClient())
                {
                    var jObj = new JObject();
                    jObj.Add("isProspect", false);
                    jObj.Add("isCaregiver", true);
                    jObj.Add("isClient", false);
                    jObj.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    jObj.Add("loginUUID", Settings.EmployeUUID);

                    var request = await cl.PostAsync("https://api.backend.example/WebServices-0.0.1-SNAPSHOT/api/IncidentTypeForAgency/getIncidentTypeForAgencyForUser", new StringContent(jObj.ToString(), Encoding.UTF8, "application/json"));

                    var reqJson = JsonConvert.SerializeObject(jObj);
                    // The body is deserialized and logged before the status check, so an error
                    // response is read with the same model.
                    var responce = JsonConvert.DeserializeObject<InteractionCategories_Response>(await request.Content.ReadAsStringAsync());

                    // Segment Code
                    Analytics.Client.Track(
                        Settings.MobilePhone,
                        "Response of WS",
                        new Segment.Model.Properties() {
                            { "User Email" , Settings.Email },
                            { "Response Code ", responce.responseCode },
                            { "Response Message ", responce.responseMessage },
                            { "WS ", "IncidentTypeForAgency/getIncidentTypeForAgencyForUser" },
                            { "Req Json ", reqJson }
                        }
                    );

                    if (request.IsSuccessStatusCode)
                    {
                        if (responce.responseCode.Equals("102"))
                        {
                            iteractionCategoriesModel.Clear();
                            // A null dataList with code "102" leaves an empty but visible picker.
                            if (responce.dataList != null)
                            {
                                foreach (IteractionCategoryModel obj in responce.dataList)
                                {
                                    iteractionCategoriesModel.Add(obj);
                                }
                            }
                            pickerCategory.ItemsSource = iteractionCategoriesModel;
                            pickerCategory.ItemDisplayBinding = new Binding("incidentType");
                        }
                        else
                        {
                            lblCategoryTitle.IsVisible = false;
                            pickerCategory.IsVisible = false;
                        }

                        loading.IsVisible = false;
                    }
                    else
                    {
                        lblCategoryTitle.IsVisible = false;
                        pickerCategory.IsVisible = false;

                        loading.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                loading.IsVisible = false;

                // Segment Code
                Analytics.Client.Track(
                    Settings.MobilePhone,
                    "Exception",
                    new Segment.Model.Properties() {
                        { "User Email" , Settings.Email },
                        { "Exception Message", ex.Message },
                        { "Exception", ex.StackTrace },
                        { "WS ", "Referrals/getReferralIndividual" },
                        { "Exception Class", "Client_Interactions/GetInteractionsCategory()" }
                    }
                );
            }
        }
    }
}
