/* Calendar_Page  ============================================================================
  This is page describe to code behind calendar.
     related with WS and used for call 
        according to calendar (optional) call WS getAllClientsList
   ======================================================================================
  */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;
using QualaVio.Utils;
using Syncfusion.SfSchedule.XForms;
using QualaVio.Models.OtherModels;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Text;
using QualaVio.Views.Schedulars;
using System.IO;
using QualaVio.Views.Notifications;
using QualaVio.Views.Controls;
using QualaVio.Interfaces;
using Xamarin.Forms;
using QualaVio.Models.Notifications;
using QualaVio.Models.Response;

namespace QualaVio.Views.Home
{
    public partial class Calendar_Page : ContentPage
    {
        /// <summary>
        /// Start of the page's state. Most fields below are written by the load methods and read by
        /// the schedule and list event handlers, all on the same page instance.
        /// </summary>
        DateTime _selectedDate = DateTime.Now;
        string[] strnew;
        /// <summary>
        /// Counts the clients appended to list_CI across pages, not the pages themselves.
        /// GetAllClientsList sends itemCount + 1 as pageNumber, so after a first reply that added
        /// 10 clients the next request sends 11. A new search or a cleared box resets it to 0.
        /// </summary>
        int itemCount = 0;
        bool isLoading;
        /// <summary>
        /// Incremented by every GetAllClientsList call. A reply is applied only if its own number
        /// still equals this value, so a reply to a superseded request is dropped.
        /// </summary>
        int loadRequest;
        /// <summary>
        /// The search text sent with each client-page request. It is empty at start and after the
        /// search box is cleared, which asks for the unfiltered list.
        /// </summary>
        string strSearchTxt = "";
        string selectedClientId = "";
        string strStartDate = "", strEndDate = "", strCareClientName = "";
        DateTime dates;
        /// <summary>
        /// Static, so every instance of the page shares it. After a load that adds shifts, it holds
        /// the fromDate of the last shift in the sorted list.
        /// </summary>
        public static DateTime startDate;
        string stringDate = "";
        string calendarSelDate = "";
        List<string> listNew = new List<string>();
        /// <summary>
        /// Bound to clientList1 after each page of clients. ListViewItemAppear compares a row index
        /// against its Count to decide when to ask for the next page.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Interactions.Interaction_AllClients> list_CI = new System.Collections.ObjectModel.ObservableCollection<Interactions.Interaction_AllClients>();
        /// <summary>
        /// Static and overwritten for each shift in CallServiceGetData, so after a load it holds
        /// the caregiverUUID of the last shift processed.
        /// </summary>
        public static string strCaregiverUUID = "";
        public static string strDate = "";
        /// <summary>
        /// strStartTime and strEndTime are overwritten per shift, and the last shift's values
        /// remain. strValueOfDate is set by Schedule_MonthInlineAppointmentTapped to the tapped
        /// appointment's start date in yyyy-MM-dd form.
        /// </summary>
        public static string strStartTime = "", strEndTime = "", strValueOfDate = "";
        HashSet<string> hash = new HashSet<string>();
        /// <summary>
        /// First and last day of the month the calendar shows. The constructors set them to the
        /// current month. Schedule_VisibleDatesChangedEvent moves them one month at a time, and
        /// OnAppearing reloads whatever month they hold.
        /// </summary>
        DateTime currentMonthStartDate, currentMonthEndDate;
        /// <summary>
        /// Static flag flipped by CheckBoxBtn_Tapped along with the check box image. It stays as
        /// last set across instances of the page.
        /// </summary>
        public static bool wholeDayMarked = false;
        CustomPicker startDateT = new CustomPicker();

        CustomPicker endDate = new CustomPicker();

        TimePicker sTime = new TimePicker();

        TimePicker eTime = new TimePicker();

        QualaVio.Models.OtherModels.AddElements addElements = new AddElements();

        /// <summary>
        /// Wired to CheckBoxBtn_Tapped in both constructors. That handler expects the tapped view
        /// to be a StackLayout whose child 0 is an Image and child 1 is a Label.
        /// </summary>
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        Grid stack = new Grid { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
        /// <summary>
        /// Hidden at start. Image_Edit_Tapped and GetAllClientsList show it, while
        /// CancelBtn_Clicked and both load methods hide it again.
        /// </summary>
        Frame frame = new Frame { HasShadow = false, IsVisible = false, BorderColor = Color.Black };

      
        /// <summary>
        /// Runs every time the page becomes visible, and reloads the shifts for the month in
        /// currentMonthStartDate. Returning from a pushed page therefore refreshes the month last
        /// shown, not necessarily the current month.
        /// </summary>
        protected override void OnAppearing() 
        {
            // Setting this makes CallServiceGetData clear appointmentCollection before adding
            // shifts, so reappearing does not add the same month's shifts a second time.
            firstLoadTime = true;
            DateTime date = DateTime.Now;
            var startMonthDate = currentMonthStartDate == default(DateTime) ? new DateTime(date.Year, date.Month, 1) : currentMonthStartDate;
            // Last day of the month: one month after day 1 gives day 1 of the next month, and one
            // day back gives the last day. For a 31-day month this is day 31. For February it is
            // day 28 or day 29, depending on the year.
            var endMonthDate = startMonthDate.AddMonths(1).AddDays(-1);
            DateTime dateMonthstart = DateTime.Parse(startMonthDate.ToString());
            // The shift service receives both bounds as MM-dd-yyyy text.
            // Schedule_VisibleDatesChangedEvent uses the same format when it pages months.
            string sDates = startMonthDate.ToString("MM-dd-yyyy");
            currentMonthStartDate = startMonthDate;
            currentMonthEndDate = endMonthDate;
            DateTime dateMonthend = DateTime.Parse(endMonthDate.ToString());
            string eDates = endMonthDate.ToString("MM-dd-yyyy");

            try
            {
                // The action list is iOS, Android, then WinPhone, so only the second action runs,
                // and only on Android. It badges ToolbarItems[0], while the constructors badge
                // ToolbarItems[1] on iOS.
                Device.OnPlatform(null, () =>
                {
                    try
                    {
                        // Any failure from the badge service or the toolbar lookup is swallowed,
                        // so the badge simply stays hidden and the month load below still runs.
                        if (ToolbarItems.Count > 0)
                        {
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        }
                    }
                    catch (Exception)
                    {
                        // keep the badje invisible
                    }
                }, null);
            }
            catch (Exception exception)
            {
                System.Console.WriteLine("Exception in OnAppear profileHome"+exception.StackTrace);
            }
           
            // Not awaited. OnAppearing returns while the request runs, and the loading overlay
            // that CallServiceGetData shows covers the page until the load finishes.
            CallServiceGetData(sDates, eDates);

        }

        /// <summary>
        /// Shape of the shift service reply. ResponseCode "102" means list holds the shifts for the
        /// requested range, and any other code leads to the "No appointments found." alert.
        /// </summary>
        private class JsonResponseGetClockStatus
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public HomeStatusListModel[] list { get; set; }
        }

