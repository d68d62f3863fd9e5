/*
 * Shows the shifts for one selected day as cards, and lets the user clock in or out, open driving
 * directions, open a completed shift and mark a shift complete. On each appearance,
 * CallServiceGetData posts the user's email, the selected date and the session token, sorts the
 * returned shifts by start time, and rebuilds the page. For each shift dated on the selected day
 * it fills one slot of many static parallel arrays, at that shift's position in the sorted list,
 * and adds a Frame card. Tap and button handlers later find a shift's slot by scanning
 * strAppointmentId for the id stored in the control's ClassId, so a load must finish before those
 * handlers can find anything. Clock-in/out and completion post JSON to the same service and then
 * either reload all cards or recolour the card in place, while OnAppearing and OnDisappearing
 * start and stop location tracking around the page's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    public partial class Date_Shifts : ContentPage
    {
        /// <summary>
        /// Static, so it outlives this page. A successful load empties it and then replaces it with
        /// every returned shift in start-time order, including shifts dated on other days, so its
        /// indexes line up with the parallel arrays below.
        /// </summary>
        public static List<HomeStatusListModel> shiftDetails_List = new List<HomeStatusListModel>();

        /// <summary>
        /// The physician last read for the client ("0" when the client has none), and the
        /// client's referral physicians, which the demographics page matches by UUID.
        /// </summary>
        public static string Physician_UUID = "";
        public static List<ClientAboutReferrals> physicianInfo = new List<ClientAboutReferrals>();

        /// <summary>
        /// The arrays from here down are parallel, one slot per shift in the sorted response. Each
        /// load re-creates all of them with the response length, and slot i always belongs to the
        /// i-th sorted shift. Slots for shifts dated on another day stay null (false for
        /// isClockedIn), because the loader advances its index for every shift but fills fields
        /// only for shifts that match.
        /// </summary>
        public static string[] strStartTime;
        public static string[] strEndTime;
        public static string[] strStartDate;
        public static string[] strEndDate;
        /// <summary>
        /// Sent as both fromDate and toDate. It is also compared as plain text with each shift's
        /// fromDate reformatted as yyyy-MM-dd, so only a value in exactly that form can match a
        /// shift. The parameterless constructor leaves it empty.
        /// </summary>
        String strSelectedDate;
        /// <summary>
        /// Holds "medicaid" or "privatepay". Unlike the other arrays it is written for every shift,
        /// whether or not the shift is on the selected date.
        /// </summary>
        public static string[] strCarePlanType;
        /// <summary>
        /// Set from the selected date in the constructors, then overwritten during loading with
        /// each shift's fromDate in turn.
        /// </summary>
        DateTime startDate;
        public static string[] strcareClientName;
        public static string[] strClientDOB;
        public static string[] careClientuuid;
        public static string[] strClientLocation;
        public static string[] strAppointmentId;
        public static string[] strAddress;
        public static string[] strAgencyContactNo;
        public static string[] strAgencyuuid;
        public static string[] strLatitude;
        public static string[] strLongitudes;
        public static string[] strCaregiverUUID;
        public static string[] strCaregiverName;
        public static string[] strCaregiverImage;
        public static bool[] isClockedIn;
        public static string[] strStatus;
        /// <summary>
        /// Any non-null value makes the loader store facilityShiftId instead of appointmentId as
        /// the shift's id in strAppointmentId and on its card.
        /// </summary>
        public static string[] isFacility;
        public static string[] endTime;
        public static string[] cancelByApt;
        public static string[] AgencyName;
        public static string[] imgUrl;
        /// <summary>
        /// isEmployee is written only for shifts that are neither "Complete" nor "Cancel" and whose
        /// isEmployee is non-blank. The three employee arrays after it are filled for every shown
        /// shift and written again in those branches.
        /// </summary>
        public static string[] isEmployee;
        public static string[] employeeUUID;
        public static string[] employeeName;
        public static string[] employeeImageUrl;
        public static string[] clientIdentifier;
        public static string[] shiftNotes;
        public static string[] patientDeviceToken;
        public static string[] patientDeviceType;

        /// <summary>
        /// Builds every text label on the page.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Each recognizer is a single instance that can be shared by many cards. A handler
        /// therefore cannot tell cards apart by recognizer and has to read the ClassId of the Frame
        /// passed as sender.
        /// </summary>
        TapGestureRecognizer shiftSelected = new TapGestureRecognizer();
        TapGestureRecognizer shiftCompSelected = new TapGestureRecognizer();
        TapGestureRecognizer shiftIsEmployeSelected = new TapGestureRecognizer();
        private string saveClockOut_Id;

        /// <summary>
        /// Stops the clock-in location tracking that OnAppearing starts. Errors are swallowed so
        /// that leaving the page never throws.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                DependencyService.Get<IMyLocation>().Stop_ClockInLocation();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs on every appearance, including a return from a pushed page, so the cards are
        /// rebuilt from the server each time.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // Not awaited. The method runs until its first await on the web request and then
                // returns, so the badge and location setup below run while the request is still in
                // flight.
                CallServiceGetData();
                if (Device.RuntimePlatform == "Android")
                {
                    try
                    {
                        if (ToolbarItems.Count > 0)
                        {
                            // Android puts the badge on the first toolbar item. The iOS setup in
                            // the constructors uses the second item. Any failure here is ignored.
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Paired with Stop_ClockInLocation in OnDisappearing.
                DependencyService.Get<IMyLocation>().Start_ClockInLocation();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception in OnAppear profileHome" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Shape of the shift-list response. CallServiceGetData treats only a ResponseCode of "102"
        /// as success, and list holds the shifts for the requested range.
        /// </summary>
        private class JsonResponseGetClockStatus
        {
            public string ResponseCode { get; set; }

            public string ResponseMessage { get; set; }

            public HomeStatusListModel[] list { get; set; }
        }

        /// <summary>
        /// Hides the back button. It then parses the selected date and adds a bold heading in the
        /// form "DayOfWeek, MMM dd, yyyy" as the first child of layout.
        /// </summary>
        public Date_Shifts(string strSelectedDate1, bool isNavigation)
        {
            strSelectedDate = "";
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Date Shift Screen", new Properties { { "type", "QualaVio App" } });

            profileHome.TAG = "Shift Details";

            strSelectedDate = strSelectedDate1;
            // Handlers are attached once here. The recognizers only take effect when the loader
            // adds them to individual cards.
            shiftSelected.Tapped += ShiftSelected_Tapped;
            shiftCompSelected.Tapped += ShiftCompSelected_Tapped;
            shiftIsEmployeSelected.Tapped += ShiftIsEmployeSelected_Tapped;

            try
            {
                // DateTime.Parse throws on text it cannot read. The catch below then shows the
                // "select a appointment date" alert instead of the heading.
                startDate = DateTime.Parse(strSelectedDate);
                String day = startDate.DayOfWeek.ToString();
                String date = startDate.ToString("MMM dd, yyyy");
                // Takes the third dash-separated part as an integer. Input with fewer than two
                // dashes, or a non-numeric day part, throws into the same alert.
                int day1 = int.Parse(strSelectedDate.Split('-')[2]);

                Label labelDate = addElements.addLabelsShifts(day + ", " + date.ToString());
                labelDate.FontAttributes = FontAttributes.Bold;
                labelDate.HorizontalOptions = LayoutOptions.CenterAndExpand;
                labelDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                layout.Children.Add(labelDate);
                labelDate.Text = day + ", " + date.ToString();
                labelDate.TextColor = Color.Black;
                // Runs only on iOS and sets the badge on the second toolbar item. Any exception
                // from it is swallowed inside the lambda.
                Device.OnPlatform(
           iOS: () =>
           {

               try
               {
                   if (ToolbarItems.Count > 0)
                   {
                       DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                   }
               }
               catch (Exception)
               {
               }
           });
            }
            catch (Exception ex)
            {
                ex.GetBaseException();

                // Reached for any failure in the block above, including a date that could not be
                // parsed or split.
                DisplayAlert("Error", "Please select a appointment date.", "ok!");
            }
        }
        /// <summary>
        /// Like the constructor above, but it keeps the back button with the title "Back". On
        /// Android it also requests a location update before building the heading.
        /// </summary>
        public Date_Shifts(string strSelectedDate1)
        {
            strSelectedDate = "";
            NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Date Shift Screen", new Properties { { "type", "QualaVio App" } });

            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // Android only. A failure is sent to analytics rather than stopping page
                    // construction.
                    DependencyService.Get<IFetchLocation>().GetUpdatedLocation();
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception Code ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Clock-In/Out" } });
            }
            try
            {
                // Stores the selected date in Calendar_Page's static field before any parsing, so
                // the value is written even when the date later turns out to be unreadable.
                Calendar_Page.strValueOfDate = strSelectedDate1;
                profileHome.TAG = "Shift Details";

                strSelectedDate = strSelectedDate1;
                shiftSelected.Tapped += ShiftSelected_Tapped;
                shiftCompSelected.Tapped += ShiftCompSelected_Tapped;
                shiftIsEmployeSelected.Tapped += ShiftIsEmployeSelected_Tapped;

                // Same parse-and-heading sequence as the other dated constructor. A failure
                // anywhere in this block, including the analytics call, ends in the date alert.
                startDate = DateTime.Parse(strSelectedDate);
                String day = startDate.DayOfWeek.ToString();
                String date = startDate.ToString("MMM dd, yyyy");
                int day1 = int.Parse(strSelectedDate.Split('-')[2]);

                Label labelDate = addElements.addLabelsShifts(day + ", " + date.ToString());
                labelDate.FontAttributes = FontAttributes.Bold;
                labelDate.HorizontalOptions = LayoutOptions.CenterAndExpand;
                labelDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                layout.Children.Add(labelDate);
                labelDate.Text = day + ", " + date.ToString();
                labelDate.TextColor = Color.Black;
                Device.OnPlatform(
       iOS: () =>
       {

           try
           {
               if (ToolbarItems.Count > 0)
               {
                   DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
               }
           }
           catch (Exception)
           {
           }
       });
            }
            catch (Exception ex)
            {
                ex.GetBaseException();

                DisplayAlert("Error", "Please select a appointment date.", "ok!");
            }
        }

        /// <summary>
        /// Finds the tapped card's slot by scanning strAppointmentId from index 0 and stopping at
        /// the first entry equal to the Frame's ClassId.
        /// </summary>
        private void ShiftCompSelected_Tapped(object sender, EventArgs e)
        {
            Frame label = (Frame)sender;
            String classId = label.ClassId;

            int i = 0, j = 0;
            while (j == 0)
            {
                if (classId.Equals(strAppointmentId[i]))
                {
                    j = 1;
                }
                i++;
            }
        }

        /// <summary>
        /// Builds the page without a date. strSelectedDate stays empty, so the later load posts
        /// empty fromDate and toDate values, and no heading is added. Only shiftSelected gets its
        /// handler here.
        /// </summary>
        public Date_Shifts()
        {
            strSelectedDate = "";
            NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Date Shift Screen", new Properties { { "type", "QualaVio App" } });

            profileHome.TAG = "Shift Details";
            shiftSelected.Tapped += ShiftSelected_Tapped;
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<IFetchLocation>().GetUpdatedLocation();
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception Code ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Clock-In/Out" } });
            }
            try
            {
                Device.OnPlatform(
                iOS: () =>
                {

                    try
                    {
                        if (ToolbarItems.Count > 0)
                        {
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception ex)
            {
                ex.GetBaseException();

                DisplayAlert("Error", "Please select a appointment date.", "ok!");
            }
        }

        /// <summary>
        /// Replaces the application's whole main page rather than pushing onto the navigation
        /// stack, so the current stack is discarded.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
        /// <summary>
        /// Pushes the notifications form on top of this page.
        /// </summary>
        void ClickNotifications(object sender, EventArgs e)
        {
            Navigation.PushAsync(new QualaVio.Views.Notifications.Notification_Form());
        }

        /// <summary>
        /// Same first-match scan over strAppointmentId as ShiftCompSelected_Tapped, using the
        /// tapped Frame's ClassId.
        /// </summary>
        void ShiftSelected_Tapped(object sender, EventArgs e)
        {

            Frame label = (Frame)sender;
            String classId = label.ClassId;

            int i = 0, j = 0;
            while (j == 0)
            {
                if (classId.Equals(strAppointmentId[i]))
                {
                    j = 1;
                }
                i++;
            }
        }

        /// <summary>
        /// Opens the assessments view for a tapped card. The loader attaches this recognizer to
        /// completed cards of non-Prospect users, and to past cards with a non-blank isEmployee
        /// whose userType does not contain "Prospect".
        /// </summary>
        void ShiftIsEmployeSelected_Tapped(object sender, EventArgs e)
        {
            try
            {
                Frame label = (Frame)sender;
                String classId = label.ClassId;
                var classStyle = Convert.ToString(label.StyleId);
                int i = 0, j = 0;
                int c = 0;

                // The card's ClassId equals that shift's entry in strAppointmentId: the facility
                // id for facility shifts, the appointment id otherwise. The first match therefore
                // gives j, the shift's slot in the parallel arrays.
                while (c == 0)
                {
                    if (classId.Equals(strAppointmentId[i]))
                    {
                        c = 1; j = i;

                    }
                    i++;
                }
                Analytics.Client.Track(Settings.MobilePhone, "Select a Shift ", new Properties {
                    { "User Email", Settings.Email } ,
                    { "Appointment id ",strAppointmentId [j]},
                });

                // Passes the slot index j as both arguments. Any exception in this handler,
                // including a failed cast of the sender, goes to the analytics catch below.
                Navigation.PushAsync(new AssessmentsView(j, j));

            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception in Line no 336 on Date Shift Screen", new Properties {
                    { "User Email", Settings.Email },
                    {"Exception Message ",ex.Message },
                    {"Exception ",ex.StackTrace },
                });
            }
        }

        /// <summary>
        /// Expects a Label sender and runs the same first-match scan over strAppointmentId using
        /// the label's ClassId.
        /// </summary>
        void OnTapped(object sender, EventArgs e)
        {
            var label = (Label)sender;

            String classId = label.ClassId;

            int i = 0, j = 0;
            while (j == 0)
            {
                if (classId.Equals(strAppointmentId[i]))
                {
                    j = 1;
                }
                i++;
            }
        }

        /// <summary>
        /// Loads the selected day's shifts and rebuilds the page. It shows the spinner, posts the
        /// request and, only on response code "102", rebuilds the parallel arrays and one card per
        /// shift dated on the selected day. Any other code shows an alert and pops the page.
        /// Request or parsing failures are logged to analytics, and the page is left as it was.
        /// </summary>
        public async Task CallServiceGetData()
        {
            try
            {
                // The spinner is hidden again at the end, after the inner try has either built the
                // cards or logged its failure.
                actIndicator2.IsRunning = true;
                actIndicator2.IsVisible = true;
                indicatorLayout.IsVisible = true;

                // Index into the parallel arrays. It goes up once for every shift in the sorted
                // list, shown or not, so slot i always matches the i-th sorted shift.
                int counter = 0;
                using (var httpClient = new HttpClient())
                {
                    try
                    {
                        // Form-encoded body. fromDate and toDate are both the selected date, so
                        // the server is asked for a single day. The session id goes in the
                        // jwtToken field.
                        FormUrlEncodedContent formContent = new FormUrlEncodedContent(new[] {
                            new KeyValuePair<string, string>("emailId", Settings.Email),
                            new KeyValuePair<string, string>("fromDate", strSelectedDate),
                            new KeyValuePair<string, string>("toDate",  strSelectedDate),
                            new KeyValuePair<string, string>("jwtToken",  Settings.SessionId)
                         });
                        var response = await httpClient.PostAsync("https://api.shiftservice.example/WebServices-0.0.1-SNAPSHOT/api/Shift/getAllAssessorShiftForApp", formContent);

                        // Throws for any non-2xx status. Control then jumps to the inner catch,
                        // which logs the error without an alert and leaves the existing cards in
                        // place.
                        response.EnsureSuccessStatusCode();
                        var stringContent = await response.Content.ReadAsStringAsync();
                        var JsonResponseGetClientsAgencies = JsonConvert.DeserializeObject<JsonResponseGetClockStatus>(stringContent);
                        var responseCode = JsonResponseGetClientsAgencies.ResponseCode;
                        try
                        {
                            // Wrapped in its own try so that a tracking failure cannot stop the
                            // cards from loading.
                            Analytics.Client.Track(Settings.MobilePhone, "Response of WS Shift/getAllAssessorShiftForApp", new Properties {  { "User Email", Settings.Email },
                                { "Response Message ", JsonResponseGetClientsAgencies.ResponseMessage },
                                { "Response Code ",JsonResponseGetClientsAgencies.ResponseCode },});
                        }
                        catch (Exception) { }


                        // A missing ResponseCode makes this Equals call throw, and the inner catch
                        // only logs it.
                        if (responseCode.Equals("102"))
                        {

                            // Removes every child of layout, the constructor's date heading
                            // included. That makes the Children.Count == 0 check later in the loop
                            // mean "no card added yet on this load".
                            layout.Children.Clear();

                            shiftDetails_List.Clear();

                            Models.Response.UnavailabilityResponseModel jsonresult = new Models.Response.UnavailabilityResponseModel();

                            // Every array gets one slot per returned shift. For example, five
                            // returned shifts with only two on the selected date still give five
                            // slots, and three of them stay empty.
                            strStartDate = new String[JsonResponseGetClientsAgencies.list.Length];
                            strEndDate = new String[JsonResponseGetClientsAgencies.list.Length];
                            strStartTime = new String[JsonResponseGetClientsAgencies.list.Length];
                            strcareClientName = new String[JsonResponseGetClientsAgencies.list.Length];
                            strClientDOB = new String[JsonResponseGetClientsAgencies.list.Length];
                            careClientuuid = new String[JsonResponseGetClientsAgencies.list.Length];
                            strClientLocation = new String[JsonResponseGetClientsAgencies.list.Length];
                            strAddress = new String[JsonResponseGetClientsAgencies.list.Length];
                            strAgencyContactNo = new String[JsonResponseGetClientsAgencies.list.Length];

                            strAppointmentId = new String[JsonResponseGetClientsAgencies.list.Length];
                            strAgencyuuid = new String[JsonResponseGetClientsAgencies.list.Length];
                            strLatitude = new String[JsonResponseGetClientsAgencies.list.Length];
                            strLongitudes = new String[JsonResponseGetClientsAgencies.list.Length];
                            strCaregiverUUID = new String[JsonResponseGetClientsAgencies.list.Length];
                            strCaregiverName = new String[JsonResponseGetClientsAgencies.list.Length];
                            strCaregiverImage = new String[JsonResponseGetClientsAgencies.list.Length];
                            isClockedIn = new bool[JsonResponseGetClientsAgencies.list.Length];
                            strStatus = new String[JsonResponseGetClientsAgencies.list.Length];

                            isFacility = new String[JsonResponseGetClientsAgencies.list.Length];
                            endTime = new String[JsonResponseGetClientsAgencies.list.Length];
                            cancelByApt = new String[JsonResponseGetClientsAgencies.list.Length];
                            AgencyName = new String[JsonResponseGetClientsAgencies.list.Length];
                            imgUrl = new String[JsonResponseGetClientsAgencies.list.Length];

                            isEmployee = new String[JsonResponseGetClientsAgencies.list.Length];
                            employeeUUID = new String[JsonResponseGetClientsAgencies.list.Length];
                            employeeName = new String[JsonResponseGetClientsAgencies.list.Length];
                            employeeImageUrl = new String[JsonResponseGetClientsAgencies.list.Length];
                            clientIdentifier = new String[JsonResponseGetClientsAgencies.list.Length];

                            shiftNotes = new String[JsonResponseGetClientsAgencies.list.Length];
                            patientDeviceToken = new String[JsonResponseGetClientsAgencies.list.Length];
                            patientDeviceType = new String[JsonResponseGetClientsAgencies.list.Length];
                            strCarePlanType = new String[JsonResponseGetClientsAgencies.list.Length];

                            // OrderBy compares the startTime strings as text. The order is
                            // chronological only when every startTime is written in one fixed,
                            // zero-padded format.
                            var elements = JsonResponseGetClientsAgencies.list.OrderBy(o => o.startTime).ToList();

                            foreach (var element in elements)
                            {
                                {
                                    // Reformats the start time as a 12-hour clock. For example,
                                    // 14:05 becomes "02:05 PM", and that text is shown on the
                                    // card.
                                    var newstartTime = DateTime.Parse(element.startTime);
                                    var conStartTime = newstartTime.ToString("hh:mm tt");
                                    var xstarttime = conStartTime.Split();
                                    var starttime = xstarttime[0].Split(':');

                                    var newendTime = DateTime.Parse(element.endTime);
                                    var constEndTime = newendTime.ToString("hh:mm tt");


                                    // Cutting fromDate down to yyyy-MM-dd drops any time part, so
                                    // a shift starting at 08:00 on the selected day still matches
                                    // the selected date string exactly.
                                    startDate = DateTime.Parse(element.fromDate);
                                    String strFromDate = startDate.ToString("yyyy-MM-dd");

                                    // Only matching shifts get their slot filled and a card built.
                                    // Other shifts just get strCarePlanType set and advance
                                    // counter.
                                    if (strSelectedDate.Equals(strFromDate))
                                    {

                                        isClockedIn[counter] = false;
                                        strAgencyuuid[counter] = element.loginUUID;
                                        careClientuuid[counter] = element.uuid;
                                        strClientLocation[counter] = element.clientLocation;
                                        strAddress[counter] = element.address;
                                        strAgencyContactNo[counter] = element.agencyContactNo;
                                        strLatitude[counter] = element.latitude;
                                        strLongitudes[counter] = element.longitude;
                                        strCaregiverUUID[counter] = element.caregiverUUID;
                                        strCaregiverName[counter] = element.caregiverName;
                                        strCaregiverImage[counter] = element.caregiverImageUrl;
                                        strcareClientName[counter] = element.careClientName;
                                        // Left null when the DOB is blank, rather than storing the
                                        // blank text.
                                        if (!string.IsNullOrWhiteSpace(element.clientDOB))
                                        {
                                            strClientDOB[counter] = element.clientDOB;
                                        }

                                        strStartTime[counter] = element.startTime;


                                        strStartDate[counter] = element.fromDate;
                                        strEndDate[counter] = element.toDate;
                                        strStatus[counter] = element.status;

                                        isFacility[counter] = element.isFacility;
                                        endTime[counter] = element.endTime;
                                        cancelByApt[counter] = element.endTime;
                                        AgencyName[counter] = element.clientName;
                                        imgUrl[counter] = element.imgUrl;
                                        clientIdentifier[counter] = element.clientIdentifier;
                                        shiftNotes[counter] = element.notes;
                                        patientDeviceToken[counter] = element.patientDeviceToken;
                                        patientDeviceType[counter] = element.patientDeviceType;
                                        employeeUUID[counter] = element.employeeUUID;
                                        employeeName[counter] = element.employeeName;
                                        employeeImageUrl[counter] = element.employeeImageUrl;


                                        // These application-wide properties are overwritten for
                                        // each shown shift. After the loop they hold the last
                                        // shown shift in start-time order. nurseId changes only
                                        // when an employeeUUID is present.
                                        Application.Current.Properties["agencyId"] = strAgencyuuid[counter];
                                        Application.Current.Properties["agencyName"] = AgencyName[counter];
                                        Application.Current.Properties["agencyLocation"] = strClientLocation[counter];
                                        if (!string.IsNullOrWhiteSpace(element.employeeUUID))
                                        {
                                            Application.Current.Properties["nurseId"] = element.employeeUUID;
                                        }

                                        Frame card = new Frame();
                                        {
                                            card.Margin = new Thickness(0, 20, 0, 0);
                                            card.VerticalOptions = LayoutOptions.CenterAndExpand;

                                            card.Padding = new Thickness(10);

                                            // Starts as the appointment id. For facility shifts it
                                            // is replaced below so that it still equals this
                                            // shift's strAppointmentId entry, which the tap
                                            // handlers depend on.
                                            card.ClassId = element.appointmentId;

                                            // Any non-null isFacility counts here, whatever its
                                            // text.
                                            if (element.isFacility != null)
                                            {
                                                card.StyleId = element.facilityShiftId;
                                                strAppointmentId[counter] = element.facilityShiftId;
                                                card.ClassId = element.facilityShiftId;
                                            }
                                            else
                                            {
                                                strAppointmentId[counter] = element.appointmentId;
                                            }

                                            // Shown as the status line on the card. It stays empty
                                            // for past shifts that have an isEmployee value.
                                            string txtstatus = "";

                                            // Three cases: "Complete" is green, "Cancel" is
                                            // coloured by who cancelled, and any other status is
                                            // split by comparing the shift's toDate with the start
                                            // of today.
                                            if (element.status.Equals("Complete"))
                                            {
                                                card.BackgroundColor = Color.LightGreen;
                                                txtstatus = "Completed";
                                                card.BorderColor = Color.LightGreen;

                                                // Completed cards open assessments unless userType
                                                // is blank or exactly "Prospect". The past-shift
                                                // branch below checks with Contains instead.
                                                if (!string.IsNullOrWhiteSpace(element.userType))
                                                {
                                                    if (!element.userType.Equals("Prospect"))
                                                    {
                                                        card.GestureRecognizers.Add(shiftIsEmployeSelected);
                                                    }
                                                }
                                            }
                                            else if (element.status.Equals("Cancel"))
                                            {
                                                // cancelBy "Caregiver" means the signed-in user
                                                // cancelled; any other value, null included, counts
                                                // as the client.
                                                if ("Caregiver".Equals(element.cancelBy))
                                                {
                                                    card.BackgroundColor = Color.FromHex("#ff8e7c");
                                                    txtstatus = "Cancelled by you";
                                                    card.BorderColor = Color.FromHex("#ff8e7c");
                                                }
                                                else
                                                {
                                                    card.BackgroundColor = Color.MediumPurple;
                                                    txtstatus = "Cancelled by Client";
                                                    card.BorderColor = Color.MediumPurple;
                                                }
                                            }
                                            else
                                            {
                                                // Formatting and reparsing as yyyy/MM/dd cuts today
                                                // down to midnight. A toDate later than today's
                                                // midnight counts as upcoming, so one at 00:00 today
                                                // falls to the past branch, while one at 09:00 today
                                                // is upcoming.
                                                var to = DateTime.Parse(element.toDate);
                                                var today = DateTime.Now;
                                                var newTo = DateTime.Parse(today.ToString("yyyy/MM/dd"));
                                                var fromdate = to.ToString("yyyy/MM/dd");
                                                if (to > DateTime.Parse(today.ToString("yyyy/MM/dd")))
                                                {
                                                    // Upcoming shifts with an isEmployee value record
                                                    // the employee's details. The card's StyleId becomes
                                                    // the employeeUUID, replacing any facility id set
                                                    // above, but no tap recognizer is added.
                                                    if (!string.IsNullOrWhiteSpace(element.isEmployee))
                                                    {
                                                        isEmployee[counter] = element.isEmployee;
                                                        employeeUUID[counter] = element.employeeUUID;
                                                        employeeName[counter] = element.employeeName;
                                                        employeeImageUrl[counter] = element.employeeImageUrl;
                                                        card.StyleId = element.employeeUUID;
                                                        Application.Current.Properties["nurseId"] = element.employeeUUID;
                                                    }
                                                    card.BackgroundColor = Color.LightBlue;
                                                    txtstatus = "Upcoming";
                                                    card.BorderColor = Color.LightBlue;
                                                }
                                                else
                                                {
                                                    // Past shifts with an isEmployee value get a blue,
                                                    // possibly tappable card with no status text. Past
                                                    // shifts without one are marked "No Show".
                                                    if (!string.IsNullOrWhiteSpace(element.isEmployee))
                                                    {
                                                        isEmployee[counter] = element.isEmployee;
                                                        employeeUUID[counter] = element.employeeUUID;
                                                        employeeName[counter] = element.employeeName;
                                                        employeeImageUrl[counter] = element.employeeImageUrl;
                                                        card.StyleId = element.employeeUUID;
                                                        Application.Current.Properties["nurseId"] = element.employeeUUID;
                                                        if (!string.IsNullOrWhiteSpace(element.userType))
                                                        {
                                                            if (!element.userType.Contains("Prospect"))
                                                            {
                                                                card.GestureRecognizers.Add(shiftIsEmployeSelected);
                                                            }
                                                        }
                                                        card.BackgroundColor = Color.LightBlue;
                                                        card.BorderColor = Color.LightBlue;
                                                    }
                                                    else
                                                    {
                                                        // Uses the same colour as a shift cancelled by the
                                                        // user.
                                                        card.BackgroundColor = Color.FromHex("#ff8e7c");
                                                        card.BorderColor = Color.FromHex("#ff8e7c");
                                                        txtstatus = "No Show";
                                                    }
                                                }
                                            }

                                            // Card layout: column 0 holds the times, column 1 the
                                            // name and agency, column 2 the photo. Row 0 holds
                                            // those three, row 1 the status, address and notes
                                            // block, and row 2 the clock times and buttons.
                                            Grid grid = new Grid
                                            {
                                                ClassId = element.appointmentId,
                                                ColumnDefinitions =
							{
								new ColumnDefinition {
									Width = new GridLength (1, GridUnitType.Auto)
								},
								new ColumnDefinition
								{
									Width = new GridLength (2, GridUnitType.Star)
								},

								new ColumnDefinition {
									Width = new GridLength (1, GridUnitType.Star)
								},
							},
                                                RowDefinitions =
							{
								new RowDefinition {
									Height = new GridLength (1, GridUnitType.Auto)
								},
								new RowDefinition {
									Height = new GridLength (1, GridUnitType.Auto)
								},
								new RowDefinition {
									Height = new GridLength (1, GridUnitType.Auto)
								},
								new RowDefinition {
									Height = new GridLength (1, GridUnitType.Auto)
								},
							}
                                            };



                                            // The start-time label keeps the default text colour.
                                            // The end-time label below is set to black.
                                            Label labelStartTime = addElements.addLabelsShifts(conStartTime);
                                            labelStartTime.ClassId = element.appointmentId;
                                            labelStartTime.FontSize = 14;

                                            Label labelEndTime = addElements.addLabelsShifts(constEndTime);
                                            labelEndTime.TextColor = Color.Black;
                                            labelEndTime.FontSize = 14;
                                            labelEndTime.ClassId = element.appointmentId;


                                            // Builds the name suffix. userType containing
                                            // "Prospect" wins over "CareClient", and a visit type
                                            // is appended after a dash. For example, name "A", a
                                            // userType containing "CareClient" and visitType
                                            // "Initial" give "A (Client)-Initial".
                                            string Garsania = "";
                                            string Visit = "";
                                            if (!string.IsNullOrWhiteSpace(element.userType))
                                            {
                                                if (element.userType.Contains("Prospect"))
                                                {
                                                    Garsania = " (Prospect)";
                                                }
                                                else if (element.userType.Contains("CareClient"))
                                                {
                                                    Garsania = " (Client)";
                                                }
                                            }
                                            if (!string.IsNullOrWhiteSpace(element.visitType))
                                            {
                                                Visit = "-" + element.visitType;
                                            }

                                            Label labelName = addElements.addLabelsShifts(element.careClientName + Garsania + Visit);
                                            labelName.FontAttributes = FontAttributes.Bold;
                                            labelName.ClassId = element.appointmentId;
                                            labelName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                                            Label labelAgencyName = addElements.addLabelsShifts(element.clientName ?? "");
                                            labelAgencyName.TextColor = Color.Black;
                                            labelAgencyName.FontSize = 14;
                                            labelAgencyName.ClassId = element.appointmentId;

                                            Label labelHeading = addElements.addLabelsShifts(txtstatus);
                                            labelHeading.TextColor = Color.Black;
                                            labelHeading.FontSize = 14;
                                            labelHeading.ClassId = element.appointmentId;
                                            labelHeading.VerticalOptions = LayoutOptions.Start;
                                            labelHeading.HorizontalOptions = LayoutOptions.Start;
                                            labelHeading.Margin = new Thickness(5);

                                            // Column 0 holds the icons and column 1 the text. Rows
                                            // 0 and 1 hold the status and address, and a third row
                                            // is added only when the shift has notes.
                                            Grid grid2 = new Grid
                                            {
                                                ColumnDefinitions =
							{
							new ColumnDefinition {
									Width = new GridLength (1, GridUnitType.Auto)
								},
								new ColumnDefinition {
									Width = new GridLength (1, GridUnitType.Star)
								},
							},
                                                RowDefinitions =
							{
								new RowDefinition {
									Height = new GridLength (1, GridUnitType.Auto)
								},
								new RowDefinition {
									Height = new GridLength (1, GridUnitType.Auto)
								},
							}
                                            };
                                            // The status icon and status text are placed only
                                            // inside this branch, so a shift without an address
                                            // shows neither.
                                            if (!string.IsNullOrWhiteSpace(element.address))
                                            {

                                                Image imgStatus = new Image { Source = "shift_status.png", HeightRequest = 30, WidthRequest = 30 };
                                                grid2.Children.Add(imgStatus, 0, 0);

                                                grid2.Children.Add(labelHeading, 1, 0);

                                                Image img = new Image { Source = "address.png", HeightRequest = 30, WidthRequest = 30 };
                                                Label labelAddress = addElements.addLabelsShifts(element.address);
                                                labelAddress.TextColor = Color.Black;
                                                labelAddress.ClassId = element.appointmentId;
                                                labelAddress.FontSize = 14;
                                                labelAddress.VerticalOptions = LayoutOptions.Start;
                                                labelAddress.HorizontalOptions = LayoutOptions.Start;
                                                labelAddress.Margin = new Thickness(5);

                                                grid2.Children.Add(img, 0, 1);
                                                grid2.Children.Add(labelAddress, 1, 1);

                                            }
                                            // A null URL becomes a single space. new Uri then
                                            // throws on it, and the catch keeps the plain empty
                                            // Image, so the photo column stays blank. The same
                                            // happens for any URL that Uri cannot parse.
                                            if (element.imgUrl == null)
                                            {
                                                element.imgUrl = " ";
                                            }
                                            Image image = new Image();

                                            try
                                            {
                                                image = new Custom_ImageCircle
                                                {
                                                    Source = ImageSource.FromUri(new Uri(element.imgUrl)),
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Center,
                                                    HeightRequest = 80,
                                                    Aspect = Aspect.AspectFill,
                                                    WidthRequest = 80
                                                };

                                            }

                                            catch (Exception)
                                            {

                                            }

                                            // stackLayout goes in column 0 and stackLayout1 in
                                            // column 1 of the card grid.
                                            StackLayout stackLayout = new StackLayout();
                                            stackLayout.ClassId = element.appointmentId;
                                            StackLayout stackLayout1 = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
                                            StackLayout stackLayout2 = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand, Orientation = StackOrientation.Horizontal, Margin = new Thickness(10, 0, 0, 5) };


                                            // The grid is assigned before its children are added.
                                            // Children added afterwards still appear, because the
                                            // card holds the same grid object.
                                            card.Content = grid;

                                            stackLayout.Children.Add(labelStartTime);
                                            stackLayout.Children.Add(labelEndTime);

                                            stackLayout2.Children.Add(stackLayout1);

                                            stackLayout1.Children.Add(labelName);
                                            stackLayout1.Children.Add(labelAgencyName);

                                            // Offered only while the assessor has not completed
                                            // the shift. After a successful request,
                                            // MarkShiftComplete hides this row rather than
                                            // rebuilding the card.
                                            if (!element.assessorShiftComplete)
                                            {
                                                StackLayout stackLayoutSwitchComplete = new StackLayout() { Orientation = StackOrientation.Horizontal };
                                                stackLayout1.Children.Add(stackLayoutSwitchComplete);

                                                // The switch carries element.appointmentId, which
                                                // MarkShiftComplete sends to the server.
                                                Switch switchComplete = new Switch() { ClassId = element.appointmentId };
                                                switchComplete.Toggled += (sender, e) =>
                                                {
                                                    var switch01 = (Switch)sender;
                                                    bool isSwitchOn = e.Value;
                                                    // Only switching on sends a request. When
                                                    // MarkShiftComplete sets IsToggled back to false
                                                    // after a failure, the resulting Toggled event is
                                                    // ignored here.
                                                    if (isSwitchOn && !string.IsNullOrWhiteSpace(switch01.ClassId))
                                                    {
                                                        // Not awaited. The handler returns at once while the
                                                        // request runs.
                                                        MarkShiftComplete(switch01, switch01.ClassId);
                                                    }
                                                };
                                                stackLayoutSwitchComplete.Children.Add(switchComplete);

                                                Label labelSwitchText = addElements.addLabelsShifts("Mark Shift as Complete");
                                                labelSwitchText.TextColor = Color.Black;
                                                labelSwitchText.FontAttributes = FontAttributes.Bold;
                                                labelSwitchText.ClassId = element.appointmentId;
                                                labelSwitchText.FontSize = 14;
                                                // The second FontSize assignment is the one that
                                                // applies.
                                                labelSwitchText.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                                                labelSwitchText.VerticalOptions = LayoutOptions.Start;
                                                labelSwitchText.HorizontalOptions = LayoutOptions.Start;
                                                stackLayoutSwitchComplete.Children.Add(labelSwitchText);
                                            }

                                            grid.Children.Add(stackLayout, 0, 0);
                                            grid.Children.Add(stackLayout1, 1, 0);
                                            grid.Children.Add(image, 2, 0);
                                            grid.Children.Add(grid2, 0, 1);
                                            // The block with the address and notes spans all three
                                            // columns of row 1.
                                            Grid.SetColumnSpan(grid2, 3);

                                            StackLayout dateLayout = new StackLayout();
                                            if (!string.IsNullOrWhiteSpace(element.checkInTime))
                                            {
                                                // Shown in the form MMM-dd-yyyy hh:mm tt, with a
                                                // 12-hour clock.
                                                Label labelClockInDate = new Label { Text = "Clock-In: " + DateTime.Parse(element.checkInTime).ToString("MMM-dd-yyyy hh:mm tt") };
                                                labelClockInDate.TextColor = Color.Black;
                                                labelClockInDate.Margin = new Thickness(5, 0, 0, 0);
                                                labelClockInDate.FontSize = 14;
                                                dateLayout.Children.Add(labelClockInDate);
                                            }
                                            if (!string.IsNullOrWhiteSpace(element.checkOutTime))
                                            {

                                                Label labelClockOutDate = new Label { Text = "Clock out: " + DateTime.Parse(element.checkOutTime).ToString("MMM-dd-yyyy hh:mm tt") };
                                                labelClockOutDate.TextColor = Color.Black;
                                                labelClockOutDate.Margin = new Thickness(5, 0, 0, 0);
                                                labelClockOutDate.FontSize = 14;
                                                dateLayout.Children.Add(labelClockOutDate);
                                            }

                                            // Clock and direction buttons appear only for
                                            // "Pending" shifts whose toDate parses to exactly
                                            // today's midnight. A toDate with no time part matches
                                            // on its own day, but one carrying 17:00 never
                                            // matches.
                                            if (element.status.Equals("Pending"))
                                            {
                                                DateTime fromDate = DateTime.Parse(element.toDate);
                                                DateTime today = DateTime.Now;
                                                var newFromDate = DateTime.Parse(today.ToString("yyyy/MM/dd"));
                                                today = DateTime.Now;
                                                if (fromDate == DateTime.Parse(today.ToString("yyyy/MM/dd")))
                                                {
                                                    // The button text depends on clockInOutStatus: text
                                                    // containing "CheckIn" gives "Clock-Out", and any
                                                    // other text or none gives "Clock-In".
                                                    // ClickedClockInOut sends this text as the request
                                                    // status and picks its messages from it.
                                                    Button btnClockInOut = new Button();
                                                    if (!string.IsNullOrWhiteSpace(element.clockInOutStatus))
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(element.clockInOutStatus))
                                                        {
                                                            if (element.clockInOutStatus.Contains("CheckIn"))
                                                            {
                                                                btnClockInOut.Text = "Clock-Out";
                                                            }
                                                            else
                                                            {
                                                                btnClockInOut.Text = "Clock-In";
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        btnClockInOut.Text = "Clock-In";
                                                    }

                                                    btnClockInOut.BorderWidth = 1;
                                                    btnClockInOut.Padding = 10;
                                                    btnClockInOut.BorderColor = Color.Black;
                                                    btnClockInOut.TextColor = Color.White;
                                                    // The clock handler finds the shift by this id. It
                                                    // holds the same id stored in strAppointmentId.
                                                    btnClockInOut.ClassId = strAppointmentId[counter];
                                                    btnClockInOut.Clicked += ClickedClockInOut;
                                                    dateLayout.Children.Add(btnClockInOut);




                                                    // Latitude travels in ClassId and longitude in
                                                    // StyleId, which is where OnDirectionsTapped reads
                                                    // them.
                                                    Button btnDirection = new Button();
                                                    btnDirection.Text = "Direction";
                                                    btnDirection.BorderWidth = 1;
                                                    btnDirection.Padding = 10;
                                                    btnDirection.BorderColor = Color.FromHex("#FF5A09");
                                                    btnDirection.TextColor = Color.FromHex("#FF5A09");
                                                    btnDirection.ClassId = element.latitude;
                                                    btnDirection.StyleId = element.longitude;
                                                    btnDirection.BackgroundColor = Color.White;
                                                    btnDirection.Clicked += OnDirectionsTapped;
                                                    dateLayout.Children.Add(btnDirection);
                                                }
                                            }

                                            // Row 2 spans all three columns.
                                            grid.Children.Add(dateLayout, 0, 2);
                                            Grid.SetColumnSpan(dateLayout, 3);

                                            // Adds a third row to the block, with a notes icon and
                                            // the note text.
                                            if (!string.IsNullOrWhiteSpace(element.notes))
                                            {

                                                Label labelNotes = addElements.addLabelsShifts(element.notes);
                                                labelNotes.TextColor = Color.Black;
                                                labelNotes.ClassId = element.appointmentId;
                                                labelNotes.FontSize = 14;
                                                labelNotes.VerticalOptions = LayoutOptions.Start;
                                                labelNotes.HorizontalOptions = LayoutOptions.Start;
                                                labelNotes.Margin = new Thickness(5);
                                                grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                                Image imgNotes = new Image { Source = "shift_notes.png", HeightRequest = 30, WidthRequest = 30 };
                                                imgNotes.VerticalOptions = LayoutOptions.Start;
                                                grid2.Children.Add(imgNotes, 0, 2);

                                                grid2.Children.Add(labelNotes, 1, 2);

                                            }


                                            layout.Children.Add(card);




                                        }
                                    }
                                    else if (element == elements.Last() && layout.Children.Count == 0)
                                    {
                                        // This runs only once, at the last shift, and only when no
                                        // shift for the selected date was shown.
                                        await DisplayAlert("Message", "No Appointments for selected date", "ok");
                                        // Leaves the page after the alert. The loop still finishes
                                        // the current shift first, and it is the last one.
                                        await Navigation.PopAsync();
                                    }

                                    // Runs for every shift, shown or not, and counter then moves
                                    // to the next slot.
                                    if (element.isMedicaid)
                                    {
                                        strCarePlanType[counter] = "medicaid";
                                    }
                                    else
                                    {
                                        strCarePlanType[counter] = "privatepay";
                                    }

                                    counter++;
                                }
                            }
                            // When the service returns an empty list the loop never runs. No alert
                            // or pop happens, and the page stays empty apart from the cleared
                            // layout.
                            shiftDetails_List = elements;
                        }
                        else
                        {


                            // Any response code other than "102" ends here, with the alert and
                            // then a pop back.
                            await DisplayAlert("Message", "No Appointments for selected date.", "ok");
                            await Navigation.PopAsync();

                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures in the request, parsing or card building are only logged. The
                        // user gets no alert.
                        ex.GetBaseException();

                        try
                        {
                            Analytics.Client.Track(Settings.MobilePhone, "Exception of WS Shift/getAllAssessorShiftForApp", new Properties {  { "User Email", Settings.Email },
                                { "Exception Message ", ex.Message },
                                { "Exception ",ex.StackTrace }});
                        }
                        catch (Exception) { }

                    }
                }
                // Hides the spinner after both the success path and the logged-failure path of the
                // inner try.
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Sends a clock-in or clock-out for a card's button. It finds the shift's slot from the
        /// button's ClassId and checks location access. It then posts the device and client
        /// positions with the current time, and on an HTTP success shows a message and reloads
        /// every card.
        /// </summary>
        async void ClickedClockInOut(object sender, EventArgs e)
        {
            try
            {
                // These casts require the button to sit in a StackLayout, inside a Grid, inside a
                // Frame, as the loader builds it. Any other nesting throws into the catch, which
                // hides the spinner and logs.
                var btnId = (Button)sender;
                var stackLayoutName = (StackLayout)btnId.Parent;
                var gridName = (Grid)stackLayoutName.Parent;
                var frameName = (Frame)gridName.Parent;
                var index = stackLayoutName.Children.IndexOf(btnId);
                Analytics.Client.Track(Settings.MobilePhone, "Click on Shift " + btnId.Text, new Properties {
                    { "Button Text", btnId.Text },
                });
                // The ClassId equals strAppointmentId at the card's slot, so the scan stops with j
                // at that slot.
                String classId = btnId.ClassId;

                int i = 0, j = 0, c = 0;
                if (btnId.ClassId != null)
                {

                    while (c == 0)
                    {
                        if (classId.Equals(strAppointmentId[i]))
                        {
                            c = 1;
                            j = i;
                        }
                        i++;
                    }
                }
                actIndicator2.IsRunning = true;
                actIndicator2.IsVisible = true;
                indicatorLayout.IsVisible = true;
                // A true result is treated as location being disabled. The user is alerted and no
                // request is sent.
                if (DependencyService.Get<ICheck_LocationAccess>().GetLocationStatus())
                {
                    await DisplayAlert("Alert", "Geolocation is disabled! Please enable your device location permission from Settings -&gt; Privacy -&gt; Location services", "Ok");

                    Analytics.Client.Track(Settings.MobilePhone, "Geolocation is disabled! When Click on Directions Button", new Properties {

                    {"User Email", Settings.Email},
                    { "Permission Status ", "Denied" }
                });
                }
                else
                {
                    using (var cl = new HttpClient())
                    {
                        string MediaType = "application/json";

                        // The device position comes from Settings and the client position from the
                        // parallel arrays at slot j. The override and reason fields are sent
                        // empty, and status is the button text, "Clock-In" or "Clock-Out".
                        JObject json = new JObject();
                        json.Add("employeeUUID", employeeUUID[j]);
                        json.Add("clientLocationId", strClientLocation[j]);
                        json.Add("inlatitude", Settings.Latitute);
                        json.Add("inLongitude", Settings.Longitute);
                        json.Add("clientInlatitude", strLatitude[j]);
                        json.Add("clientLongitude", strLongitudes[j]);
                        json.Add("clockInOverRule", "");
                        json.Add("clockInReason", "");
                        json.Add("checkedBy", "ByApp");
                        json.Add("careClientUUID", careClientuuid[j]);
                        // Local time in 24-hour form with milliseconds and no time zone, sent
                        // under checkInTime for both clock-in and clock-out.
                        json.Add("checkInTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                        json.Add("status", btnId.Text);
                        json.Add("appointmentId", strAppointmentId[j]);

                        var request = await cl.PostAsync("https://api.shiftservice.example/WebServices-0.0.1-SNAPSHOT/api/EmployeeCheckInWS/addEmployeesAppointmentClockIn", new StringContent(json.ToString(), Encoding.UTF8, MediaType));
                        var results = await request.Content.ReadAsStringAsync();
                        // Deserialized only for a success status. The response code is used only
                        // for analytics.
                        var JsonResponse = request.IsSuccessStatusCode ? JsonConvert.DeserializeObject<ResponseJson_GetClients_AgenciesData>(results) : null;

                        var values = JsonResponse?.responseCode;


                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Properties {
                    { "Request Code ", request.StatusCode },
                    { "Response Code", values },
                    { "Response WS", "EmployeeCheckInWS/addEmployeesAppointmentClockIn" }
                });
                        // Success is judged by the HTTP status alone, not by the response code in
                        // the body.
                        if (request.IsSuccessStatusCode)
                        {
                            if (btnId.Text.Contains("Clock-In"))
                            {
                                await DisplayAlert("Message", "Clock in successful.", "Ok");
                            }
                            else if (btnId.Text.Contains("Clock-Out"))
                            {
                                await DisplayAlert("Message", "Clock out successful.", "Ok");
                            }

                            // Awaited, so the spinner stays up until the reload finishes. The
                            // rebuilt card takes its button text from the new clockInOutStatus.
                            await CallServiceGetData();
                        }
                        else
                        {
                            if (btnId.Text.Contains("Clock-In"))
                            {
                                await DisplayAlert("Message", "Clock in failed,Please try again later.", "Ok");
                            }
                            else if (btnId.Text.Contains("Clock-Out"))
                            {
                                await DisplayAlert("Message", "Clock out failed,Please try again later.", "Ok");
                            }
                        }
                    }

                }


                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;

            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {  { "Exception ", ex.StackTrace },
                    { "Exception Message", ex.Message },{ "Exception Function", "Date_Shift/ClickedClockInOut" } });
            }
        }
        /// <summary>
        /// Opens driving directions to the shift's coordinates in the platform's maps service. It
        /// does nothing when location access is reported disabled or a coordinate is blank.
        /// </summary>
        async void OnDirectionsTapped(object sender, EventArgs args)
        {
            try
            {
                // The sender is the "Direction" button, with latitude in ClassId and longitude in
                // StyleId.
                var imgId = (Button)sender;
                Analytics.Client.Track(Settings.MobilePhone, "Click on shift Directions", new Properties {

                    { "User Email", Settings.Email },
                    { "Shift Lat",imgId.ClassId },
                    { "Shift Long",imgId.StyleId }
                });
                if (DependencyService.Get<ICheck_LocationAccess>().GetLocationStatus())
                {
                    await DisplayAlert("Alert", "Geolocation is disabled! Please enable your device location permission from Settings -&gt; Privacy -&gt; Location services", "Ok");

                    Analytics.Client.Track(Settings.MobilePhone, "Geolocation is disabled! When Click on Directions Button", new Properties {

                    {"User Email", Settings.Email},
                    { "Permission Status ", "Denied" }
                });
                }
                else
                {

                    switch (Device.RuntimePlatform)
                    {
                        // Apple Maps gets the destination as "latitude,longitude", and dirflg=d
                        // asks for driving directions.
                        case Device.iOS:
                            if (!string.IsNullOrWhiteSpace(imgId.ClassId) && !string.IsNullOrWhiteSpace(imgId.StyleId))
                            {
                                Device.OpenUri(
                                    new Uri(string.Format("http://maps.apple.com/?daddr=" + imgId.ClassId + "," + imgId.StyleId + "&dirflg=d")));
                            }
                            break;
                        // Google Maps gets the same "latitude,longitude" destination. Platforms
                        // other than iOS and Android open nothing.
                        case Device.Android:
                            if (!string.IsNullOrWhiteSpace(imgId.ClassId) && !string.IsNullOrWhiteSpace(imgId.StyleId))
                            {
                                Device.OpenUri(
                                    new Uri(string.Format("http://maps.google.com/?daddr=" + imgId.ClassId + "," + imgId.StyleId)));
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                    { "Exception ", ex.StackTrace },
                    { "Exception Message ", ex.Message },
                    { "Exception Class ", "HomeCare_Form" } });
            }
        }

        /// <summary>
        /// Marks one shift complete by posting its appointment id and the logged-in user's UUID. On
        /// success it recolours the card green and hides the switch row in place, without reloading
        /// the page. Any failure turns the switch back off.
        /// </summary>
        async Task MarkShiftComplete(Switch switch01, string appointmentId)
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;


            using (var httpClient = new HttpClient())
            {
                try
                {
                    JObject json = new JObject();
                    json.Add("appointmentId", appointmentId);
                    json.Add("loginUUID", Settings.EmployeUUID);
                    // This serialized copy is used only for the analytics event. The request body
                    // is built from json.ToString().
                    string jsonSerialize = JsonConvert.SerializeObject(json);
                    var response = await httpClient.PostAsync(
                        "https://api.shiftservice.example/WebServices-0.0.1-SNAPSHOT/api/Shift/addAssessorShiftComplete",
                        new StringContent(json.ToString(), Encoding.UTF8, "application/json"));

                    // A non-2xx status throws here. The catch then turns the switch off and hides
                    // the spinner without showing a message.
                    response.EnsureSuccessStatusCode();
                    var result1 = await response.Content.ReadAsStringAsync();
                    // A null or unreadable body makes the responseMessage read below throw, which
                    // lands in the same catch.
                    var JsonAddEmailAddress_Res = JsonConvert.DeserializeObject<JsonAddEmailAddress_Res>(result1);
                    Analytics.Client.Track(Settings.MobilePhone, "WS Response", new Properties {
                        { "Request Code", response.StatusCode },
                        { "Request WS", "https://api.shiftservice.example/WebServices-0.0.1-SNAPSHOT/api/Shift/addAssessorShiftComplete"},
                        { "WS Response Message", JsonAddEmailAddress_Res.responseMessage},
                        { "Request Json", jsonSerialize},
                        { "Response", result1},
                    });
                    if (response.IsSuccessStatusCode)
                    {
                        // These casts require the nesting the loader builds: the switch sits in
                        // its row, the row in stackLayout1, stackLayout1 in the card grid, and the
                        // grid in the Frame.
                        var stackLayout01 = (StackLayout)switch01.Parent;
                        var grid01 = (Grid)((StackLayout)stackLayout01.Parent).Parent;
                        var frame01 = (Frame)grid01.Parent;
                        await DisplayAlert("Message", "Shift is completed", "Ok");

                        frame01.BackgroundColor = Color.LightGreen;
                        frame01.BorderColor = Color.LightGreen;
                        // Hiding the row removes the switch, so the shift cannot be submitted
                        // again from this card.
                        stackLayout01.IsVisible = false;
                    }
                    else
                    {
                        switch01.IsToggled = false;
                        await DisplayAlert("Message", "Request failed, Please try again later.", "Ok");
                    }

                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                }
                catch (Exception ex)
                {
                    // Setting IsToggled to false raises Toggled with an off value, which the
                    // switch handler ignores, so no second request is sent.
                    switch01.IsToggled = false;
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                        { "Exception Message", ex.Message},
                        { "Exception WS", "https://api.shiftservice.example/WebServices-0.0.1-SNAPSHOT/api/Shift/addAssessorShiftComplete"},
                        { "Exception", ex.StackTrace},
                    });

                }
            }
        }
    }
}
