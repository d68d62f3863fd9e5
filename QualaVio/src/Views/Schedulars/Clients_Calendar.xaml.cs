/*
 * Shows one client's shifts on a month calendar and lets the user move between months and open a
 * day's shift details. The constructor wires the schedule's events and records the current month's
 * first and last day. OnAppearing then calls CallServiceGetData for the tracked month, which posts
 * a JSON request, turns each returned shift into a coloured ScheduleAppointment and binds the
 * shared appointmentCollection to the schedule. Month swipes go through
 * Schedule_VisibleDatesChangedEvent, which moves currentMonthStartDate one month forward or back
 * and fetches again. The schedule's load events build custom inline rows, and tapping a row opens
 * Client_ShiftDetails for that appointment's date.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Segment.Model;
using Segment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Syncfusion.SfSchedule.XForms;
using QualaVio.Views.Notifications;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Views.Home;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Clients_Calendar : ContentPage
    {
        public partial class Meeting
        {
            public string EventName { get; set; }

            /// <summary>
            /// Schedule_OnAppointmentLoadedEvent compares the dates of From and To to decide
            /// whether a Meeting spans more than one calendar day.
            /// </summary>
            public DateTime From { get; set; }

            public DateTime To { get; set; }

            public string RecurrenceRule { get; set; }
            public Color Color { get; set; }
        }

        /// <summary>
        /// The constructor fills both values. selectedClientId is sent as "uuid" in the shift
        /// request, and both values are passed on to Client_ShiftDetails.
        /// </summary>
        private string strClientName = "", selectedClientId = "";
        /// <summary>
        /// Shared by every fetch and bound to schedule.DataSource. Month changes clear it, and
        /// CallServiceGetData clears it only while firstLoadTime is set, so otherwise new shifts
        /// are appended to what is already there.
        /// </summary>
        ScheduleAppointmentCollection appointmentCollection = new ScheduleAppointmentCollection();
        /// <summary>
        /// Static, so the value toggled by CheckBoxBtn_Tapped is shared by every instance of this
        /// page.
        /// </summary>
        public static bool wholeDayMarked = false;
        /// <summary>
        /// First day of the month being shown. OnAppearing treats default(DateTime) as meaning no
        /// month has been chosen yet.
        /// </summary>
        DateTime currentMonthStartDate;
        DateTime currentMonthEndDate;
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        /// <summary>
        /// Set to true by the constructor and by OnAppearing. CallServiceGetData uses it to clear
        /// the collection before loading, and only its failure path sets it back to false.
        /// </summary>
        bool firstLoadTime = true;
        /// <summary>
        /// Lets the first VisibleDatesChanged event, raised when the schedule first appears, set
        /// the month label without shifting the tracked month.
        /// </summary>
        bool isFirstTime = true;
        /// <summary>
        /// Hidden by default. Image_Edit_Tapped shows it, while CancelBtn_Clicked and each fetch
        /// hide it again.
        /// </summary>
        Frame frame = new Frame
        {
            HasShadow = false,
            IsVisible = false,
            BorderColor = Color.Black
        };

        /// <summary>
        /// Runs each time the page becomes visible, including after returning from a pushed page.
        /// It reloads the month already being tracked instead of jumping back to today.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                firstLoadTime = true;
                DateTime today = DateTime.Now;
                // The parameterless constructor never sets currentMonthStartDate, so that path
                // falls back to the first of the current month. Otherwise the month the user
                // navigated to is kept.
                DateTime monthStartDate = currentMonthStartDate == default(DateTime) ? new DateTime(today.Year, today.Month, 1) : currentMonthStartDate;
                // This is the last day of the tracked month. For example, Jan 1 gives Feb 1 minus
                // one day, which is Jan 31.
                DateTime monthEndDate = monthStartDate.AddMonths(1).AddDays(-1);
                DateTime parsedStartDate = DateTime.Parse(monthStartDate.ToString());
                // The service takes dates as month-day-year with leading zeros. For example, month
                // 3, day 1 becomes "03-01-" followed by the four-digit year.
                string formattedStartDate = monthStartDate.ToString("MM-dd-yyyy");
                currentMonthStartDate = monthStartDate;
                currentMonthEndDate = monthEndDate;
                DateTime parsedEndDate = DateTime.Parse(monthEndDate.ToString());
                string formattedEndDate = monthEndDate.ToString("MM-dd-yyyy");

                // The Task is not awaited because OnAppearing is void. Failures inside the fetch
                // are handled by CallServiceGetData's own catch.
                CallServiceGetData(formattedStartDate, formattedEndDate);
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// The client name and id are stored before the page is built. The month range is computed
        /// here, but no fetch happens, because loading is left to OnAppearing.
        /// </summary>
        public Clients_Calendar(string clientName, string selectedClientId)
        {
            strClientName = clientName;
            this.selectedClientId = selectedClientId;
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Client's Calendar Screen", new Properties {
            { "type", "QualaVio App" }
            });
            schedule.VisibleDatesChangedEvent += Schedule_VisibleDatesChangedEvent;
            schedule.MonthInlineAppointmentTapped += Schedule_MonthInlineAppointmentTapped;
            schedule.CellLongPressed += Schedule_CellLongPressed;
            schedule.OnAppointmentLoadedEvent += Schedule_OnAppointmentLoadedEvent;
            schedule.OnMonthInlineAppointmentLoadedEvent += Schedule_OnMonthInlineAppointmentLoadedEvent;
            schedule.OnMonthInlineLoadedEvent += Schedule_OnMonthInlineLoadedEvent;
            firstLoadTime = true;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            // A height of zero hides the schedule's built-in header. Month_Button carries the
            // month name instead and is updated in the visible-dates handler.
            schedule.HeaderHeight = 0;
            DateTime today = DateTime.Now;
            DateTime monthStartDate = new DateTime(today.Year, today.Month, 1);
            DateTime monthEndDate = monthStartDate.AddMonths(1).AddDays(-1);
            DateTime parsedStartDate = DateTime.Parse(monthStartDate.ToString());
            string formattedStartDate = monthStartDate.ToString("MM-dd-yyyy");
            // Setting these here means OnAppearing finds a non-default start date and keeps this
            // month.
            currentMonthStartDate = monthStartDate;
            currentMonthEndDate = monthEndDate;
            DateTime parsedEndDate = DateTime.Parse(monthEndDate.ToString());
            string formattedEndDate = monthEndDate.ToString("MM-dd-yyyy");


        }

        /// <summary>
        /// No schedule handlers are attached and both ids stay empty, so month swipes on a page
        /// built this way do not trigger a new fetch.
        /// </summary>
        public Clients_Calendar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Works out the swipe direction by checking whether the new visible dates include the 1st
        /// of the month after the tracked one. If they do, the month moves forward. Any other
        /// change is treated as a move back one month. The tracked month is then reloaded from the
        /// service.
        /// </summary>
        private async void Schedule_VisibleDatesChangedEvent(object sender, VisibleDatesChangedEventArgs e)
        {
            try
            {
                if (!isFirstTime)
                {
                    List<DateTime> currentVisibleDates = e.visibleDates;
                    bool monthChanged = false;
                    // currentMonthStartDate is always a 1st, so visibleMonth is the 1st of the
                    // next month. If the tracked month is M, the check below looks for day 1 of
                    // month M+1.
                    DateTime visibleMonth = currentMonthStartDate.AddMonths(1);
                    for (int cd = 0; cd < currentVisibleDates.Count; cd++)
                    {
                        // Day and Month are compared separately and the year is ignored. The 1st
                        // of the next month matches whatever year the visible dates show.
                        if (currentVisibleDates[cd].Day == visibleMonth.Day)
                        {
                            if (currentVisibleDates[cd].Month == visibleMonth.Month)
                            {
                                monthChanged = true;
                                break;
                            }
                        }
                    }

                    if (monthChanged)
                    {
                        currentMonthStartDate = currentMonthStartDate.AddMonths(1);
                        Month_Button.Text = currentMonthStartDate.ToString("MMMM yyyy");
                        currentMonthEndDate = currentMonthStartDate.AddMonths(1).AddDays(-1);
                        // Cleared before fetching so the previous month's shifts don't stay on the
                        // calendar. CallServiceGetData clears only on first load.
                        appointmentCollection.Clear();
                        await CallServiceGetData(currentMonthStartDate.ToString("MM-dd-yyyy"), currentMonthEndDate.ToString("MM-dd-yyyy"));

                    }
                    else
                    {
                        currentMonthStartDate = currentMonthStartDate.AddMonths(-1);
                        Month_Button.Text = currentMonthStartDate.ToString("MMMM yyyy");
                        currentMonthEndDate = currentMonthStartDate.AddMonths(1).AddDays(-1);
                        appointmentCollection.Clear();
                        await CallServiceGetData(currentMonthStartDate.ToString("MM-dd-yyyy"), currentMonthEndDate.ToString("MM-dd-yyyy"));

                    }
                }
                else
                {
                    // The data for the first visible month has already been requested by
                    // OnAppearing, so this first event only sets the label.
                    isFirstTime = false;
                    Month_Button.Text = currentMonthStartDate.ToString("MMMM yyyy");
                }

            }
            catch (Exception ea)
            {

            }
        }

        private void Schedule_CellLongPressed(object sender, CellTappedEventArgs e)
        {

        }

        /// <summary>
        /// Replaces the default view with a Button only for Meeting appointments. Appointments
        /// added by CallServiceGetData are ScheduleAppointment instances and keep the default view
        /// here.
        /// </summary>
        public void Schedule_OnAppointmentLoadedEvent(object sender, AppointmentLoadedEventArgs args)
        {
            if (args.appointment != null && args.appointment is Meeting)
            {
                // Compares calendar dates and ignores times. A Meeting that ends after midnight
                // counts as multi-day, while one that starts and ends on the same day keeps the
                // default view.
                if (((args.appointment as Meeting).To.Date) > (args.appointment as Meeting).From.Date)
                {
                    Button cusButton = new Button();
                    cusButton.Image = "Meeting.png";
                    cusButton.BackgroundColor = (Color)(args.appointment as Meeting).Color;
                    cusButton.Text = (args.appointment as Meeting).EventName;
                    args.view = cusButton;
                }
            }
        }

        /// <summary>
        /// Reverses Image_Edit_Tapped and also hides the loading indicator and its label.
        /// </summary>
        void CancelBtn_Clicked(object sender, EventArgs e)
        {
            frame.IsVisible = false;
            overlay.IsVisible = false;
            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
        }

        private void Schedule_OnMonthInlineLoadedEvent(object sender, MonthInlineLoadedEventArgs e)
        {
            // Sets the format string used for the start and end times of inline appointments.
            e.monthInlineViewStyle.TimeTextFormat = "MMM d, hh:mm:a";
            ObservableCollection<ScheduleAppointment> app = e.appointments;
        }

        /// <summary>
        /// Opens shift details for the tapped appointment's date, formatted as year-month-day.
        /// Analytics errors are caught separately, so a tracking failure does not block navigation.
        /// </summary>
        public async void Schedule_MonthInlineAppointmentTapped(object sender, MonthInlineAppointmentTappedEventArgs e)
        {
            try
            {
                ScheduleAppointment appointment = e.Appointment as ScheduleAppointment;
                try
                {
                    try
                    {
                        Analytics.Client.Track(Settings.MobilePhone, "Click on Date on Client Calendar Screen", new Properties {
                        { "User Email", Settings.Email },
                        { "Shift Date ", appointment.StartTime.ToString("yyyy-MM-dd")}
                    });
                    }
                    catch (Exception ale)
                    {
                        Console.WriteLine("Exception in Analytics line no 722 in Calendar Screen" +ale);
                    }
                    // Passes the stored client name and id, together with the appointment's start
                    // date, to the details page.
                    await Navigation.PushAsync(new Client_ShiftDetails(strClientName, selectedClientId, appointment.StartTime.ToString("yyyy-MM-dd")));
                }
                catch (Exception ea)
                {

                }
            }
            catch (Exception ea)
            {
                // Only failures outside the inner try reach this catch, and it records them in
                // analytics without showing anything to the user.
                Analytics.Client.Track(Settings.MobilePhone, "Exception in Click on Date on Calendar Screen", new Properties {
                        { "User Email", Settings.Email },
                        { "Exception", ea.StackTrace}
                    });
            }

        }

        /// <summary>
        /// Builds a custom inline row with a column of start and end times, a 5-wide bar in the
        /// appointment's colour, a subject column and, for multi-day shifts, a moon icon. iOS uses
        /// fixed sizes and negative margins, while other platforms use natural sizes.
        /// </summary>
        private void Schedule_OnMonthInlineAppointmentLoadedEvent(object sender, MonthInlineAppointmentLoadedEventArgs e)
        {
            try
            {
                Button cusButton = new Button();
                cusButton.ImageSource = "moon_night.png";
                cusButton.BackgroundColor = (Color)(e.appointment as ScheduleAppointment).Color;
                cusButton.Text = (e.appointment as ScheduleAppointment).Subject;
                // The local named schedule hides the page's schedule field inside this method, so
                // every later use of schedule here means the appointment.
                ScheduleAppointment schedule = e.appointment as ScheduleAppointment;
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    StackLayout starckLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = 5
                    };
                    StackLayout notificationLayout = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill
                    };
                    StackLayout checkBoxLayout = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                    Label lblStart = new Label { Text = schedule.StartTime.ToString("MMM dd, hh:mm tt"), WidthRequest = 150, HeightRequest = 15 };
                    lblStart.FontSize -= 2;
                    Label lblEnd = new Label { Text = schedule.EndTime.ToString("MMM dd, hh:mm tt"), WidthRequest = 150, HeightRequest = 16 };
                    lblEnd.FontSize -= 2;
                    notificationLayout.Children.Add(lblStart);
                    notificationLayout.Children.Add(lblEnd);
                    Label lbl2 = new Label { Text = schedule.Subject, TextColor = Color.Black, WidthRequest = 200, HeightRequest = 20 };
                    lbl2.FontSize -= 1;
                    checkBoxLayout.Children.Add(lbl2);
                    try
                    {
                        // A subject containing '*' marks an unavailable entry. "A*B" gives
                        // subArray[1] = "B", so the label becomes "Unavailable", a newline, then
                        // "A", and the layout is tagged "IsUnavailable". Without '*', subArray[1]
                        // throws, the catch swallows it and the plain subject stays.
                        string[] subArray = schedule.Subject.Split('*');
                        string unavailableMark = subArray[1];
                        lbl2.Text = "Unavailable" + '\n' + subArray[0];
                        starckLayout.ClassId = "IsUnavailable";
                    }
                    catch (Exception e00)
                    {
                    }
                    // On iOS the -20 left margin pulls the colour bar back over the edge of the
                    // fixed-width time column.
                    BoxView cBox = new BoxView
                    {
                        WidthRequest = 5,
                        Margin = new Thickness(-20, 0, 0, 0),
                        VerticalOptions = LayoutOptions.Fill,
                        Color = schedule.Color
                    };

                    starckLayout.Children.Add(notificationLayout);
                    starckLayout.Children.Add(cBox);
                    starckLayout.Children.Add(checkBoxLayout);
                    // Same date-only rule as Schedule_OnAppointmentLoadedEvent: the icon appears
                    // when the shift ends on a later calendar day than it starts.
                    if (schedule.EndTime.Date > schedule.StartTime.Date)
                    {
                        // The -60 left margin places the 16×16 icon back over the end of the
                        // subject column instead of after it.
                        Image img = new Image
                        {
                            Source = "moon_night.png",
                            WidthRequest = 16,
                            HeightRequest = 16,
                            Margin = new Thickness(-60, 0, 0, 0)
                        };

                        starckLayout.Children.Add(img);
                    }

                    e.view = starckLayout;
                }
                else
                {
                    StackLayout starckLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = 0
                    };
                    StackLayout notificationLayout = new StackLayout
                    {
                        Padding = new Thickness(0, 0, 0, 5),
                        VerticalOptions = LayoutOptions.Center
                    };
                    StackLayout checkBoxLayout = new StackLayout
                    {
                        Padding = 0
                    };
                    Label lblStart = new Label { Text = schedule.StartTime.ToString("MMM dd, hh:mm tt") };
                    lblStart.FontSize += 1;
                    Label lblEnd = new Label { Text = schedule.EndTime.ToString("MMM dd, hh:mm tt") };
                    lblEnd.FontSize += 1;
                    notificationLayout.Children.Add(lblStart);
                    notificationLayout.Children.Add(lblEnd);
                    Label lbl2 = new Label { Text = schedule.Subject, TextColor = Color.Black };
                    lbl2.FontSize += 1;
                    checkBoxLayout.Children.Add(lbl2);
                    try
                    {
                        // Same '*' rule as the iOS branch: a subject without '*' throws on
                        // subArray[1] and keeps its original text.
                        string[] subArray = schedule.Subject.Split('*');
                        string unavailableMark = subArray[1];
                        lbl2.Text = "Unavailable" + '\n' + subArray[0];
                        starckLayout.ClassId = "IsUnavailable";
                    }
                    catch (Exception e40)
                    {
                    }
                    BoxView cBox = new BoxView
                    {
                        WidthRequest = 5,
                        VerticalOptions = LayoutOptions.Fill,
                        Color = schedule.Color
                    };

                    starckLayout.Children.Add(notificationLayout);
                    starckLayout.Children.Add(cBox);
                    starckLayout.Children.Add(checkBoxLayout);
                    if (schedule.EndTime.Date > schedule.StartTime.Date)
                    {
                        // Off iOS the icon simply follows the subject column, offset 10 to the
                        // right.
                        Image img = new Image() { Source = "moon_night.png", Margin = new Thickness(10, 0, 0, 0) };

                        starckLayout.Children.Add(img);
                    }

                    e.view = starckLayout;
                }

            }
            catch (Exception e5)
            {
            }
        }

        /// <summary>
        /// Expects the sender to be a StackLayout whose first child is an Image and whose second
        /// child is a Label. The image is toggled between the checked and unchecked files, and
        /// wholeDayMarked is set to match. If the sender is not such a layout, the cast throws and
        /// the catch treats the sender as an Image.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                Label siteLocation = (Label)((StackLayout)sender).Children[1];

                Image checkBox = (Image)((StackLayout)sender).Children[0];
                // A FileImageSource's ToString returns "File: " followed by the file name, so the
                // comparison needs that prefix. A source of any other kind matches neither branch
                // and nothing changes.
                if (checkBox.Source.ToString().Equals("File: check_box_Unchecked.png"))
                {
                    checkBox.Source = "check_box_Checked.png";
                    wholeDayMarked = true;
                }
                else if (checkBox.Source.ToString().Equals("File: check_box_Checked.png"))
                {
                    checkBox.Source = "check_box_Unchecked.png";
                    wholeDayMarked = false;
                }
            }
            catch (Exception f)
            {
                Image checkBox = (Image)sender;
                if (checkBox.ClassId.Equals("diagnosis"))
                {
                }
                else if (checkBox.ClassId.Equals("devices"))
                {
                }
            }

        }

        /// <summary>
        /// Shows the overlay, posts the login id, client id and date range, and requires a
        /// successful HTTP status. A response code of "102" means the list holds shifts, which are
        /// sorted, converted to coloured appointments and bound to the schedule. Any other code
        /// shows an alert. Network, status or parse failures go to the outer catch, which hides the
        /// overlay and records the error.
        /// </summary>
        public async Task CallServiceGetData(string sDates, string eDates)
        {
            frame.IsVisible = false;
            overlay.IsVisible = true;
            indicator.IsVisible = true;
            loadingLabel.IsVisible = true;
            // Only while firstLoadTime is set. Month changes clear the collection themselves
            // before calling this method.
            if (firstLoadTime)
            {
                appointmentCollection.Clear();
            }
            try
            {
                using (var client = new HttpClient())
                {
                    JObject clickForShift = new JObject();
                    clickForShift.Add("loginUUID", Settings.EmployeUUID);
                    clickForShift.Add("uuid", selectedClientId);
                    clickForShift.Add("fromDate", sDates);
                    clickForShift.Add("toDate", eDates);
                    // stringData is used only in the analytics event. The request body is built
                    // separately from clickForShift.ToString() and holds the same JSON fields.
                    var stringData = JsonConvert.SerializeObject(clickForShift);
                    var response = await client.PostAsync("https://api.shiftplanner.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/getShiftForClientByDates", new StringContent(clickForShift.ToString(), Encoding.UTF8, "application/json"));
                    // A non-success status throws here, skips the alert and lands in the outer
                    // catch.
                    response.EnsureSuccessStatusCode();
                    var stringResponse = await response.Content.ReadAsStringAsync();
                    JsonResponseClientShifts jsonResponse = JsonConvert.DeserializeObject<JsonResponseClientShifts>(stringResponse);
                    string resCode = jsonResponse.responseCode;
                    try
                    {
                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS ShiftForNotes/getShiftForClientByDates", new Properties {
                        { "User Email", Settings.Email},
                        { "Response Message ", jsonResponse.responseCode},
                        { "Response Code ", jsonResponse.responseMessage},
                        { "Response ", stringResponse},
                        {"Request ", stringData}
                        });
                    }
                    catch (Exception ae)
                    {
                        Console.WriteLine("Exception in Analytics line no 498 in Calendar Screen" + ae);
                    }

                    // Only "102" is handled as a list of shifts. Every other code shows the "No
                    // appointments found" alert.
                    if (resCode.Equals("102"))
                    {
                        // The sort key is the raw start-date string, so shifts are ordered by text
                        // and not by parsed date.
                        jsonResponse.list = jsonResponse.list.OrderBy(o => o.StartAppointmentDate).ToArray();
                        try
                        {
                            foreach (Clients_ShiftsList responseObject in jsonResponse.list)
                            {
                                ScheduleAppointment Calendardata = new ScheduleAppointment();
                                try
                                {
                                    // If either string fails to parse, the catch only records the
                                    // error. StartTime and EndTime then keep their defaults, and
                                    // the appointment is still added below.
                                    var expDT1 = DateTime.Parse(responseObject.StartAppointmentDate);
                                    var expDT2 = DateTime.Parse(responseObject.EndAppointmentDate);
                                    Calendardata.StartTime = expDT1;
                                    Calendardata.EndTime = expDT2;
                                }
                                catch (Exception exdt)
                                {
                                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "User Email", Settings.Email },{ "Exception", exdt.StackTrace}
                                    , { "Exception Message", exdt.Message},{ "Exception Line no", "520- expDTParse"}});
                                }
                                try
                                {
                                    var dt = Calendardata.StartTime;
                                }
                                catch (Exception exdt)
                                {
                                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "User Email", Settings.Email }, { "Exception", exdt.StackTrace}
                                    , { "Exception Message", exdt.Message},{ "Exception Line no", "528- expDTParse1" }});
                                }

                                // Colour rules: "Complete" gives light green. "Cancel" gives a
                                // fixed hex colour when CancelBy is "Caregiver" and medium purple
                                // otherwise. "Pending", any other status or an empty status stays
                                // blue.
                                Calendardata.Color = Color.Blue;
                                if (!string.IsNullOrWhiteSpace(responseObject.Status))
                                {
                                    if (responseObject.Status.Equals("Complete"))
                                    {
                                        Calendardata.Color = Color.LightGreen;
                                    }
                                    else if (responseObject.Status.Equals("Cancel"))
                                    {
                                        if ("Caregiver".Equals(responseObject.CancelBy))
                                        {
                                            Calendardata.Color = Color.FromHex("#ff8e7c");
                                        }
                                        else
                                        {
                                            Calendardata.Color = Color.MediumPurple;
                                        }
                                    }
                                    else if (responseObject.Status.Equals("Pending"))
                                    {
                                        Calendardata.Color = Color.Blue;
                                    }
                                }

                                // A non-empty FirstName overrides "Open Shift". If FirstName is
                                // "A" and LastName is null, concatenation gives "A " with a
                                // trailing space. With neither value, Subject keeps its default.
                                if (!string.IsNullOrWhiteSpace(responseObject.EmployeeId))
                                    if (responseObject.EmployeeId.Equals("openShift"))
                                    {
                                        Calendardata.Subject = "Open Shift";
                                    }
                                if (!string.IsNullOrWhiteSpace(responseObject.FirstName))
                                {
                                    Calendardata.Subject = responseObject.FirstName + " " + responseObject.LastName;
                                }
                                appointmentCollection.Add(Calendardata);
                            }

                            try
                            {
                                // The same collection instance is reassigned after each fetch.
                                schedule.DataSource = appointmentCollection;
                            }
                            catch (Exception se)
                            {
                                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                            { "User Email", Settings.Email},
                            { "Exception Message ", se.Message},
                            { "Exception ", se.StackTrace},
                            { "Exception DataSource", "Data not set on schedule"}
                        });
                            }

                            overlay.IsVisible = false;
                        }
                        catch (Exception e_response)
                        {
                            overlay.IsVisible = false;
                            Analytics.Client.Track(Settings.MobilePhone, "Exception in WS ShiftForNotes/getShiftForClientByDates", new Properties {
                            { "User Email", Settings.Email },
                            { "Exception Message ", e_response.Message},
                            { "Exception ", e_response.StackTrace},
                            { "Schedule Count ", appointmentCollection.Count}
                        });
                        }
                    }
                    else
                    {
                        overlay.IsVisible = false;
                        // Month_Button holds the month name followed by the year, so Split(' ')[0]
                        // keeps only the month name for the alert.
                        await DisplayAlert("Message", "No appointments found for " + Month_Button.Text.Split(' ')[0], "Ok");
                    }
                }
            }
            catch (Exception ea)
            {
                overlay.IsVisible = false;
                try {
                    Analytics.Client.Track(Settings.MobilePhone, "Exception in WS ShiftForNotes/getShiftForClientByDates", new Properties {
        { "User Email", Settings.Email },
        { "Exception Message ", ea.Message},
        { "Exception ", ea.StackTrace}
        });
                }
                catch(Exception ale)
                {
                    Console.WriteLine("Exception in Analytics line no 648 in Calendar Screen" + ale);
                }

                // After a failed first load, firstLoadTime is cleared so later fetches stop
                // clearing the collection, and all loading visuals are hidden.
                if (firstLoadTime)
                {
                    firstLoadTime = false;
                    frame.IsVisible = false;
                    overlay.IsVisible = false;
                    indicator.IsVisible = false;
                    loadingLabel.IsVisible = false;
                }
            }
        }

        void Image_Edit_Tapped(object sender, EventArgs e)
        {
            // Shows the frame on the overlay without the loading indicator or its label.
            frame.IsVisible = true;
            overlay.IsVisible = true;
            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
        }

        void OnClick(object sender, EventArgs e)
        {
            // Replacing MainPage swaps the whole root page, so the current navigation stack is
            // dropped.
            Application.Current.MainPage = new profileHome();
        }

        void ClickNotifications(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before navigation completes.
            Navigation.PushAsync(new Notification_Form());
        }
    }
}
