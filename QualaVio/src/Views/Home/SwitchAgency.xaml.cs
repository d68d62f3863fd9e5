/*
 * Shows the signed-in user's connected agencies and records which one they pick, so the profile
 * home page can use that choice. The two-argument constructor starts
 * CallGetClients_ConnectedAgencies, which posts the user's email, sorts the returned list by
 * company name and fills the static agencyData, strNurseUUID and strAgencyUUID in that sorted
 * order. When called with false it only stores the list and goes to profileHome; when called with
 * true it builds one tappable card per agency. A tap stores the card's position in
 * Settings.indexOfClient and opens profileHome, and the next time the list is drawn a tick marks
 * the card at that index.
 */
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.Views.Home;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Models.Response;
namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchAgency : ContentPage
    {
        /// <summary>
        /// Returns true in both paths, so the system back press is always consumed; instead of
        /// popping, the page replaces the app's main page with a new profileHome.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                Xamarin.Forms.Application.Current.MainPage = new profileHome();
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are sent to Segment under the user's phone number, with the stack
                // trace, message and a label naming the method; this same pattern repeats in every
                // catch below.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SwitchAgency/OnBackButtonPressed" } });
            }
            return true;
        }
        /// <summary>
        /// One recognizer is shared by every agency card, so SelectAgency_Tapped tells the cards
        /// apart by its sender argument.
        /// </summary>
        TapGestureRecognizer selectAgency = new TapGestureRecognizer();
        /// <summary>
        /// Only loads the XAML; it neither wires the tap handler nor requests the agency list.
        /// </summary>
        public SwitchAgency()
        {
            InitializeComponent();
        }
        /// <summary>
        /// showDesign is passed straight through as the switchAgency flag: true draws the
        /// selectable list, false just loads the data and leaves for profileHome.
        /// </summary>
        public SwitchAgency(bool showDesign)
        {

            try
            {
                InitializeComponent();
                selectAgency.Tapped += SelectAgency_Tapped;
                // The returned task isn't awaited, so the constructor returns before the request
                // finishes; the method catches and logs its own exceptions, which this try can't
                // see after the first await.
                CallGetClients_ConnectedAgencies(showDesign);
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SwitchAgency" } });
            }
        }
        /// <summary>
        /// Filled at the same index as each card and agencyData entry, in company-name order; their
        /// length equals the size of the last list received in switch mode.
        /// </summary>
        public static string[] strNurseUUID;
        public static string[] strAgencyUUID;
        /// <summary>
        /// Shows the loading overlay, checks connectivity, posts the email and branches on
        /// switchAgency and on responseCode. On success, on a non-"102" code, on no internet and on
        /// any exception, stack_Loading and overlay end up hidden by the lines at the end.
        /// </summary>
        public async Task CallGetClients_ConnectedAgencies(bool switchAgency)
        {
            try
            {
                overlay.IsVisible = true;
                indicator.IsVisible = true;
                loadingLabel.IsVisible = true;
                stack_Loading.IsVisible = true;
                if (Xamarin.Essentials.Connectivity.NetworkAccess.Equals(NetworkAccess.Internet))
                {

                    using (HttpClient httpclient = new HttpClient())
                    {
                        var contentType = "application/json";

                        JObject json_email = new JObject();
                        json_email.Add("email", Settings.Email);
                        json_email.Add("jwtToken", "");
                        // The body is a JSON object holding the stored email and an empty jwtToken
                        // field.
                        HttpResponseMessage response = await httpclient.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/Employees/getAssessorConnectingAgencyList", new StringContent(json_email.ToString(), Encoding.UTF8, contentType));
                        // A non-2xx status throws here and lands in the outer catch, which logs it
                        // and hides the overlay; no alert is shown in that case.
                        response.EnsureSuccessStatusCode();

                        var content = await response.Content.ReadAsStringAsync();
                        ResponseJson_GetClients_AgenciesData data = JsonConvert.DeserializeObject<ResponseJson_GetClients_AgenciesData>(content);
                        String responseCode = data.responseCode;
                        // Non-switch mode: the list is stored without drawing any cards, then the
                        // user is sent to profileHome.
                        if (!switchAgency)
                        {


                            if (responseCode.Equals("102"))
                            {
                                // Sorting by company name fixes the order that indexOfClient
                                // refers to. The same sort runs in switch mode, so an index chosen
                                // there points at the same agency here when the server data hasn't
                                // changed.
                                data.employeeList = data.employeeList.OrderBy(o => o.CompanyName).ToArray();
                                Grid chachedViewsGrid = new Grid();
                                stack_Agency.Children.Add(chachedViewsGrid);
                                agencyData.Clear();

                                // An empty list changes nothing except clearing agencyData; the
                                // method then falls through to hide the overlay and stays on this
                                // page.
                                if (data.employeeList.Length == 0)
                                {

                                }
                                else
                                {
                                    agencyData = data.employeeList.ToList();
                                    notesLayout.IsVisible = false;
                                    stack_Loading.IsVisible = false;
                                    overlay.IsVisible = false;
                                    // With exactly one agency the index is forced to 0, so a
                                    // leftover index from an earlier, longer list can't point past
                                    // the end.
                                    if (data.employeeList.Length == 1)
                                    {
                                        Settings.indexOfClient = 0;
                                    }

                                    try
                                    {
                                        // Both branches open profileHome; the first also clears
                                        // IsFirstVisit so later calls take the else branch.
                                        if (Settings.IsFirstVisit)
                                        {
                                            Xamarin.Forms.Application.Current.MainPage = new profileHome();
                                            Settings.IsFirstVisit = false;

                                        }
                                        else
                                        {
                                            Xamarin.Forms.Application.Current.MainPage = new profileHome();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SwitchAgency" } });

                                    }

                                }
                            }
                            else
                            {
                                // Any response code other than "102" is tracked as "not
                                // connected", with the user's first name and email. agencyData is
                                // emptied and the user goes to profileHome without an alert in
                                // this mode.
                                Segment.Analytics.Client.Track(Settings.MobilePhone, "Not connected to agency", new Segment.Model.Properties() { { "User Name", Settings.FirstName }, { "User Email", Settings.Email } });
                                agencyData.Clear();

                                if (Settings.IsFirstVisit)
                                {
                                    Xamarin.Forms.Application.Current.MainPage = new profileHome();
                                    Settings.IsFirstVisit = false;
                                }
                                else
                                {
                                    Xamarin.Forms.Application.Current.MainPage = new profileHome();
                                }
                            }
                        }
                        else
                        {
                            if (responseCode.Equals("102"))
                            {
                                // Both arrays are reallocated to the list's length on each call,
                                // replacing whatever a previous call stored.
                                strNurseUUID = new string[data.employeeList.Length];
                                strAgencyUUID = new string[data.employeeList.Length];
                                notesLayout.IsVisible = true;
                                data.employeeList = data.employeeList.OrderBy(o => o.CompanyName).ToArray();
                                Grid chachedViewsGrid = new Grid();
                                stack_Agency.Children.Add(chachedViewsGrid);
                                // val chooses the grid row and is compared with indexOfClient for
                                // the tick; val1 indexes the UUID arrays. Both start at 0 and go
                                // up together, so for three agencies they run 0, 1, 2 in step.
                                int val = 0;
                                int val1 = 0;
                                agencyData.Clear();
                                if (switchAgency)
                                {
                                    foreach (ResponseJson_AgencySpecificData d in data.employeeList)
                                    {
                                        Frame borderSurveySelectAgency = new Frame
                                        {
                                            BorderColor = Color.FromHex("#393939"),
                                            BackgroundColor = Color.White,
                                            HasShadow = false,
                                            Margin = 10,
                                            ClassId = d.ClientLocationId
                                        };
                                        borderSurveySelectAgency.GestureRecognizers.Add(selectAgency);

                                        // layout to hold all elements
                                        var absoluteLayout = new StackLayout
                                        {
                                            Orientation = StackOrientation.Horizontal,
                                        };
                                        borderSurveySelectAgency.Content = absoluteLayout;
                                        


                                        // Image
                                        Frame backgroundImage = new Frame
                                        {
                                            CornerRadius = 30,
                                            HeightRequest = 60,
                                            WidthRequest = 60,
                                            HorizontalOptions = LayoutOptions.Center,
                                            VerticalOptions = LayoutOptions.Center,
                                            Padding = 0,
                                            IsClippedToBounds = true,
                                            BackgroundColor = Color.White
                                        };
                                        Custom_ImageCircle cryfyProfileImage = new Custom_ImageCircle
                                        {
                                            HorizontalOptions = LayoutOptions.Center,
                                            VerticalOptions = LayoutOptions.Center,
                                            Aspect = Aspect.AspectFill,
                                            HeightRequest = 60,
                                            WidthRequest = 60
                                        };
                                        backgroundImage.Content = cryfyProfileImage;
                                        // A failure while setting the image source is swallowed so
                                        // one card's image can't stop the rest of the list from
                                        // being built.
                                        try
                                        {
                                            cryfyProfileImage.Source = ImageSource.FromUri(new Uri("https://profile-photos.example/image/profile_pic.jpg"));
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                        Label labelNurse = new Label
                                        {
                                            FontSize = 14,
                                            HorizontalOptions = LayoutOptions.Center,
                                            TextColor = Color.FromHex("#393939"),
                                            FontAttributes = FontAttributes.Bold
                                        };

                                        // labelNurseCompany refers to the same Label object as
                                        // labelNurse, so the settings above apply to the company
                                        // label.
                                        Label labelNurseCompany = labelNurse;
                                        // The circular image goes first in the horizontal row,
                                        // followed by the text column and, for the selected entry,
                                        // the tick.
                                        absoluteLayout.Children.Add(cryfyProfileImage);
                                        strNurseUUID[val1] = d.UUID;
                                        strAgencyUUID[val1] = d.agencyUUID;
                                        // The company label is hidden rather than left blank when
                                        // CompanyName is null or whitespace.
                                        if (!string.IsNullOrWhiteSpace(d.CompanyName))
                                        {
                                            labelNurseCompany.IsVisible = true;
                                            labelNurseCompany.Text = d.CompanyName;
                                        }
                                        else
                                        {
                                            labelNurseCompany.IsVisible = false;
                                        }
                                        Label labelClients = new Label
                                        {
                                            FontSize = 14,
                                            HorizontalOptions = LayoutOptions.Center,
                                            TextColor = Color.FromHex("#393939"),

                                        };
                                        // The label shows LastName then Name, only when Name isn't
                                        // blank. For example, Name "Ana" and LastName "Lee" give
                                        // "Lee Ana"; a null LastName gives " Ana", because
                                        // concatenating null adds nothing.
                                        if (!string.IsNullOrWhiteSpace(d.Name))
                                        {
                                            labelClients.IsVisible = true;
                                            labelClients.Text = d.LastName + " " + d.Name;
                                        }
                                        else
                                        {
                                            labelClients.IsVisible = false;
                                        }
                                        StackLayout stack1 = new StackLayout();
                                        stack1.Children.Add(labelNurseCompany);
                                        stack1.Children.Add(labelClients);
                                        absoluteLayout.Children.Add(stack1);

                                        Image imagetick = new Image();
                                        imagetick.Source = "checked.png";
                                        imagetick.HeightRequest = 30;
                                        imagetick.WidthRequest = 30;
                                        imagetick.HorizontalOptions = LayoutOptions.EndAndExpand;
                                        imagetick.VerticalOptions = LayoutOptions.CenterAndExpand;
                                        // The tick goes only on the card whose position equals the
                                        // stored indexOfClient. An index from a longer earlier
                                        // list that exceeds this list's size marks no card.
                                        if (Settings.indexOfClient == val) { absoluteLayout.Children.Add(imagetick); }
                                        agencyData.Add(d);
                                        // The grid is attached to notesLayout once, on the first
                                        // agency, and later cards are added as rows of that same
                                        // grid.
                                        if (val == 0) { notesLayout.Children.Add(chachedViewsGrid); }
                                        // Each card goes in column 0 at row val, and an Auto row
                                        // is added per card so each row's height fits its card.
                                        // Because cards are added in order, a card's index among
                                        // the grid's children equals its val.
                                        chachedViewsGrid.Children.Add(borderSurveySelectAgency, 0, val);
                                        chachedViewsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                        val++;
                                        val1++;

                                    }
                                    if (data.employeeList.Length == 1)
                                    {
                                        Settings.indexOfClient = 0;
                                    }
                                }
                                else
                                {
                                    if (data.employeeList.Length == 0)
                                    {

                                    }
                                    else
                                    {
                                        agencyData.Add(data.employeeList[0]);
                                        Settings.indexOfClient = 0;
                                        stack_Loading.IsVisible = false;
                                        overlay.IsVisible = false;
                                    }
                                }


                            }
                            else
                            {
                                Segment.Analytics.Client.Track(Settings.MobilePhone, "Not connected to agency", new Segment.Model.Properties() { { "User Name", Settings.FirstName }, { "User Email", Settings.Email } });
                                // In switch mode the alert is awaited before navigating, so the
                                // message is shown first. Afterwards agencyData is empty and the
                                // user is sent to profileHome as in the other mode.
                                await DisplayAlert("Messages", "You are not connected to any agency, please send us a feedback from left menu", "Ok");
                                agencyData.Clear();

                                if (Settings.IsFirstVisit)
                                {
                                    Xamarin.Forms.Application.Current.MainPage = new profileHome();
                                    Settings.IsFirstVisit = false;
                                }
                                else
                                {
                                    Xamarin.Forms.Application.Current.MainPage = new profileHome();
                                }

                                stack_Loading.IsVisible = false;
                                overlay.IsVisible = false;
                            }

                        }

                    }

                }
                else
                {
                    // With no internet, no request is made and the page stays as it is once the
                    // overlay is hidden.
                    await DisplayAlert("Alert", "Please check your internet connection!", "Ok");
                }
                stack_Loading.IsVisible = false;
                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {

                // Only overlay is hidden here; stack_Loading is hidden by the lines after the
                // catch, which run on every path.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SwitchAgency" } });
                overlay.IsVisible = false;
            }

            stack_Loading.IsVisible = false;

            overlay.IsVisible = false;
        }
        /// <summary>
        /// Holds the agencies in the same sorted order as the cards and UUID arrays, so
        /// indexOfClient can index into it. It is cleared at the start of each successful load.
        /// </summary>
        public static List<ResponseJson_AgencySpecificData> agencyData = new List<ResponseJson_AgencySpecificData>();


        /// <summary>
        /// Reads the tapped card's index among its parent Grid's children and stores it as the
        /// selected agency. For three cards A, B, C, tapping C stores 2, and the next list drawn in
        /// switch mode puts the tick on C.
        /// </summary>
        public async void SelectAgency_Tapped(object sender, EventArgs e)
        {
            try
            {
                Frame view = (Frame)sender;
                // Requires the sender to be a Frame whose parent is a Grid; any other sender
                // throws a cast exception, which is logged and leaves the stored index unchanged.
                Settings.indexOfClient = ((Grid)view.Parent).Children.IndexOf(view);

                // The main page is replaced before the overlay and the list are hidden.
                Xamarin.Forms.Application.Current.MainPage = new profileHome();
                overlay.IsVisible = false;
                stack_Agency.IsVisible = false;
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SwitchAgency" } });

            }
        }
        private void ClickNotifications(object sender, EventArgs e)
        {
            try
            {
                // PushAsync is not awaited, so only exceptions thrown before it returns are caught
                // and logged here.
                Navigation.PushAsync(new Notifications.Notification_Form());
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SwitchAgency" } });

            }
        }
        /// <summary>
        /// Returns to profileHome by replacing the main page, the same way the back button does.
        /// </summary>
        private void Tm_Clicked(object sender, EventArgs e)
        {
            try
            {
                Xamarin.Forms.Application.Current.MainPage = new profileHome();
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "SwitchAgency" } });

            }
        }
    }
}
