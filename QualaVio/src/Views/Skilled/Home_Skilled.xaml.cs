/*
 * Shows the skilled-nursing hub page for one client appointment and marks which of its sections
 * are done. The appointment is picked by clientIndex, which indexes the shared
 * Home.Date_Shifts.strAppointmentId list. Each time the page appears, SetSelectedView reads the
 * saved tab states for that appointment from the local database and swaps the matching icons to
 * the checked image. Each tap handler sends a Segment click event and then pushes the section
 * page, handing on the same clientIndex so every page works on the same appointment. A failed tap
 * sends a Segment "Exception" event instead.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Skilled
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home_Skilled : ContentPage
    {
        /// <summary>
        /// Local database manager used to load tab states. Only the int constructor assigns it, and
        /// it must be set before SetSelectedView runs.
        /// </summary>
        LocalDB.DBConnection dBConnection;

        /// <summary>
        /// Position of this page's appointment in Home.Date_Shifts.strAppointmentId. It is passed
        /// unchanged to every section page.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Runs on every appearance, including after popping back from a section page, so icons
        /// reflect sections finished there. SetSelectedView is async void and is not awaited, so
        /// base.OnAppearing runs as soon as the database call first yields, before the icons are
        /// updated.
        /// </summary>
        protected override void OnAppearing()
        {
            SetSelectedView();
            base.OnAppearing();
        }
        /// <summary>
        /// Reads the checked-tab records for the current appointment and sets an icon to
        /// "tab_checked.png" for each record that names a section and is flagged checked. Icons are
        /// only ever switched to the checked image here. Nothing in this method sets them back. Any
        /// exception, from the query or from reading its result, is swallowed, and the icons keep
        /// whatever images they already had.
        /// </summary>
        async void SetSelectedView()
        {
            try
            {
                var data = await dBConnection.GetCheckedTabs(Home.Date_Shifts.strAppointmentId[clientIndex]);

                // Only the first returned record is examined, and its ListCheckedTabs carries the
                // per-tab entries.
                if ((data[0].ListCheckedTabs != null) && (data[0].ListCheckedTabs.Count > 0))
                {
                    foreach (var item in data[0].ListCheckedTabs)
                    {
                        // Entries for other appointments are skipped even though the query was
                        // keyed by this appointment id.
                        if (item.appointemtnId.Equals(Home.Date_Shifts.strAppointmentId[clientIndex]))
                        {
                            // Matching uses substring Contains, not equality. Any tab name
                            // containing one of these keys counts, and the checks are independent
                            // if-statements, so one entry could match more than one key.
                            if ((item.tabName).Contains("Skilled_Visit"))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledVisit.Source = "tab_checked.png";
                                }
                            }
                            if ((item.tabName).Contains("Skilled_Catheter"))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledCatheter.Source = "tab_checked.png";
                                }
                            }
                            if ((item.tabName).Contains("Skilled_IVTherapy"))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledIVTherapy.Source = "tab_checked.png";
                                }
                            }
                            if ((item.tabName).Contains("Skilled_WoundCare"))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledWoundCare.Source = "tab_checked.png";
                                }
                            }
                            if ((item.tabName).Contains("Skilled_WoundAssessment"))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledWoundAssessment.Source = "tab_checked.png";
                                }
                            }
                            if ((item.tabName).Contains("Skilled_Medication"))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledMedication.Source = "tab_checked.png";
                                }
                            }
                            if ((item.tabName).Contains("Skilled_OstomyCare"))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledOstomy.Source = "tab_checked.png";
                                }
                            }
                            if ((item.tabName).Contains("Skilled_Signature"))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledSignature.Source = "tab_checked.png";
                                }
                            }
                            // The vitals icon also needs at least 6 recorded exams. For example,
                            // an entry with isTabChecked true and noOfexam_Vitals 5 leaves the
                            // icon unchanged, while 6 or more marks it checked. Any tab name
                            // containing "Vitals" matches, with no "Skilled_" prefix required.
                            if ((item.tabName.Contains("Vitals")) && (item.noOfexam_Vitals >= 6))
                            {
                                if ((item.isTabChecked) == true)
                                {
                                    imgSkilledVitals.Source = "tab_checked.png";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        #region Home_Skilled
        /// <summary>
        /// Only builds the XAML. It leaves clientIndex at its default of 0 and does not assign
        /// dBConnection.
        /// </summary>
        public Home_Skilled()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores clientIndex, builds the XAML, and records a Segment screen view keyed by the
        /// user's phone setting. The database manager is assigned last but before the page can
        /// appear, so OnAppearing can use it.
        /// </summary>
        public Home_Skilled(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Skilled Nursing Home Screen", new Segment.Model.Properties { { "type", "QualaVio App" } });
            dBConnection = LocalDB.DBConnection.DefaultManager;

        }
        /// <summary>
        /// Each Tapped_ handler follows the same pattern. It first tracks a click event with the
        /// user's email, then pushes the section page for the same clientIndex. PushAsync is not
        /// awaited, so the catch only sees exceptions thrown before the push first yields, such as
        /// those from the Track call or the page constructor.
        /// </summary>
        void Tapped_Visit(object sender, EventArgs es)
        {
            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Skilled Nursing Visit",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email } });
                Navigation.PushAsync(new SkilledVisit(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }

        void Tapped_WoundCare(object sender, EventArgs es)
        {
            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Skilled Nursing Wound Care",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email } });
                // Wound care opens a hub page (Wound_Home) of its own rather than a single form.
                Navigation.PushAsync(new WoundCare.Wound_Home(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }
        void Tapped_Therapy(object sender, EventArgs es)
        {
            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Skilled Nursing Therapy",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email } });
                // The therapy tile opens the IV therapy page, whose completion is shown by
                // imgSkilledIVTherapy.
                Navigation.PushAsync(new IVTherapy(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }


        void Tapped_Medication(object sender, EventArgs es)
        {
            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Skilled Nursing Medication",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email } });
                Navigation.PushAsync(new Medication_Mgmt(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }
        void Tapped_Catheter(object sender, EventArgs es)
        {
            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Skilled Nursing Catheter",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email } });
                Navigation.PushAsync(new CatheterCare(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }
        void Tapped_Ostomy(object sender, EventArgs es)
        {
            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Skilled Nursing Ostomy",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email } });
                // The ostomy tile opens Ostomy_Care, whose completion is shown by
                // imgSkilledOstomy, matched on the "Skilled_OstomyCare" tab name.
                Navigation.PushAsync(new Ostomy_Care(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }
        void Tapped_Vitals(object sender, EventArgs es)
        {
            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Skilled Nursing Vitals",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email } });
                // Reuses the recurring-assessment vitals page. The extra true argument is passed
                // only on this route from the skilled-nursing hub.
                Navigation.PushAsync(new Assessments.Recurring_Assessments.Examination.Vitals_Home(clientIndex, true));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }
        void Tapped_Signature(object sender, EventArgs es)
        {
            try
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Skilled Nursing Signature",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email } });
                // Opens the skilled-nurse signature page, whose completion is reflected by the
                // "Skilled_Signature" tab entry.
                Navigation.PushAsync(new SkilledNurse_Sign(clientIndex));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
                new Segment.Model.Properties { { "Email", Utils.Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }

        #endregion

    }
}
