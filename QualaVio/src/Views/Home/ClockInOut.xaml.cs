/*
 * Drives an employee clock-in/clock-out screen. When built, it starts a location fetch on Android,
 * asks a web service for the employee's current check-in status, sets the two buttons and time
 * labels from the reply, and starts a one-second timer for the clock label. Both button handlers
 * check location permission and then post the same check-in request, and the reply's status of
 * CheckIn or CheckOut decides which buttons are enabled afterwards. Both service calls identify
 * the employee through SwitchAgency.agencyData[Settings.indexOfClient], so that index must point
 * at a valid entry. Location tracking starts in OnAppearing on Android and stops in
 * OnDisappearing, while the profile tap and the back button replace the app's root page instead of
 * popping.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Notifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    public partial class ClockInOut : ContentPage
    {
        /// <summary>
        /// Starts true and is set to false only after a successful clock-out reply; nothing in this
        /// file sets it back to true. Being static, it is shared by every instance of the page.
        /// </summary>
        public static bool flagUpdateLocation = true;


        /// <summary>
        /// Last status string from the status service, written only by ServiceCallClockStatus when
        /// the reply code is 102 and the status is not blank.
        /// </summary>
        String strCheckStatus = "";
        public ClockInOut()
        {
            InitializeComponent();
            // Segment's first argument is the user id, and every event on this page uses
            // Settings.MobilePhone for it.
            Analytics.Client.Screen(Settings.MobilePhone, "Clock-In/Out Screen", new Properties()
               .Add("type", "QualaVio App") );

            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // Requests a fresh location fix on Android; a failure is only tracked and does
                    // not stop the page from loading.
                    DependencyService.Get<IFetchLocation>().GetUpdatedLocation();
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                 .Add("Exception Code ", ex.StackTrace)
                 .Add("Exception Message ", ex.Message)
                 .Add("Exception Class ", "Clock-In/Out")
                );
            }
            // Not awaited: the method shows the overlay before its first await, and the
            // constructor carries on while the request is pending. Its own catch handles failures.
            ServiceCallClockStatus();

            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // On Android the badge with Settings.badgeCount goes on the first toolbar
                    // item; the Count check skips the call when the page has no toolbar items.
                    if (ToolbarItems.Count > 0)
                        DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0],
                            Settings.badgeCount.ToString() ?? "", Color.FromHex("#000000"), Color.White);
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    try
                    {
                        // On iOS the badge goes on the second toolbar item, and any exception here
                        // is swallowed by the empty catch without being tracked.
                        if (ToolbarItems.Count > 0)
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1],
                                Settings.badgeCount.ToString() ?? "", Color.FromHex("#000000"), Color.White);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ec)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                 .Add("Exception Code ", ec.StackTrace)
                 .Add("Exception Message ", ec.Message)
                 .Add("Exception Class ", "Clock-In/Out")
                );
            }

            try
            {
                //To display time
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // "hh:mm tt" gives a 12-hour clock, so 14:05 shows as "02:05 PM"; the label is
                    // rewritten each second.
                    Device.BeginInvokeOnMainThread(() => { lblTime.Text = DateTime.Now.ToString("hh:mm tt"); });
                    // The clock stops once the page has been replaced or popped.
                    return Parent != null;
                });

                //To display Date
                DateTime localDate = DateTime.Now.Date;
                // The date is set once when the page is built, and only the time label is
                // refreshed by the timer. "MMM dd, yyyy" gives a short month name, a zero-padded
                // day and a four-digit year.
                lblDate.Text = localDate.ToString("MMM dd, yyyy");
            }
            catch (Exception ec)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                 .Add("Exception Code ", ec.StackTrace)
                 .Add("Exception Message ", ec.Message)
                 .Add("Exception Class ", "Clock-In/Out")
                );
            }
        }

        private void OnClick (object sender, System.EventArgs e)
        {
            try
            {
                // Replaces the whole root page with profileHome instead of pushing, so this page
                // leaves the navigation stack; OnBackButtonPressed does the same.
                Application.Current.MainPage = new profileHome ();
            }
            catch (Exception ec)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                 .Add("Exception Code ", ec.StackTrace)
                 .Add("Exception Message ", ec.Message)
                 .Add("Exception Class ", "Clock-In/Out")
                );
            }
        }

        private void ClickNotifications (object sender, System.EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so the catch sees only exceptions thrown
                // synchronously by the call.
                Navigation.PushAsync (new Notification_Form());
            }
            catch (Exception ec)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                 .Add("Exception Message ", ec.Message)
                 .Add("Exception ", ec.StackTrace)
                 .Add("Exception Class ", "Clock-In/Out")
                );
            }
        }
        protected override void OnDisappearing ()
        {
            try
            {
                // Runs on every platform, although tracking is started only on Android in
                // OnAppearing; any exception is ignored.
                DependencyService.Get<IMyLocation>().Stop_ClockInLocation();
            }
            catch (Exception)
            {
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // Re-applies the badge each time the page is shown, so it reflects the current
                    // Settings.badgeCount.
                    if (ToolbarItems.Count > 0)
                        DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Settings.badgeCount.ToString() ?? "", Color.FromHex("#000000"), Color.White);
                    // Starts the clock-in location updates that OnDisappearing stops.
                    DependencyService.Get<IMyLocation>().Start_ClockInLocation();
                }
            }
            catch (Exception ec)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                 .Add("Exception Code ", ec.StackTrace)
                 .Add("Exception Message ", ec.Message)
                 .Add("Exception Class ", "Clock-In/Out")
                );
            }
        }


        /// <summary>
        /// Handling Clock In
        /// </summary>
        public async void ClockIn_Clicked(object sender, EventArgs eventArgs)
        {

            Analytics.Client.Track(Settings.MobilePhone, "Click on Clock-In Button", new Segment.Model.Properties()
                          .Add("Email ", Settings.Email));
            try
            {
                // The permission status is compared in its string form, and only the exact text
                // "Denied" blocks the request. If reading the status throws, the exception is
                // tracked and the request still goes ahead.
                if (Convert.ToString(DependencyService.Get<ILocationPermissionProvider>().status).Equals("Denied"))
                {
                    await DisplayAlert("Alert", "Geolocation is disabled! Please enable your device location permission in settings.", "Ok");
                    Analytics.Client.Track(Settings.MobilePhone, "Geolocation is disabled! When Click on Clockin Button", new Segment.Model.Properties()
                       .Add("User Email", Settings.Email)
                       .Add("Permission Status ", "Denied"));
                    // After the alert, the root page is replaced with profileHome and the method
                    // returns without calling the service.
                    Application.Current.MainPage = new profileHome ();
                    return;
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                         .Add("Exception Message ", ex.Message)
                         .Add("Exception ", ex.StackTrace)
                         .Add("Exception Class ", "Clock-In/Out"));

            }
            // Reached when permission is not denied or when the permission check threw.
            await ServiceCallClockIn();
        }

        /// <summary>
        /// Handling Clock Out
        /// </summary>
        public async void ClockOut_Clicked(object sender, EventArgs eventArgs)
        {
            Analytics.Client.Track(Settings.MobilePhone, "Click on Clock-Out Button", new Segment.Model.Properties()
                                .Add("Email ", Settings.Email));
            try
            {
                if (Convert.ToString(DependencyService.Get<ILocationPermissionProvider>().status).Equals("Denied"))
                {
                    await DisplayAlert("Alert", "Geolocation is disabled! Please enable your device location permission in settings.", "Ok");
                    Analytics.Client.Track(Settings.MobilePhone, "Geolocation is disabled! When Click on Clockin Button", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Permission Status ", "Denied"));
                    Application.Current.MainPage = new profileHome ();
                    return;
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                         .Add("Exception Message ", ex.Message)
                         .Add("Exception ", ex.StackTrace)
                         .Add("Exception Class ", "Clock-In/Out"));
            }
            // Clock-out posts the same request as clock-in; the server's checkInStatus reply
            // decides whether the result is shown as a clock-in or a clock-out.
            await ServiceCallClockIn();
        }

        /// <summary>
        /// Handling Clock In/Out service call
        /// </summary>
        public async Task ServiceCallClockIn()
        {
            // The overlay stays up for the whole call and is hidden both at the end of the success
            // path and in the catch.
            overlay.IsVisible = true;

            try
            {
                using (var client = new HttpClient())
                {

                    var concatURL = "application/json";

                    JObject RequestBody = new JObject();

                    // All ids come from the selected agency entry, and an index outside agencyData
                    // throws into the catch's server-down alert. The employee UUID is sent as both
                    // employeeUUID and createdBy.
                    RequestBody.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    RequestBody.Add("employeeUUID", SwitchAgency.agencyData[Settings.indexOfClient].UUID);
                    RequestBody.Add("createdBy", SwitchAgency.agencyData[Settings.indexOfClient].UUID);
                    // Local device time in 12-hour form with seconds and an AM/PM marker, so
                    // 14:05:09 is sent as "02:05:09 PM" after the date part.
                    RequestBody.Add("checkInTime", DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt"));
                    // Coordinates are read from Settings as they stand when the button is pressed;
                    // this method does not wait for a new fix.
                    RequestBody.Add("inlatitude", Settings.Latitute);
                    RequestBody.Add("inLongitude", Settings.Longitute);

                    // concatURL holds the media type, so the body is sent as UTF-8
                    // application/json.
                    var content = new StringContent(RequestBody.ToString(), Encoding.UTF8, concatURL);
                    var response = await client.PostAsync(WebService.checkIn, content);
                    // A non-success HTTP status throws here, so the reply is never parsed and the
                    // catch hides the overlay and tells the user.
                    response.EnsureSuccessStatusCode();

                    var responseString = await response.Content.ReadAsStringAsync();
                    ClockInOutModel clockInOutResMdl = JsonConvert.DeserializeObject<ClockInOutModel>(responseString);
                    // If the reply has no responseCode, the Equals call below throws on null and
                    // the user sees the server-down alert.
                    var res = clockInOutResMdl.responseCode;

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS EmployeeCheckInWS/addEmployeeCheckIn", new Segment.Model.Properties().
                        Add("Response Code ", clockInOutResMdl.responseCode)
                        .Add("Response Message ", clockInOutResMdl.responseMessage));


                    // Only reply code 102 changes the screen; any other code just hides the
                    // overlay with no message.
                    if (res.Equals("102"))
                    {
                        if (!String.IsNullOrWhiteSpace(clockInOutResMdl.checkInStatus))
                        {
                            // A CheckIn reply shows the returned time when present, then whitens
                            // and disables the clock-in button.
                            if (clockInOutResMdl.checkInStatus.Equals("CheckIn"))
                            {
                                if (!String.IsNullOrWhiteSpace(clockInOutResMdl.checkInTime))
                                {
                                    lblClockInTime.IsVisible = true;
                                    lblClockInTime.Text = "Clock-In: " + clockInOutResMdl.checkInTime;
                                }
                                // The alert is awaited while the overlay is still visible, so the
                                // overlay is hidden only after the user dismisses it.
                                await DisplayAlert("Message", "Clock in successful", "Ok");
                                btnClockIn.BackgroundColor = Color.White;
                                btnClockIn.IsEnabled = false;
                            }
                            else if (clockInOutResMdl.checkInStatus.Equals("CheckOut"))
                            {
                                if (!String.IsNullOrWhiteSpace(clockInOutResMdl.checkOutTime))
                                {
                                    lblClockOutTime.IsVisible = true;
                                    lblClockOutTime.Text = "Clock-Out: " + clockInOutResMdl.checkOutTime;
                                }
                                // A CheckOut reply shows the returned time when present,
                                // re-enables and recolours both buttons, and clears
                                // flagUpdateLocation.
                                await DisplayAlert("Message", "Clock out successful", "Ok");
                                btnClockOut.IsEnabled = true;
                                flagUpdateLocation = false;
                                btnClockIn.IsEnabled = true;
                                btnClockIn.BackgroundColor = Color.FromHex("#FF5A09");
                                btnClockOut.BackgroundColor = Color.FromHex("#FF5A09");
                            }
                        }
                    }
                    overlay.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Network errors, non-success statuses, parse failures and null replies all end
                // here and get the same alert.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                     .Add("Exception Code ", ex.StackTrace)
                     .Add("Exception Message ", ex.Message)
                     .Add("Exception Line ", "307")
                     .Add("Exception Class ", "ClockInOut"));
                overlay.IsVisible = false;
                await DisplayAlert("Message", "Server is down please try again.", "Ok");
            }
        }
        /// <summary>
        /// Handling Clock In/Out status service call
        /// </summary>
        public async Task ServiceCallClockStatus()
        {
            // Unlike ServiceCallClockIn, a failure here is tracked and hides the overlay, but no
            // alert is shown.
            overlay.IsVisible = true;
            using (var client = new HttpClient())
            {
                try
                {
                    var concatURL = "application/json";
                    JObject RequestBody = new JObject();
                    RequestBody.Add("jwtToken", "");
                    // The employee UUID of the selected agency entry identifies whose status is
                    // asked for.
                    RequestBody.Add("employeeUUID", SwitchAgency.agencyData[Settings.indexOfClient].UUID);
                    var content = new StringContent(RequestBody.ToString(), Encoding.UTF8, concatURL);
                    var response = await client.PostAsync(WebService.getEmployeeCheckInStatus, content);
                    response.EnsureSuccessStatusCode();
                    var responseString = await response.Content.ReadAsStringAsync();
                    ClockInOutStatusModel clockInOutStsRespMdl = JsonConvert.DeserializeObject<ClockInOutStatusModel>(responseString);

                    String s = clockInOutStsRespMdl.responseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS EmployeeCheckInWS/getEmployeeCheckInStatus", new Segment.Model.Properties()
                               .Add("Response Code ", clockInOutStsRespMdl.responseCode)
                               .Add("Response Message ", clockInOutStsRespMdl.responseMessage)
                               .Add("Status", clockInOutStsRespMdl.checkInStatus));


                    // With code 102 and a non-blank status, CheckIn leaves clock-in disabled and
                    // white and clock-out enabled. CheckOut enables and recolours both buttons,
                    // and any other status enables both without changing colours. A blank status
                    // changes nothing.
                    if (s.Equals("102"))
                    {
                        if (!String.IsNullOrWhiteSpace(clockInOutStsRespMdl.checkInStatus))
                        {
                            strCheckStatus = clockInOutStsRespMdl.checkInStatus;

                            if (strCheckStatus.Equals("CheckIn"))
                            {
                                btnClockIn.IsEnabled = false;
                                btnClockIn.BackgroundColor = Color.White;

                            }
                            else
                            {
                                btnClockIn.IsEnabled = true;
                            }

                            if (strCheckStatus.Equals("CheckOut"))
                            {
                                btnClockIn.IsEnabled = true;
                                btnClockOut.IsEnabled = true;
                                btnClockOut.BackgroundColor = Color.FromHex("#FF5A09");
                                btnClockIn.BackgroundColor = Color.FromHex("#FF5A09");
                            }
                            else
                            {
                                btnClockOut.IsEnabled = true;
                            }


                            // Time labels are only ever made visible here, never hidden, so text
                            // from an earlier call stays if a later reply omits the time.
                            if (!String.IsNullOrWhiteSpace(clockInOutStsRespMdl.checkInTime))
                            {
                                lblClockInTime.IsVisible = true;
                                lblClockInTime.Text = "Clock-In: " + clockInOutStsRespMdl.checkInTime;
                            }

                            if (!String.IsNullOrWhiteSpace(clockInOutStsRespMdl.checkOutTime))
                            {
                                lblClockOutTime.IsVisible = true;
                                lblClockOutTime.Text = "Clock-Out: " + clockInOutStsRespMdl.checkOutTime;
                            }
                        }

                    }
                    else if (s.Equals("104"))
                    {
                        // Code 104 enables both buttons and leaves the labels as they are; any
                        // other code leaves the buttons untouched.
                        btnClockIn.IsEnabled = true;
                        btnClockOut.IsEnabled = true;
                    }
                    overlay.IsVisible = false;
                }
                catch (Exception ex)
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Exception in WS EmployeeCheckInWS/getEmployeeCheckInStatus", new Segment.Model.Properties()
                       .Add("Exception ", ex.StackTrace)
                       .Add("Exception Message ", ex.Message)
                       .Add("Exception Class ", "Clock-In/Out"));
                    // No alert is shown, so after a failed status call the buttons keep whatever
                    // state they had.
                    overlay.IsVisible = false;
                }
            }
        }




        protected override bool OnBackButtonPressed()
        {
            //Intercept the device back button event.
            //Return true if you don't want to use the default back button implementation.
            try
            {
                // Swaps the root for profileHome rather than popping back through the navigation
                // stack.
                Application.Current.MainPage = new profileHome();
            }
            catch (Exception ec)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception in WS EmployeeCheckInWS/getEmployeeCheckInStatus", new Segment.Model.Properties()
                      .Add("Exception ", ec.StackTrace)
                      .Add("Exception Message ", ec.Message)
                      .Add("Exception Class ", "Clock-In/Out"));
            }
            // True is returned even when the swap threw, so in that case the back press does
            // nothing visible.
            return true;
        }
    }
}
