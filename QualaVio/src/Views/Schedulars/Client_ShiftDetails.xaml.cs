/*
 * Shows one client's shifts for a single selected day and lets the user act on a tapped shift.
 * Each time the page appears it rebuilds the list from the getShiftForClientByDates service.
 * Per-shift data goes into static parallel arrays, indexed by the shift's position in the
 * start-sorted response. Tapping a frame finds that position, stores it in
 * Settings.indexOfClientForShifts, queries the clock-in status and reveals an action panel. The
 * change-time, open-shift and available-caregiver requests then read the arrays at that stored
 * index, so a shift must be tapped before those actions make sense.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using QualaVio.Utils;
using QualaVio.Models.Response;
using Xamarin.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using QualaVio.Interfaces;
using QualaVio.Models.OtherModels;
using QualaVio.Models;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Client_ShiftDetails : ContentPage
    {
        /// <summary>
        /// Holds the parsed selected day first. While the list is built it is overwritten with each
        /// shift's start, so after a load it holds the start of the last shift in the sorted
        /// response rather than the selected day.
        /// </summary>
        DateTime startDate;
        /// <summary>
        /// The selected day as text. OnAppearing parses it and splits it on '-', and
        /// CallServiceGetData compares it with each shift's start formatted "yyyy-MM-dd", so only
        /// that form matches any shift. It stays empty when the parameterless constructor is used.
        /// </summary>
        String strSelectedDate = "";
        AddElements addElements = new AddElements();
        /// <summary>
        /// One recognizer is shared by every tappable frame; its handler tells the frames apart
        /// through the sender and the ids stored on it.
        /// </summary>
        TapGestureRecognizer shiftSelected = new TapGestureRecognizer();
        /// <summary>
        /// These are static, so they are shared by every instance of the page. CallServiceGetData
        /// replaces them on each "102" response. Slot k belongs to the k-th shift of the sorted
        /// response, and slots of shifts on other days stay null. shiftType is filled only for open
        /// shifts.
        /// </summary>
        public static string[] strAppointmentId, strCaregiverId, ShiftId, clientLocationId, startTimeDate, endTimeDate, shiftType;
        string selectedClientId = "";
        /// <summary>
        /// nameList and uuIdsList are parallel: the caregiver shown at picker position k has the
        /// uuid at position k, and the picker handlers rely on that pairing.
        /// </summary>
        List<string> nameList = new List<string>();
        List<string> uuIdsList = new List<string>();
        /// <summary>
        /// Passed on to the timesheet approval page from BtnApprove_Clicked.
        /// </summary>
        string strClientName = "";
        /// <summary>
        /// Pairs with the Start_ClockInLocation call in OnAppearing; any failure from the platform
        /// location service is ignored.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
              
                    Xamarin.Forms.DependencyService.Get<IMyLocation>().Stop_ClockInLocation();
                
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Runs on first display and again whenever the page returns from a pushed page, so the
        /// shift list is reloaded after every sub-page. Clearing layout first keeps the reload from
        /// appending duplicate frames.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                layout.Children.Clear();
              

                    StackLayout stackSearch = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                      
                    };
                   
                    // If strSelectedDate is empty or not a date, Parse throws here. The catch
                    // swallows it, and neither the load nor the location start below runs.
                    startDate = DateTime.Parse(strSelectedDate);
                    string dayOfWeek = startDate.DayOfWeek.ToString();
                    var date = startDate.ToString("MMM dd, yyyy");
                    // Takes the day-of-month from the third '-' separated part of the "yyyy-MM-dd"
                    // text; a string with fewer than three parts throws into the catch.
                    var day = int.Parse(strSelectedDate.Split('-')[2]);
                    // The header reads as the weekday name, a comma and the date in "MMM dd, yyyy"
                    // form.
                    Label calendarMonth = addElements.addLabelsShifts(dayOfWeek + ", " + date.ToString());
                    calendarMonth.FontAttributes = FontAttributes.Bold;
                    calendarMonth.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    calendarMonth.VerticalOptions = LayoutOptions.CenterAndExpand;
                    calendarMonth.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                    stackSearch.Children.Add(calendarMonth);
                    calendarMonth.Text = dayOfWeek + ", " + date.ToString();
                    calendarMonth.TextColor = Color.Black;


                    // CallServiceGetData is started without awaiting, so the location start and
                    // base.OnAppearing run while the request is still in flight. Errors inside it
                    // are handled by its own catch, not the one here.
                    CallServiceGetData();
                
                // Starts platform location tracking for clock-in; OnDisappearing stops it again.
                Xamarin.Forms.DependencyService.Get<IMyLocation>().Start_ClockInLocation();
            }
            catch (Exception){ }
            base.OnAppearing();
        }
        /// <summary>
        /// Leaves strSelectedDate empty, so OnAppearing's parse fails and no shifts load.
        /// </summary>
        public Client_ShiftDetails()
        {
            InitializeComponent();
           
            
        }
        /// <summary>
        /// Fields are set here and read later by OnAppearing to build the day header and the
        /// request body.
        /// </summary>
        public Client_ShiftDetails(string clientName,string selectedClientId,string strSelectedDate1)
        {
            strClientName = clientName;
            
            this.strSelectedDate = strSelectedDate1;
            this.selectedClientId = selectedClientId;
            InitializeComponent();
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Client Shift Details Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
           
            // Subscribed once per page; CallServiceGetData attaches this same recognizer to each
            // tappable frame it creates.
            shiftSelected.Tapped += ShiftSelected_Tapped;
            try
            {
                // Only the first action of Device.OnPlatform, the iOS one, is given, so the badge
                // is set only on that platform. It goes on the second toolbar item and shows
                // Settings.badgeCount; errors inside are swallowed.
                Device.OnPlatform(() =>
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
                },
                null,
                null,
                null
            );

            }
            catch (Exception ex)
            {
                // Reached only if Device.OnPlatform itself throws; the alert text is fixed.
                var a = ex.GetBaseException();
                DisplayAlert("Error", "Please select a appointment date.", "ok!");
            }

        }
        /// <summary>
        /// Posts the login uuid, the client uuid and the selected day as both fromDate and toDate.
        /// On code "102" it builds one colored Frame per shift starting on that day and appends it
        /// to layout. It does not clear layout itself, so callers clear it first. Other codes
        /// render nothing and only hide the indicator. Any exception, including a non-success HTTP
        /// status from EnsureSuccessStatusCode, hides the indicator, logs to analytics and shows a
        /// retry message.
        /// </summary>
        public async Task CallServiceGetData()
        {
            // The indicator is shown here, and both the success path and the catch hide it again.
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;
            try
            {
                // Each request uses its own HttpClient, which is disposed when the using block
                // ends.
                using (var client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("loginUUID", Settings.EmployeUUID);
                    data.Add("uuid",selectedClientId);
                    data.Add("fromDate",strSelectedDate);
                    data.Add("toDate", strSelectedDate);

                    var response = await client.PostAsync("https://api.shiftnotes.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/getShiftForClientByDates",new StringContent(data.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    // A body that is not the expected JSON, or a "102" reply without a list,
                    // throws further down and ends in the catch.
                    JsonResponseClientShifts jsonResponse = JsonConvert.DeserializeObject<JsonResponseClientShifts>(content);
                    var responseCode = jsonResponse.responseCode;
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Message ", jsonResponse.responseCode}, { "Response Code ", jsonResponse.responseMessage}, { "Response WS ", "ShiftForNotes/getShiftForClientByDates" }, });
                    if (responseCode.Equals("102"))
                    {
                        // All arrays are sized to the full response, not to the shifts shown, so
                        // their indices stay aligned with positions in the sorted list below.
                        ShiftId = new string[jsonResponse.list.Length];
                        strAppointmentId = new string[jsonResponse.list.Length];
                        strCaregiverId = new string[jsonResponse.list.Length];
                        clientLocationId = new string[jsonResponse.list.Length];
                        startTimeDate = new string[jsonResponse.list.Length];
                        endTimeDate = new string[jsonResponse.list.Length];
                        shiftType = new string[jsonResponse.list.Length];
                        // Sorted by the raw StartAppointmentDate string, so the order is
                        // chronological only when the service sends a fixed-width date format.
                        List<Clients_ShiftsList> lists = jsonResponse.list.OrderBy(o => o.StartAppointmentDate).ToList();

                        // i counts every shift in the sorted list, shown or not; it is the index
                        // the tap handler later recovers.
                        int i = 0;
                        bool anyShown = false;
                        foreach (Clients_ShiftsList details in lists)
                        
                        {
                            var startTime = DateTime.Parse(details.StartAppointmentDate);
                            // "hh:mm tt" gives twelve-hour text such as "09:30 PM", which the
                            // split below turns into ["09", "30"].
                            var newDate2 = startTime.ToString("hh:mm tt");
                            var strStarTime = newDate2.Split(' ')[0].Split(':');

                            var endTimeNew1 = DateTime.Parse(details.EndAppointmentDate);
                            var newDate3 = endTimeNew1.ToString("hh:mm tt");
                            startDate = DateTime.Parse(details.StartAppointmentDate);

                            // Formatted the same way as strSelectedDate so the string comparison
                            // selects that day. For example, a start at 23:30 on the selected day
                            // matches, while one at 00:15 the next day does not.
                            var newDate = startDate.ToString("yyyy-MM-dd");

                             if (strSelectedDate.Equals(newDate))
                            {
                                anyShown = true;
                                ShiftId[i] = details.ShiftId;
                                strAppointmentId[i] = details.Id;
                                strCaregiverId[i] = details.EmployeeId;
                                clientLocationId[i] = details.ClientLocationId;
                                startTimeDate[i] = details.StartAppointmentDate;
                                endTimeDate[i] = details.EndAppointmentDate;
                              
                                Frame frameNote = new Frame();
                                frameNote.Margin = new Thickness(0, 20, 0, 0);
                                frameNote.Padding = new Thickness(10);
                                // The frame carries its shift's appointment id, employee id and
                                // status in ClassId, StyleId and AutomationId;
                                // ShiftSelected_Tapped reads them back from the sender.
                                frameNote.ClassId = details.Id;
                                frameNote.StyleId = details.EmployeeId;
                                frameNote.AutomationId = details.Status;
                                string status = "";
                                // Status picks the color and label. Complete and Cancel frames get
                                // no tap recognizer, so only Pending and other statuses can open
                                // the action panel. Comparisons are exact, so "complete" in lower
                                // case falls to the last branch. A null Status throws here, and
                                // the outer catch abandons the whole list.
                                if (details.Status.Equals("Complete"))
                                {
                                    frameNote.BackgroundColor = Color.LightGreen;
                                    status = "Completed";
                                    frameNote.BorderColor = Color.LightGreen;

                                }
                                else if (details.Status.Equals("Cancel"))
                                {
                                    // A cancelled shift with no CancelBy counts as cancelled by
                                    // the client.
                                    if ("Caregiver".Equals(details.CancelBy))
                                    {
                                        frameNote.BackgroundColor = Color.FromHex("#ff8e7c");
                                        status = "Cancelled by you";
                                        frameNote.BorderColor = Color.FromHex("#ff8e7c");
                                    }
                                    else
                                    {
                                        frameNote.BackgroundColor = Color.MediumPurple;
                                        status = "Cancelled by Client";
                                        frameNote.BorderColor = Color.MediumPurple;
                                    }
                                }
                                else if (details.Status.Equals("Pending"))
                                {
                                    frameNote.GestureRecognizers.Add(shiftSelected);
                                    frameNote.BackgroundColor = Color.LightBlue;
                                    status = "Upcoming";
                                    frameNote.BorderColor = Color.LightBlue;
                                }
                                else
                                {
                                    frameNote.GestureRecognizers.Add(shiftSelected);
                                    // Compares the start with today's midnight, made by formatting
                                    // the date and reparsing it, so any shift earlier today still
                                    // counts as Upcoming. A start at 08:00 viewed at 15:00 the
                                    // same day is Upcoming; one from the day before is No Show.
                                    if (DateTime.Parse(details.StartAppointmentDate) >= DateTime.Parse(DateTime.Now.ToString("yyyy/MM/dd")))
                                    {
                                        frameNote.BackgroundColor = Color.LightBlue;
                                        status = "Upcoming";
                                        frameNote.BorderColor = Color.LightBlue;
                                    }
                                    else
                                    {
                                        frameNote.BackgroundColor = Color.FromHex("#ff8e7c");
                                        frameNote.BorderColor = Color.FromHex("#ff8e7c");
                                        status = "No Show";
                                    }
                                }
                                // Row 0 holds the start and end times in an auto column, the name
                                // in a 2* column and the photo in a 1* column. Row 1 holds grid2,
                                // which spans all three columns.
                                Grid grid1 = new Grid();
                                grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                                grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                                grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                var timeStart = addElements.addLabelsShifts(newDate2);
                                timeStart.FontSize = 14;
                                var timeEnd = addElements.addLabelsShifts(newDate3);
                                timeEnd.TextColor = Color.Black;
                                timeEnd.FontSize = 14;
                                var clientName = addElements.addLabelsShifts(details.LastName + ", " + details.FirstName);
                                clientName.FontAttributes = FontAttributes.Bold;
                                clientName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                                // For an open shift the bold name label is replaced with a new
                                // "Open Shift" label, so the font settings above do not apply to
                                // it. shiftType records the marker at this shift's index.
                                if (!string.IsNullOrWhiteSpace(details.EmployeeId) && details.EmployeeId.Equals("openShift"))
                                {
                                    clientName = addElements.addLabelsShifts("Open Shift");
                                    shiftType[i] = details.EmployeeId;

                                }
                                
                                var status1 = addElements.addLabelsShifts(status);
                                status1.TextColor = Color.Black;
                                status1.FontSize = 14;
                                status1.VerticalOptions = LayoutOptions.Start;
                                status1.HorizontalOptions = LayoutOptions.Start;
                                status1.Margin = new Thickness(5);
                                // The icon column is sized to its content and the text column
                                // takes the rest; row 0 shows the status and row 1 the care
                                // address.
                                var grid2 = new Grid();
                                grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                                grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                var shiftStatus = new Image() { Source = "shift_status.png", HeightRequest = 30, WidthRequest = 30 };

                                grid2.Children.Add(shiftStatus, 0, 0);
                                grid2.Children.Add(status1, 1, 0);
                                var addressImage = new Image() { Source = "address.png", HeightRequest = 30, WidthRequest = 30 };
                                var careAddress = addElements.addLabelsShifts(details.CareDeliveryAddress);
                                careAddress.TextColor = Color.Black;
                                careAddress.FontSize = 14;
                                careAddress.VerticalOptions = LayoutOptions.Start;
                                careAddress.HorizontalOptions = LayoutOptions.Start;
                                careAddress.Margin = new Thickness(5);
                                grid2.Children.Add(addressImage, 0, 1);
                                grid2.Children.Add(careAddress, 1, 1);


                                // A null URL becomes " ", which the Uri constructor rejects. The
                                // catch then leaves imgSmall as an empty Image, so the photo cell
                                // still exists.
                                if (details.ImgUrl == null)
                                {
                                    details.ImgUrl = " ";
                                }
                                var imgSmall = new Image();
                                try
                                {
                                    imgSmall = new Custom_ImageCircle
                                    {
                                        Source = ImageSource.FromUri(new Uri(details.ImgUrl)),
                                        VerticalOptions = LayoutOptions.Start,
                                        HorizontalOptions = LayoutOptions.Center,
                                        HeightRequest = 70,
                                        WidthRequest = 70,
                                        Aspect = Aspect.AspectFill,
                                    };
                                }
                                catch (Exception) { }

                                StackLayout dataStack = new StackLayout();
                                var viewStack = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand};
                                var name = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand, Orientation = StackOrientation.Horizontal,Margin = new Thickness(10, 0, 0, 5) };
                                // The frame's content is the outer grid; the labels, stacks and
                                // images are placed into it below.
                                frameNote.Content = grid1;
                                dataStack.Children.Add(timeStart);
                                dataStack.Children.Add(timeEnd);
                                name.Children.Add(viewStack);
                                viewStack.Children.Add(clientName);
                                grid1.Children.Add(dataStack, 0, 0);
                                grid1.Children.Add(viewStack, 1, 0);
                                grid1.Children.Add(imgSmall, 2, 0);
                                grid1.Children.Add(grid2, 0, 1);
                                Grid.SetColumnSpan(grid2, 3);

                                // Frames are appended in sorted order, so the list reads earliest
                                // first.
                                layout.Children.Add(frameNote);
                            }
                            // Incremented for every shift, matched or not, keeping the arrays
                            // aligned with list positions.
                            i++;
                        }
                        // A shift on another day is skipped. If none match, the alert shows once
                        // after the loop and the page pops.
                        if (!anyShown && lists.Count > 0)
                        {
                            await DisplayAlert("Message", "No Appointments for selected date", "ok");
                            await Navigation.PopAsync();
                        }
                        
                    }
                    
                    // Reached for every parsed response, whatever its code, so the indicator never
                    // stays on after a completed request.
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, {"Exception Message ", ex.Message }, {"Exception ", ex.StackTrace }, });
                await DisplayAlert("Message", "Unable to load shifts, please try again later.", "Ok");
            }
        }
        /// <summary>
        /// Handles a tap on a shift frame. It shows or hides action buttons from the frame's
        /// employee id and status, locates the shift's array index, starts the clock-in status
        /// query and decides whether the change-time button shows. Errors are logged to analytics,
        /// including an id that is not in the arrays. When that happens
        /// Settings.indexOfClientForShifts keeps its previous value.
        /// </summary>
        public void ShiftSelected_Tapped(object sender, EventArgs e)
        {
            try
            {
                var Host = (Frame)sender;
                var appointmentId = Host.ClassId;

                var index = 0;
                var index2 = 0;

                int bb = 0;

                // Open shifts offer only broadcasting, and assigned shifts offer create-open-shift
                // and clock-in/out. An empty employee id hides broadcasting and leaves the other
                // two buttons as they were.
                if (!string.IsNullOrWhiteSpace(Host.StyleId))
                {
                    if (Host.StyleId.Equals("openShift"))
                    {
                        broadCastShift.IsVisible = true;
                        createShift.IsVisible = false;
                        clockInOut.IsVisible = false;
                    }
                    else
                    {
                        broadCastShift.IsVisible = false;
                        createShift.IsVisible = true;
                        clockInOut.IsVisible = true;
                    }
                   
                }
                else
                {
                    broadCastShift.IsVisible = false;
                }
                // For a cancelled shift the action overlay and button stack are hidden, and the
                // status query below is not started.
                if (!string.IsNullOrWhiteSpace(Host.AutomationId) && Host.AutomationId.Equals("Cancel"))
                {
                    overlay1.IsVisible = false;
                    stackBtns1.IsVisible = false;

                }
                if (Host.ClassId != null)
                {
                    // This is a linear search for the appointment id; null slots of skipped shifts
                    // do not match. If the id is missing, the index runs past the end and throws,
                    // which the catch below logs.
                    while (bb == 0)
                    {
                        // For three shifts with the middle one tapped, index 0 fails and index 1
                        // matches. bb becomes 1 and index2 keeps 1, while index ends at 2.
                        if (appointmentId.Equals(strAppointmentId[index]))
                        {
                            bb = 1;
                            index2 = index;
                        }
                        index++;
                    }
                    // CallServiceCheckedIn is not awaited. It runs until its first await before
                    // the index below is stored, and the rest finishes after this handler returns.
                    // That method is what shows overlay1 and stackBtns1.
                    if (!string.IsNullOrWhiteSpace(Host.AutomationId) && !Host.AutomationId.Equals("Cancel"))
                    {
                        CallServiceCheckedIn(Host.StyleId);
                    }
                    // Shared with the action handlers: the time-change, open-shift and picker
                    // prefill code read the static arrays at this index.
                    Settings.indexOfClientForShifts = index2;

                }

                // Both times are cut to the minute by formatting and reparsing, so the change-time
                // button shows only when the start is strictly later than now. A start at 14:30
                // viewed at 14:29 shows it; viewed at 14:30 it is hidden. This part runs even when
                // ClassId is null, using the previous index.
                DateTime startTime = DateTime.Parse(startTimeDate[Settings.indexOfClientForShifts]);
                string strMonth = startTime.ToString("MM-dd-yyyy HH:mm");
                if(DateTime.Parse(DateTime.Now.ToString("MM-dd-yyyy HH:mm")) < DateTime.Parse(strMonth))
                {
                    changeShiftTime.IsVisible = true;
                }
                else
                {
                    changeShiftTime.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace }, });

            }
        }
        /// <summary>
        /// Asks isCheckedIn about the selected shift, using a form-encoded body, and sets the clock
        /// button from the reply. The shiftType parameter is the frame's employee id and hides the
        /// static array of the same name. The action overlay and button stack are shown at the end,
        /// and in the catch too.
        /// </summary>
        public async Task CallServiceCheckedIn(string shiftType)
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {


                    // The employee, location and appointment values are read from the arrays at
                    // the index current when this body is built.
                    FormUrlEncodedContent loginValue = new FormUrlEncodedContent(new[]
                  {
                        new KeyValuePair<string, string>("employeeId", strCaregiverId[Settings.indexOfClientForShifts]),
                        new KeyValuePair<string, string>("sessionId", Settings.SessionId),
                        new KeyValuePair<string, string>("clientLocationId", clientLocationId[Settings.indexOfClientForShifts]),
                        new KeyValuePair<string, string>("appointmentId", strAppointmentId[Settings.indexOfClientForShifts]),
                    });
                    var response = await client.PostAsync("https://api.shiftnotes.example/WebServices-0.0.1-SNAPSHOT/api/PatientCheckIn/isCheckedIn", loginValue);
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    ResponseGetClockInOutStatus jsonResponseClockIn = JsonConvert.DeserializeObject<ResponseGetClockInOutStatus>(content);
                    string responseCode = jsonResponseClockIn.ResponseCode;
                    var appointmentDate = DateTime.Parse(startTimeDate[Settings.indexOfClientForShifts]);
                    // Open shifts skip the clock button logic entirely, so clockInOut stays as the
                    // tap handler left it, which is hidden.
                    if (!shiftType.Equals("openShift"))
                    {
                        // Only a shift that has already started can be clocked. A future start
                        // hides the button and logs the check-in time the service returned.
                        if (appointmentDate < DateTime.Now)
                        {
                            // On "102", a missing checkout with no check-in offers Clock-In, and
                            // one with a check-in offers Clock-Out; once a checkout exists the
                            // button is hidden. On "104" Clock-In is offered only when no check-in
                            // exists. Other codes leave the button as the tap handler set it.
                            if (responseCode.Equals("102"))
                            {


                                if (string.IsNullOrWhiteSpace(jsonResponseClockIn.checkOutTime))
                                {
                                    if (string.IsNullOrWhiteSpace(jsonResponseClockIn.checkInTime))
                                    {
                                        clockInOut.IsVisible = true;
                                        clockInOut.Text = "Caregiver Clock-In";
                                        clockInOut.TextColor = Color.White;
                                        clockInOut.BackgroundColor = Color.Green;
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrWhiteSpace(jsonResponseClockIn.checkInTime))
                                        {
                                            clockInOut.IsVisible = true;
                                            clockInOut.Text = "Caregiver Clock-Out";
                                            clockInOut.TextColor = Color.White;
                                            clockInOut.BackgroundColor = Color.Green;
                                        }
                                    }
                                }
                                else
                                {
                                    clockInOut.IsVisible = false;
                                }


                            }
                            else if (responseCode.Equals("104"))
                            {
                                if(string.IsNullOrWhiteSpace(jsonResponseClockIn.checkInTime))
                                {
                                    clockInOut.IsVisible = true;
                                clockInOut.Text = "Caregiver Clock-In";
                                clockInOut.TextColor = Color.White;
                                clockInOut.BackgroundColor = Color.Green;
                                }
                            }
                        }
                        else
                        {
                            clockInOut.IsVisible = false;
                            Segment.Analytics.Client.Track(Settings.MobilePhone, "Hide Clock-In/Out Option", new Segment.Model.Properties() { { "checkInTime ", jsonResponseClockIn.checkInTime}, { "Exception Class ", "Client_ShiftDetails" }, });

                        }
                    }
                    // The panel opens here and in the catch, so it appears even when the status
                    // query fails.
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                    overlay1.IsVisible = true;
                    stackBtns1.IsVisible = true;
                    

                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Client_ShiftDetails" }, });
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                overlay1.IsVisible = true;
                stackBtns1.IsVisible = true;
            }
        }
        /// <summary>
        /// Dispatches on the tapped button's ClassId. The navigation branches push a page and close
        /// the panels once the push completes; create_shift runs CallSaveCG; change_shiftTime opens
        /// the time overlay with prefilled pickers. An unknown ClassId does nothing, and a null one
        /// throws and is logged.
        /// </summary>
        private async void SelectOption(object sender, EventArgs e)
        {
            try
            {
                var Host = (Button)sender;
                if (Host.ClassId.Equals("change_cg"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Change Caregiver", new Segment.Model.Properties() { { "User Email", Settings.Email } });
                    // ChangeCG receives only the client id, not the selected shift index.
                    await Navigation.PushAsync(new ChangeCG(selectedClientId));
                    stackBtns1.IsVisible = false;
                    stackPicker.IsVisible = false;
                    overlay1.IsVisible = false;
                }else if (Host.ClassId.Equals("broadcast"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Broadcast Open Shift", new Segment.Model.Properties() { { "User Email", Settings.Email } });
                    await Navigation.PushAsync(new Broadcast_Shift());
                    overlay1.IsVisible = false;
                    stackBtns1.IsVisible = false;
                    stackPicker.IsVisible = false;
                }
                else if (Host.ClassId.Equals("cancel_shift"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Cancel Shift", new Segment.Model.Properties() { { "User Email", Settings.Email } });
                    await Navigation.PushAsync(new Cancel_Shift(selectedClientId));
                    overlay1.IsVisible = false;
                    stackBtns1.IsVisible = false;
                    stackPicker.IsVisible = false;
                }
                else if (Host.ClassId.Equals("create_shift"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Create Open Shift", new Segment.Model.Properties() { { "User Email", Settings.Email } });
                    await CallSaveCG();
                }
                else if (Host.ClassId.Equals("change_shiftTime"))
                {
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on change shift time", new Segment.Model.Properties() { { "User Email", Settings.Email } });
                    overlayChangeTime.IsVisible = true;
                    // The pickers get the time of day of the stored start and end. A stored start
                    // at 09:30 becomes "09:30" and then a TimeSpan of 09:30:00, read at the index
                    // set by the last tap.
                    startTimePicker.Time = TimeSpan.Parse(DateTime.Parse(startTimeDate[Settings.indexOfClientForShifts]).ToString("HH:mm"));
                    endTimePicker.Time = TimeSpan.Parse(DateTime.Parse(endTimeDate[Settings.indexOfClientForShifts]).ToString("HH:mm"));
                    stackBtns1.IsVisible = false;
                    stackPicker.IsVisible = false;
                    overlay1.IsVisible = false;
                }
                else if (Host.ClassId.Equals("clockInOut"))
                {
                    // Here the panels are hidden before the push, unlike the branches above.
                    stackBtns1.IsVisible = false;
                    stackPicker.IsVisible = false;
                    overlay1.IsVisible = false;
                    await Navigation.PushAsync(new AgencyClockInOut(selectedClientId));
                }
                
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace }, });
            }
        }
        /// <summary>
        /// Builds new start and end strings from the picker times and the stored dates, validates
        /// them and calls ChangeShiftTiming. caregiverName holds the start picker's time text,
        /// strActualHours the end picker's, and diffInSeconds the stored end date string.
        /// </summary>
        private async void ChangeShiftTime(object sender, EventArgs e)
        {
            try
            {
                var caregiverName = startTimePicker.Time.ToString();
                var strActualHours = endTimePicker.Time.ToString();
                var diffInSeconds = endTimeDate[Settings.indexOfClientForShifts];
                var dstart = DateTime.Parse(startTimeDate[Settings.indexOfClientForShifts]);
                var shiftStartingDate = dstart.ToString("MM-dd-yyyy");
                var dend = DateTime.Parse(diffInSeconds);
                var shiftEndingDate = dend.ToString("MM-dd-yyyy");
                // TimeSpan.ToString gives "hh:mm:ss". The start thus becomes the stored start date
                // in "MM-dd-yyyy" form, a space and a time such as "09:30:00"; the end uses the
                // stored end's date the same way.
                var strTimeStart = shiftStartingDate + " " + caregiverName;
                var strTimeEnd = shiftEndingDate + " " + strActualHours;
                var startTimeSpan = TimeSpan.Parse(caregiverName);
                var endTimeSpan = TimeSpan.Parse(strActualHours);
                // Equal times are rejected, and a start later than the end is rejected too. A
                // shift crossing midnight, such as 22:00 to 06:00, therefore cannot be entered
                // here, even though the end date comes from the stored end.
                if (caregiverName.Equals(strActualHours))
                {
                    await DisplayAlert("Alert", "Start and end time should not be same", "Ok");
                }
                else
                {
                    if (startTimeSpan > endTimeSpan)
                    {
                        await DisplayAlert("Alert", "Please select end time greater than start time for shift", "Ok");
                    }
                    else
                    {
                        await ChangeShiftTiming(strTimeStart.ToString(),strTimeEnd.ToString());
                    }

                    
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace }, { "Exception Function ", "ChangeShiftTime" }, });
            }
        }
        /// <summary>
        /// Replaces the application's main page, discarding this page's navigation stack.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.MainPage = new Home.profileHome();
        }
        /// <summary>
        /// Response shape with a code, a message and a caregiver list. The update calls below reuse
        /// it just to read the code and message.
        /// </summary>
        public class ResponseGetAllCG
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }

            public CGList[] list { get; set; }
        }
        public class CGList
        {
            public string firstName { get; set; }
            public string lastName { get; set; }
            public string clientIdentifier { get; set; }
            public string uuid { get; set; }
        }
        /// <summary>
        /// Requests the caregivers available for the selected shift's location and time window. On
        /// "102" it refills the paired name and uuid lists and binds the names to cg_Picker. It
        /// hides the indicator on every outcome but never shows it.
        /// </summary>
        public async Task GetAllCG()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("clientLocation", clientLocationId[Settings.indexOfClientForShifts]);
                    // The clientId key is filled from Settings.EmployeUUID, not from
                    // selectedClientId.
                    data.Add("clientId", Settings.EmployeUUID);
                    data.Add("startDateTime", startTimeDate[Settings.indexOfClientForShifts]);
                    data.Add("endDateTime", endTimeDate[Settings.indexOfClientForShifts]);
                    var response = await client.PostAsync("https://api.shiftnotes.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getAvailableCaregiverList", new StringContent(data.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    ResponseGetAllCG jsonResponse = JsonConvert.DeserializeObject<ResponseGetAllCG>(content);
                    var responseCode = jsonResponse.responseCode;

                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Message ", jsonResponse.responseCode }, { "Response Code ", jsonResponse.responseMessage }, { "Response WS ", "CaregiverContactInformation/getAvailableCaregiverList" }, });

                    if (responseCode.Equals("102"))
                    {
                        // Both lists are cleared together and filled in one loop, so position k in
                        // each still refers to the same caregiver.
                        nameList.Clear();
                        uuIdsList.Clear();
                        foreach (CGList details in jsonResponse.list)
                        {
                            nameList.Add(details.lastName+", "+details.firstName);
                            uuIdsList.Add(details.uuid);
                        }
                        cg_Picker.ItemsSource = nameList;
                    }
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace }, });
            }
        }
        /// <summary>
        /// Looks up the uuid paired with the chosen position. With nothing chosen SelectedIndex is
        /// -1, so the lookup throws and the catch logs it.
        /// </summary>
        private void selectCGPicker(object sender, EventArgs e)
        {
            try
            {
                var data = uuIdsList[cg_Picker.SelectedIndex];
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace }, });
            }
        }
        /// <summary>
        /// With no selection SelectedItem is null, so ToString throws, and the catch logs it and
        /// closes the picker and overlay. The alert branch runs only for an item whose text is
        /// blank.
        /// </summary>
        private async void SaveCG_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(cg_Picker.SelectedItem.ToString()))
                {
                    var data = uuIdsList[cg_Picker.SelectedIndex];
                   
                }
                else
                {
                    await DisplayAlert("Alert", "Please select a caregiver", "Ok");
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception ", ex.StackTrace }, });
                stackPicker.IsVisible = false;
                overlay1.IsVisible = false;
            }
        }
        /// <summary>
        /// Reassigns the selected appointment to the "openShift" caregiver marker. On "102" it
        /// confirms, closes the panels, clears layout and reloads the day. The reload is not
        /// awaited and hides the indicator itself when done. Other codes only hide the indicator
        /// and leave the panels open; exceptions also close the picker and overlay.
        /// </summary>
        public async Task CallSaveCG()
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;
            try
            {
                using (var client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("loginUUID", Settings.EmployeUUID);
                    data.Add("caregiverUUID", "openShift");
                    data.Add("appointmentId", strAppointmentId[Settings.indexOfClientForShifts]);
                    var response = await client.PostAsync("https://api.shiftnotes.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/updateCaregiverOfShiftByNotesApp", new StringContent(data.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    ResponseGetAllCG jsonResponse = JsonConvert.DeserializeObject<ResponseGetAllCG>(content);
                    var responseCode = jsonResponse.responseCode;
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Message ", jsonResponse.responseCode }, { "Response Code ", jsonResponse.responseMessage }, { "Response WS ", "ShiftForNotes/updateCaregiverOfShiftByNotesApp" }, });
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Open shift created successfully", "Ok");
                        stackPicker.IsVisible = false;
                        overlay1.IsVisible = false;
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
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email",Settings.Email},{"Exception Message ",ex.Message },{ "Exception ",ex.StackTrace},});
                stackPicker.IsVisible = false;
                overlay1.IsVisible = false;
            }
        }
        /// <summary>
        /// Sends the new start and end for the selected appointment and its caregiver, closing the
        /// time overlay before the request. On "102" it awaits a full reload before hiding the
        /// indicator, "109" reports the caregiver as unavailable, and other codes show a generic
        /// failure. Indicator and overlay end hidden on the success and exception paths alike.
        /// </summary>
        public async Task ChangeShiftTiming(string timeStart,string endTime)
        {
            try
            {
                overlayChangeTime.IsVisible = false;
                actIndicator2.IsRunning = true;
                actIndicator2.IsVisible = true;
                indicatorLayout.IsVisible = true;
                using (var client = new HttpClient())
                {
                    JObject data = new JObject();
                    data.Add("jwtToken", Settings.SessionId);
                    data.Add("loginUUID", Settings.EmployeUUID);
                    data.Add("appointmentId", strAppointmentId[Settings.indexOfClientForShifts]);
                    data.Add("startDate", timeStart);
                    data.Add("endDate", endTime);
                    data.Add("caregiverUUID", strCaregiverId[Settings.indexOfClientForShifts]);
                    var response = await client.PostAsync("https://api.shiftnotes.example/WebServices-0.0.1-SNAPSHOT/api/NotesShiftWS/updateShiftForNotes", new StringContent(data.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();
                    string content = await response.Content.ReadAsStringAsync();
                    ResponseGetAllCG jsonResponse = JsonConvert.DeserializeObject<ResponseGetAllCG>(content);
                    var responseCode = jsonResponse.responseCode;
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Message ", jsonResponse.responseCode }, { "Response Code ", jsonResponse.responseMessage }, { "Response WS ", "NotesShiftWS/updateShiftForNotes" }, });
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data saved successfully", "Ok");
                        // Cleared first because CallServiceGetData only appends frames.
                        layout.Children.Clear();
                        await CallServiceGetData();
                    }
                    else if (responseCode.Equals("109"))
                    {
                        await DisplayAlert("Message", "Caregiver is unavailable for given time.", "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved, please try again later.", "Ok");
                    }
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                    overlayChangeTime.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;
                overlayChangeTime.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception Message ", ex.Message }, { "Exception  ", ex.StackTrace }, { "Exception Function ", "ChangeShiftTiming" }, });
            }
        }
        /// <summary>
        /// The push is not awaited, so only exceptions thrown before it returns reach this catch.
        /// </summary>
        private void BtnApprove_Clicked(object sender, EventArgs e)
        {
            try
            {           
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Approve Button", new Segment.Model.Properties() { { "User Email", Settings.Email } });

                Navigation.PushAsync(new Approve_TimeSheet(selectedClientId, strClientName));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Opens the notifications page on top of this one.
        /// </summary>
        private void ClickNotifications(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Notifications.Notification_Form());
        }

        /// <summary>
        /// Closes every panel and overlay the page can show, returning to the plain shift list.
        /// </summary>
        private async void remindLater(object sender, EventArgs e)
        {
            
                overlay1.IsVisible = false;
                stackBtns1.IsVisible = false;
                stackPicker.IsVisible = false;
            overlayChangeTime.IsVisible = false;
           
        }
    }
}
