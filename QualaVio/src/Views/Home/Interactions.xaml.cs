/*
 * Sets up the Interactions page and drives its client, prospect and caregiver tabs. Each
 * constructor reads the agency chosen by Settings.indexOfClient. A "consultingBusiness" agency
 * sees only the prospect list and loses the client and caregiver tabs, while any other type starts
 * by loading clients. Tapping a tab restyles the three tab headers and reloads that tab's list
 * from the server. Selecting a list row stores its uuid and mobile number in the string fields,
 * and the overlay buttons read those fields to call, open a calendar or open past interactions, so
 * they act on the most recent selection.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Segment;
using Segment.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Interactions : ContentPage
    {
        public Interactions()
        {
            InitializeComponent();
            var item = new Models.Contact();
            item.Name = "QualaVio Support";
            item.email = "support@helpdesk.example";
            item.mobilePhone = "(555) 010-0100";
            // Only the ItemTemplate is set here; the support contact built above is passed as the
            // sender but never read, so it does not appear in the list.
            OnContactFirst(item, EventArgs.Empty);

            // The constructor has no try, so an indexOfClient outside agencyData or a null type
            // throws here and the page is not created. Equals is case-sensitive, so only the exact
            // text "consultingBusiness" picks the prospect-only layout.
            if (SwitchAgency.agencyData[Utils.Settings.indexOfClient].type.Equals("consultingBusiness"))
            {
                img_prspct.Source = "interaction_prospect.png";
                clientList.IsVisible = false;
                prospectsList.IsVisible = true;
                stackCaregivers.IsVisible = false;
                overlay.IsVisible = false;
                overlay1.IsVisible = false;
                // Only this constructor tints the prospect tab as the selected one. The string
                // constructor sets the icon but leaves these colours unchanged.
                bx_1.Color = Color.FromHex("#21194c");
                bx_2.Color = Color.FromHex("#21194c");
                boxview_prspct.Color = Color.FromHex("#21194c");
                lbl_prspct.TextColor = Color.FromHex("#21194c");
                // GetAllProspectsList is async void and is not awaited, so the constructor carries
                // on and the list fills in later, when the reply arrives.
                GetAllProspectsList();

                // The removed tab views are still referenced by their fields, so Handle_Tapped can
                // restyle them without error, but they can no longer be tapped.
                grid_Buttons.Children.Remove(clientTab);
                grid_Buttons.Children.Remove(caregiverTab);
            }
            else
            {

                // The client list is made visible only inside GetAllClientsList, and only when the
                // reply code is 102.
                GetAllClientsList();
            }
            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Interactions Screen", new Properties().Add("type", "QualaVio App"));

            // Vertical button stacks are used on any phone and, through the Android block below,
            // on every Android device. Only non-Android tablets keep the orientation set in XAML.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                stackBtns.Orientation = StackOrientation.Vertical;
                stackBtns1.Orientation = StackOrientation.Vertical;

            }
            if (Device.RuntimePlatform == Device.Android)
            {
                // Android tablets get 60-unit buttons and other Android idioms get 50. Other
                // platforms keep their XAML heights.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    btnCalendar.HeightRequest = 60;
                    btnCalendar1.HeightRequest = 60;
                    btnCall.HeightRequest = 60;
                    btnIntractions.HeightRequest = 60;
                    btnIntractions1.HeightRequest = 60;
                    btnCall1.HeightRequest = 60;
                }
                else
                {
                    btnCalendar.HeightRequest = 50;
                    btnCalendar1.HeightRequest = 50;
                    btnCall.HeightRequest = 50;
                    btnIntractions.HeightRequest = 50;
                    btnIntractions1.HeightRequest = 50;
                    btnCall1.HeightRequest = 50;
                }

                stackBtns.Orientation = StackOrientation.Vertical;
                stackBtns1.Orientation = StackOrientation.Vertical;

            }
        }
        /// <summary>
        /// These fields carry the current selection from the list handlers to the overlay buttons,
        /// and they stay empty until a row is selected. Client, prospect and caregiver selections
        /// all write cgMobileNo, so Call dials whichever row was chosen last.
        /// </summary>
        string clientId = "";
        string selectedClientId = "";
        string prospectSelectedId = "";
        string cgMobileNo = "";
        string selectedCGId = "";
        /// <summary>
        /// Unlike the default constructor, this one stores clientId before InitializeComponent. It
        /// also never calls OnContactFirst, so MyView's ItemTemplate is not set here, and it uses
        /// 60-unit Android button heights on every idiom.
        /// </summary>
        public Interactions(string cliendId)
        {
            clientId = cliendId;
            InitializeComponent();

            if (SwitchAgency.agencyData[Utils.Settings.indexOfClient].type.Equals("consultingBusiness"))
            {
                img_prspct.Source = "interaction_prospect.png";
                clientList.IsVisible = false;
                prospectsList.IsVisible = true;
                stackCaregivers.IsVisible = false;
                overlay.IsVisible = false;
                overlay1.IsVisible = false;
                GetAllProspectsList();

                grid_Buttons.Children.Remove(clientTab);
                grid_Buttons.Children.Remove(caregiverTab);
            }
            else
            {

                GetAllClientsList();
            }
            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Interactions Screen", new Properties().Add("type", "QualaVio App"));

            if (Device.Idiom == TargetIdiom.Phone)
            {
                stackBtns.Orientation = StackOrientation.Vertical;
                stackBtns1.Orientation = StackOrientation.Vertical;

            }
            if (Device.RuntimePlatform == Device.Android)
            {
                {
                    btnCalendar.HeightRequest = 60;
                    btnCalendar1.HeightRequest = 60;
                    btnCall.HeightRequest = 60;
                    btnIntractions.HeightRequest = 60;
                    btnIntractions1.HeightRequest = 60;
                    btnCall1.HeightRequest = 60;
                }

                stackBtns.Orientation = StackOrientation.Vertical;
                stackBtns1.Orientation = StackOrientation.Vertical;

            }
        }
        /// <summary>
        /// Picks the destination from whichever list is visible, checking client, prospect and
        /// caregiver in that order, so only the first visible one counts. With none visible, it
        /// only hides the client overlay.
        /// </summary>
        void ViewIntractions(object sender, EventArgs e)
        {

            try
            {
                if (clientList.IsVisible)
                {
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on view client previous interactions", new Properties().Add("User Email", Utils.Settings.Email));
                    Navigation.PushAsync(new Client_Interactions(selectedClientId));
                    overlay.IsVisible = false;
                    overlay1.IsVisible = false;
                }

                else if (prospectsList.IsVisible)
                {
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on view prospect previous interactions", new Properties().Add("User Email", Utils.Settings.Email));
                    Navigation.PushAsync(new Prospect_Interactions(prospectSelectedId));
                    overlay.IsVisible = false;
                    overlay1.IsVisible = false;
                }


                else if (caregiversList.IsVisible)
                {
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on view caregiver previous interactions", new Properties().Add("User Email", Utils.Settings.Email));
                    Navigation.PushAsync(new Caregiver_Interactions(selectedCGId));
                    overlay.IsVisible = false;
                    overlay1.IsVisible = false;
                }

                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties().Add("User Email", Utils.Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }
        }
        async void CallCaregiver(object sender, EventArgs e)
        {
            await Call(cgMobileNo);
        }
        /// <summary>
        /// Strips every character except digits and dots before dialing; for example, "+1 (555)
        /// 123-4567" becomes "15551234567". The returned task is already complete. True means no
        /// exception occurred, even when CanMakePhoneCall is false and nothing is dialed. False
        /// covers any exception, such as a null number reaching Regex.Replace.
        /// </summary>
        public Task Call(string number)
        {
            try
            {
                if (PhoneDialer.CanMakePhoneCall)
                    PhoneDialer.Open(Regex.Replace(number, "[^.0-9]", ""));
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                return Task.FromResult(false);
            }
        }
        void ViewCalendar(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on view clients calendar", new Properties().Add("User Email", Utils.Settings.Email));

                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties().Add("User Email", Utils.Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }

        }
        void ViewCGCalendar(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on view caregiver calendar", new Properties().Add("User Email", Utils.Settings.Email));

                // selectedCGId is set only by a caregiver selection, so it is still empty if no
                // caregiver has been chosen.
                Navigation.PushAsync(new Views.Schedulars.Caregiver_Calendar(selectedCGId));
                overlay1.IsVisible = false;
            }
           
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties().Add("User Email", Utils.Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }

        }
        /// <summary>
        /// Unlike the prospect and caregiver loads, this method never shows the loading indicator
        /// itself, only hides it. On any exception it also shows an alert to the user.
        /// </summary>
        async void GetAllClientsList()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // Besides the location, the payload sends loginUUID from the chosen agency. An
                    // indexOfClient outside agencyData throws here and ends in the catch.
                    var arg = new Newtonsoft.Json.Linq.JObject
                        {
                            { "jwtToken",  Utils.Settings.SessionId},
                            { "clientLocation",SwitchAgency.agencyData[Utils.Settings.indexOfClient].ClientLocationId},
                            { "letter",  "LastName"},
                            { "loginUUID",  SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID},
                        };
                    var httpContent = new StringContent(arg.ToString(), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync("https://api.homecare.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CareContactInformation/getCareContactInformationByNameForApp", httpContent);
                    response.EnsureSuccessStatusCode();
                    var responseContent = await response.Content.ReadAsStringAsync();
                    Interaction_GetResponse output = Newtonsoft.Json.JsonConvert.DeserializeObject<Interaction_GetResponse>(responseContent);
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Properties().Add("User Email", Utils.Settings.Email).Add("Response Code ", output.responseCode).Add("Response Message ", output.responseMessage).Add("WS ", "CareContactInformation/getCareContactInformationByNameForApp"));

                    // A null responseCode, or a 102 reply with no list, throws and ends in the
                    // catch, which shows the alert. Codes other than 102 and 104 change nothing on
                    // screen.
                    if (output.responseCode.Equals("102"))
                    {
                        clientList.IsVisible = true;
                        foreach (var item in output.list)
                        {


                            // Taken together, the three branches map five relative nouser paths,
                            // with and without the .jpg extension, to the bundled user.png, and
                            // blank values get user.png as well. Any other URL is kept as sent.
                            if (!string.IsNullOrWhiteSpace(item.imgUrl))
                            {
                                if (item.imgUrl.Equals("../../resources/img/icons/nouser.jpg") || item.imgUrl.Equals("../../resources/images/nouser.jpg") || item.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item.imgUrl = "user.png";
                                }
                                else if (item.imgUrl.Equals("../../resources/images/nouser") || item.imgUrl.Equals("../../resources/images/nouser.jpg") || item.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item.imgUrl = "user.png";
                                }
                                else if (item.imgUrl.Equals("../../resources/images/icons/nouser") || item.imgUrl.Equals("../../resources/images/nouser.jpg") || item.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item.imgUrl = "user.png";
                                }
                            }
                            else
                            {
                                item.imgUrl = "user.png";
                            }
                            // Clients are shown as "Last First" with a space; for example,
                            // lastName "Smith" and firstName "Ann" give "Smith Ann". A null part
                            // becomes empty text and leaves a stray space.
                            item.Name = item.lastName + " " + item.firstName;

                        }
                        // No copy of this list is stored, so clients have no filter source like
                        // list_PR and list_CG give the prospect and caregiver tabs.
                        clientList1.ItemsSource = output.list;

                    }
                    else if (output.responseCode.Equals("104"))
                    {
                        clientList1.IsVisible = false;
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                }
                loading.IsVisible = false;

            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties().Add("User Email", Utils.Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
                loading.IsVisible = false;
                await DisplayAlert("Message", "Unable to load data", "Ok");
            }
        }

        /// <summary>
        /// The tapped tab must be a StackLayout whose children are, in order, a BoxView bar, an
        /// Image and a Label, and whose ClassId is "client", "prospect" or "caregiver". The tapped
        /// tab gets a 2-unit coloured bar, and the other two get a 1-unit grey bar, a grey label
        /// and a grey icon.
        /// </summary>
        private void Handle_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout sl = (StackLayout)sender;
                BoxView bx = (BoxView)sl.Children[0];
                Image img = (Image)sl.Children[1];
                Label lblName = (Label)sl.Children[2];
                bx.HeightRequest = 2;
                bx.Color = Color.FromHex("#21194c");
                lblName.TextColor = Color.FromHex("#21194c");

                StackLayout sl1 = new StackLayout();
                StackLayout sl2 = new StackLayout();

                string img1 = "";
                string img2 = "";
                // Every tap reloads that tab's list from the server, even when it is already the
                // tab being shown.
                if (sl.ClassId.Equals("client"))
                {
                    sl1 = prospectTab;
                    sl2 = caregiverTab;
                    img1 = "prospect_gray.png";
                    img2 = "caregiver_gray.png";
                    img.Source = "interaction_client.png";
                    clientList.IsVisible = true;
                    prospectsList.IsVisible = false;
                    stackCaregivers.IsVisible = false;
                    overlay.IsVisible = false;
                    overlay1.IsVisible = false;

                    GetAllClientsList();

                }
                else if (sl.ClassId.Equals("prospect"))
                {
                    sl1 = clientTab;
                    sl2 = caregiverTab;
                    img1 = "client_gray.png";
                    img2 = "caregiver_gray.png";
                    img.Source = "interaction_prospect.png";
                    clientList.IsVisible = false;
                    prospectsList.IsVisible = true;
                    stackCaregivers.IsVisible = false;
                    overlay.IsVisible = false;
                    overlay1.IsVisible = false;

                    GetAllProspectsList();
                }
                else if (sl.ClassId.Equals("caregiver"))
                {

                    sl1 = clientTab;
                    img1 = "client_gray.png";
                    img2 = "prospect_gray.png";
                    sl2 = prospectTab;
                    img.Source = "caregiver.png";
                    clientList.IsVisible = false;
                    prospectsList.IsVisible = false;
                    stackCaregivers.IsVisible = true;
                    overlay.IsVisible = false;
                    overlay1.IsVisible = false;

                    GetAllCGList();
                }


                // With any other ClassId, sl1 and sl2 stay empty new layouts, so Children[0]
                // throws. The catch then records it, and the tapped tab keeps the styling it was
                // already given.
                BoxView bx1 = (BoxView)sl1.Children[0];
                Image img3 = (Image)sl1.Children[1];
                Label lblname1 = (Label)sl1.Children[2];
                bx1.HeightRequest = 1;
                bx1.Color = Color.Gray;
                lblname1.TextColor = Color.Gray;
                img3.Source = img1;


                BoxView bx2 = (BoxView)sl2.Children[0];
                Image img4 = (Image)sl2.Children[1];
                Label lblname2 = (Label)sl2.Children[2];
                bx2.HeightRequest = 1;
                bx2.Color = Color.Gray;
                lblname2.TextColor = Color.Gray;
                img4.Source = img2;
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties().Add("User Email", Utils.Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }
        }

        void Handle_Tapped_1(object sender, System.EventArgs e)
        {
            // The agency type is recorded with the click before the new-prospect form opens.
            Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Add New Prospect", new Properties().Add("User Email", Utils.Settings.Email).Add("Type", SwitchAgency.agencyData[Utils.Settings.indexOfClient].type));
            Navigation.PushAsync(new Add_New_Prospects());
        }

        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises ItemSelected again with a null item, and this
            // return ends that second call.
            if (e.SelectedItem == null)
                return;
            try
            {
                var all_Client = (Interaction_AllClients)e.SelectedItem;

                var lv = sender as ListView;
                // objRoster is read from the ListView before its selection is cleared, so it holds
                // the same item as all_Client. Read after the clear, it would be null when passed
                // to ClientsHome.
                var objRoster = lv.SelectedItem as Interaction_AllClients;

                // The client's mobile number goes into cgMobileNo, so the call button dials this
                // client until another row is selected.
                cgMobileNo = all_Client.mobilePhone;
                selectedClientId = all_Client.uuid;

                clientList1.SelectedItem = null;

                Navigation.PushAsync(new ClientsHome(objRoster));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties().Add("User Email", Utils.Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }
        }
        private void Handle_ItemSelected_1(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            try
            {
                var prospectIntraction = (Interaction_AllClients)e.SelectedItem;

                prospectSelectedId = prospectIntraction.uuid;
                cgMobileNo = prospectIntraction.mobilePhone;

                prospectsList1.SelectedItem = null;
                // prospectSelectedId lives in a field, so it is still valid after the selection is
                // cleared, and ViewIntractions reuses it later.
                Navigation.PushAsync(new Prospect_Interactions(prospectSelectedId));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties().Add("User Email", Utils.Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }

        }

    }
}