        public partial class Meeting
        {
            public string EventName { get; set; }
            public DateTime From { get; set; }
            public DateTime To { get; set; }
            public string RecurrenceRule { get; set; }
            public Color Color { get; set; }
        }
        /// <summary>
        /// Wires the schedule events and sets the month range to the current month. It then
        /// decides, from the selected agency's access type, whether the consent button and the
        /// client list load are needed. The shifts themselves are loaded later, in OnAppearing.
        /// </summary>
        public Calendar_Page()
        {
            InitializeComponent();
            // Records a screen view keyed by the phone number in Settings.
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Calendar Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));

            // Fires when the user pages the calendar. The handler works out the direction and
            // loads the new month.
            schedule.VisibleDatesChangedEvent += Schedule_VisibleDatesChangedEvent;

            schedule.MonthInlineAppointmentTapped += Schedule_MonthInlineAppointmentTapped;
            schedule.CellLongPressed += Schedule_CellLongPressed;
            schedule.OnAppointmentLoadedEvent += Schedule_OnAppointmentLoadedEvent;
            schedule.OnMonthInlineAppointmentLoadedEvent += Schedule_OnMonthInlineAppointmentLoadedEvent;
            schedule.OnMonthInlineLoadedEvent += Schedule_OnMonthInlineLoadedEvent;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            // Hides the schedule's own header. Month_Button shows the month name instead, and
            // Schedule_VisibleDatesChangedEvent keeps it up to date.
            schedule.HeaderHeight = 0;
            DateTime date1 = DateTime.Now;
            var startMonthDate1 = new DateTime(date1.Year, date1.Month, 1);
            var endMonthDate1 = startMonthDate1.AddMonths(1).AddDays(-1);
            DateTime dateMonthstart1 = DateTime.Parse(startMonthDate1.ToString());
            string sDates1 = startMonthDate1.ToString("MM-dd-yyyy");
            // These two fields are the range OnAppearing then loads. Both constructors set them to
            // the current month.
            currentMonthStartDate = startMonthDate1;
            currentMonthEndDate = endMonthDate1;
            DateTime dateMonthend1 = DateTime.Parse(endMonthDate1.ToString());
            string eDates1 = endMonthDate1.ToString("MM-dd-yyyy");
            if (!string.IsNullOrWhiteSpace(SwitchAgency.agencyData[Settings.indexOfClient].AccessType)) 
            {
                // Only the exact, case-sensitive value "Nurse" shows the consent button and starts
                // loading the first client page. A blank access type or any other value hides the
                // button and loads no clients.
                if (SwitchAgency.agencyData[Settings.indexOfClient].AccessType.Equals("Nurse"))
                {
                    btnNurseSign.IsVisible = true;
                    // Not awaited. The frame and loading overlay it shows cover the page until the
                    // first page of clients arrives.
                    GetAllClientsList();
                }
                else
                {
                    btnNurseSign.IsVisible = false;
                }
            }
            else
            {
                btnNurseSign.IsVisible = false;
            }
            // The first action runs only on iOS and badges ToolbarItems[1]. The Android action is
            // empty here because OnAppearing handles the Android badge.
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
                    // keep the badje invisible
                }
            }, () =>
            {  }, null);
            try
            {
                // On iOS this turns off the master-detail swipe gesture while the calendar is
                // open. If MainPage is not a MasterDetailPage, the cast throws and the empty catch
                // leaves the gesture as it was.
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = false;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same setup as the parameterless constructor, except that it also removes the navigation
        /// back button.
        /// </summary>
        public Calendar_Page(bool isNavigate)
        {
            InitializeComponent();
			NavigationPage.SetHasBackButton(this, false);
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "Calendar Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));
            schedule.VisibleDatesChangedEvent += Schedule_VisibleDatesChangedEvent;

            schedule.MonthInlineAppointmentTapped += Schedule_MonthInlineAppointmentTapped;
            schedule.CellLongPressed += Schedule_CellLongPressed;
            schedule.OnAppointmentLoadedEvent += Schedule_OnAppointmentLoadedEvent;
            schedule.OnMonthInlineAppointmentLoadedEvent += Schedule_OnMonthInlineAppointmentLoadedEvent;
            schedule.OnMonthInlineLoadedEvent += Schedule_OnMonthInlineLoadedEvent;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            schedule.HeaderHeight = 0;
            DateTime date1 = DateTime.Now;
            var startMonthDate1 = new DateTime(date1.Year, date1.Month, 1);
            var endMonthDate1 = startMonthDate1.AddMonths(1).AddDays(-1);
            DateTime dateMonthstart1 = DateTime.Parse(startMonthDate1.ToString());
            string sDates1 = startMonthDate1.ToString("MM-dd-yyyy");
            currentMonthStartDate = startMonthDate1;
            currentMonthEndDate = endMonthDate1;
            DateTime dateMonthend1 = DateTime.Parse(endMonthDate1.ToString());
            string eDates1 = endMonthDate1.ToString("MM-dd-yyyy");
            if (!string.IsNullOrWhiteSpace(SwitchAgency.agencyData[Settings.indexOfClient].AccessType))
            {
                if (SwitchAgency.agencyData[Settings.indexOfClient].AccessType.Equals("Nurse"))
                {
                    btnNurseSign.IsVisible = true;
                    GetAllClientsList();
                }
                else
                {
                    btnNurseSign.IsVisible = false;
                }
            }
            else
            {
                btnNurseSign.IsVisible = false;
            }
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
                    // keep the badje invisible
                }
            }, () => { }, null);
            try
            {
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = false;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Closes the panel opened by Image_Edit_Tapped. It also clears the loading overlay in case
        /// one was still showing.
        /// </summary>
        private void CancelBtn_Clicked(object sender, EventArgs e)
        {
            frame.IsVisible = false;
            overlay.IsVisible = false;
            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
        }
        /// <summary>
        /// Shows the client picker. Handle_ItemSelected hides it again after a client is chosen or
        /// the selection fails.
        /// </summary>
        public void ConsentSign_Clicked(object sender, EventArgs e)
        {
            overlayClients.IsVisible = true;
        }
        /// <summary>
        /// Toggles a custom check box and keeps wholeDayMarked in step with the image shown.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                var childLabel = (Label)stackLayout.Children[1];
                Image image = (Image)stackLayout.Children[0];
                // The comparison uses the text a file image source gives from ToString, which is
                // "File: " followed by the file name. Any other source text leaves both the image
                // and wholeDayMarked unchanged.
                if (image.Source.ToString().Equals("File: check_box_Unchecked.png"))
                {
                    
                    image.Source = "check_box_Checked.png";
                    wholeDayMarked = true;
                }
                else if (image.Source.ToString().Equals("File: check_box_Checked.png"))
                {
                    
                    image.Source = "check_box_Unchecked.png";
                    wholeDayMarked = false;
                }
            }
            catch (Exception)
            {
                Image imageCT = (Image)sender;
                if(imageCT.ClassId.Equals("diagnosis"))
                {
                }
                else if (imageCT.ClassId.Equals("devices"))
                {
                }
            }
        }
        private void Schedule_CellLongPressed(Object sender, CellTappedEventArgs e)
        {

        }

        /// <summary>
        /// Sets the time format for the schedule's month inline list, for example "Mar 5,
        /// 09:30:AM". The views built in the next handler replace the default appointment rows.
        /// </summary>
        private void Schedule_OnMonthInlineLoadedEvent(object sender, MonthInlineLoadedEventArgs e)
        {
            e.monthInlineViewStyle.TimeTextFormat = "MMM d, hh:mm:a";
            var appointments = e.appointments;
        }

        /// <summary>
        /// Builds the row shown for each appointment in the month inline list. The layout is: the
        /// start and end times, a colour bar in the appointment's colour, the subject, and a moon
        /// icon when the appointment crosses midnight. iOS and the other platforms use different
        /// sizes and margins. Any exception leaves the schedule's default row in place.
        /// </summary>
        private void Schedule_OnMonthInlineAppointmentLoadedEvent(object sender, MonthInlineAppointmentLoadedEventArgs e)
        {
            try
            {
                var button = new Button()
                {
                    Image = "moon_night.png",
                };
                button.BackgroundColor = (e.appointment as ScheduleAppointment).Color;
                button.Text = (e.appointment as ScheduleAppointment).Subject;
                ScheduleAppointment appointment = (ScheduleAppointment)e.appointment;
                // On iOS the start and end times are two separate labels with fixed sizes, and the
                // row uses padding instead of margins.
                if (Device.RuntimePlatform.Equals("iOS"))
                {
                    var baseLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = 5
                    };
                    StackLayout inlineView = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill
                    };
                    StackLayout labelsStackLayout = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                    Label label1 = new Label
                    {
                        Text = appointment.StartTime.ToString("MMM dd, hh:mm tt"),
                        WidthRequest = 150,
                        HeightRequest = 15,
                    };
                    label1.FontSize -= 2;

                    Label label2 = new Label
                    {

                        Text = appointment.EndTime.ToString("MMM dd, hh:mm tt"),
                        Margin = new Thickness(0, 0, 0, 5),
                        WidthRequest = 150,
                        HeightRequest = 16,

                    };
                    label2.FontSize -= 2;

                    inlineView.Children.Add(label1);
                    inlineView.Children.Add(label2);

                    Label textLabel = new Label
                    {
                        Text = appointment.Subject,
                        TextColor = Color.Black,
                        WidthRequest = 200,
                        HeightRequest = 20
                    };
                    textLabel.FontSize -= 1;
                    labelsStackLayout.Children.Add(textLabel);

                    try
                    {
                        // Subjects containing '*' are treated as unavailability: "Leave*1" is
                        // shown as "Unavailable\nLeave" and the row is tagged "IsUnavailable".
                        // Without '*', Split returns one element, so reading index 1 throws and
                        // the catch leaves the subject text as it was.
                        var stringArray = appointment.Subject.Split('*');
                        String isLeave = stringArray[1];
                        textLabel.Text = "Unavailable\n" + stringArray[0];

                        baseLayout.ClassId = "IsUnavailable";
                    }
                    catch (Exception ex)
                    {
                    }
                    // The negative left margin pulls the 5-unit colour bar back over the
                    // fixed-width time column, so it sits next to the times.
                    BoxView colorCoding = new BoxView
                    {
                        WidthRequest = 5,
                        Margin = new Thickness(-20, 0, 0, 0),
                        VerticalOptions = LayoutOptions.Fill,
                        Color = appointment.Color
                    };
                    baseLayout.Children.Add(inlineView);
                    baseLayout.Children.Add(colorCoding);
                    baseLayout.Children.Add(labelsStackLayout);


                    // Compares calendar dates only. A shift from 22:00 to 06:00 the next day has a
                    // later end date, so it gets the moon icon, while a 09:00 to 17:00 shift on
                    // one day does not.
                    if (appointment.EndTime.Date > appointment.StartTime.Date)
                    {
                        Image clockImage = new Image()
                        {
                            Source = "moon_night.png",
                            WidthRequest = 16,
                            HeightRequest = 16,
                            Margin = new Thickness(-60, 0, 0, 0)
                        };
                        baseLayout.Children.Add(clockImage);
                    }

                    // Assigning e.view replaces the schedule's default inline row with this
                    // layout.
                    e.view = baseLayout;
                }
                else
                {
                    // On non-iOS platforms, margins replace the iOS padding and the items are
                    // centred vertically.
                    var baseLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = 0,
                        Margin = new Thickness(0, 0, 0, 10),
                    };
                    StackLayout inlineView = new StackLayout
                    {
                        Margin = new Thickness(0, 0, 0, 5),
                        VerticalOptions = LayoutOptions.Center
                    };
                    StackLayout labelsStackLayout = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 0, 5)
                    };
                    // On these platforms one label holds both times on two lines, with the start
                    // time above the end time.
                    Label label1 = new Label
                    {
                        Text = appointment.StartTime.ToString("MMM dd, hh:mm tt") + "\n" + appointment.EndTime.ToString("MMM dd, hh:mm tt"),
                    };
                    label1.FontSize += 1;
                    Label label2 = new Label
                    {
                        Text = appointment.EndTime.ToString("MMM dd, hh:mm tt"),
                        Margin = new Thickness(0, 0, 0, 5),
                    };
                    label2.FontSize += 1;

                    inlineView.Children.Add(label1);
                    Label textLabel = new Label
                    {
                        Text = appointment.Subject,
                        TextColor = Color.Black,
                        Margin = new Thickness(0, 0, 0, 5)
                    };
                    textLabel.FontSize += 1;
                    labelsStackLayout.Children.Add(textLabel);
                    try
                    {
                        // The same '*' rule as the iOS branch: a second part marks the appointment
                        // as unavailable and relabels it. With no '*' the exception is swallowed
                        // and the subject is kept.
                        var stringArray = appointment.Subject.Split('*');
                        String isLeave = stringArray[1];
                        textLabel.Text = "Unavailable\n" + stringArray[0];
                        baseLayout.ClassId = "IsUnavailable";
                    }
                    catch (Exception ex)
                    {
                      

                    }
                    // No negative margin here, so the colour bar sits in its own space between the
                    // times and the subject.
                    BoxView colorCoding = new BoxView
                    {
                        WidthRequest = 5,
                        VerticalOptions = LayoutOptions.Fill,
                        Color = appointment.Color
                    };
                    baseLayout.Children.Add(inlineView);
                    baseLayout.Children.Add(colorCoding);
                    baseLayout.Children.Add(labelsStackLayout);
                    // Same midnight test as the iOS branch, but the moon icon keeps its natural
                    // size.
                    if (appointment.EndTime.Date > appointment.StartTime.Date)
                    {
                        Image clockImage = new Image()
                        {
                            Source = "moon_night.png",
                            Margin = new Thickness(10, 0, 0, 0),
                        };
                        baseLayout.Children.Add(clockImage);
                    }

                    e.view = baseLayout;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Gives multi-day Meeting appointments a button view showing the meeting's colour and
        /// name.
        /// </summary>
        private void Schedule_OnAppointmentLoadedEvent(object sender, AppointmentLoadedEventArgs args)
        {
            // Null items and anything that is not a Meeting keep the schedule's default view.
            if (args.appointment == null || !(args.appointment is Meeting))
            {
                return;
            }

            // Only a Meeting whose To date is later than its From date gets the button. Same-day
            // meetings are left unchanged.
            if ((args.appointment as Meeting).To.Date > (args.appointment as Meeting).From.Date)
            {
                var button = new Button();
                button.Image = "Meeting.png";
                button.BackgroundColor = (args.appointment as Meeting).Color;
                button.Text = (args.appointment as Meeting).EventName;
                args.view = button;
            }
        }
        bool isFirstTime = true;
        /// <summary>
        /// Infers the direction the user paged the calendar by checking whether the first day of
        /// the month after currentMonthStartDate is among the visible dates. The month range, the
        /// Month_Button text and the loaded shifts then move one month in that direction.
        /// </summary>
        async void Schedule_VisibleDatesChangedEvent(object sender, VisibleDatesChangedEventArgs e)
        {

            try
            {
                // The first event after creation only shows the current month's name, because
                // OnAppearing already loads that month. isFirstTime also affects clearing in
                // CallServiceGetData: once it is false, every load clears the collection first.
                if (!isFirstTime)
                {
                    List<DateTime> visibleData = e.visibleDates.ToList();
                    bool foundDate = false;
                    // Example: if the shown month starts on day 1 of month M, this looks for day 1
                    // of M+1. A forward swipe shows M+1's grid, which contains that day. A
                    // backward swipe shows M-1's grid, which does not.
                    DateTime dateToFind = currentMonthStartDate.AddMonths(1);
                    for (int i = 0; i < visibleData.Count; i++)
                    {
                        // Only day and month are compared, not the year. A match ends the search
                        // early.
                        if (visibleData[i].Day.Equals(dateToFind.Day))
                        {
                            if (visibleData[i].Month.Equals(dateToFind.Month))
                            {
                                foundDate = true;
                                break;
                            }
                        }
                    }

                    // Forward: advance the range by one month, clear the current shifts and await
                    // the new month's load before the handler returns.
                    if (foundDate)
                    {
                        currentMonthStartDate = currentMonthStartDate.AddMonths(1);
                        Month_Button.Text = currentMonthStartDate.ToString("MMMM yyyy");
                        currentMonthEndDate = currentMonthStartDate.AddMonths(1).AddDays(-1);
                        appointmentCollection.Clear();
                        await CallServiceGetData(currentMonthStartDate.ToString("MM-dd-yyyy"), currentMonthEndDate.ToString("MM-dd-yyyy"));
                    }
                    else
                    {
                        // Backward: the same steps, one month earlier. The end date is again the
                        // day before the next month's first day.
                        currentMonthStartDate = currentMonthStartDate.AddMonths(-1);
                        Month_Button.Text = currentMonthStartDate.ToString("MMMM yyyy");
                        currentMonthEndDate = currentMonthStartDate.AddMonths(1).AddDays(-1);
                        appointmentCollection.Clear();
                        await CallServiceGetData(currentMonthStartDate.ToString("MM-dd-yyyy"), currentMonthEndDate.ToString("MM-dd-yyyy"));
                    }
                }
                else
                {
                    // From now on, every paging event reloads shifts and CallServiceGetData clears
                    // the collection before each load.
                    isFirstTime = false;
                    Month_Button.Text = currentMonthStartDate.ToString("MMMM yyyy");
                }
            }
            catch (Exception ex) { }
            }

        bool firstLoadTime = true;
        Syncfusion.SfSchedule.XForms.ScheduleAppointmentCollection appointmentCollection = new Syncfusion.SfSchedule.XForms.ScheduleAppointmentCollection();
        /// <summary>
        /// Loads one month of shifts for the signed-in email, between sDates and eDates in
        /// MM-dd-yyyy form. The overlay is shown while the request runs. Each branch below hides it
        /// again, and every load also hides it at the end.
        /// </summary>
        async Task CallServiceGetData(string sDates, string eDates)
        {
            // Declared outside the using block so it can be reset after the try. The using block
            // disposes the client when the request finishes or throws.
            HttpClient c = null;
            frame.IsVisible = false;
            overlay.IsVisible = true;
            indicator.IsVisible = true;
            loadingLabel.IsVisible = true;
            // The collection is cleared once the first paging event has passed, or when
            // firstLoadTime is set (it is set by every OnAppearing). With neither condition, new
            // shifts are added after those already in the collection.
            if(!isFirstTime)
            {
                appointmentCollection.Clear();
            }
            if(firstLoadTime)
            {
                appointmentCollection.Clear();
            }
            try
            {
                // The only call that throws out of this block goes to the outer catch. That catch
                // logs the error, and the code after it hides the overlay.
                using (c = new HttpClient())
                {
                    // Sent as form fields: the signed-in email, both range bounds in MM-dd-yyyy
                    // form, and the session token.
                    var mydict = new Dictionary<string, string>()
                {
                    {"emailId", Settings.Email },
                     {"fromDate",sDates},
                      {"toDate",eDates},
                       {"jwtToken",Settings.SessionId}
                };
                    var values = new FormUrlEncodedContent(mydict);
                    // The HTTP status is not checked. The body is read and parsed whatever the
                    // status.
                    var response = await c.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/Shift/getAllAssessorShiftForApp", values);
                    // If the body does not deserialize into this shape, Jsonresult or ResponseCode
                    // can be null. The outer catch then only logs, and the overlay is hidden at the
                    // end.
                    var Jsonresult = JsonConvert.DeserializeObject<JsonResponseGetClockStatus>(await response.Content.ReadAsStringAsync());
                    // A null ResponseCode makes the Equals call below throw, which ends in the
                    // outer catch.
                    String responseCode = Jsonresult.ResponseCode;
                    try
                    {
                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS Shift/getAllAssessorShiftForApp", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Message ", Jsonresult.ResponseMessage).Add("Response Code ", Jsonresult.ResponseCode));
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("Exception in Analytics line no 533 in Calendar Screen"+ex);
                    }
                    // Only "102" builds appointments. Any other code hides the overlay and shows
                    // the "No appointments found." alert.
                    if (responseCode.Equals("102"))
                    {
                        // The sort compares fromDate and then startTime as text, not as dates.
                        // Shifts are added in that text order.
                        Jsonresult.list = Jsonresult.list.OrderBy(o => o.fromDate).ThenBy(o => o.startTime).ToArray();
                        try
                        {
                            foreach (var v in Jsonresult.list)
                            {
                                strStartTime = v.startTime;
                                strEndTime = v.endTime;
                                strStartDate = v.fromDate;
                                strEndDate = v.toDate;
                                strCareClientName = v.careClientName;
                                // The date and time strings are joined with a space and parsed
                                // with the device's culture. A value that does not parse throws
                                // and stops the loop; the catch below logs it and hides the
                                // overlay.
                                DateTime start = DateTime.Parse(v.fromDate + " " + v.startTime);
                                DateTime end = DateTime.Parse(v.toDate + " " + v.endTime);
                                // The times must also parse as a time of day on their own, for
                                // example "09:30". Otherwise the loop stops in the same way.
                                TimeSpan T1 = TimeSpan.Parse(strStartTime);
                                TimeSpan T2 = TimeSpan.Parse(strEndTime);
                                // These values are reparsed for every shift, and the shared fields
                                // end up holding the last shift's values.
                                dates = DateTime.Parse(strStartDate);
                                var dayOfMonth = dates.ToString("dd");
                                startDate = DateTime.Parse(strStartDate);
                                stringDate = dates.ToString("yyyy-MM-dd");
                                DateTime endDate = DateTime.Parse(strEndDate);
                                DateTime toDay = DateTime.Now;
                                var currentDate1 = DateTime.Parse(toDay.ToString("yyyy-MM-dd"));
                                // Shared static: it keeps the caregiver UUID of the last shift in
                                // the list.
                                strCaregiverUUID = v.caregiverUUID;
                                StackLayout workingHoursLayout = new StackLayout();
                                ScheduleAppointment app = new ScheduleAppointment();
                                app.StartTime = start;
                                app.EndTime = end;
                                // Colour rule: Blue by default; Green when status is "Complete";
                                // for "Cancel", Red when cancelBy is "Caregiver", otherwise
                                // MediumPurple, including when cancelBy is blank. Every other
                                // status stays Blue. All comparisons are exact and case-sensitive.
                                app.Color = Color.Blue;
                                if (!String.IsNullOrWhiteSpace(v.status))
                                {
                                    // A null or blank status skips this block, so the shift stays
                                    // Blue.
                                    if (v.status.Equals("Complete"))
                                    {
                                        app.Color = Color.Green;
                                    }
                                    else if (v.status.Equals("Cancel"))
                                    {
                                        // A cancelled shift with no cancelBy value is coloured as
                                        // if it had been cancelled by someone other than the
                                        // caregiver.
                                        if (!String.IsNullOrWhiteSpace(v.cancelBy))
                                        {
                                            if (v.cancelBy.Equals("Caregiver"))
                                            {
                                                app.Color = Color.Red;
                                            }
                                            else
                                            {
                                                app.Color = Color.MediumPurple;
                                            }
                                        }
                                        else
                                        {
                                            app.Color = Color.MediumPurple;
                                        }
                                    }
                                    else
                                    {
                                        DateTime shiftEnd = DateTime.Parse(v.toDate);
                                        DateTime currentDate = DateTime.Now;
                                        var todayshiftEnd1 = DateTime.Parse(currentDate.ToString("yyyy/MM/dd"));
                                        DateTime d1 = DateTime.Now;
                                        if (shiftEnd >= DateTime.Parse(d1.ToString("yyyy/MM/dd")))
                                        {
                                            app.Color = Color.Blue;
                                        }
                                        else
                                        {
                                            app.Color = Color.Blue;
                                        }
                                    }
                                }
                                // The subject puts the care client's name on the first line and
                                // "Agency: " with the client name on the second. The inline row
                                // shows this text.
                                app.Subject = v.careClientName+"\nAgency: "+v.clientName;

                                // Each shift becomes one ScheduleAppointment, so a list of 12
                                // shifts adds 12 appointments.
                                appointmentCollection.Add(app);
                            }
                            // The schedule is pointed at the filled collection only after every
                            // shift parsed. A failure in the loop skips this assignment.
                            schedule.DataSource = appointmentCollection;
                            strnew = hash.ToArray();
                            overlay.IsVisible = false;
                        }
                        catch (Exception ex)
                        {
                            Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Message ", ex.Message).Add("Exception ", ex.StackTrace));
                            overlay.IsVisible = false;

                        }
                    }
                    else
                    {
                        // The overlay is hidden before the alert is awaited, so the alert is not
                        // covered.
                        overlay.IsVisible = false;
                        await DisplayAlert("Message", "No appointments found.", "Ok");
                    }
                }
            }
            catch (Exception epp)
            {
                // The tracking call can fail too. Its own catch writes to the console, so the code
                // after the try still hides the overlay.
                try{
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception in WS Shift/getAllAssessorShiftForApp", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Message ", epp.Message).Add("Exception ", epp.StackTrace));
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Exception in Analytics line no 685 in Calendar Screen" + ex);
                }
            }
            c = null;
            // Every load, including one whose outer try threw, ends the first load and hides the
            // loading overlay.
            firstLoadTime = false;
            frame.IsVisible = false;
            overlay.IsVisible = false;
            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
        }

        /// <summary>
        /// Handles a tap on an appointment in the month inline list. A subject without '*' throws
        /// when index 1 is read, and that catch is the path that opens Date_Shifts for the tapped
        /// day. A subject with '*' instead posts an unavailability request for that day and opens
        /// nothing unless the request fails.
        /// </summary>
        public async void Schedule_MonthInlineAppointmentTapped(Object sender, MonthInlineAppointmentTappedEventArgs e)
        {
            try
            {

                var appointment = e.Appointment as ScheduleAppointment;
                // The tapped appointment's start date as yyyy-MM-dd. It is sent as both fromDate
                // and endDate, so the request covers that single day.
                strValueOfDate = appointment.StartTime.ToString("yyyy-MM-dd");
                try
                {
                    // Throws for ordinary shift subjects, which contain no '*', and moves straight
                    // to the catch below.
                    var stringArray = appointment.Subject.Split('*');
                    String isLeave = stringArray[1];
                    using (HttpClient c = new HttpClient())
                    {
                        var mydict = new Dictionary<string, string>()
                {
                    {  "emailId", Settings.Email },
                     {"jwtToken",Settings.SessionId },
                      {"fromDate",strValueOfDate},
                                        {"endDate",strValueOfDate}
                };
                        var values = new FormUrlEncodedContent(mydict);
                        var response = await c.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/Unavailability/getUnavailabilityByApp", values);
                        // A non-success status throws here, so a failed unavailability request
                        // also ends in the catch and opens the day page.
                        response.EnsureSuccessStatusCode();
                        // The parsed reply and its code are not used further, so a successful
                        // request leaves the user on the calendar.
                        var Jsonresult = JsonConvert.DeserializeObject<JsonResponseGetUnavailable>(await response.Content.ReadAsStringAsync());
                        String responseCode = Jsonresult.ResponseCode;

                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on Date on Calendar Screen", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Shift Date ", appointment.StartTime.ToString("yyyy-MM-dd")));
                    }
                    catch (Exception ex2)
                    {
                        System.Console.WriteLine("Exception in Analytics line no 722 in Calendar Screen" + ex2);
                    }
                    // Pushes the page for the tapped day, passing the date as yyyy-MM-dd text.
                    await Navigation.PushAsync(new Date_Shifts(appointment.StartTime.ToString("yyyy-MM-dd")));
                }


            }
            catch (Exception err)
            {
                // Reached when the tapped item is not a ScheduleAppointment, because the null
                // appointment throws on the first property read, or when the push itself fails.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception in Click on Date on Calendar Screen", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception", err.StackTrace));
            }
        }

        /// <summary>
        /// Replaces the application's main page with profileHome rather than pushing it, so the
        /// current navigation stack is dropped.
        /// </summary>
        private void OnClick(System.Object sender, System.EventArgs e)
        {
            (Application.Current.MainPage) = new profileHome();
        }
        /// <summary>
        /// Not awaited, so the handler returns before the notifications page finishes appearing.
        /// </summary>
        private void ClickNotifications(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new Notification_Form());
        }
        /// <summary>
        /// Shows the frame over the dimmed overlay without the spinner or the loading text.
        /// CancelBtn_Clicked closes it.
        /// </summary>
        private void Image_Edit_Tapped(object sender, EventArgs e)
        {
            frame.IsVisible = true;
            overlay.IsVisible = true;
            indicator.IsVisible = false;
            loadingLabel.IsVisible = false;
        }

        /// <summary>
        /// Loads one page of the agency's clients, filtered by strSearchTxt, and appends it to
        /// list_CI for the consent picker. Callers reset itemCount and list_CI first when they
        /// start a new search. loadRequest and isLoading keep overlapping calls from mixing their
        /// results.
        /// </summary>
        async Task GetAllClientsList()
        {
            // Example: page 2 is in flight with number 2 when a new search starts request 3. When
            // page 2's reply arrives, 2 no longer equals 3, so it returns without touching
            // list_CI.
            int request = ++loadRequest;
            isLoading = true;
            try
            {
                frame.IsVisible = true;
                overlay.IsVisible = true;
                indicator.IsVisible = true;
                loadingLabel.IsVisible = true;
                // The using block disposes the client whether the request finishes, returns early
                // or throws.
                using (HttpClient c = new HttpClient())
                {
                    // The JSON body carries the session token, the selected agency's location and
                    // UUID, the page number and the search text.
                    var jsonPostCreateEvents = new Newtonsoft.Json.Linq.JObject();
                    jsonPostCreateEvents.Add("jwtToken", Settings.SessionId);
                    jsonPostCreateEvents.Add("clientLocation", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    jsonPostCreateEvents.Add("letter", "LastName");
                    jsonPostCreateEvents.Add("loginUUID", SwitchAgency.agencyData[Settings.indexOfClient].UUID);
                    // itemCount + 1 is 1 for the first page after a reset.
                    jsonPostCreateEvents.Add("pageNumber", itemCount + 1);
                    jsonPostCreateEvents.Add("search", strSearchTxt);
                    var response = await c.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/CareContactInformation/getCareContactInformationByNameForApp", new StringContent(jsonPostCreateEvents.ToString(), Encoding.UTF8, "application/json"));
                    // A non-success status throws. The catch below then logs it and hides the
                    // loading views.
                    response.EnsureSuccessStatusCode();
                    var data = JsonConvert.DeserializeObject<Interactions.Interaction_GetResponse>(await response.Content.ReadAsStringAsync());
                    // Returning here skips the hiding of the loading views below. The newer
                    // request hides them when it completes.
                    if (request != loadRequest)
                        return;
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Response Code ", data.responseCode).Add("Response Message ", data.responseMessage).Add("WS ", "CareContactInformation/getCareContactInformationByNameForApp").Add("Function", "Calendar_Page.GetAllClientsList"));
                    // "102" means clients were found. "104" with no client loaded hides both the
                    // list and the consent button; after the last page it leaves the list shown.
                    if (data.responseCode.Equals("102"))
                    {
                        try
                        {
                            clientList.IsVisible = true;
                            foreach (var v in data.list)
                            {
                                // Known placeholder image paths and blank values are replaced with
                                // the local "user.png". Any other URL is kept as it came.
                                if (!String.IsNullOrWhiteSpace(v.imgUrl))
                                {
                                    if (v.imgUrl.Equals("../../resources/img/icons/nouser.jpg") || v.imgUrl.Equals("../../resources/images/nouser.jpg") || v.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                    {
                                        v.imgUrl = "user.png";
                                    }
                                    else if (v.imgUrl.Equals("../../resources/images/nouser") || v.imgUrl.Equals("../../resources/images/nouser.jpg") || v.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                    {
                                        v.imgUrl = "user.png";
                                    }
                                    else if (v.imgUrl.Equals("../../resources/images/icons/nouser") || v.imgUrl.Equals("../../resources/images/nouser.jpg") || v.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                    {
                                        v.imgUrl = "user.png";
                                    }
                                }
                                else
                                {
                                    v.imgUrl = "user.png";
                                }

                                // The display name is the last name then the first name.
                                // Handle_ItemSelected passes it on to Approve_TimeSheet.
                                v.Name = v.lastName + " " + v.firstName;
                                // list_CI is only appended to here. Results accumulate across
                                // pages until one of the reset paths clears them.
                                list_CI.Add(v);
                                itemCount++;
                            }

                            // Reassigned after every page. The same collection is bound each time,
                            // and it holds every page loaded since the last reset.
                            clientList1.ItemsSource = list_CI;
                            clientList1.IsVisible = true;
                        }
                        catch (Exception e)
                        {
                        }

                    }
                    else if (data.responseCode.Equals("104") && list_CI.Count <= 0)
                    {
                        clientList1.IsVisible = false;
                        btnNurseSign.IsVisible = false;
                    }
                    // Reached for every reply that matches the latest request, whatever its
                    // response code.
                    frame.IsVisible = false;
                    overlay.IsVisible = false;
                    indicator.IsVisible = false;
                    loadingLabel.IsVisible = false;

                }
            }
            catch (Exception epp)
            {
                // A network, status or parse failure is logged here, and the loading views are
                // hidden so the page stays usable.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Code ", epp.StackTrace).Add("Exception Message ", epp.Message).Add("Exception Function ", "Calendar_Page/GetAllClientsList"));
                frame.IsVisible = false;
                overlay.IsVisible = false;
                indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
            }
            finally
            {
                // Only the latest request clears isLoading. An older request finishing keeps it
                // true until the newest one ends, which holds off paging in the meantime.
                if (request == loadRequest)
                    isLoading = false;
            }
        }
        /// <summary>
        /// Opens Approve_TimeSheet for the client picked in the consent picker, then closes the
        /// picker.
        /// </summary>
        async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {

                // Both the event's item and the list's selection are read before the selection is
                // cleared below.
                Interactions.Interaction_AllClients data = (Interactions.Interaction_AllClients)e.SelectedItem;
                // Taken from the sender's SelectedItem, which must be read before
                // clientList1.SelectedItem is set to null.
                Interactions.Interaction_AllClients selObj = (sender as ListView).SelectedItem as Interactions.Interaction_AllClients;
                // The uuid of the chosen client is what Approve_TimeSheet receives, together with
                // the display name.
                selectedClientId = data.uuid;
                clientList1.SelectedItem = null;

                // The picker overlay is hidden only after the push completes. If the push throws,
                // the catch hides it instead.
                await Navigation.PushAsync(new Approve_TimeSheet(selectedClientId, selObj.Name));

                overlayClients.IsVisible = false;

            }
            catch (Exception er)
            {
                overlayClients.IsVisible = false;
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Code ", er.StackTrace).Add("Exception Message ", er.Message));
            }

        }

        /// <summary>
        /// Only a box that becomes blank does anything. It restarts the unfiltered list from the
        /// first page. Typing text starts no search; that waits for SearchBar_SearchButtonPressed.
        /// </summary>
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The sender must be an Entry. Any other sender throws on the cast and is logged
                // by the catch below.
                if (string.IsNullOrWhiteSpace(((Entry)sender).Text))
                {
                    strSearchTxt = string.Empty;
                    itemCount = 0;
                    list_CI.Clear();

                    // Not awaited. The cleared list fills again when the first page arrives.
                    GetAllClientsList();
                }
            }
            catch (Exception err)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Code ", err.StackTrace).Add("Exception Message ", err.Message));
            }
        }

        /// <summary>
        /// Fetches the next page of clients when the last loaded row comes into view, which gives
        /// the picker endless scrolling.
        /// </summary>
        async void ListViewItemAppear(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                // The cast throws for an item that is not a client row. That exception is logged
                // by the catch below.
                if ((Interactions.Interaction_AllClients)e.Item != null)
                {
                    // Reaching the last loaded row asks for the next page. This is not awaited;
                    // isLoading stops a second request while one is in flight.
                    if (!isLoading && e.ItemIndex == list_CI.Count - 1)
                    {
                        GetAllClientsList();
                    }
                }
            }
            catch (Exception er)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Code ", er.StackTrace).Add("Exception Message ", er.Message));
            }
        }

        /// <summary>
        /// Starts a new search for the box's text from the first page, discarding the clients
        /// loaded so far.
        /// </summary>
        private void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            try
            {
                // Blank text is ignored here, because Handle_TextChanged already reloads the full
                // list when the box is cleared.
                if (!string.IsNullOrWhiteSpace(searchBox.Text))
                {

                    strSearchTxt = searchBox.Text;
                    itemCount = 0;
                    list_CI.Clear();
                    // Not awaited. Its new request number makes any reply still arriving for the
                    // previous search get dropped.
                    GetAllClientsList();


                }
            }
            catch (Exception err)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties().Add("User Email", Settings.Email).Add("Exception Code ", err.StackTrace).Add("Exception Message ", err.Message));
            }
        }
    }
}
