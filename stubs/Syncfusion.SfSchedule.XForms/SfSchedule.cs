// Stands in for Syncfusion's SfSchedule control (Syncfusion.SfSchedule.XForms), which is paid and not
// served here. Only what the QualaVio calendar pages use is written: the month view, its appointments
// and the events the pages handle. Nothing is drawn; a host program drives it through TapDate,
// TapAppointment and MoveToMonth, which raise the same events the real control raises on a tap or a
// swipe.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    public enum ScheduleView
    {
        DayView,
        WeekView,
        WorkWeekView,
        MonthView,
        TimelineView
    }

    public class SfSchedule : View
    {
        public static readonly BindableProperty ScheduleViewProperty =
            BindableProperty.Create(nameof(ScheduleView), typeof(ScheduleView), typeof(SfSchedule), ScheduleView.DayView);

        public static readonly BindableProperty ShowAppointmentsInlineProperty =
            BindableProperty.Create(nameof(ShowAppointmentsInline), typeof(bool), typeof(SfSchedule), false);

        public static readonly BindableProperty MonthViewSettingsProperty =
            BindableProperty.Create(nameof(MonthViewSettings), typeof(MonthViewSettings), typeof(SfSchedule), null);

        public static readonly BindableProperty HeaderHeightProperty =
            BindableProperty.Create(nameof(HeaderHeight), typeof(double), typeof(SfSchedule), 50d);

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfSchedule), null);

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfSchedule), null);

        private bool visibleDatesRaised;
        private DateTime moveToDate = DateTime.Today;
        private DateTime shownMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        public event EventHandler<VisibleDatesChangedEventArgs> VisibleDatesChangedEvent;
        public event EventHandler<CellTappedEventArgs> CellTapped;
        public event EventHandler<CellTappedEventArgs> CellLongPressed;
        public event EventHandler<MonthInlineAppointmentTappedEventArgs> MonthInlineAppointmentTapped;
        public event EventHandler<AppointmentLoadedEventArgs> OnAppointmentLoadedEvent;
        public event EventHandler<MonthInlineLoadedEventArgs> OnMonthInlineLoadedEvent;
        public event EventHandler<MonthInlineAppointmentLoadedEventArgs> OnMonthInlineAppointmentLoadedEvent;

        public ScheduleView ScheduleView
        {
            get { return (ScheduleView)GetValue(ScheduleViewProperty); }
            set { SetValue(ScheduleViewProperty, value); }
        }

        public bool ShowAppointmentsInline
        {
            get { return (bool)GetValue(ShowAppointmentsInlineProperty); }
            set { SetValue(ShowAppointmentsInlineProperty, value); }
        }

        public MonthViewSettings MonthViewSettings
        {
            get { return (MonthViewSettings)GetValue(MonthViewSettingsProperty); }
            set { SetValue(MonthViewSettingsProperty, value); }
        }

        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        /// <summary>The appointments shown; the pages give a ScheduleAppointmentCollection.</summary>
        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>The date last tapped; null until a date is tapped.</summary>
        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>Setting it shows the month holding that date (raising VisibleDatesChangedEvent).</summary>
        public DateTime MoveToDate
        {
            get { return moveToDate; }
            set
            {
                moveToDate = value;
                MoveToMonth(value);
            }
        }

        /// <summary>The first day of the month now shown.</summary>
        public DateTime VisibleMonth
        {
            get { return shownMonth; }
        }

        /// <summary>The 42 days (six weeks from the Sunday on or before the 1st) of the month now shown.</summary>
        public List<DateTime> VisibleDates
        {
            get { return DatesOfMonthView(shownMonth); }
        }

        /// <summary>The views the pages gave for the inline appointments of the last tapped date.</summary>
        public List<View> InlineViews { get; } = new List<View>();

        /// <summary>Every ScheduleAppointment of the DataSource, in order.</summary>
        public List<ScheduleAppointment> Appointments
        {
            get { return DataSource == null ? new List<ScheduleAppointment>() : DataSource.OfType<ScheduleAppointment>().ToList(); }
        }

        /// <summary>The appointments that cover the given day (start day through end day).</summary>
        public List<ScheduleAppointment> AppointmentsOn(DateTime date)
        {
            return Appointments.Where(a => a.StartTime.Date <= date.Date && a.EndTime.Date >= date.Date
                || a.StartTime.Date == date.Date).ToList();
        }

        /// <summary>
        /// A tap on a day cell: selects the date and raises CellTapped. In the month view with
        /// inline appointments the day's list opens (OnMonthInlineLoadedEvent, then
        /// OnMonthInlineAppointmentLoadedEvent for each appointment, whose views go to InlineViews)
        /// and, when the day has appointments, the first one is tapped (MonthInlineAppointmentTapped),
        /// which is how the pages open that day's shifts. Returns the day's appointments.
        /// </summary>
        public List<ScheduleAppointment> TapDate(DateTime date)
        {
            var appointments = OpenDate(date);
            if (appointments.Count > 0 && ScheduleView == ScheduleView.MonthView && ShowAppointmentsInline)
            {
                TapAppointment(appointments[0]);
            }
            return appointments;
        }

        /// <summary>The same as TapDate without tapping an inline appointment.</summary>
        public List<ScheduleAppointment> OpenDate(DateTime date)
        {
            EnsureVisibleDatesRaised();
            if (date.Year != shownMonth.Year || date.Month != shownMonth.Month)
            {
                MoveToMonth(date);
            }
            SelectedDate = date.Date;
            var appointments = AppointmentsOn(date);
            CellTapped?.Invoke(this, new CellTappedEventArgs(date.Date, appointments));
            InlineViews.Clear();
            if (ScheduleView == ScheduleView.MonthView && ShowAppointmentsInline)
            {
                var inlineLoaded = new MonthInlineLoadedEventArgs(new ObservableCollection<ScheduleAppointment>(appointments));
                OnMonthInlineLoadedEvent?.Invoke(this, inlineLoaded);
                foreach (var appointment in appointments)
                {
                    var loaded = new MonthInlineAppointmentLoadedEventArgs(appointment);
                    OnMonthInlineAppointmentLoadedEvent?.Invoke(this, loaded);
                    if (loaded.view != null)
                    {
                        InlineViews.Add(loaded.view);
                    }
                }
            }
            return appointments;
        }

        /// <summary>A long press on a day cell: raises CellLongPressed.</summary>
        public void LongPressDate(DateTime date)
        {
            EnsureVisibleDatesRaised();
            CellLongPressed?.Invoke(this, new CellTappedEventArgs(date.Date, AppointmentsOn(date)));
        }

        /// <summary>A tap on an appointment of the inline list: raises MonthInlineAppointmentTapped.</summary>
        public void TapAppointment(ScheduleAppointment appointment)
        {
            MonthInlineAppointmentTapped?.Invoke(this, new MonthInlineAppointmentTappedEventArgs(appointment));
        }

        /// <summary>
        /// A swipe to the month of the given date: raises VisibleDatesChangedEvent with that month's
        /// visible dates. The first call also raises the event the control raises when it first
        /// shows its month, as the pages expect that one before any navigation.
        /// </summary>
        public void MoveToMonth(DateTime date)
        {
            EnsureVisibleDatesRaised();
            var month = new DateTime(date.Year, date.Month, 1);
            if (month == shownMonth)
            {
                return;
            }
            shownMonth = month;
            VisibleDatesChangedEvent?.Invoke(this, new VisibleDatesChangedEventArgs(DatesOfMonthView(month)));
        }

        /// <summary>A swipe to the next (1) or the previous (-1) month.</summary>
        public void Swipe(int months)
        {
            EnsureVisibleDatesRaised();
            MoveToMonth(shownMonth.AddMonths(months));
        }

        /// <summary>
        /// Raises OnAppointmentLoadedEvent for each appointment (what the day and week views do when
        /// they draw them); returns the views the handlers gave, null where they left the default.
        /// </summary>
        public List<View> LoadAppointments()
        {
            var views = new List<View>();
            foreach (var appointment in Appointments)
            {
                var loaded = new AppointmentLoadedEventArgs(appointment);
                OnAppointmentLoadedEvent?.Invoke(this, loaded);
                views.Add(loaded.view);
            }
            return views;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > 0 && height > 0)
            {
                EnsureVisibleDatesRaised();
            }
        }

        private void EnsureVisibleDatesRaised()
        {
            if (visibleDatesRaised)
            {
                return;
            }
            visibleDatesRaised = true;
            VisibleDatesChangedEvent?.Invoke(this, new VisibleDatesChangedEventArgs(DatesOfMonthView(shownMonth)));
        }

        private static List<DateTime> DatesOfMonthView(DateTime month)
        {
            var first = month.AddDays(-(int)month.DayOfWeek);
            var dates = new List<DateTime>();
            for (int i = 0; i < 42; i++)
            {
                dates.Add(first.AddDays(i));
            }
            return dates;
        }
    }

    public class MonthViewSettings : BindableObject
    {
        public static readonly BindableProperty AppointmentIndicatorCountProperty =
            BindableProperty.Create(nameof(AppointmentIndicatorCount), typeof(int), typeof(MonthViewSettings), 1);

        public int AppointmentIndicatorCount
        {
            get { return (int)GetValue(AppointmentIndicatorCountProperty); }
            set { SetValue(AppointmentIndicatorCountProperty, value); }
        }
    }

    public class ScheduleAppointment
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Subject { get; set; }
        public Color Color { get; set; }
    }

    public class ScheduleAppointmentCollection : ObservableCollection<ScheduleAppointment>
    {
    }

    public class MonthInlineViewStyle
    {
        public string TimeTextFormat { get; set; }
    }

    public class VisibleDatesChangedEventArgs : EventArgs
    {
        public VisibleDatesChangedEventArgs(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
        }

        public List<DateTime> visibleDates { get; set; }
    }

    public class CellTappedEventArgs : EventArgs
    {
        public CellTappedEventArgs(DateTime datetime, IList appointments)
        {
            Datetime = datetime;
            Appointments = appointments;
        }

        public DateTime Datetime { get; set; }
        public IList Appointments { get; set; }
    }

    public class AppointmentLoadedEventArgs : EventArgs
    {
        public AppointmentLoadedEventArgs(object appointment)
        {
            this.appointment = appointment;
        }

        public object appointment { get; set; }
        public View view { get; set; }
    }

    public class MonthInlineLoadedEventArgs : EventArgs
    {
        public MonthInlineLoadedEventArgs(ObservableCollection<ScheduleAppointment> appointments)
        {
            this.appointments = appointments;
        }

        public ObservableCollection<ScheduleAppointment> appointments { get; set; }
        public MonthInlineViewStyle monthInlineViewStyle { get; set; } = new MonthInlineViewStyle();
    }

    public class MonthInlineAppointmentLoadedEventArgs : EventArgs
    {
        public MonthInlineAppointmentLoadedEventArgs(object appointment)
        {
            this.appointment = appointment;
        }

        public object appointment { get; set; }
        public View view { get; set; }
    }

    public class MonthInlineAppointmentTappedEventArgs : EventArgs
    {
        public MonthInlineAppointmentTappedEventArgs(object appointment)
        {
            Appointment = appointment;
        }

        public object Appointment { get; set; }
    }
}
