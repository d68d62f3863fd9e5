/*
 * Builds the home screen as a master-detail page. The master side is a localized left menu, and
 * the detail side is a navigation page holding a grid with an orange strip of six counters above
 * four tappable tiles. The constructor lays out every view and then starts CallGetSummary without
 * awaiting it. That call posts the session token and the selected agency's UUID to the summary
 * service and writes the returned counts into the counter labels and the message badge. Tile taps
 * and toolbar clicks replace Detail with a new orange-barred navigation page, most menu selections
 * do the same, and the Logout entry instead clears stored state and makes the login page the
 * application's main page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QualaVio.Utils;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Resources;
using QualaVio.Models;
using Segment;
using Model = Segment.Model;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using Plugin.Multilingual;
using Plugin.LatestVersion;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Models.MenuItems;
using QualaVio.Views.LeftMenus;
using QualaVio.Interfaces;
using QualaVio.Views.Home.Reminders;
using Syncfusion.SfSchedule.XForms;
using Newtonsoft.Json.Linq;
using System.Text;
using QualaVio.Views.Home;
using QualaVio.Views.Messages;
using QualaVio.Views.Notifications;
using QualaVio.Views.Registration;

namespace QualaVio.Views.Home
{
    public partial class profileHome : MasterDetailPage
    {
        /// <summary>
        /// Static, so it is shared by every instance of this page; within this file only the
        /// sign-out branch of ListView_ItemSelected writes it, setting it back to true.
        /// </summary>
        public static bool firstTime = true;
        string striOSVersion = "";
        string strAndroidVersion = "";
        /// <summary>
        /// Static text that the sign-out branch resets to an empty string along with the rest of
        /// the session state.
        /// </summary>
        public static string TAG = "";
        /// <summary>
        /// Static list shared across instances; the agency checks and the summary request in this
        /// page read SwitchAgency.agencyData, not this list.
        /// </summary>
        public static List<ResponseJson_AgencySpecificData> agencyData = new List<ResponseJson_AgencySpecificData>();
        StackLayout MainStackLayout;
        string strVersion = "";
        /// <summary>
        /// CallGetSummary sets shiftCount to 1 when a non-blank upcoming shift count arrives, and
        /// openShifts to 1 when a non-blank reminders count arrives; both start at 0 for each new
        /// page instance.
        /// </summary>
        int index = 0, msgCount = 0, shiftCount = 0, openShifts = 0;
        string deviceType = "", strDevModel = "", strDevId = "", strDevIdiom = "", strDevPlatform = "", strDevVersion = "", strManufacturer = "";

        /// <summary>
        /// Holds the orange summary strip; the constructor places it in grid row 0, column 0, and
        /// makes it span both columns.
        /// </summary>
        StackLayout stackParent = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Spacing = 0, BackgroundColor = Color.FromHex("#f0efed") };
        /// <summary>
        /// Shared indicator that the constructor adds to MainStackLayout and that CallSignOutAsync
        /// switches on before its request and off after the response is parsed; CallGetSummary
        /// declares its own local indicator with the same name, which hides this field inside that
        /// method.
        /// </summary>
        ActivityIndicator activity_indicator = new ActivityIndicator { IsRunning = false, HeightRequest = 50 };
        /// <summary>
        /// Captured once when the page is constructed, so a later change to Settings.SessionId is
        /// not reflected here; CallGetSummary reads Settings.SessionId directly at request time
        /// instead.
        /// </summary>
        public string strSessionId = Settings.SessionId;
        public string strEmployeeUUID = Settings.EmployeUUID;

        /// <summary>
        /// On Android this redraws both toolbar badges through the platform badge service: index 1
        /// is the notifications item and shows badgeCount, and index 0 is the messages item and
        /// shows messageBadge, matching the order in which the constructor adds them.
        /// CallGetSummary also calls this method directly after it stores a new unread message
        /// count, so the badge updates without the page reappearing.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
               

                if (Device.RuntimePlatform == "Android")
                {
                    // Guards against an empty toolbar; the constructor adds the two items only
                    // after Detail has been created.
                    if (Detail.ToolbarItems.Count > 0)
                    {
                        DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this.Detail, Detail.ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this.Detail, Detail.ToolbarItems[0], Settings.messageBadge.ToString() ?? "", Color.Red, Color.White);
                    }
                }
            }
            catch (Exception e)
            {
                // A missing badge service or any other failure is only written to the console, so
                // the page still appears without badges.
                Console.WriteLine("Exception in OnAppear profileHome" + e.StackTrace);

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

        }

        /// <summary>
        /// Filled by the constructor with nine entries in a fixed order and bound to the XAML
        /// listView; ListView_ItemSelected receives one of these objects as the selected item.
        /// </summary>
        public List<MasterPageItem> MenuList { get; set; }

        /// <summary>
        /// Static and shared; the constructor resets it to false every time a home page is built.
        /// </summary>
        public static bool FlagLogin = false;
        public profileHome()
        {

            try
            {
                NavigationPage.SetHasNavigationBar(this, true);
                new AddElements();
                // Must run before profileImage, listView, welcomeLabel and emailLabel are touched
                // below, because those fields are created from the XAML here.
                InitializeComponent();
                MainStackLayout = new StackLayout { Margin = new Thickness(20, 100, 20, 0), Orientation = StackOrientation.Vertical };
           
                // Sends a Segment screen event for the home screen, using the stored mobile phone
                // number as the user identifier.
                var clientLibrary = Segment.Analytics.Client;
                clientLibrary.Screen(Settings.MobilePhone, "Home Screen", new Model.Properties { { "type", "QualaVio App" } });




                try
                {
                    // A null, empty or whitespace-only ProfileImage falls back to the bundled
                    // user.png, and any failure while setting the source is swallowed so the rest
                    // of the page is still built.
                    if (!string.IsNullOrWhiteSpace(Settings.ProfileImage))
                    {
                        profileImage.Source = Settings.ProfileImage;
                    }
                    else
                    {
                        profileImage.Source = "user.png";
                    }
                }
                catch (Exception ex) { }

                MainStackLayout.Children.Add(activity_indicator);
                FlagLogin = false;

                MenuList = new List<MasterPageItem>();

                // The grid's dark background shows through the 1-unit row and column spacing and
                // the 0.5 padding, because every tile frame has the light #f0efed background; this
                // is what draws the thin dark lines between tiles.
                var grid = new Grid { VerticalOptions = LayoutOptions.Fill, Margin = new Thickness(0, 0, 0, 0), BackgroundColor = Color.FromHex("#393939"), Padding = 0.5, ColumnSpacing = 1, RowSpacing = 1 };



                var contentpage = new ContentPage() { Title = "Home", Content = grid };
               
                // Detail must exist before the toolbar items are added, because they are added to
                // Detail.ToolbarItems and not to this page.
                this.Detail = new NavigationPage(contentpage)
                {
                    BarBackgroundColor = Color.FromHex("#FF5A09"),
                    BarTextColor = Color.White,
                    Tint = Color.White
                };

                    // Tablets use a row spacing of 1, raised to 2 on Android tablets, which makes
                    // the divider line between tile rows thicker there.
                    if (Device.Idiom.Equals(TargetIdiom.Tablet))
                    {
                        grid.RowSpacing = 1;
                        if (Device.RuntimePlatform.Equals("Android"))
                            grid.RowSpacing = 2;
                    }




                    // Added first, so the messages item sits at index 0 of Detail.ToolbarItems and
                    // the notifications item added next sits at index 1; both badge blocks depend
                    // on this order.
                    ToolbarItem MessagesItem = new ToolbarItem()
                    {
                        IconImageSource = "ic_mail",
                        Priority = 1,
                        Order = ToolbarItemOrder.Primary
                    };
                    MessagesItem.Clicked += Message_Tapped;
                    Detail.ToolbarItems.Add(MessagesItem);

                    ToolbarItem item = new ToolbarItem()
                    {
                        IconImageSource = "ic_notifications",
                        Priority = 1,
                        Order = ToolbarItemOrder.Primary
                    };
                    item.Clicked += OnClick;
                    Detail.ToolbarItems.Add(item);


                // iOS badges use the same index mapping as OnAppearing: index 1 (notifications)
                // gets badgeCount and index 0 (messages) gets messageBadge.
                if (Device.RuntimePlatform == "iOS")
                {
                    if (Detail.ToolbarItems.Count > 0)
                    {
                        DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this.Detail, Detail.ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this.Detail, Detail.ToolbarItems[0], Settings.messageBadge.ToString() ?? "", Color.Red, Color.White);
                    }
                }



                // Menu titles come from the resource file in the current Multilingual culture.
                // ListView_ItemSelected compares them with the same resource strings.
                var rm = new ResourceManager("QualaVio.AppResources", typeof(TranslateExtension).Assembly);
                // The same culture is read again in ListView_ItemSelected, so a culture change
                // after construction would make the menu titles and the comparison strings differ.
                CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;


                // Each entry pairs a localized title with an icon and a page type.
                // ListView_ItemSelected intercepts the Logout, Ratings (on Android) and Switch
                // Agency titles, and opens every other entry through Activator.CreateInstance on
                // TargetType, which needs a public parameterless constructor. Because Logout is
                // caught by its title, its Mobile_Login TargetType is never instantiated through
                // that path.
                var Switch = new MasterPageItem() { Title = rm.GetString("Left_SwitchAgency", ci),  Icon = "left_switchagency.png", TargetType = typeof(SwitchAgency) };
                var StaffDirectory = new MasterPageItem() { Title = rm.GetString("Left_EditProfile", ci), Icon = "edit_profile.png", TargetType = typeof(UpdateProfile) };
                var InviteFriends = new MasterPageItem() { Title = rm.GetString("Left_Invite", ci),  Icon = "left_invite_friends.png", TargetType = typeof(ShareApp_Form) };
                var SettingsItem = new MasterPageItem() { Title = rm.GetString("Left_Settings", ci), Icon = "left_setting.png", TargetType = typeof(App_Settings) };
                var Training = new MasterPageItem() { Title = rm.GetString("Left_Training", ci),  Icon = "icon_training.png", TargetType = typeof(AppTraining) };
                var UserFeedback = new MasterPageItem() { Title = rm.GetString("Left_Feedback", ci), Icon = "left_feedback.png", TargetType = typeof(Feedback) };
                var contact = new MasterPageItem() { Title = rm.GetString("Left_CallAgency", ci),  Icon = "call_agency.png", TargetType = typeof(CallAgency) };
                var Rating = new MasterPageItem() { Title = rm.GetString("Left_Ratings", ci), Icon = "rating.png", TargetType = typeof(GiveRatings) };
                var Logout = new MasterPageItem() { Title = rm.GetString("Left_Logout", ci),  Icon = "left_logout.png", TargetType = typeof(Mobile_Login) };


                // The order of these Add calls is the order of the rows in the left menu.
                MenuList.Add(Switch);
                MenuList.Add(StaffDirectory);
                MenuList.Add(InviteFriends);
                MenuList.Add(SettingsItem);
                MenuList.Add(Training);
                MenuList.Add(UserFeedback);
                MenuList.Add(contact);
                MenuList.Add(Rating);
                MenuList.Add(Logout);
                listView.ItemsSource = MenuList;

                // Reads the app version through a platform-specific dependency service: a property
                // on iOS and a method call on Android.
                if (Device.RuntimePlatform == "iOS")
                {
                    string appVersion = DependencyService.Get<IAppVersionProvider>().AppVersion;
                    
                }
                else
                {
                   
                    DependencyService.Get<IAppVersionAndroid>().GetVersion();
                }

                // The drawer header shows the name as "LastName, FirstName" with the email beneath
                // it, both taken from Settings when the page is built.
                welcomeLabel.Text = Settings.LastName + ", " + Settings.FirstName;
                emailLabel.Text = Settings.Email;

                // Tap_Tapped decides where to navigate by comparing ClassId with these four
                // literal strings, so renaming one here without changing it there stops that tile
                // from navigating.
                Frame f1 = new Frame { CornerRadius = 0, Padding = 0, HasShadow = false, ClassId = "clockInOut", BackgroundColor = Color.FromHex("#f0efed") };
                Frame f2 = new Frame { CornerRadius = 0, Padding = 0, HasShadow = false, ClassId = "interaction", BackgroundColor = Color.FromHex("#f0efed") };
                Frame f3 = new Frame { CornerRadius = 0, Padding = 0, HasShadow = false, ClassId = "calendar", BackgroundColor = Color.FromHex("#f0efed") };
                Frame f4 = new Frame { CornerRadius = 0, Padding = 0, HasShadow = false, ClassId = "reminder", BackgroundColor = Color.FromHex("#f0efed") };
                // One recognizer serves all four frames; the handler tells them apart only through
                // the sender frame's ClassId.
                TapGestureRecognizer t1 = new TapGestureRecognizer();
                t1.Tapped += Tap_Tapped;
                f1.GestureRecognizers.Add(t1);
                f2.GestureRecognizers.Add(t1);
                f3.GestureRecognizers.Add(t1);
                f4.GestureRecognizers.Add(t1);

                // Each tile is an image of 100 by 100 above a centered, word-wrapped label whose
                // text comes from the same resource manager and culture as the menu.
                Label l1 = new Label { HorizontalOptions = LayoutOptions.Center, FontSize = 16, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#393939") };
                l1.XAlign = TextAlignment.Center;
                l1.LineBreakMode = LineBreakMode.WordWrap;
                l1.Text = rm.GetString("Left_ClockInOut", ci);
                Label l2 = new Label { Text = rm.GetString("Home_Contacts", ci), HorizontalOptions = LayoutOptions.Center, FontSize = 16, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#393939") };
                l2.XAlign = TextAlignment.Center;
                l2.LineBreakMode = LineBreakMode.WordWrap;
                Label l3 = new Label { Text = rm.GetString("Home_Calendar", ci), HorizontalOptions = LayoutOptions.Center, FontSize = 16, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#393939") };
                l3.XAlign = TextAlignment.Center;
                l3.LineBreakMode = LineBreakMode.WordWrap;
                Label l4 = new Label { Text = rm.GetString("Home_Reminders", ci), FontSize = 16, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#393939") };
                l4.XAlign = TextAlignment.Center;
                l4.LineBreakMode = LineBreakMode.WordWrap;


                StackLayout s1 = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Spacing = 5};
                Image i1 = new Image { Source = "inout.png", HeightRequest = 100, WidthRequest = 100 };
                s1.Children.Add(i1); s1.Children.Add(l1);
                StackLayout s2 = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Spacing = 5};
                Image i2 = new Image { Source = "home_interaction.png", HeightRequest = 100, WidthRequest = 100 };
                s2.Children.Add(i2); s2.Children.Add(l2);
                StackLayout s3 = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Spacing = 5};
                Image i3 = new Image { Source = "home_calendar.png", HeightRequest = 100, WidthRequest = 100 };
                s3.Children.Add(i3); s3.Children.Add(l3);
                StackLayout s4 = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Spacing = 5};
                Image i4 = new Image { Source = "home_reminders.png", HeightRequest = 100, WidthRequest = 100 };
                s4.Children.Add(i4); s4.Children.Add(l4);
                f1.Content = s1; f2.Content = s2; f3.Content = s3; f4.Content = s4;


                // The orange strip wraps a horizontal ScrollView with its scroll bar hidden, so
                // the six counters can be swiped sideways when they are wider than the screen.
                StackLayout s5 = new StackLayout { Orientation = StackOrientation.Vertical, BackgroundColor = Color.FromHex("#FF5A09"), Padding = new Thickness(30), Margin = new Thickness(0) };

                ScrollView sv1 = new ScrollView { Orientation = ScrollOrientation.Horizontal, BackgroundColor = Color.FromHex("#FF5A09"), HorizontalScrollBarVisibility = ScrollBarVisibility.Never };
                StackLayout summaryStack = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.FromHex("#FF5A09") };
                s5.Children.Add(sv1); sv1.Content = summaryStack;

                StackLayout sl2 = new StackLayout { Orientation = StackOrientation.Vertical, Margin = 10, Padding = 10 };
                summaryStack.Children.Add(sl2);

                // A 60 by 60 frame with CornerRadius 30, half its side, draws as a circle with a
                // white border; IsClippedToBounds keeps the number label inside that circle.
                Frame f11 = new Frame { HeightRequest = 60, WidthRequest = 60, CornerRadius = 30, HasShadow = false, BorderColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsClippedToBounds = true, Padding = 0, BackgroundColor = Color.FromHex("#FF5A09") };

                // Each counter label starts at "0" and keeps that text unless CallGetSummary
                // receives a non-blank value for it.
                Label activeCG = new Label { Text = "0", TextColor = Color.White, FontSize = 16, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Padding = 0, FontAttributes = FontAttributes.Bold };
                f11.Content = activeCG;

                // Unlike the tile labels, the counter captions are fixed English text and do not
                // come from the resource file.
                Label activegCaregivers = new Label { Text = "Active Caregivers", FontSize = 16, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
                sl2.Children.Add(f11); sl2.Children.Add(activegCaregivers);

                StackLayout sl5 = new StackLayout { Orientation = StackOrientation.Vertical, Margin = 10, Padding = 10 };

                Frame f12 = new Frame { HeightRequest = 60, WidthRequest = 60, CornerRadius = 30, HasShadow = false, BorderColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsClippedToBounds = true, Padding = 0, BackgroundColor = Color.FromHex("#FF5A09") };

                Label activeClients = new Label { Text = "0", TextColor = Color.White, FontSize = 16, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Padding = 0, FontAttributes = FontAttributes.Bold };

                f12.Content = activeClients;
                Label activegClients = new Label { Text = "Active Clients", FontSize = 16, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };

                sl5.Children.Add(f12); sl5.Children.Add(activegClients);


                // The counters appear left to right in the order they are added to summaryStack:
                // active caregivers, active clients, active prospects, reminders, shift summary
                // and scheduled hours.
                summaryStack.Children.Add(sl5);
                StackLayout sl8 = new StackLayout { Orientation = StackOrientation.Vertical, Margin = 10, Padding = 10 };


                Frame f13 = new Frame { HeightRequest = 60, WidthRequest = 60, CornerRadius = 30, HasShadow = false, BorderColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsClippedToBounds = true, Padding = 0, BackgroundColor = Color.FromHex("#FF5A09") };


                Label activeProsp = new Label { Text = "0", TextColor = Color.White, FontSize = 16, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, Padding = 0, FontAttributes = FontAttributes.Bold };

                f13.Content = activeProsp;


                Label activeProspects = new Label { Text = "Active Prospects", FontSize = 16, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };

                sl8.Children.Add(f13); sl8.Children.Add(activeProspects);


                summaryStack.Children.Add(sl8);
                StackLayout sl11 = new StackLayout { Orientation = StackOrientation.Vertical, Margin = 10, Padding = 10 };

                // Reminders counter, filled from newRemindersCount in the summary response.
                Frame BadgeNewReminder = new Frame { HeightRequest = 60, WidthRequest = 60, CornerRadius = 30, IsClippedToBounds = true, Padding = 0, HasShadow = false, BackgroundColor = Color.FromHex("#FF5A09"), BorderColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                Label Lbl_newReminders = new Label { Text = "0", TextColor = Color.White, FontSize = 16, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, Padding = 0, FontAttributes = FontAttributes.Bold };
                BadgeNewReminder.Content = Lbl_newReminders;

                Label Lbl_newRemindersText = new Label { Text = "Reminders", FontSize = 16, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };

                sl11.Children.Add(BadgeNewReminder); sl11.Children.Add(Lbl_newRemindersText);



                summaryStack.Children.Add(sl11);



                StackLayout sl14 = new StackLayout { Orientation = StackOrientation.Vertical, Margin = 10, Padding = 10 };

                // Shift Summary counter, filled from upcomingShiftCount in the summary response.
                Frame f5 = new Frame { HeightRequest = 60, WidthRequest = 60, CornerRadius = 30, IsClippedToBounds = true, Padding = 0, HasShadow = false, BackgroundColor = Color.FromHex("#FF5A09"), BorderColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };


                Label Lbl_newShifts = new Label { Text = "0", TextColor = Color.White, FontSize = 16, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, Padding = 0, FontAttributes = FontAttributes.Bold };

                f5.Content = Lbl_newShifts;

                Label Lbl_newShiftsText = new Label { Text = "Shift Summary", FontSize = 16, TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center };
                sl14.Children.Add(f5); sl14.Children.Add(Lbl_newShiftsText);




                summaryStack.Children.Add(sl14);

                StackLayout sl16 = new StackLayout { Orientation = StackOrientation.Vertical, Margin = 10, Padding = 10 };
                // sl16 is added to summaryStack before its children exist; its position in the
                // strip still follows the Add order, so it ends up last.
                summaryStack.Children.Add(sl16);

                Frame f6 = new Frame { HeightRequest = 60, WidthRequest = 60, CornerRadius = 30, HasShadow = false, IsClippedToBounds = true, Padding = 0, BorderColor = Color.White, BackgroundColor = Color.FromHex("#FF5A09"), HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };


                // Scheduled Hours counter, filled from scheduleHour in the summary response.
                Label lblScheduled = new Label { Text = "0", TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, FontSize = 16, FontAttributes = FontAttributes.Bold, Padding = 0 };
                f6.Content = lblScheduled;


                Label lblScheduledHours = new Label { Text = "Scheduled Hours", FontSize = 16, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };

                sl16.Children.Add(f6); sl16.Children.Add(lblScheduledHours);
                stackParent.Children.Add(s5);
                // Grid.Children.Add takes the column first and the row second. Row 0 uses star
                // height to take the remaining space and holds the summary strip across both
                // columns, while rows 1 and 2 are auto-sized. This places clock-in/out at (0,1),
                // contacts at (1,1), calendar at (0,2) and reminders at (1,2).
                grid.Children.Add(stackParent, 0, 0);
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.00, GridUnitType.Star) });
                Grid.SetColumnSpan(stackParent, 2);
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.00, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.00, GridUnitType.Auto) });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.00, GridUnitType.Auto) });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.00, GridUnitType.Auto) });
                grid.Children.Add(f1, 0, 1); grid.Children.Add(f2, 1, 1);
                grid.Children.Add(f3, 0, 2); grid.Children.Add(f4, 1, 2);
               

                // A constructor cannot await, so the request runs on its own and the constructor
                // returns before any counts arrive; the labels are passed in so the method can
                // fill them when the response comes back, and its own catch handles any failure.
                CallGetSummary(activeCG, activeClients, activeProsp, Lbl_newReminders, Lbl_newShifts, lblScheduled);

            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Posts the JWT, the UUID of the agency at Settings.indexOfClient in
        /// SwitchAgency.agencyData, and today's date to the summary service. On response code "102"
        /// it copies every non-blank count from each dataList entry into the passed labels and
        /// stores the unread count as the message badge. When all of that completes without an
        /// exception, it then checks whether a newer app version is in the store. Every failure is
        /// reported to Segment and otherwise ignored.
        /// </summary>
        async Task CallGetSummary(Label activeCG, Label activeClients, Label activeProsp, Label Lbl_newReminders, Label Lbl_newShifts, Label lblScheduled)
        {
            try
            {
                ActivityIndicator activity_indicator = new ActivityIndicator();
                activity_indicator.HorizontalOptions = LayoutOptions.Center;
                activity_indicator.VerticalOptions = LayoutOptions.Center;
                activity_indicator.IsRunning = true;
                activity_indicator.IsVisible = true;
                // The client is disposed when this block ends, which covers both the summary
                // request and the version check nested inside it.
                using (HttpClient client = new HttpClient())
                {
                    JObject json = new JObject();
                    json.Add("jwtToken", Settings.SessionId);
                    // An empty agency list or an out-of-range indexOfClient throws here before any
                    // request is sent; the outer catch tracks it, so every counter stays at "0"
                    // and the version check is skipped.
                    json.Add("uuid", SwitchAgency.agencyData[Settings.indexOfClient].UUID);
                    // The date is in local time, formatted as a two-digit month, a two-digit day
                    // and a four-digit year separated by hyphens.
                    json.Add("date", DateTime.Now.ToString("MM-dd-yyyy"));
                    var content = "application/json";
                    HttpResponseMessage response = await client.PostAsync("https://api.caresummary.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverSummaryWS/getAssessorSummary", new StringContent(json.ToString(), Encoding.UTF8, content));
                    
                    // The body is read without checking the HTTP status, so an error response is
                    // still passed to the JSON parser.
                    var responseString = await response.Content.ReadAsStringAsync();
                    // An empty or non-JSON body leaves loginResult null or makes this line throw;
                    // either way, the outer catch runs and the counters keep their current text.
                    var loginResult = JsonConvert.DeserializeObject<JsonResponseSummary>(responseString);
                    string responseCode = loginResult.responseCode;
                    try
                    {
                        var analytics = Segment.Analytics.Client;
                        analytics.Track(Settings.MobilePhone, "Response of WS CaregiverSummaryWS/getAssessorSummary", new Model.Properties { { "User Email", Settings.Email }, { "Response Message ", loginResult.responseMessage }, { "Response Code ", loginResult.responseCode } });
                    }
                    catch (Exception ex) { Console.WriteLine("Exception in Analytics line no 81 in ProfileFeeds" + ex); }
                    // Only code "102" updates the display; any other code leaves the counters
                    // untouched but still runs the version check below. A null code throws here
                    // and goes to the outer catch.
                    if (responseCode.Equals("102"))
                    {

                        // Entries are applied in order, and each overwrites only the fields it has
                        // non-blank. For example, if the first entry has scheduleHour "8" and the
                        // second has an empty one, the label keeps showing "8".
                        foreach (SummaryList Cell in loginResult.dataList)
                        {
                            if (!string.IsNullOrWhiteSpace(Cell.upcomingShiftCount))
                            {
                                Lbl_newShifts.Text = Cell.upcomingShiftCount;
                                Lbl_newShifts.HorizontalOptions = LayoutOptions.Center;
                                shiftCount = 1;
                                Lbl_newShifts.FontAttributes = FontAttributes.Bold;
                            }

                            if (!string.IsNullOrWhiteSpace(Cell.newRemindersCount))
                            {
                                Lbl_newReminders.Text = Cell.newRemindersCount;
                                Lbl_newReminders.HorizontalOptions = LayoutOptions.Center;
                                Lbl_newReminders.FontAttributes = FontAttributes.Bold;
                                openShifts = 1;
                            }
                            if (!string.IsNullOrWhiteSpace(Cell.unreadMessageCount))
                            {
                                // the mail badge counts the unread inbox messages; OnAppearing draws it
                                Settings.messageBadge = Convert.ToInt32(Cell.unreadMessageCount);
                                // Convert.ToInt32 throws on text such as "3.5" or "abc", which
                                // sends control to the outer catch and leaves the remaining fields
                                // of that entry, and the version check, unapplied. On iOS,
                                // OnAppearing sets no badges, so there the message badge shows
                                // only the value set in the constructor.
                                OnAppearing();
                            }
                            if (!string.IsNullOrWhiteSpace(Cell.scheduleHour))
                            {
                                lblScheduled.Text = Cell.scheduleHour;
                                lblScheduled.HorizontalOptions = LayoutOptions.Center; lblScheduled.FontAttributes = FontAttributes.Bold; 
                            }


                            if (!string.IsNullOrWhiteSpace(Cell.activeCaregiverCount))
                            {
                                activeCG.HorizontalOptions = LayoutOptions.Center;
                                activeCG.Text = Cell.activeCaregiverCount;
                                activeCG.FontAttributes = FontAttributes.Bold;
                            }
                            if (!string.IsNullOrWhiteSpace(Cell.activeClientCount))
                            {
                                activeClients.HorizontalOptions = LayoutOptions.Center;
                                activeClients.Text = Cell.activeClientCount;
                                activeClients.FontAttributes = FontAttributes.Bold;
                            }
                            if (!string.IsNullOrWhiteSpace(Cell.activeProspect))
                            {
                                activeProsp.HorizontalOptions = LayoutOptions.Center;
                                activeProsp.Text = Cell.activeProspect;
                                activeProsp.FontAttributes = FontAttributes.Bold;
                            }

                        }

                    }



                    // Reached only when everything above ran without an exception; an update
                    // prompt appears only if the store reports a newer version.
                    try
                    {
                        // Any failure of the store lookup or the alert is swallowed, so the home
                        // screen continues without a prompt.
                        if (!await CrossLatestVersion.Current.IsUsingLatestVersion())
                        {
                            bool answer = await DisplayAlert("Alert", "New version is available", "Update", "Cancel");
                            if (answer)
                            {
                                await CrossLatestVersion.Current.OpenAppInStore();
                            }
                        }
                    }
                    catch (Exception wx) { }
                }
            }
            catch (Exception ex)
            {
                // The exception is sent to Segment with its message and stack trace; a failure in
                // that tracking call itself is only written to the console.
                try
                {
                    var analytics = Segment.Analytics.Client;
                    analytics.Track(Settings.MobilePhone, "Exception in WS CaregiverSummaryWS/getAssessorSummary", new Model.Properties { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception Code ", ex.StackTrace } });
                }
                catch (Exception ex1) { Console.WriteLine("Exception in Analytics line no 126 in ProfileFeeds" + ex1); }
            }
        }

        /// <summary>
        /// Shared tap handler for the four tiles. It casts the sender to Frame and branches on
        /// ClassId. The clock-in/out, contacts and calendar tiles require at least one entry in
        /// SwitchAgency.agencyData and otherwise show an alert, while the reminders tile opens with
        /// no such check. A ClassId that matches none of the four does nothing.
        /// </summary>
        async void Tap_Tapped(object sender , EventArgs e)
        {
            try
            {
                Frame f = ((Frame)sender);
                if (f.ClassId.Equals("clockInOut"))
                {
                    try
                    {
                        if (SwitchAgency.agencyData.Count > 0)
                        {
                            var analytics = Segment.Analytics.Client;
                            analytics.Track(Settings.MobilePhone, "Click on Clock-In/Out", new Model.Properties { { "User Email", Settings.Email } });
                            var Type = typeof(ClockInOut);
                            // Activator.CreateInstance needs a public parameterless constructor on
                            // the page type; if it throws, the inner catch reports it to Segment
                            // with this branch's label.
                            Detail = new NavigationPage((Page)Activator.CreateInstance(Type))
                            {
                                BarBackgroundColor = Color.FromHex("#FF5A09"),
                                BarTextColor = Color.White,
                                Tint = Color.White
                            };

                        }
                        else
                        {
                            await DisplayAlert("Messages", "You are not connected to any agency, please send us a feedback from left menu", "Ok");
                        }
                    }
                    catch (Exception ex)
                    {
                        var analytics = Segment.Analytics.Client;
                        analytics.Track(Settings.MobilePhone, "Exception", new Model.Properties { { "User Email", Settings.Email }, { "Exception Message", ex.Message }, { "Exception", ex.StackTrace }, { "Exception Line", "profileHome- 685" } });
                    } 
                }
                else if (f.ClassId.Equals("interaction"))
                {
                    try
                    {
                        if (SwitchAgency.agencyData.Count > 0)
                        {
                            var analytics = Segment.Analytics.Client;
                            analytics.Track(Settings.MobilePhone, "Click on Contacts", new Model.Properties { { "User Email", Settings.Email } });
                            var Type = typeof(Contacts_Home);
                            Detail = new NavigationPage((Page)Activator.CreateInstance(Type))
                            {
                                BarBackgroundColor = Color.FromHex("#FF5A09"),
                                BarTextColor = Color.White,
                                Tint = Color.White
                            };

                            // Only this branch and a few menu paths set IsPresented to false to
                            // close the drawer; the other tile branches just swap the detail page.
                            IsPresented = false;
                        }
                        else
                        {
                            await DisplayAlert("Messages", "You are not connected to any agency, please send us a feedback from left menu", "Ok");
                        }
                    }
                    catch (Exception ex)
                    {
                        var analytics = Segment.Analytics.Client;
                        analytics.Track(Settings.MobilePhone, "Exception", new Model.Properties { { "User Email", Settings.Email }, { "Exception Message", ex.Message }, { "Exception", ex.StackTrace }, { "Exception Line", "profileHome- 870" } });
                    }
                }
                else if (f.ClassId.Equals("calendar"))
                {
                    // This branch has no inner try, so a failure here is reported by the outer
                    // catch under its own label.
                    if (SwitchAgency.agencyData.Count > 0)
                    {
                    var analytics = Segment.Analytics.Client;
                    analytics.Track(Settings.MobilePhone, "Click on Calendar", new Model.Properties { { "User Email", Settings.Email } });
                    var Type = typeof(Calendar_Page);
                    Detail = new NavigationPage((Page)Activator.CreateInstance(Type))
                    {
                        BarBackgroundColor = Color.FromHex("#FF5A09"),
                        BarTextColor = Color.White,
                        Tint = Color.White
                    };

                    }
                    else
                    {
                        await DisplayAlert("Messages", "You are not connected to any agency, please send us a feedback from left menu", "Ok");
                    }
                }
                else if (f.ClassId.Equals("reminder"))
                {
                    // The reminders page opens even when the user has no agency, unlike the other
                    // three tiles.
                    var analytics = Segment.Analytics.Client;
                    analytics.Track(Settings.MobilePhone, "Click on Reminders", new Model.Properties { { "User Email", Settings.Email } });
                    var Type = typeof(Reminder_Home);
                    Detail = new NavigationPage((Page)Activator.CreateInstance(Type))
                    {
                        BarBackgroundColor = Color.FromHex("#FF5A09"),
                        BarTextColor = Color.White,
                        Tint = Color.White
                    };
                }
            }
            catch (Exception ex)
            {
                var analytics = Segment.Analytics.Client;
                analytics.Track(Settings.MobilePhone, "Exception", new Model.Properties { { "User Email", Settings.Email }, { "Exception Message", ex.Message }, { "Exception", ex.StackTrace }, { "Exception Line", "profileHome- 623" } });
            }
        }

        /// <summary>
        /// Notifications toolbar handler: it swaps the detail page first and then records the click
        /// in Segment.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            var Type = typeof(Notification_Form);
            Detail = new NavigationPage((Page)Activator.CreateInstance(Type))
            {
                BarBackgroundColor = Color.FromHex("#FF5A09"),
                BarTextColor = Color.White,
                Tint = Color.White
            };
            var analytics = Segment.Analytics.Client;
            analytics.Track(Settings.MobilePhone, "Click on Notifications", new Model.Properties { { "User Email", Settings.Email } });

        }

        /// <summary>
        /// Replaces the whole main page with a new home page, which reruns the constructor and
        /// sends a new summary request.
        /// </summary>
        void HomeBtn_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }

        /// <summary>
        /// Handles a tap on a menu row by comparing the item's Title. "Home" and "Clock-In/Out" are
        /// compared with literal English text, while Logout, Ratings and Switch Agency are compared
        /// with the resource strings in the current culture. Every other title opens its TargetType
        /// in the detail pane, and any failure is reported to Segment.
        /// </summary>
        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var rm = new ResourceManager("QualaVio.AppResources", typeof(TranslateExtension).Assembly);
                var ci = CrossMultilingual.Current.CurrentCultureInfo;
                MasterPageItem item = (MasterPageItem)e.SelectedItem;
                var type = item.TargetType;

                if (item.Title == "Home")
                {
                    Application.Current.MainPage = new profileHome();
                }
                else if (item.Title == rm.GetString("Left_Logout", ci))
                {
                    var analytics = Segment.Analytics.Client;
                    analytics.Track(Settings.MobilePhone, "Click on Sign Out", new Model.Properties { { "User Email", Settings.Email } });
                    firstTime = true;
                    // Settings are cleared first, then the Date_Shifts shift statics and TAG, then
                    // the Application properties, and only after that does the login page replace
                    // the main page, so nothing on the login page can see the old session values.
                    Settings.ClearAllValues();
                    Date_Shifts.strAddress = null;
                    Date_Shifts.careClientuuid = null;
                    Date_Shifts.strEndTime = null;
                    Date_Shifts.strAppointmentId = null;
                    Date_Shifts.strStartTime = null;
                    Date_Shifts.strLatitude = null;
                    Date_Shifts.strLongitudes = null;
                    Date_Shifts.strAgencyContactNo = null;
                    Date_Shifts.strStartDate = null;
                    Date_Shifts.strEndDate = null;
                    Date_Shifts.strAgencyuuid = null;
                    Date_Shifts.strCaregiverUUID = null;
                    TAG = "";
                    Xamarin.Forms.Application.Current.Properties.Remove("sessionId");
                    Xamarin.Forms.Application.Current.Properties.Remove("name");
                    Xamarin.Forms.Application.Current.Properties.Remove("clientId");
                    Xamarin.Forms.Application.Current.Properties.Remove("clientLocationId");
                    Xamarin.Forms.Application.Current.Properties.Remove("employeeIdentifie");
                    Xamarin.Forms.Application.Current.Properties.Remove("sessionId");
                    Xamarin.Forms.Application.Current.Properties.Remove("clientIdentifier");
                    Xamarin.Forms.Application.Current.Properties.Remove("employeeUniqueId");
                    Xamarin.Forms.Application.Current.Properties.Remove("EmailId");
                    Xamarin.Forms.Application.Current.Properties.Remove("employeeUniqueId");
                    Xamarin.Forms.Application.Current.Properties.Remove("sessionId");

                    // Clear empties every key in Application.Current.Properties, including any
                    // that the named Remove calls above did not cover.
                    Xamarin.Forms.Application.Current.Properties.Clear();
                    Application.Current.MainPage = new NavigationPage(new Mobile_Login())
                    {
                        BarBackgroundColor = Color.FromHex("#FF5A09"),
                        BarTextColor = Color.White,
                        Tint = Color.White
                    };
                }
                else if (item.Title.Equals(rm.GetString("Left_Ratings", ci)) && Device.OS.Equals(TargetPlatform.Android))
                {
                    DependencyService.Get<IRateYourApp>().RateMyApp();
                }
                else if (item.Title == "Clock-In/Out")
                {
                    try
                    {
                        if (SwitchAgency.agencyData.Count > 0)
                        {
                            Detail = new NavigationPage(new ClockInOut())
                            {
                                BarBackgroundColor = Color.FromHex("#FF5A09"),
                                BarTextColor = Color.White,
                                Tint = Color.White

                            };

                            IsPresented = false;
                        }
                        else
                        {
                            await DisplayAlert("Messages", "You are not connected to any agency, please send us a feedback from left menu", "Ok");
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else if (item.Title == rm.GetString("Left_SwitchAgency", ci))
                {
                    try
                    {
                        // SwitchAgency needs a constructor argument, so it is created directly
                        // here rather than through Activator like the generic entries.
                        Detail = new NavigationPage(new SwitchAgency(true))
                        {
                            BarBackgroundColor = Color.FromHex("#FF5A09"),
                            BarTextColor = Color.White,
                            Tint = Color.White

                        };

                        IsPresented = false;
                    }
                    catch (Exception ex)
                    {

                        var analytics = Segment.Analytics.Client;
                        analytics.Track(Settings.MobilePhone, "Exception", new Model.Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message } });
                    }
                }
                else
                {
                    // Generic path used for Edit Profile, Invite, Settings, Training, Feedback and
                    // Call Agency, and for Ratings on platforms other than Android; it closes the
                    // drawer after swapping the detail page.
                    Detail = new NavigationPage((Page)Activator.CreateInstance(type))
                    {
                        BarBackgroundColor = Color.FromHex("#FF5A09"),
                        BarTextColor = Color.White,
                        Tint = Color.White
                    };
                    IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                // Catches failures from every branch, including an invalid cast or a null
                // SelectedItem, and reports them to Segment without the user's email.
                var analytics = Segment.Analytics.Client;
                analytics.Track(Settings.MobilePhone, "Exception", new Model.Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message } });
            }
        }

        void OpenShifts_Tapped(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Messages toolbar handler; it records the click and replaces the detail page with the
        /// messages form. Unlike the menu paths, it does not set IsPresented.
        /// </summary>
        void Message_Tapped(object sender, EventArgs e)
        {
            var analytics = Segment.Analytics.Client;
            analytics.Track(Settings.MobilePhone, "Click on Messages", new Model.Properties { { "User Email", Settings.Email } });
            var Type = typeof(Messages.Messages_Forms);
            Detail = new NavigationPage((Page)Activator.CreateInstance(Type))
            {
                BarBackgroundColor = Color.FromHex("#FF5A09"),
                BarTextColor = Color.White,
                Tint = Color.White
            };
        }
        void ToDo_Tapped(object sender, EventArgs es)
        {



        }

        /// <summary>
        /// Opens the calendar the same way as the calendar tile, but without the agency check and
        /// without closing the drawer.
        /// </summary>
        async void B3_Clicked(object sender, EventArgs e)
        {
            var analytics = Segment.Analytics.Client;
            analytics.Track(Settings.MobilePhone, "Click on Calendar", new Model.Properties { { "User Email", Settings.Email } });
            var Type = typeof(Calendar_Page);
            Detail = new NavigationPage((Page)Activator.CreateInstance(Type))
            {
                BarBackgroundColor = Color.FromHex("#FF5A09"),
                BarTextColor = Color.White,
                Tint = Color.White
            };
        }

        /// <summary>
        /// After the user confirms, this posts the stored access token to an external
        /// permissions-delete endpoint built from Settings.Id. Only when the response's success
        /// field is the string "true" does it show the login page. A non-success status makes
        /// EnsureSuccessStatusCode throw, and the empty catch swallows that and any other failure,
        /// so the current page stays in place.
        /// </summary>
        public async Task CallSignOutAsync()
        {
            try
            {
                var result = await DisplayAlert("Message", "Are you sure you want sign out?", "Yes", "No");

                if (result)
                {
                    activity_indicator.IsRunning = true;
                    using (HttpClient client = new HttpClient())
                    {
                        var content = "application/json";

                        JObject json = new JObject();
                        json.Add("access_token", Settings.AccessToken);

                        HttpResponseMessage response = await client.PostAsync("https://graph.facebook.com/v2.7/" + Settings.Id + "/permissions?method=delete&", new StringContent(json.ToString(), Encoding.UTF8, content)); ;

                        response.EnsureSuccessStatusCode();
                        var loginResult = JsonConvert.DeserializeObject<JsonResponseGetProfileData>(await response.Content.ReadAsStringAsync());
                        var success = loginResult.success;
                        activity_indicator.IsRunning = false;
                        // Only the exact string "true" counts as success; a missing success field
                        // makes success null, and the Equals call then throws into the empty
                        // catch.
                        if (success.Equals("true"))
                        {
                            Application.Current.MainPage = new NavigationPage(new Mobile_Login())
                            {
                                BarBackgroundColor = Color.FromHex("#FF5A09"),
                                BarTextColor = Color.White,
                                Tint = Color.White
                            };
                        }
                    }
                }
            }
            catch (Exception er)
            {
            }
        }
        /// <summary>
        /// Response shape for the sign-out request; only the success text is read.
        /// </summary>
        class JsonResponseGetProfileData
        {
            public string success { get; set; }
        }
        /// <summary>
        /// Response shape holding a code, a message and an array of version entries, all as
        /// properties matched by name when deserialized.
        /// </summary>
        class JsonResponseGetData
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public AppVersionResponseModel[] dataList { get; set; }
        }

        /// <summary>
        /// Each entry holds a version string, an app URL and a terms flag, all kept as strings.
        /// </summary>
        class AppVersionResponseModel
        {
            public string version { get; set; }
            public string appUrl { get; set; }
            public string termsFlag { get; set; }
        }

        /// <summary>
        /// Opens the profile editor from the drawer header, records the tap in Segment and closes
        /// the drawer; any failure is silently ignored.
        /// </summary>
        void UpdateProfile_Tapped(object sender, EventArgs es)
        {


            try
            {
                var analytics = Segment.Analytics.Client;
                analytics.Track(Settings.MobilePhone, "Click On Update Profile", new Model.Properties { { "User Email", Settings.Email } });
                var Type = typeof(UpdateProfile);
                Detail = new NavigationPage((Page)Activator.CreateInstance(Type))
                {
                    BarBackgroundColor = Color.FromHex("#FF5A09"),
                    BarTextColor = Color.White,
                    Tint = Color.White
                };
                IsPresented = false;
            }
            catch (Exception c)
            { }
        }
    }
}
