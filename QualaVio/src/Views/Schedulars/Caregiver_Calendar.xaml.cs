/*
 * Shows a month calendar of caregiver shifts for one client: it posts the month's date range to a
 * shift service, turns each returned shift into a coloured schedule appointment, and replaces the
 * schedule's inline row views with custom layouts. OnAppearing and
 * Schedule_VisibleDatesChangedEvent both work out the month range and call CallServiceGetData,
 * which fills appointmentCollection and binds it to the schedule. currentMonthStartDate and
 * currentMonthEndDate hold the month being shown between these calls. The overlay, indicator and
 * loading label are switched on when a load starts and off when it fails or gets a reply. Tapping
 * an inline appointment opens the shift details page for that day.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Syncfusion.SfSchedule.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using QualaVio.Utils;
using QualaVio.Views.Notifications;
using QualaVio.Views.Home;

namespace QualaVio.Views.Schedulars
{
    public partial class Caregiver_Calendar : ContentPage
    {
        public partial class Meeting 
        {
            /// <summary>
            /// Schedule_OnAppointmentLoadedEvent builds a view only for Meeting objects; the
            /// appointments CallServiceGetData builds are ScheduleAppointment instances, so they
            /// take that handler's early return.
            /// </summary>
            public string EventName { get; set; }
            public DateTime From { get; set; }
            public DateTime To { get; set; }
            public string RecurrenceRule { get; set; }
            public Color Color { get; set; }
        }

        /// <summary>
        /// Shape of the shift service reply; list is read only when responseCode is "102".
        /// </summary>
        public class Res_CaregiverModel
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public CaregiverList[] list { get; set; }
        }

        /// <summary>
        /// Every field arrives as a string; this page reads only the two date strings, Status,
        /// CancelBy, FirstName and LastName.
        /// </summary>
        public class CaregiverList
        {
            public string CaregiverRate { get; set; }
            public string Recurrence { get; set; }
            public string Status { get; set; }
            /// <summary>
            /// Used unparsed as the sort key and then parsed with DateTime.Parse, so its format
            /// must suit both the device culture and string ordering.
            /// </summary>
            public string StartAppointmentDate { get; set; }
            public string EndAppointmentDate { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string UUID { get; set; }
            public string PatientIdentifier { get; set; }
            public string AllDay { get; set; }
            public string ShiftId { get; set; }
            public string Patient { get; set; }
            public string Id { get; set; }
            public string ClientLocationId { get; set; }
            public string BillRate { get; set; }
            public string PayRate { get; set; }
            public string HomePhone { get; set; }
            public string Address { get; set; }
            public string City { get; set; }
            public string CallTypeCode { get; set; }
            public string ShiftType { get; set; }
            public string CallType { get; set; }
            public string IsHoliday { get; set; }
            public string WagesId { get; set; }
            public string CarePlanId { get; set; }
            public string CarePlanName { get; set; }
            public string WageName { get; set; }
            public string ImgUrl { get; set; }
            /// <summary>
            /// Read only when Status is "Cancel"; a null value there counts as not cancelled by the
            /// caregiver.
            /// </summary>
            public string CancelBy { get; set; }
        }

        /// <summary>
        /// Sent as "uuid" in each request and passed on to Caregiver_ShiftDetails when a shift is
        /// tapped.
        /// </summary>
        string selectedClientId;
        /// <summary>
        /// The same collection instance is cleared, refilled and set again as the schedule's
        /// DataSource on each load, so appointments from an earlier month are gone once a load
        /// clears it.
        /// </summary>
        private ScheduleAppointmentCollection appointmentCollection = new ScheduleAppointmentCollection();
        /// <summary>
        /// Static, so its value is shared by every instance of this page; CheckBoxBtn_Tapped sets
        /// it when the checkbox image changes.
        /// </summary>
        public static bool wholeDayMarked;
        /// <summary>
        /// Always the 1st of the tracked month once set; default(DateTime) means no month has been
        /// chosen yet, which OnAppearing checks to fall back to the current month.
        /// </summary>
        private DateTime currentMonthStartDate;
        /// <summary>
        /// Last day of the tracked month, always recomputed from currentMonthStartDate plus one
        /// month minus one day.
        /// </summary>
        private DateTime currentMonthEndDate;
        /// <summary>
        /// Its Tapped event is handled by CheckBoxBtn_Tapped, which expects the tapped view to be a
        /// StackLayout holding an Image then a Label.
        /// </summary>
        private TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        /// <summary>
        /// Decides whether CallServiceGetData clears the collection first; its outer catch sets it
        /// to false.
        /// </summary>
        private bool firstLoadTime = true;
        /// <summary>
        /// Lets Schedule_VisibleDatesChangedEvent skip its first call, which comes from the
        /// schedule's initial display rather than from the user changing months.
        /// </summary>
        private bool isFirstTime = true;
        /// <summary>
        /// Built in code and hidden at start; Image_Edit_Tapped shows it and CancelBtn_Clicked
        /// hides it again.
        /// </summary>
        private Frame frame = new Frame() { HasShadow = false, IsVisible = false, BorderColor = Color.Black };

        /// <summary>
        /// Only this constructor hooks the schedule events, so month navigation, custom inline
        /// views and taps on shifts work only on pages built with a client id.
        /// </summary>
        public Caregiver_Calendar(string selectedClientId)
        {
            this.selectedClientId = "";
            this.selectedClientId = selectedClientId;
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Caregiver Calendar Screen", new Properties() { { "type", "QualaVio App" }, });
            // These handlers must be attached before the schedule first shows its dates, or the
            // first VisibleDatesChanged call would be missed and isFirstTime would treat the first
            // real month change as the initial display.
            schedule.VisibleDatesChangedEvent += Schedule_VisibleDatesChangedEvent;
            schedule.MonthInlineAppointmentTapped += Schedule_MonthInlineAppointmentTapped;
            schedule.CellLongPressed += Schedule_CellLongPressed;
            schedule.OnAppointmentLoadedEvent += Schedule_OnAppointmentLoadedEvent;
            schedule.OnMonthInlineAppointmentLoadedEvent += Schedule_OnMonthInlineAppointmentLoadedEvent;
            schedule.OnMonthInlineLoadedEvent += Schedule_OnMonthInlineLoadedEvent;
            firstLoadTime = true;

            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;

            // The schedule's own header is hidden; Month_Button carries the month title instead,
            // set by Schedule_VisibleDatesChangedEvent.
            schedule.HeaderHeight = 0;

            DateTime now = DateTime.Now;
            DateTime monthStartDate = new DateTime(now.Year, now.Month, 1);
            // For a 30-day month, day 1 plus one month is day 1 of the next month, and one day
            // back gives day 30; leap-year February works the same way.
            DateTime monthEndDate = monthStartDate.AddMonths(1).AddDays(-1);
            DateTime.Parse(monthStartDate.ToString());
            var sDate = monthStartDate.ToString("MM-dd-yyyy");
            // The constructor only records the month range; data is fetched later by OnAppearing.
            currentMonthStartDate = monthStartDate;
            currentMonthEndDate = monthEndDate;
            DateTime.Parse(monthEndDate.ToString());
            var eDate = monthEndDate.ToString("MM-dd-yyyy");


        }
        /// <summary>
        /// Hooks no schedule events and leaves currentMonthStartDate at its default, so OnAppearing
        /// loads the current month with an empty client id.
        /// </summary>
        public Caregiver_Calendar()
        {
            selectedClientId = "";
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Caregiver Calendar Screen", new Properties() { { "type", "QualaVio App" }, });
        }
        /// <summary>
        /// Reloads the tracked month each time the page is shown, for example after returning from
        /// the shift details page.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // Set to true so that CallServiceGetData clears the collection before refilling
                // it.
                firstLoadTime = true;
                DateTime now = DateTime.Now;
                // Keeps the month the user navigated to when the page reappears instead of jumping
                // back to today's month.
                DateTime monthStartDate = currentMonthStartDate == default(DateTime) ? new DateTime(now.Year, now.Month, 1) : currentMonthStartDate;
                DateTime monthEndDate = monthStartDate.AddMonths(1).AddDays(-1);
                DateTime.Parse(monthStartDate.ToString());
                var sDate = monthStartDate.ToString("MM-dd-yyyy");
                currentMonthStartDate = monthStartDate;
                currentMonthEndDate = monthEndDate;
                DateTime.Parse(monthEndDate.ToString());
                var eDate = monthEndDate.ToString("MM-dd-yyyy");
                // Not awaited; CallServiceGetData is async, so its exceptions go into the returned
                // task rather than into this catch, and it handles its own failures.
                CallServiceGetData(sDate, eDate);
            }
            catch (Exception)
            {

            }
        }



        #region schedule

        /// <summary>
        /// Moves the tracked month one step forward or back each time the schedule's visible dates
        /// change, then reloads that month.
        /// </summary>
        private async void Schedule_VisibleDatesChangedEvent(object sender, VisibleDatesChangedEventArgs e)
        {
            try
            {
                // The first call comes from the initial display, so it only sets the month title
                // and performs no load.
                if (isFirstTime == false)
                {


                    List<DateTime> Dates = e.visibleDates;


                    bool IsForword = false;

                    // The 1st of the next month is the marker: it is among the visible dates after
                    // moving forward but not after moving back.
                    DateTime startDate = currentMonthStartDate.AddMonths(1);


                    // Matches on day and month only, ignoring the year. With March tracked, the
                    // marker is 1 April; a forward swipe shows April's grid, which contains it,
                    // while a back swipe shows February's grid, which ends in early March and does
                    // not.
                    for (int i = 0; i < Dates.Count; i++)
                    {
                        if (Dates[i].Day == startDate.Day)
                        {
                            if (Dates[i].Month == startDate.Month)
                            {
                                IsForword = true;
                                break;
                            }
                        }
                    }
                    // Each event moves the tracked month by exactly one, whatever dates the
                    // schedule now shows.
                    if (IsForword)
                    {


                        currentMonthStartDate = currentMonthStartDate.AddMonths(1);
                        Month_Button.Text = currentMonthStartDate.ToString("MMMM yyyy");
                        currentMonthEndDate = currentMonthStartDate.AddMonths(1).AddDays(-1);
                        // Cleared here as well as inside CallServiceGetData, so the old month's
                        // shifts are gone even if the request fails.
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
                    isFirstTime = false;
                    Month_Button.Text = currentMonthStartDate.ToString("MMMM yyyy");
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Subscribed in the constructor; a long press on a cell does nothing.
        /// </summary>
        private void Schedule_CellLongPressed(object sender, CellTappedEventArgs e)
        {
        }
        /// <summary>
        /// Replaces the appointment view with a button only for a Meeting whose To falls on a later
        /// calendar date than From; any other appointment keeps the schedule's default view.
        /// </summary>
        public void Schedule_OnAppointmentLoadedEvent(object sender, AppointmentLoadedEventArgs args)
        {
            if (args.appointment is null || !(args.appointment is Meeting))
            {
                return;
            }

        
            // Compares dates only, so a meeting from 22:00 to 06:00 the next day qualifies, while
            // one that ends at 23:59 on the same day does not.
            if ((args.appointment as Meeting).To.Date > (args.appointment as Meeting).From.Date)
            {
                

                var button = new Button
                {
                    Image = "Meeting.png",

                    BackgroundColor = (args.appointment as Meeting).Color,
                    Text = (args.appointment as Meeting).EventName
                };

                args.view = button;
            }
        }
        /// <summary>
        /// Hides the frame and every loading element shown by Image_Edit_Tapped or by a load.
        /// </summary>
        private void CancelBtn_Clicked(object sender, EventArgs e)
        {
            frame.IsVisible = false;
            overlay.IsVisible = false;
            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
        }

        private void Schedule_OnMonthInlineLoadedEvent(object sender, MonthInlineLoadedEventArgs e)
        {
            // Sets the format string used for appointment times in the month inline view.
            e.monthInlineViewStyle.TimeTextFormat = "MMM d, hh:mm:a";
            var appopintments = e.appointments;
        }

        /// <summary>
        /// Builds a custom row for each appointment in the month inline list: start and end times,
        /// a colour bar in the appointment's colour, the subject, and a moon icon for shifts that
        /// run past midnight.
        /// </summary>
        private void Schedule_OnMonthInlineAppointmentLoadedEvent(object sender, MonthInlineAppointmentLoadedEventArgs e)
        {
            try
            {
                var button = new Button
                {
                    Image = "moon_night.png"
                };
                // A non-ScheduleAppointment makes the cast null and throws here; the outer catch
                // swallows it and e.view stays unset, so the default view is used.
                button.BackgroundColor = (e.appointment as Syncfusion.SfSchedule.XForms.ScheduleAppointment).Color;
                button.Text = (e.appointment as Syncfusion.SfSchedule.XForms.ScheduleAppointment).Subject;
                Syncfusion.SfSchedule.XForms.ScheduleAppointment appointments = e.appointment as Syncfusion.SfSchedule.XForms.ScheduleAppointment;
                // iOS gets smaller fonts, fixed label sizes and negative margins; every other
                // platform gets slightly larger fonts and no fixed sizes.
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    StackLayout r = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = 5
                    };
                    StackLayout time = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill,
                    };
                    StackLayout detail = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill,
                    };
                    Label label = new Label()
                    {
                        Text = appointments.StartTime.ToString("MMM dd, hh:mm tt"),
                        WidthRequest = 150,
                        HeightRequest = 15,

                    };
                    label.FontSize = label.FontSize - 2;
                    Label label1 = new Label()
                    {
                        Text = appointments.EndTime.ToString("MMM dd, hh:mm tt"),
                        WidthRequest = 150,
                        HeightRequest = 16,


                    };
                    label1.FontSize = label1.FontSize - 2;
                    time.Children.Add(label);
                    time.Children.Add(label1);
                    Label label2 = new Label()
                    {
                        Text = appointments.Subject,
                        TextColor = Color.Black,
                        WidthRequest = 200,
                        HeightRequest = 20,
                    };
                    label2.FontSize = label2.FontSize - 1;

                    detail.Children.Add(label2);
                    try
                    {
                        // A subject containing '*' is shown as unavailable with the text before
                        // the first '*': "A*B" splits to ["A","B"] and shows "Unavailable\nA".
                        // Without '*', reading v[1] throws, the catch leaves the label unchanged,
                        // and ClassId stays unset.
                        var v = appointments.Subject.Split('*');
                        _ = v[1];
                        var s = (v[0]);
                        label2.Text = "Unavailable\n" + s;
                        r.ClassId = "IsUnavailable";
                    }
                    catch (Exception)
                    {

                    }
                    BoxView color = new BoxView()
                    {
                        WidthRequest = 5,
                        Margin = new Thickness(-20, 0, 0, 0),
                        VerticalOptions = LayoutOptions.Fill,
                        Color = appointments.Color,
                    };

                    r.Children.Add(time);
                    r.Children.Add(color);
                    r.Children.Add(detail);
                    // Same date-only test as for Meeting: the moon icon marks shifts whose end
                    // falls on a later calendar day than their start.
                    if (appointments.EndTime.Date > appointments.StartTime.Date)
                    {
                        Image image = new Image()
                        {
                            Source = "moon_night.png",
                            WidthRequest = 16,
                            HeightRequest = 16,
                            Margin = new Thickness(-60, 0, 0, 0)
                        };
                        r.Children.Add(image);
                    }
                    e.view = r;
                }
                else
                {
                    // Same row structure as the iOS branch, with the font size raised by one and
                    // no fixed label widths.
                    StackLayout r = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = 0
                    };
                    StackLayout time = new StackLayout
                    {
                        Padding = new Thickness(0, 0, 0, 5),
                        VerticalOptions = LayoutOptions.Center,
                    };
                    StackLayout detail = new StackLayout
                    {
                        Padding = 0
                    };
                    Label label = new Label()
                    {
                        Text = appointments.StartTime.ToString("MMM dd, hh:mm tt")
                    };
                    label.FontSize = label.FontSize + 1;
                    Label label1 = new Label()
                    {
                        Text = appointments.EndTime.ToString("MMM dd, hh:mm tt")

                          };
                    label1.FontSize = label1.FontSize + 1;
                    time.Children.Add(label);
                    time.Children.Add(label1);
                    Label label2 = new Label()
                    {
                        Text = appointments.Subject,
                        TextColor = Color.Black,
                    };
                    label2.FontSize = label2.FontSize + 1;
                    detail.Children.Add(label2);

                    try
                    {
                        // Same '*' rule as the iOS branch: the text before the first '*' is shown
                        // under "Unavailable", and a subject with no '*' throws on v[1] and keeps
                        // its label.
                        var v = appointments.Subject.Split('*');
                        _ = v[1];
                        var s = (v[0]);
                        label2.Text = "Unavailable\n" + s;
                        r.ClassId = "IsUnavailable";
                    }
                    catch (Exception)
                    {

                    }
                    BoxView color = new BoxView()
                    {
                        WidthRequest = 5,
                        VerticalOptions = LayoutOptions.Fill,
                        Color = appointments.Color,
                    };

                    r.Children.Add(time);
                    r.Children.Add(color);
                    r.Children.Add(detail);
                    if (appointments.EndTime.Date > appointments.StartTime.Date)
                    {
                        Image image = new Image()
                        {
                            Source = "moon_night.png",
                            Margin = new Thickness(10, 0, 0, 0),
                        };
                        r.Children.Add(image);
                    }
                    e.view = r;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Toggles a checkbox image and the static wholeDayMarked flag.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Expects the Image as child 0 and the Label as child 1; any other sender or
                // layout throws and falls through to the catch.
                StackLayout stackLayout = (StackLayout)sender;
                Label label = (Label)stackLayout.Children[1];
                Image img = (Image)stackLayout.Children[0];
                // Compares against the image source's string form, "File: " followed by the file
                // name, so the toggle only works while the source is a file image with exactly
                // these names.
                if (img.Source.ToString().Equals("File: check_box_Unchecked.png"))
                {
                    img.Source = "check_box_Checked.png";
                    wholeDayMarked = true;
                }
                else if (img.Source.ToString().Equals("File: check_box_Checked.png"))
                {
                    img.Source = "check_box_Unchecked.png";
                    wholeDayMarked = false;
                }
            }
            catch (Exception)
            {
                // For an Image sender whose ClassId is "diagnosis" or "devices", the handler
                // returns without changing anything.
                var img = (Image)sender;
                if (img.ClassId.Equals("diagnosis"))
                {
                    return;
                }
                else if (img.ClassId.Equals("devices"))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Sends one month's date range to the service and fills the schedule. Shifts with a parse
        /// failure are still added, with their default times. A thrown error in any outer step
        /// hides the overlay.
        /// </summary>
        public async Task CallServiceGetData(string sDates, string eDates)
        {
            // Shows the overlay, indicator and loading label while the request runs; only the
            // error path hides all of them.
            frame.IsVisible = false;
            overlay.IsVisible = true;
            indicator.IsVisible = true;
            loadingLabel.IsVisible = true;
            // firstLoadTime is left true after a successful load, so every load clears the
            // collection until a load fails.
            if (firstLoadTime == true)
            {

                appointmentCollection.Clear();
            }

            try
            {
                using (var client = new HttpClient())
                {
                    // Both dates are MM-dd-yyyy strings, as built by OnAppearing and
                    // Schedule_VisibleDatesChangedEvent.
                    var json = new JObject();
                    json.Add("loginUUID", Settings.EmployeUUID);
                    json.Add("uuid", selectedClientId);
                    json.Add("fromDate", sDates);
                    json.Add("toDate", eDates);
                    // A non-success HTTP status makes the next EnsureSuccessStatusCode call throw,
                    // which goes to the outer catch.
                    HttpResponseMessage response = await client.PostAsync(
                                    "https://api.scheduling.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/getShiftForCaregiverByDates", new StringContent(json.ToString(), Encoding.UTF8, "application/json"));


                    //Checking the response is successful or not which is sent using HttpClient 
                    response.EnsureSuccessStatusCode();

                    //Storing the response details recieved from web api  
                    var EmpResponse = await response.Content.ReadAsStringAsync();
                    //Deserializing the response recieved from web api 
                    var data = JsonConvert.DeserializeObject<Res_CaregiverModel>(EmpResponse);
                    // An empty body or a missing responseCode throws NullReferenceException here
                    // or at the Equals check, which also ends in the outer catch.
                    var responseCode = data.responseCode;
                    try
                    {

                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS ShiftForNotes/getShiftForCaregiverByDates", new Properties() { { "User Email", Settings.Email }, { "Response Message ", data.responseCode }, { "Response Code ", data.responseMessage }, });
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception in Analytics line no 519 in Calendar Screen" + ex);
                    }

                    // "102" is the only code treated as having shifts; any other code shows the
                    // no-appointments alert.
                    if (responseCode.Equals("102"))
                    {
                        overlay.IsVisible = false;
                        // Sorts by the raw date string, not by a parsed date, so the order follows
                        // the text of the service's format.
                        data.list = data.list.OrderBy(o => o.StartAppointmentDate).ToArray();
                        try
                        {
                            foreach (CaregiverList a in data.list)
                            {
                                Syncfusion.SfSchedule.XForms.ScheduleAppointment scheduleAppointment = new Syncfusion.SfSchedule.XForms.ScheduleAppointment();
                                try { 
                                // DateTime.Parse uses the device culture; if either parse fails,
                                // the failure is tracked and the shift is still added with default
                                // start and end times.
                                var startDate = DateTime.Parse(a.StartAppointmentDate);
                                var endDate = DateTime.Parse(a.EndAppointmentDate);
                                scheduleAppointment.StartTime = startDate;
                                scheduleAppointment.EndTime = endDate;
                                }
                                catch (Exception ex)
                                {
                                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties() { { "User Email", Settings.Email },
                                { "Exception", ex.StackTrace },
                                { "Exception Message", ex.Message },
                                { "Exception Line no", "460- expDTParse" }, });
                                }
                                try
                                {
                                    var b=scheduleAppointment.StartTime;

                                }
                                catch (Exception ex)
                                {
                                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties() { { "User Email", Settings.Email },
                                { "Exception", ex.StackTrace },
                                { "Exception Message", ex.Message },
                                { "Exception Line no", "478- expDTParse1" }, });
                                }
                                // Blue is the default, so a blank status or an unknown value such
                                // as "Scheduled" stays blue, as does "Pending".
                                scheduleAppointment.Color = Color.Blue;
                                if (!string.IsNullOrWhiteSpace(a.Status))
                                {
                                    // The status must match "Complete", "Cancel" or "Pending"
                                    // exactly, with the same case.
                                    if (a.Status.Equals("Complete"))
                    {                                scheduleAppointment.Color = Color.Green;
                                    }
                                    else if (a.Status.Equals("Cancel"))
                    {                                if ("Caregiver".Equals(a.CancelBy))
                        {
                            // A shift cancelled by the caregiver is salmon; a cancel with any
                            // other or null CancelBy is purple.
                            scheduleAppointment.Color = Color.FromHex("#ff8e7c");
                        }
                        else
                        {
                            scheduleAppointment.Color = Color.MediumPurple;
                        }
                    }
                                    else if (a.Status.Equals("Pending"))
                    {                                scheduleAppointment.Color = Color.Blue;
                                    }
                                }
                                // Shifts with a blank first name get no subject; a null LastName
                                // adds only a trailing space after the first name.
                                if (!string.IsNullOrWhiteSpace(a.FirstName))
                                {
                                    scheduleAppointment.Subject = a.FirstName + " " + a.LastName;


                                }

                                // An exception in the loop outside the parse try, such as a null
                                // Status path or a collection error, exits the loop, so the shifts
                                // added before it stay but DataSource is not set again.
                                appointmentCollection.Add(scheduleAppointment);
                            }
                            try
                            {
                                // Setting DataSource after the loop makes the schedule show the
                                // refilled collection.
                                schedule.DataSource = appointmentCollection;

                            }catch(Exception ex)
                            {                                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties() { { "User Email", Settings.Email },
                        { "Exception Message ", ex.Message },
                        { "Exception ", ex.StackTrace },
                        { "Exception DataSource", "Data not set on schedule" } });

                            }

                        }
                        catch (Exception ex)
                        {                                    Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties() { { "User Email", Settings.Email },
                        { "Exception Message ", ex.Message },
                        { "Exception ", ex.StackTrace }});

                        }
                    }
                    else
                    {
                        overlay.IsVisible = false;
                        // Uses the first word of the month title, so "March 2024" becomes "March".
                        await DisplayAlert("Message", "No appointments found for " + Month_Button.Text.Split(' ')[0], "Ok");
                    }
                }
            }
            catch (Exception ex)
            {                try
                {
                    // Tracking is wrapped in its own try so that an analytics failure does not
                    // stop the UI reset below.
                    Analytics.Client.Track(Settings.MobilePhone, "Exception in WS ShiftForNotes/getShiftForCaregiverByDates", new Properties() { { "User Email", Settings.Email },
                        { "Exception Message ", ex.Message },
                        { "Exception ", ex.StackTrace }, });
                }
                catch (Exception ex1)
                {
                    Console.WriteLine("Exception in Analytics line no 648 in Calendar Screen"+ex1);
}
                // Only the first failed load resets firstLoadTime. Every failure hides the
                // loading overlay.
                if (firstLoadTime == true)
                {
                    // Turning firstLoadTime off means later calls do not clear the collection,
                    // except where the visible-dates handler clears it before calling.
                    firstLoadTime = false;
                }
                frame.IsVisible = false;
                overlay.IsVisible = false;
                indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
            }
        }
        /// <summary>
        /// Shows the frame over the overlay without the spinner or loading text; CancelBtn_Clicked
        /// hides them again.
        /// </summary>
        private void Image_Edit_Tapped(object sender, EventArgs e)
        {
            frame.IsVisible = true;
            overlay.IsVisible = true;
            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
        }

        /// <summary>
        /// Opens the shift details page for the tapped appointment's day.
        /// </summary>
        public async void Schedule_MonthInlineAppointmentTapped(object sender, MonthInlineAppointmentTappedEventArgs e)
        {
            try
            {
                // A null or non-ScheduleAppointment value makes the analytics call throw, which is
                // caught; PushAsync then throws too and the middle catch tracks it.
                ScheduleAppointment scheduleAppointment = e.Appointment as ScheduleAppointment;
                try
                {
                    try
                    {
                        Analytics.Client.Track(Settings.MobilePhone, "Click Date on Caregiver Calendar Screen", new Properties() { { "User Email", Settings.Email }, { "Shift Date ", scheduleAppointment.StartTime.ToString("yyyy-MM-dd") } });

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception in Analytics line no 722 in Calendar Screen" + ex);
}
                    // Passes the day as yyyy-MM-dd with the same client id, so the details page
                    // gets the calendar day rather than the shift's exact time.
                    await Navigation.PushAsync(new Caregiver_ShiftDetails(selectedClientId, scheduleAppointment.StartTime.ToString("yyyy-MM-dd")));
                }
                catch (Exception ex)
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Exception in Click on Date on Calendar Screen", new Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, });
                }



            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception in Click on Date on Calendar Screen", new Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, });
            }
        }

        #endregion schedule

        private void OnClick(object sender, EventArgs e)
        {
            // Replaces the whole main page instead of pushing, so the current navigation stack,
            // this page included, is dropped.
            Application.Current.MainPage = new profileHome();
        }

        private void ClickNotifications(object sender, EventArgs e)
        {
            // Not awaited, so a failure during navigation is not seen by this handler.
            Navigation.PushAsync(new Notification_Form());
        }
    }
}
