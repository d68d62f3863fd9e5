/*
 * Shows one caregiver's shifts for a single selected day as cards, and lets the user act on a
 * chosen shift. The constructor stores the client id and date string. OnAppearing draws the day
 * heading and starts CallServiceGetData, which posts to the shift service and builds one colored
 * Frame per appointment on that day. Each shown appointment's ids, location and times go into
 * public static arrays at its position in the start-sorted list. Tapping a Pending or other-status
 * card runs ShiftSelected_Tapped, which finds that position, saves it in
 * Settings.indexOfClientForShifts and reveals the option buttons. SelectOption then opens another
 * page or calls CallSaveOpenShift, which reuses that index and reloads the list.
 */
using QualaVio.Interfaces;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using QualaVio.Views.Home;
using QualaVio.Views.Notifications;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Newtonsoft.Json.Linq;
using static QualaVio.Views.Schedulars.Caregiver_Calendar;
using static QualaVio.Views.Schedulars.ChangeCG;
using Segment;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Caregiver_ShiftDetails : ContentPage
    {
        /// <summary>
        /// One recognizer instance is attached to every Pending or other-status card; the handler
        /// tells the cards apart through the sender frame, not through the recognizer.
        /// </summary>
        TapGestureRecognizer shiftSelected = new TapGestureRecognizer();
        /// <summary>
        /// Static, so every instance of this page shares the array and each load replaces it; slot
        /// i belongs to the i-th appointment of the start-sorted response, and slots of
        /// appointments on other days stay null.
        /// </summary>
        public static string[] strAppointmentId;
        /// <summary>
        /// Expected as a four-digit year, two-digit month and two-digit day joined by dashes:
        /// OnAppearing splits it on dashes, and the loader compares it character for character with
        /// each appointment's start formatted the same way.
        /// </summary>
        string strSelectedDate = "";
        /// <summary>
        /// Sent as the uuid of the shift query and passed on to the cancel page.
        /// </summary>
        string selectedClientId = "";
        AddElements addElements = new AddElements();
        /// <summary>
        /// Set to the selected day in OnAppearing, then overwritten with each appointment's start
        /// while the list loads.
        /// </summary>
        DateTime startDate;

        /// <summary>
        /// Filled in the same slots as strAppointmentId for shown appointments; being public
        /// static, the values remain after this page closes until the next load replaces them.
        /// </summary>
        public static string[] ShiftId;
        public static string[] clientLocationId;
        public static string[] startTimeDate;
        public static string[] endTimeDate;
        public static string[] shiftType;

        protected override void OnAppearing()
        {
            try
            {
                // Clearing first stops cards from an earlier appearance from stacking up when the
                // page is shown again, for example after a pushed page returns.
                layout.Children.Clear();
                // A value that DateTime.Parse rejects throws here; the empty catch then skips both
                // the heading and the data load, leaving a blank page.
                startDate = DateTime.Parse(strSelectedDate);
                String dayOfWeek = startDate.DayOfWeek.ToString();
                string date = startDate.ToString("MMM dd, yyyy");
                // The third dash-separated piece must parse as an integer; a date string with
                // fewer than three pieces throws here and, like a parse failure above, stops the
                // load.
                int todaysDate = int.Parse(strSelectedDate.Split('-')[2]);
                Label lblDayOfWeek = addElements.addLabelsShifts(dayOfWeek + ", " + date.ToString());
                lblDayOfWeek.FontAttributes = FontAttributes.Bold;
                lblDayOfWeek.HorizontalOptions = LayoutOptions.CenterAndExpand;
                lblDayOfWeek.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                layout.Children.Add(lblDayOfWeek);
                lblDayOfWeek.Text = dayOfWeek + ", " + date.ToString();
                lblDayOfWeek.TextColor = Color.Black;
                // Not awaited: OnAppearing returns at the loader's first await while the request
                // runs. The loader catches its own exceptions, so none of them reach this catch
                // after that point.
                CallServiceGetData();
            }
            catch (Exception ex)
            {

            }
            base.OnAppearing();
        }

        public Caregiver_ShiftDetails(string selectedClientId, string strSelectedDate1)
        {
            // Both values are stored before anything else so that OnAppearing, which runs after
            // construction, can read them.
            strSelectedDate = strSelectedDate1;
            this.selectedClientId = selectedClientId;
            InitializeComponent();
            shiftSelected.Tapped += ShiftSelected_Tapped;
            Analytics.Client.Screen(Settings.MobilePhone, "Caregiver Shift Details Screen", new Segment.Model.Properties { { "type", "QualaVio App" } });
            try
            {
                // The single positional action is Device.OnPlatform's iOS action, so the badge is
                // set only when running on iOS.
                Device.OnPlatform(() =>
                {
                    try
                    {
                        if (ToolbarItems.Count > 0)
                        {
                            // The badge goes on the second toolbar item and shows
                            // Settings.badgeCount; any exception in this block, including an index
                            // outside the toolbar list, is swallowed so the page still opens.
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
            catch (Exception ex)
            {
                ex.GetBaseException();
                // Reached only if Device.OnPlatform itself throws; the alert is not awaited, so
                // construction finishes while it shows.
                DisplayAlert("Error", "Please select a appointment date.", "ok!");
            }
        }

        /// <summary>
        /// Sets neither the client id nor the selected date, so OnAppearing has no day to parse and
        /// never starts the load.
        /// </summary>
        public Caregiver_ShiftDetails()
        {
            InitializeComponent();
        }

        //Calling service
        public async Task CallServiceGetData()
        {
            // The spinner stays up until one of three places hides it: the end of the response
            // handling, the inner catch or the outer catch.
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;
            int indexVal = 0;
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                {
                    // fromDate and toDate are both the selected day, so the service is asked for a
                    // one-day range for this login and client.
                    JObject jobj = new JObject();
                    jobj.Add("loginUUID", Settings.EmployeUUID);
                    jobj.Add("uuid", selectedClientId);
                    jobj.Add("fromDate", strSelectedDate);
                    jobj.Add("toDate", strSelectedDate);
                    var response = await client.PostAsync("https://api.shifts.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/getShiftForCaregiverByDates", new StringContent(jobj.ToString(), Encoding.UTF8, "application/json"));
                    // A non-success HTTP status throws here and lands in the outer catch, which
                    // hides the spinner and records the exception; the user sees no message.
                    response.EnsureSuccessStatusCode();

                    Res_CaregiverModel resModal = JsonConvert.DeserializeObject<Res_CaregiverModel>(await response.Content.ReadAsStringAsync());
                    var strResponseCode = resModal.responseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Response Message ", resModal.responseCode }, { "Response Code ", resModal.responseMessage }, { "Response WS ", "ShiftForNotes/getShiftForCaregiverByDates" } });

                    try
                    {
                        // Only response code 102 builds cards; any other code skips straight to
                        // hiding the spinner, leaving just the day heading.
                        if (strResponseCode.Equals("102"))
                        {
                            // New arrays are allocated on every load, sized to the whole response
                            // including appointments on other days, so each sorted position has a
                            // slot.
                            ShiftId = new string[resModal.list.Length];
                            strAppointmentId = new string[resModal.list.Length];
                            clientLocationId = new string[resModal.list.Length];
                            startTimeDate = new string[resModal.list.Length];
                            endTimeDate = new string[resModal.list.Length];
                            shiftType = new string[resModal.list.Length];

                            // The sort compares the start values as strings, so cards come out in
                            // time order only when the service's date format sorts that way
                            // character by character.
                            List<CaregiverList> list = (resModal.list.OrderBy(o => o.StartAppointmentDate).ToList());
                            bool anyShown = false;
                            foreach (CaregiverList obj1 in list)
                            {
                                DateTime dt_start = DateTime.Parse(obj1.StartAppointmentDate);
                                String strstartTime1 = dt_start.ToString("hh:mm tt");
                                strstartTime1.Split(' ')[0].Split(':');

                                DateTime dt_end = DateTime.Parse(obj1.EndAppointmentDate);
                                String strstartTime2 = dt_end.ToString("hh:mm tt");
                                // From here on the shared startDate field holds this appointment's
                                // start rather than the selected day.
                                startDate = DateTime.Parse(obj1.StartAppointmentDate);
                                // The start is reformatted as year-month-day with dashes for the
                                // comparison below; a selected date written another way, for
                                // example with a one-digit month, never matches, and every
                                // appointment is skipped.
                                string appointmentDate = startDate.ToString("yyyy-MM-dd");

                                // An appointment on another day is skipped. If none match, the
                                // alert shows once after the loop and the page pops.
                                if (strSelectedDate.Equals(appointmentDate))
                                {
                                    anyShown = true;
                                    ShiftId[indexVal] = obj1.ShiftId;
                                    strAppointmentId[indexVal] = obj1.Id;
                                    clientLocationId[indexVal] = obj1.ClientLocationId;
                                    startTimeDate[indexVal] = obj1.StartAppointmentDate;
                                    endTimeDate[indexVal] = obj1.EndAppointmentDate;

                                    var insideFrame = new Frame
                                    {
                                        Margin = new Thickness(0, 20, 0, 0),
                                        VerticalOptions = LayoutOptions.CenterAndExpand
                                    };
                                    insideFrame.Padding = new Thickness(10);
                                    // ClassId carries the appointment id that ShiftSelected_Tapped
                                    // searches for, and AutomationId carries the raw status that
                                    // it checks for Cancel.
                                    insideFrame.ClassId = obj1.Id;
                                    insideFrame.AutomationId = obj1.Status;

                                    string strStatus = "";
                                    // Completed and cancelled cards get no tap recognizer, so only
                                    // Pending and other statuses can open the option buttons.
                                    if (obj1.Status.Equals("Complete"))
                                    {
                                        insideFrame.BackgroundColor = Color.LightGreen;
                                        strStatus = "Completed";
                                        insideFrame.BorderColor = Color.LightGreen;
                                    }
                                    else if (obj1.Status.Equals("Cancel"))
                                    {
                                        // A cancelled shift with a null CancelBy counts as not
                                        // cancelled by the caregiver.
                                        if ("Caregiver".Equals(obj1.CancelBy))
                                        {

                                            insideFrame.BackgroundColor = Color.FromHex("#ff8e7c");
                                            strStatus = "Cancelled by you";
                                            insideFrame.BorderColor = Color.FromHex("#ff8e7c");
                                        }
                                        else
                                        {
                                            insideFrame.BackgroundColor = Color.MediumPurple;
                                            strStatus = "Cancelled by Client";
                                            insideFrame.BorderColor = Color.MediumPurple;
                                        }

                                    }
                                    else if (obj1.Status.Equals("Pending"))
                                    {
                                        insideFrame.GestureRecognizers.Add(shiftSelected);
                                        insideFrame.BackgroundColor = Color.LightBlue;
                                        strStatus = "Upcoming";
                                        insideFrame.BorderColor = Color.LightBlue;
                                    }
                                    else
                                    {
                                        // Any status other than Complete, Cancel and Pending is
                                        // shown as Upcoming or No Show, depending on the start
                                        // date.
                                        insideFrame.GestureRecognizers.Add(shiftSelected);
                                        DateTime shiftDate = DateTime.Parse(obj1.StartAppointmentDate);
                                        DateTime endDateTime = DateTime.Now;
                                        DateTime todaysDate = DateTime.Parse(endDateTime.ToString("yyyy/MM/dd"));
                                        endDateTime = DateTime.Now;
                                        // Formatting now as a date and parsing it back gives
                                        // midnight today, so the test compares against the start
                                        // of the day. A shift that began earlier today still
                                        // counts as Upcoming; only one starting before today
                                        // becomes No Show.
                                        if (shiftDate >= DateTime.Parse(endDateTime.ToString("yyyy/MM/dd")))
                                        {
                                            insideFrame.BackgroundColor = Color.LightBlue;
                                            strStatus = "Upcoming";
                                            insideFrame.BorderColor = Color.LightBlue;

                                        }
                                        else
                                        {
                                            insideFrame.BackgroundColor = Color.FromHex("#ff8e7c");
                                            insideFrame.BorderColor = Color.FromHex("#ff8e7c");
                                            strStatus = "No Show";

                                        }
                                    }

                                    // Row 0 holds the two time labels, the name and the photo in
                                    // three columns; row 1 holds the status icon and label,
                                    // spanning all three columns.
                                    var grid = new Grid();
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                                    Label label1 = addElements.addLabelsShifts(strstartTime1);
                                    label1.FontSize = 14;
                                    Label label2 = addElements.addLabelsShifts(strstartTime2);
                                    label2.TextColor = Color.Black;
                                    label2.FontSize = 14;
                                    Label label3 = addElements.addLabelsShifts(obj1.LastName + ", " + obj1.FirstName);
                                    label3.FontAttributes = FontAttributes.Bold;
                                    label3.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                                    Label label4 = addElements.addLabelsShifts(strStatus);
                                    label4.TextColor = Color.Black;
                                    label4.FontSize = 14;
                                    label4.VerticalOptions = LayoutOptions.Start;
                                    label4.HorizontalOptions = LayoutOptions.Start;
                                    label4.Margin = new Thickness(5);

                                    Grid innerGrid = new Grid();
                                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                                    Image shiftStatus = new Image { Source = "shift_status.png", HeightRequest = 30, WidthRequest = 30 };
                                    innerGrid.Children.Add(shiftStatus, 0, 0);
                                    innerGrid.Children.Add(label4, 1, 0);
                                    Image addressIcon = new Image { Source = "address.png", HeightRequest = 30, WidthRequest = 30 };
                                    Label label5 = addElements.addLabelsShifts(obj1.Address + " " + obj1.City);
                                    label5.TextColor = Color.Black;
                                    label5.FontSize = 14;
                                    label5.VerticalOptions = LayoutOptions.Start;
                                    label5.HorizontalOptions = LayoutOptions.Start;
                                    label5.Margin = new Thickness(5);

                                    // A null image URL becomes a blank string so the Uri
                                    // constructor gets a string; a blank string is not a valid
                                    // URI, so the catch below leaves the plain empty Image in the
                                    // photo column.
                                    if (obj1.ImgUrl == null) {
                                        obj1.ImgUrl = " ";
                                    }
                                    var img = new Image();
                                    try
                                    {
                                        // Any URL the Uri constructor rejects lands in the empty
                                        // catch, leaving img as the empty Image created just
                                        // above.
                                        img = new Custom_ImageCircle
                                        {
                                            Source = ImageSource.FromUri(new Uri(obj1.ImgUrl)),
                                            VerticalOptions = LayoutOptions.Start,
                                            HorizontalOptions = LayoutOptions.Center,
                                            HeightRequest = 70,
                                            WidthRequest = 70,
                                            Aspect = Aspect.AspectFill,
                                        };
                                    }
                                    catch (Exception e) { }

                                    var stack = new StackLayout();
                                    StackLayout stack5 = new StackLayout() { HorizontalOptions=LayoutOptions.CenterAndExpand };
                                    StackLayout stack6 = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, Margin = new Thickness(10, 0, 0, 5) };


                                    insideFrame.Content = grid;

                                    stack.Children.Add(label1);
                                    stack.Children.Add(label2);
                                    stack6.Children.Add(stack5);
                                    stack5.Children.Add(label3);

                                    grid.Children.Add(stack, 0, 0);
                                    grid.Children.Add(stack5, 1, 0);
                                    grid.Children.Add(img, 2, 0);
                                    grid.Children.Add(innerGrid,0,1);
                                    Grid.SetColumnSpan(innerGrid, 3);
                                    layout.Children.Add(insideFrame);

                                }
                                // Incremented for every appointment, shown or not, so the array
                                // slot always matches the position in the sorted list.
                                indexVal++;
                            }
                            // An empty list shows neither cards nor this alert, so the page stays
                            // with only its heading.
                            if (!anyShown && list.Count > 0)
                            {
                                await DisplayAlert("Message","No Appointments for selected date", "ok");
                                await Navigation.PopAsync();
                            }
                        }
                        // Also runs after the page has been popped, and for response codes other
                        // than 102.
                        actIndicator2.IsRunning = false;
                        actIndicator2.IsVisible = false;
                        indicatorLayout.IsVisible = false;
                    }
                    catch (Exception e)
                    {
                        // Errors while building cards, such as an unparsable appointment date or a
                        // null status, end here; cards already added stay on screen.
                        actIndicator2.IsRunning = false;
                        actIndicator2.IsVisible = false;
                        indicatorLayout.IsVisible = false;
                        Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message ", e.Message }, { "Exception ", e.StackTrace } });

                    }
                }
            }
            catch (Exception e)
            {
                // Catches request, HTTP status and deserialization failures; no alert is shown.
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message ", e.Message }, { "Exception ", e.StackTrace } });

            }
        }
        public void ShiftSelected_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The cast to Frame holds because the shared recognizer is only attached to the
                // Frame cards built by the loader.
                var indexFrame = (Frame)sender;
                string id = indexFrame.ClassId;
                int i = 0;
                int index_val1 = 0;
                int found = 0;
                // Every branch here makes broadCastShift visible, whatever StyleId holds.
                if (!string.IsNullOrWhiteSpace(indexFrame.StyleId))
                {
                    if (indexFrame.StyleId.Equals("openShift"))
                    {
                        broadCastShift.IsVisible = true;
                    }
                    else
                    {
                        broadCastShift.IsVisible = true;
                    }
                }
                else
                {
                    broadCastShift.IsVisible = true;
                }
                // A Cancel status hides the option overlay; the check after the search shows it
                // for every other non-blank status.
                if (!string.IsNullOrWhiteSpace(indexFrame.AutomationId))
                {
                    if (indexFrame.AutomationId.Equals("Cancel"))
                    {
                        overlay1.IsVisible = false;
                        stackBtns1.IsVisible = false;
                    }
                }

                if (indexFrame.ClassId != null)
                {
                    // This is a linear search of strAppointmentId for the frame's id. Only drawn
                    // frames are tappable, and their slots are filled, so a match exists. The
                    // slots of shifts on other days stay null and are passed over.
                    while (found == 0)
                    {
                        if (id.Equals(strAppointmentId[i]))
                        {
                            found = 1;
                            index_val1 = i;

                        }

                        i++;
                    }
                    // Reached only after the search succeeds; if the id were absent, the index
                    // would run past the array and the catch would leave the buttons hidden.
                    if (!string.IsNullOrWhiteSpace(indexFrame.AutomationId))
                    {
                        if (!indexFrame.AutomationId.Equals("Cancel"))
                        {
                            overlay1.IsVisible = true;
                            stackBtns1.IsVisible = true;
                        }
                    }

                    // This index is the shared selection: CallSaveOpenShift reads strAppointmentId
                    // at it, and because it lives in Settings it stays set after the option
                    // buttons close.
                    Settings.indexOfClientForShifts = index_val1;
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace } });

            }
        }
        async void SelectOption(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                // The button's ClassId picks the action; an unknown ClassId does nothing, and a
                // null one throws into the catch, which only records it.
                if (btn.ClassId.Equals("change_cg"))
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Change Caregiver", new Segment.Model.Properties { { "User Email", Settings.Email } });
                    // The overlay is hidden after the push completes, so it is already closed when
                    // the user navigates back to this page.
                    await Navigation.PushAsync(new CG_Broadcast_Shift());
                    stackBtns1.IsVisible = false;
                    overlay1.IsVisible = false;
                }
                else if (btn.ClassId.Equals("broadcast"))
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Broadcast Open Shift", new Segment.Model.Properties { { "User Email", Settings.Email } });
                    // Awaited, so the overlay is hidden only after the request and its success
                    // alert finish; CallSaveOpenShift also hides it before sending.
                    await CallSaveOpenShift();
                    overlay1.IsVisible = false;
                    stackBtns1.IsVisible = false;
                }
                else if (btn.ClassId.Equals("cancel_shift"))
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Cancel Shift", new Segment.Model.Properties { { "User Email", Settings.Email } });
                    // The cancel page receives the client id, while the selected shift's index
                    // stays in Settings.indexOfClientForShifts.
                    await Navigation.PushAsync(new CancelCG_Shift(selectedClientId));
                    overlay1.IsVisible = false;
                    stackBtns1.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace } });

            }
        }
        //Call_Service
        public async Task CallSaveOpenShift()
        {
            try
            {
                overlay1.IsVisible = false;
                stackBtns1.IsVisible = false;
                actIndicator2.IsRunning = true;
                actIndicator2.IsVisible = true;
                indicatorLayout.IsVisible = true;
                try
                {
                    using (var client = new System.Net.Http.HttpClient())
                    {
                        JObject jobj = new JObject();
                        jobj.Add("jwtToken", Settings.SessionId);
                        jobj.Add("loginUUID", Settings.EmployeUUID);
                        // The caregiver UUID is the literal openShift instead of a person's id,
                        // which is what the success message reports as creating an open shift.
                        jobj.Add("caregiverUUID", "openShift");
                        // The appointment comes from the slot chosen by the last tap; if the
                        // arrays were reloaded since, the same index points at the same sorted
                        // position of the new list.
                        jobj.Add("appointmentId", strAppointmentId[Settings.indexOfClientForShifts]);
                        var response = await client.PostAsync("https://api.shifts.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/updateCaregiverOfShiftByNotesApp", new StringContent(jobj.ToString(), Encoding.UTF8, "application/json"));
                        response.EnsureSuccessStatusCode();

                        ResponseGetAllCG resModal = JsonConvert.DeserializeObject<ResponseGetAllCG>(await response.Content.ReadAsStringAsync());
                        var strResponseCode = resModal.responseCode;
                        Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Response Message ", resModal.responseCode }, { "Response Code ", resModal.responseMessage }, { "Response WS ", "ShiftForNotes/updateCaregiverOfShiftByNotesApp" } });
                        // Only code 102 counts as success; any other code just hides the spinner
                        // without telling the user.
                        if (strResponseCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Open shift created successfully", "Ok");
                            overlay1.IsVisible = false;
                            // Clearing here also removes the day heading, which only OnAppearing
                            // adds, so the reloaded cards show without it; the reload is not
                            // awaited and hides the spinner itself when it finishes.
                            layout.Children.Clear();
                            CallServiceGetData();
                        }
                        else
                        {
                            actIndicator2.IsRunning = false;
                            actIndicator2.IsVisible = false;
                            indicatorLayout.IsVisible = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Network, HTTP status and parsing failures end here; the spinner is hidden
                    // and the exception is recorded with one extra fixed property.
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message ", e.Message }, { "Exception ", e.StackTrace }, { "Exception Line", "592" } });

                }
               
            }
            catch (Exception ex)
            {
                // This outer catch covers only the overlay and spinner updates made before the
                // request.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace } });

            }
        }
        private void ClickNotifications(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns while the notifications page is
            // still being pushed.
            Navigation.PushAsync(new Notification_Form());
        }
        void OnClick(object sender, EventArgs e)
        {
            // Replacing MainPage drops the whole navigation stack instead of pushing a page onto
            // it.
            Application.Current.MainPage = new profileHome();
        }
        async void remindLater(object sender, EventArgs e)
        {
            // Closes the options without changing the shift or the stored selection index.
            overlay1.IsVisible = false;
            stackBtns1.IsVisible = false;
        }
    }
}
