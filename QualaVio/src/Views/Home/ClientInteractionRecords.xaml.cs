/*
 * Builds a form that records one interaction with a care client and posts it to the employee web
 * service. The client-id constructor adds each control to stackParent in code and starts two
 * requests without awaiting them: one fills the category picker, the other fills the referral
 * source picker. Each picker is filled only when the service answers with responseCode "102".
 * Picking a referral stores its UUID by index into a list kept parallel to the displayed names.
 * Handle_Clicked reads the chosen interaction type and calls saveData, which posts the collected
 * fields and leaves the page on success; exceptions are tracked in Segment analytics and not
 * rethrown.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace QualaVio.Views.Home
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClientInteractionRecords : ContentPage
	{

        /// <summary>
        /// Shape of the referral request's JSON reply, filled by Newtonsoft; the property names
        /// must match the reply's keys.
        /// </summary>
        public class ReferralSource_Response
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public ReferralList[] dataList { get; set; }
        }

        /// <summary>
        /// One referral entry; getReferralSource reads only lastName, firstName and referralUUID
        /// from it.
        /// </summary>
        public class ReferralList
        {
            public string addressLine1 { get; set; }
            public string addressLine2 { get; set; }
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string referralUUID { get; set; }
            public string mobileNo { get; set; }
            public string city { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Grid returned by RadioGroup.createRadioGroup and later passed to GetSelectedValue;
        /// TappedRadio_Tapped expects each child to be a StackLayout with the radio image at index
        /// 0 and the label at index 1.
        /// </summary>
        Grid gridIntractionType;
        Editor lblNotes;
        Picker referralSource;
        Picker pickerCategory;
        Controls.CustomPicker date_follow;
        Label lblCategoryTitle;

        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// The three interaction type labels shown as radio rows; the constructor clears it before
        /// adding them.
        /// </summary>
        List<string> list = new List<string>();
        List<string> checkedList = new List<string>();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        string strType = "";
        string clientId = "";
        string strNotes = "";
        /// <summary>
        /// Set while a save request is in flight so that extra taps on the save handler start no
        /// second post.
        /// </summary>
        bool isSaving = false;

        /// <summary>
        /// nameList and agencyUUIdsList are filled together in the same loop, so index i of the
        /// picker's names matches index i of the UUIDs.
        /// </summary>
        List<String> nameList = new List<String>();
        List<String> agencyUUIdsList = new List<string>();

        /// <summary>
        /// Stays empty until a referral is picked, and saveData then sends that empty value.
        /// </summary>
        string strReferralUUID = "";

        CheckBox checkBoxFollowUp = new CheckBox();
        /// <summary>
        /// Backing collection for pickerCategory; it is cleared and refilled on each successful
        /// category response.
        /// </summary>
        ObservableCollection<IteractionCategoryModel> iteractionCategoriesModel = new ObservableCollection<IteractionCategoryModel>();


        /// <summary>
        /// Builds only the XAML part: no form controls are added and clientId stays empty.
        /// </summary>
        public ClientInteractionRecords() {
            InitializeComponent();
        }

        /// <summary>
        /// Saves clientId first because saveData sends it later. Then it builds the form top to
        /// bottom in the order the controls appear.
        /// </summary>
        public ClientInteractionRecords(string clientId)
        {
            this.clientId = clientId;
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Client Interactions Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            // The returned Task is not awaited. Its continuation writes to pickerCategory and
            // lblCategoryTitle, which are assigned further down this constructor.
            GetInteractionsCategory();
            // Hides the overlay here. getReferralSource shows it again right after, until its own
            // request ends.
            loading.IsVisible = false;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            // async void and not awaited; once its request completes it fills the referralSource
            // picker created below.
            getReferralSource();

            Label lblTextRadioGrid = new Label { Text = "Interaction Type", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblTextRadioGrid);

            list.Clear();
            list.Add("Phone Call");
            list.Add("Visit");
            list.Add("Others");
            // checkedList goes to createRadioGroup with a single empty entry, alongside the three
            // labels and the shared tap handler.
            checkedList.Add("");

            gridIntractionType = radioGroup.createRadioGroup(list, checkedList, tappedRadioBtn, "interactionType");
            stackParent.Children.Add(gridIntractionType);


            Label lblReferralSource = new Label { Text = "Referral Source", FontSize= 20 , TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblReferralSource);
            referralSource = new Picker { Title = "Select Referral Source", BackgroundColor = Color.White, TextColor = Color.Black };
            // The handler maps the picked index to a referral UUID, so the lists behind the picker
            // must already be aligned.
            referralSource.SelectedIndexChanged += ReferralSource_SelectedIndexChanged;
            stackParent.Children.Add(referralSource);



            lblCategoryTitle = new Label { Text = "Category", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblCategoryTitle);
            pickerCategory = new Picker { Title = "Select Category", BackgroundColor = Color.White, TextColor = Color.Black };
            stackParent.Children.Add(pickerCategory);


            Label lblFollowupDate = new Label { Text = "Follow-Up Reminder Date", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblFollowupDate);

            Label lblFollowupDate1 = new Label { Text = "Do you want to add a followup reminder ?", FontSize = 18, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblFollowupDate1);

            // Event handler for the Checkbox
            checkBoxFollowUp.CheckedChanged += CheckBoxFollowUp_CheckedChanged;

            Label lblFollowupDate2 = new Label { Text = "Yes", FontSize = 16, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };


            StackLayout checklayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            checkBoxFollowUp.VerticalOptions = LayoutOptions.Center;
            checklayout.Children.Add(checkBoxFollowUp);
            lblFollowupDate2.VerticalOptions = LayoutOptions.Center;
            checklayout.Children.Add(lblFollowupDate2);

            stackParent.Children.Add(checklayout);

            // Hidden until the follow-up checkbox is ticked; saveData reads its Date only while
            // the box is checked.
            date_follow = new Controls.CustomPicker() { IsVisible = false };
            stackParent.Children.Add(date_follow);

            Label lblNotesText = new Label { Text = "Notes", FontSize = 20, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            stackParent.Children.Add(lblNotesText);

            ScrollView scrollView = new ScrollView();
            var innerStackForNotes = new StackLayout();
            Frame frame = new Frame
            {
                Padding = 5,
                BackgroundColor = Color.White,
                OutlineColor = Color.Gray,
                HasShadow = false,
                BorderColor = Color.FromHex("#21194c"),
            };

            // Its Text becomes the notes field in saveData. AutoSize lets it grow as text is
            // typed.
            lblNotes = new Editor { BackgroundColor = Color.White, VerticalOptions = LayoutOptions.Fill, TextColor = Color.Black, AutoSize = EditorAutoSizeOption.TextChanges};
            scrollView.Content = frame;
            frame.Content = lblNotes;
            stackParent.Children.Add(frame);

        }
        /// <summary>
        /// Sender is the tapped radio row. Tapping a row that is already checked only unchecks it,
        /// which leaves no row selected. Tapping any other row checks it and unchecks every other
        /// row, so at most one row is checked. Example: Phone Call is checked and Visit (index 1)
        /// is tapped; the loop sets index 0 unchecked, 1 checked and 2 unchecked.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout _stackLayout = (StackLayout)sender;
                Label _labelSource = (Label)_stackLayout.Children[1];
                
                Grid parentGridLayout = (Grid)_stackLayout.Parent;
                var index = parentGridLayout.Children.IndexOf(_stackLayout);
                Image img = (Image)_stackLayout.Children[0];
                // The checked state is read from the image source's string form, which carries a
                // "File: " prefix before the file name.
                if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
                {
                    img.Source = "NU_radio_unchecked.png";
                }
                else
                {
                    // Rewrites every row's image, not just the previous one, so no stale check
                    // survives.
                    for (int i = 0; i < parentGridLayout.Children.Count; i++)
                    {
                        StackLayout stkLayout = (StackLayout)parentGridLayout.Children[i];
                        Image img1 = (Image)stkLayout.Children[0];
                        if (i == index)
                        {
                            img1.Source = "NU_checked_radio.png";
                        }
                        else
                        {
                            img1.Source = "NU_radio_unchecked.png";
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email},
                    {"Exception ", ex.StackTrace},
                {"Exception Message ", ex.Message},
                });
            }
        }

        /// <summary>
        /// Shows the date picker only while the box is checked; unchecking hides it, and saveData
        /// then omits the reminder.
        /// </summary>
        void CheckBoxFollowUp_CheckedChanged(object sender, CheckedChangedEventArgs e) {
            if (e.Value == true) {
                date_follow.IsVisible = true;
            }
            else {
                date_follow.IsVisible = false;
            }
        }

        void ReferralSource_SelectedIndexChanged(object sender, EventArgs e) {
            try
            {
                // If SelectedIndex is -1 or past the list, indexing throws. The exception is
                // logged and strReferralUUID keeps its previous value.
                strReferralUUID = agencyUUIdsList[referralSource.SelectedIndex];
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email},
                    {"Response ", ex.StackTrace},
                {"Response Message ", ex.Message},
                });
            }
        }

        /// <summary>
        /// Posts the session token and the current agency's UUID, then fills the referral picker
        /// from the reply.
        /// </summary>
        public async void getReferralSource()
        {
            try
            {
                loading.IsVisible = true;

                using (var client = new HttpClient())
                {
                    var jObj = new JObject();


                    jObj.Add("jwtToken", Settings.SessionId);

                    // The agency is chosen by Settings.indexOfClient within
                    // SwitchAgency.agencyData; saveData uses the same entry for createdBy.
                    jObj.Add("agencyUUID", SwitchAgency.agencyData[Settings.indexOfClient].agencyUUID);

                    var response = await client.PostAsync(@"" + APIS.APIUrls.employeeURL + "/Referrals/getReferralIndividual",
                        new StringContent(jObj.ToString(), System.Text.Encoding.UTF8, "application/json"));

                    // A non-success status throws into the catch, which hides the overlay and
                    // leaves the picker as it was.
                    response.EnsureSuccessStatusCode();
                    var responseObj = JsonConvert.DeserializeObject<ReferralSource_Response>(await response.Content.ReadAsStringAsync());
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email},
                        {"Response Code ", responseObj.responseCode},
                {"Response Message ", responseObj.responseMessage},
                {"WS ", "Referrals/getReferralIndividual"},
                    });
                    // Only responseCode "102" fills the lists; any other code leaves the picker
                    // empty. The loading overlay is hidden on this path and also when an
                    // exception is caught below.
                    if (responseObj.responseCode.Equals("102"))
                    {
                        // Both lists are cleared together so their indexes stay aligned.
                        nameList.Clear();
                        agencyUUIdsList.Clear();
                        foreach (var item in responseObj.dataList)
                        {
                            // Names display surname first: lastName "Ray" and firstName "Ann" give
                            // "Ray Ann".
                            nameList.Add(item.lastName + " " + item.firstName);
                            agencyUUIdsList.Add(item.referralUUID);
                        }

                        referralSource.ItemsSource = nameList;

                    }

                    loading.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email},
                    {"Response ", e.StackTrace},
                {"Response Message ", e.Message},
                });
                loading.IsVisible = false;
            }
        }

        /// <summary>
        /// Posts the interaction using iType as interactionMode, together with the notes, referral,
        /// creator and, when set, the follow-up date and category.
        /// </summary>
        async void saveData(String iType)
        {
            // A second call while the first is still awaiting returns at once; the finally block
            // clears the flag.
            if (isSaving)
            {
                return;
            }
            isSaving = true;
            try
            {
                loading.IsVisible = true;

                // Notes are read at save time, so edits made up to the tap are included.
                strNotes = lblNotes.Text;

                using (var client = new HttpClient())
                {
                    var jObj = new JObject();

                    jObj.Add("jwtToken", Settings.SessionId);
                    jObj.Add("careClientUUID", clientId);
                    jObj.Add("interactionMode", iType);
                    jObj.Add("notes", strNotes);
                    // Sends strReferralUUID under the key spelled as shown; the value is empty
                    // when no referral was picked.
                    jObj.Add("referralSurceUUID", strReferralUUID);
                    jObj.Add("createdBy", SwitchAgency.agencyData[Settings.indexOfClient].UUID);

                    if (checkBoxFollowUp.IsChecked == true) {
                        // Formats the date as month, day and four-digit year separated by dashes.
                        jObj.Add("followUpReminder", date_follow.Date.ToString("MM-dd-yyyy"));
                    }

                    // The category's id is sent when one is picked; otherwise incidentTypeId is
                    // sent as JSON null.
                    if (pickerCategory.SelectedItem != null) {
                        IteractionCategoryModel category = pickerCategory.SelectedItem as IteractionCategoryModel;
                        jObj.Add("incidentTypeId", category.id);
                    } else {
                        jObj.Add("incidentTypeId", null);
                    }

                    var response = await client.PostAsync(@"" + APIS.APIUrls.employeeURL + "/CareClientInteractionWS/addCareClientInteractionByNotesApp",
                        new StringContent(jObj.ToString(), System.Text.Encoding.UTF8, "application/json"));

                    // A copy without jwtToken is what goes to analytics, so the session token is
                    // not logged.
                    var logObj = (JObject)jObj.DeepClone();
                    logObj.Remove("jwtToken");
                    var reqJson = JsonConvert.SerializeObject(logObj);

                    // A non-success status throws here before the response is parsed, so the
                    // exception event is tracked, no analytics response event is sent, and the
                    // loading overlay is hidden with a message shown to the user.
                    response.EnsureSuccessStatusCode();

                    var responseObj = JsonConvert.DeserializeObject<Client_Interactions.ClientInteraction_Response>(await response.Content.ReadAsStringAsync());

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email},
                        {"Response Code ", responseObj.responseCode},
                {"Response Message ", responseObj.responseMessage},
                {"WS ", "CareClientInteractionWS/addCareClientInteractionByNotesApp"},
                        { "Req Json", reqJson },
                    });
                    // Only "102" shows the success alert and leaves the page. Any other code just
                    // hides the overlay with no message, and the user stays on the form.
                    if (responseObj.responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                        await Navigation.PopAsync();
                    }
                    loading.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email},
                    {"Response ", e.StackTrace},
                {"Response Message ", e.Message},
                });
                loading.IsVisible = false;
                await DisplayAlert("Alert", "Unable to save the interaction. Please try again.", "Ok");
            }
            finally
            {
                // Runs after success, failure and navigation alike, so a later tap can save again.
                isSaving = false;
            }
        }

        /// <summary>
        /// Unlike the other requests, this one reads and deserializes the body and tracks it before
        /// checking the HTTP status. A body that fails to deserialize goes to the catch, which only
        /// logs, leaving the category controls visible and the overlay as it was.
        /// </summary>
        private async Task GetInteractionsCategory() {
            try
            {
                
                using (var client = new HttpClient())
                {
                    var jObj = new JObject();
                    jObj.Add("isProspect", false);
                    jObj.Add("isCaregiver", false);
                    jObj.Add("isClient", true);
                    jObj.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    jObj.Add("loginUUID", Settings.EmployeUUID);


                    var request = await client.PostAsync(APIS.APIUrls.employeeURL + "/IncidentTypeForAgency/getIncidentTypeForAgencyForUser",
                        new StringContent(jObj.ToString(), System.Text.Encoding.UTF8,"application/json"));

                    // This request carries no token, so the full body is logged.
                    var reqJson = JsonConvert.SerializeObject(jObj);

                    var Responsestr = await request.Content.ReadAsStringAsync();
                    var InteractionCategories_model = JsonConvert.DeserializeObject<InteractionCategories_Response>(Responsestr);
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email},
                        {"Response Code ", InteractionCategories_model.responseCode},
            {"Response Message ", InteractionCategories_model.responseMessage},
            {"WS ", "IncidentTypeForAgency/getIncidentTypeForAgencyForUser"},
                        {"Req Json ", reqJson },
                    });
                    // A failed status or a code other than "102" hides the category title and
                    // picker; saveData then sends a null incidentTypeId.
                    if (request.IsSuccessStatusCode)
                    {
                        if (InteractionCategories_model.responseCode.Equals("102"))
                        {
                            iteractionCategoriesModel.Clear();
                            // A null dataList leaves the collection empty, but the picker still
                            // stays visible.
                            if (InteractionCategories_model.dataList != null) {
                                foreach (var item in InteractionCategories_model.dataList) {
                                    iteractionCategoriesModel.Add(item);
                                }
                            }

                            // Updating custom categories Picker 
                            pickerCategory.ItemsSource = iteractionCategoriesModel;
                            // Shows each model's incidentType; saveData casts SelectedItem back to
                            // the model to read its id.
                            pickerCategory.ItemDisplayBinding = new Xamarin.Forms.Binding("incidentType");

                        }else
                        {
                            lblCategoryTitle.IsVisible = false;
                            pickerCategory.IsVisible = false;
                            loading.IsVisible = false;
                        }
                    }else
                    {
                        lblCategoryTitle.IsVisible = false;
                        pickerCategory.IsVisible = false;
                        loading.IsVisible = false;
                    }

                }
            }
            catch (Exception e)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email},
                    {"Exception Message", e.Message},
                    {"Exception", e.StackTrace},
                    {"WS ", "IncidentTypeForAgency/getIncidentTypeForAgencyForUser"},
                    {"Exception Class", "Client_Interactions/GetInteractionsCategory()"},
                });
            }
        }

        /// <summary>
        /// Save button handler. It checks that an interaction type is chosen before handing off to
        /// saveData.
        /// </summary>
        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // Returns the label of the checked row in the grid; a blank result means no row is
                // checked.
                var selctedInteractionType = await radioGroup.GetSelectedValue(gridIntractionType);

                if (String.IsNullOrWhiteSpace(selctedInteractionType))
                {
                    await DisplayAlert("Alert", "Please select interaction type.", "Ok");
                    return;
                }

                // saveData is async void and is not awaited, so its errors are caught and logged
                // inside it; a tap while a save is in flight is ignored (isSaving).
                saveData(selctedInteractionType);
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email},
                    {"Response ", ex.StackTrace},
                {"Response Message ", ex.Message},
                });
            }
        }

        /// <summary>
        /// Replaces the whole main page with profileHome instead of popping this page, which
        /// discards the current navigation stack.
        /// </summary>
        void OnClick(object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
