/*
 * Tests that run the day's work in the app: the agency clock, the calendar, a visit's hub, shift
 * changes, on-behalf clocking, timesheet approval and shift creation. Each test makes its own data
 * folder, logs a phone in on it, drives it with text commands through Run, and checks what is
 * shown with Expect, Screen and Log. Stored results are read either as records through
 * phone.Server or as the raw text of server.json, so string checks match the file's "key": value
 * layout. Dates are worked out from DateTime.Today, because the seeded shifts are placed relative
 * to today. The phone is disposed by each test's using block, and the folder by Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// The daily work on the device: the agency clock, the calendar and the day's visits,
    /// a visit's hub, clock and completion, timesheet approval, a client's schedule (reassign, retime, open,
    /// broadcast, cancel, on-behalf clock) and copying or creating a shift, from the seeded shifts.
    /// </summary>
    public class DayTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder of seeded
        /// data.
        /// </summary>
        readonly string data = DeviceTest.NewData();

        public void Dispose()
        {
            // An IOException while deleting is ignored, so a file that is still held open cannot
            // fail a test that passed.
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        /// <summary>
        /// Written in the same yyyy-MM-dd form that the schedule item command and the stored
        /// fromDate and toDate fields use.
        /// </summary>
        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>
        /// Reads the file again on every call, so each check sees what the server has stored by
        /// that point.
        /// </summary>
        static string Json(Phone phone) => File.ReadAllText(Path.Combine(phone.DataFolder, "server.json"));

        [Fact]
        public void AgencyClockInAndOutKeepsTheLocationFix()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // The location command sets the position that the next clock-in reports.
                phone.Run("tap Clock-In/Out", "location 40.7128 -74.006", "tap IN");
                phone.Expect("ALERT Message: Clock in successful");
                phone.Run("answer Ok");
                // After clocking in, the IN button is disabled until the user clocks out.
                phone.Expect("[Button btnClockIn] IN (disabled)");
                phone.Expect("Clock-In: ");

                phone.Run("tap OUT");
                phone.Expect("ALERT Message: Clock out successful");
                phone.Run("answer Ok");
                phone.Expect("Clock-Out: ");
                // The coordinates are stored as JSON strings in the form they were typed, not as
                // numbers.
                Assert.Contains("\"inLatitude\": \"40.7128\"", Json(phone));
                Assert.Contains("\"outLongitude\": \"-74.006\"", Json(phone));

                // location permission denied: the page says so and goes home, and no clock record is stored
                phone.Run("device permission.ACCESS_FINE_LOCATION denied", "tap IN");
                phone.Expect("ALERT Alert: Geolocation is disabled!");
                phone.Run("answer Ok", "wait 1");
                Assert.Contains("-> Home (ContentPage)", phone.Log());
                Assert.DoesNotContain("ALERT", phone.Screen());
                // Only one record exists, and it is the one from the first IN and OUT, so clocking
                // out filled in that record instead of adding a second one.
                Assert.Single(phone.Server.Records("checkins"));
            }
        }

        [Fact]
        public void CalendarShowsTheMonthsVisitsAndTheDaysCards()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Calendar");
                phone.Expect("== Calendar (Calendar_Page) ==");
                var month = phone.Screen();
                // The day offsets of the seeded shifts from today. Only those that fall in the
                // current month are counted. For example, on the first day of a month the -2 and
                // -1 shifts fall in the month before, so the count is 5. On the last day, the +1,
                // +2 and +3 shifts fall in the next month, so it is 4.
                var seeded = new[] { 0, 0, 1, -2, 3, -1, 2 }.Count(d => DateTime.Today.AddDays(d).Month == DateTime.Today.Month);
                Assert.Contains("[Schedule schedule] " + DateTime.Today.ToString("yyyy-MM") + ", " + seeded + " appointments", month);

                // Tapping a day in the schedule opens that day's shift summaries.
                phone.Run("item schedule " + Today);
                phone.Expect("== Shift Summaries (Date_Shifts) ==");
                phone.Expect("Ann Lee-Supervisory Visit");
                phone.Expect("21 Elm Street, Springfield, IL, 62702");
                phone.Expect("Bob Roy-Assessment");

                phone.Run("tap Direction");
                // The directions open through the browser with the visit's coordinates as the
                // destination.
                phone.Expect("OPEN http://maps.google.com/?daddr=39.7990,-89.6440");
            }
        }

        // the seeded shift of Dora Fox under the assessor's second agency is on the calendar with that agency's name;
        // with that agency chosen, a shift is created for her from its call type and plan of care, and her visit's
        // Pharmacy picker offers none of the first agency's pharmacies (the page goes on to Add Pharmacy)
        [Fact]
        public void SecondAgencysShiftShowsOnTheCalendarWithItsAgency()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Calendar", "item schedule " + DateTime.Today.AddDays(2).ToString("yyyy-MM-dd"));
                // The day card shows the agency name on the line after the visit.
                phone.Expect("[Label] Dora Fox-Supervisory Visit\n[Label] Willow Creek Home Health");

                phone.Run("tap Home", "menu Switch Agency", "tap Willow Creek Home Health", "wait 1", "tap Contacts", "item clientList1 Fox", "tap Last Shift", "tap CREATE SHIFT",
                          "date startDatePicker " + Today, "time startTimePicker 20:00", "date endDatePicker " + Today, "time endTimePicker 21:00",
                          "pick pickerPOC Private Pay", "pick pickerCallT Personal Care", "tap SAVE");
                // The 20:00 start picked in the time picker shows as 08:00 PM in the message.
                phone.Expect("ALERT Message: You have successfully created a shift for Fox, Dora with Price, Owen starting from 08:00 PM.");
                phone.Run("answer Ok", "tap Home", "tap Calendar", "item schedule " + Today);
                // "(tap)" marks labels that can be tapped. Both the client and the agency lines
                // can be.
                phone.Expect("[Label] Dora Fox (tap)\n[Label] Willow Creek Home Health (tap)");
                phone.Run("tap Dora Fox", "tap Recurring Assessment", "wait 1", "tap Medication", "wait 1");
                phone.Expect("== Add Pharmacy (AddPharmacies) ==");
            }
        }

        [Fact]
        public void VisitCardOpensTheVisitsAssessmentHub()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // Tapping the client's name on today's card opens the visit hub rather than the
                // client's card.
                phone.Run("tap Calendar", "item schedule " + Today, "tap Ann Lee");
                phone.Expect("== Shift Details (AssessmentsView) ==");
                phone.Expect("[Label] Recurring Assessment (tap)");
                phone.Expect("[Label] Update Care Plan (tap)");
            }
        }

        [Fact]
        public void VisitClockInOutThenMarkedComplete()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // The position is set to the same point as the directions destination before
                // clocking in to the visit.
                phone.Run("tap Calendar", "item schedule " + Today, "location 39.799 -89.644", "tap Clock-In");
                phone.Expect("ALERT Message: Clock in successful.");
                phone.Run("answer Ok");
                phone.Expect("[Button] Clock-Out");

                phone.Run("tap Clock-Out");
                phone.Expect("ALERT Message: Clock out successful.");
                phone.Run("answer Ok");
                phone.Expect("Clock out: ");

                // the card's unnamed "Mark Shift as Complete" switch
                phone.Run("check Switch#1 on");
                // Waits up to five seconds so the completion, started by the switch, has time to
                // show its alert.
                phone.Settle(TimeSpan.FromSeconds(5));
                phone.Expect("ALERT Message: Shift is completed");
                phone.Run("answer Ok");
                Assert.Contains("\"assessorShiftComplete\": true", Json(phone));

                phone.Run("back", "item schedule " + Today);
                var day = phone.Screen();
                // Back on the day's page the switch appears only once, so showing the card again
                // did not add a second one.
                Assert.Equal(1, day.Split('\n').Count(l => l.Contains("Mark Shift as Complete")));
                Assert.Contains("[Label] Completed", day);
            }
        }

        [Fact]
        public void ReassignedShiftCannotMoveOntoTheCaregiversOtherShift()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // Opening a day from a client's calendar leads to the client's shift details, not
                // to the assessor's summaries.
                phone.Run("tap Contacts", "item clientList1 Lee", "tap Calendar", "item schedule " + Today);
                phone.Expect("== Client Shift Details (Client_ShiftDetails) ==");
                phone.Expect("Lopez, Maria");

                phone.Run("tap Lopez, Maria", "tap Change Caregiver", "item cgList Carter", "tap btnSave");
                phone.Expect("ALERT Message: Caregiver changed successfully");
                phone.Run("answer Ok");
                // The new caregiver's name replaces the old one on the shift.
                phone.Expect("[Label] Carter, James");

                // James Carter works 14:00-16:00 today for Bob Roy
                phone.Run("tap Carter, James", "tap Change Shift Time", "time startTimePicker 14:30", "time endTimePicker 15:30", "tap Save");
                // 14:30-15:30 falls inside that other shift, so the time change is refused.
                phone.Expect("ALERT Message: Caregiver is unavailable for given time.");
                phone.Run("answer Ok", "back", "item schedule " + Today);
                // The refused change left the shift at its seeded 09:00 start.
                phone.Expect("[Label] 09:00 AM");

                // 10:00-12:00 does not overlap the other shift, so this time change is saved.
                phone.Run("tap Carter, James", "tap Change Shift Time", "time startTimePicker 10:00", "time endTimePicker 12:00", "tap Save");
                phone.Expect("ALERT Message: Data saved successfully");
                phone.Run("answer Ok");
                phone.Expect("[Label] 10:00 AM");
            }
        }

        [Fact]
        public void CaregiversShiftGetsAnotherCaregiverAndNoOtherShiftChanges()
        {
            // Single throws unless exactly one shift has that appointment id, so the check also
            // proves the id is not duplicated.
            string Caregiver(Phone p, string id) => (string)p.Server.Records("shifts").OfType<Newtonsoft.Json.Linq.JObject>().Single(s => (string)s["appointmentId"] == id)["caregiverUUID"];
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // a client's shift seen first (Ann Lee's 5001), then Maria Lopez's shift of yesterday (5006) from her calendar
                phone.Run("tap Contacts", "item clientList1 Lee", "tap Calendar", "item schedule " + Today, "tap Home",
                          "tap Contacts", "tab Caregivers", "item caregiversList Maria", "tap View Calendar",
                          "item schedule " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), "tap Diaz, Carla", "tap Change Caregiver",
                          "item cgList Carter", "tap btnSave");
                phone.Expect("ALERT Message: Caregiver changed successfully");
                // Shift 5006 now holds the newly chosen caregiver, while 5001, which was only
                // viewed earlier, keeps its own. So changing a caregiver touches only the shift
                // that was opened.
                Assert.Equal("g1000000-0000-4000-8000-000000000002", Caregiver(phone, "5006"));
                Assert.Equal("g1000000-0000-4000-8000-000000000001", Caregiver(phone, "5001"));
            }
        }

        [Fact]
        public void ApprovalSearchListsTheClientOnce()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // the calendar opened a second time lists each client once
                phone.Run("tap Calendar", "tap Home", "tap Calendar", "tap Consent for Signature");
                // The list holds three clients, and the first row listed is shown after the colon.
                phone.Expect("[List clientList1] 3 items: Diaz Carla");

                // the last row coming into view asks for more, and the empty page after it leaves the list shown
                Xamarin.Forms.Platform.Android.UiThread.Invoke(() =>
                {
                    var lv = Xamarin.Forms.Platform.Android.HeadlessPlatform.ShownPages.Select(p => p.FindByName("clientList1") as Xamarin.Forms.ListView).First(l => l != null);
                    // Index 2 is the last of the three rows. Its appearing starts the request for
                    // the next page.
                    lv.SendCellAppearing(new Xamarin.Forms.TextCell { BindingContext = ((System.Collections.IList)lv.ItemsSource)[2] });
                });
                phone.Run("wait 1");
                // The next page came back empty, and the three rows already shown are still there.
                phone.Expect("[List clientList1] 3 items: Diaz Carla");

                phone.Run("type searchBox Roy", "tap Search");
                // The search narrows the same list down to the one client that matches.
                phone.Expect("[List clientList1] 1 item: Roy Bob");
            }
        }

        [Fact]
        public void ShiftOpenedThenBroadcast()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Contacts", "item clientList1 Lee", "tap Calendar", "item schedule " + Today, "tap Lopez, Maria", "tap Create Open Shift");
                phone.Expect("ALERT Message: Open shift created successfully");
                phone.Run("answer Ok");
                // Once opened, the shift shows Open Shift where the caregiver's name was.
                phone.Expect("[Label] Open Shift (tap)");

                phone.Run("tap Open Shift", "tap Broadcast Shift", "tap Save");
                // Saving a broadcast with no title is refused.
                phone.Expect("ALERT Alert: Please enter message title");
                phone.Run("answer Ok", "type messageTitle Open shift today", "type message Ann Lee needs care 9-11", "tap Save");
                phone.Expect("ALERT Message: Data saved successfully");
                phone.Run("answer Ok");
                // The broadcast's title is stored on the server, exactly as it was typed.
                Assert.Contains("\"title\": \"Open shift today\"", Json(phone));
            }
        }

        [Fact]
        public void CancelledShiftShowsAsCancelled()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Contacts", "item clientList1 Lee", "tap Calendar", "item schedule " + Today,
                          "tap Lopez, Maria", "tap Cancel Shift", "tap Cancellation by Client", "pick reasonsPicker 1", "tap btnSave");
                phone.Expect("ALERT Message: Data saved successfully");
                phone.Run("answer Ok");
                phone.Expect("== Client Shift Details (Client_ShiftDetails) ==");
                // The shift stays on the calendar, marked with the type it was cancelled under.
                phone.Expect("[Label] Cancelled by Client");
            }
        }

        // a reason picked under one cancel type is not sent under another: Save waits for that type's own reason
        [Fact]
        public void CancelTypeChangedWaitsForItsOwnReason()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Contacts", "item clientList1 Lee", "tap Calendar", "item schedule " + Today, "tap Lopez, Maria", "tap Cancel Shift",
                          "tap Cancellation by Client", "pick reasonsPicker 2", "tap Cancellation by Caregiver");
                // Once the type has changed, Save is hidden, since the reason picked under the old
                // type does not count for the new one.
                Assert.DoesNotContain("[Button btnSave]", phone.Screen());
                phone.Run("pick reasonsPickerCG 2", "tap btnSave");
                phone.Expect("ALERT Message: Data saved successfully");
                // The stored reason is the one picked under the caregiver type.
                Assert.Contains("\"reason\": \"Called In Sick\"", Json(phone));
            }
        }

        // a caregiver's calendar moved on a month stays on that month when it shows again, so a month back shows today's shift
        [Fact]
        public void CaregiverCalendarKeepsItsMonthWhenShownAgain()
        {
            // Whatever today's day is, this is day 1 of the following month.
            var next = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).ToString("yyyy-MM-dd");
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // Maria Lopez has no shift after today: the next month has none
                phone.Run("tap Contacts", "tab Caregivers", "item caregiversList Maria", "tap View Calendar", "item schedule " + next, "answer Ok",
                          "tap MenuItem1", "back");
                // Paging to that month shows this alert, because it has no appointments.
                phone.Expect("ALERT Message: No appointments found for");
                // The first tap on today pages back to this month and the second opens the day, as
                // with the client calendar further down.
                phone.Run("answer Ok", "item schedule " + Today, "item schedule " + Today);
                phone.Expect("== Caregiver Shift Details (Caregiver_ShiftDetails) ==");
                phone.Expect("[Label] Lee, Ann");
            }
        }

        [Fact]
        public void CaregiverClockedInAndOutOnTheirBehalfWithAReason()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // Yesterday's shift is used, so its whole time span has already passed when the
                // clock-in and clock-out are made on the caregiver's behalf.
                phone.Run("tap Contacts", "item clientList1 Diaz", "tap Calendar", "item schedule " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"),
                          "tap Lopez, Maria", "tap Caregiver Clock-In", "tap btnClockInOut");
                // A clock made on a caregiver's behalf needs a reason.
                phone.Expect("ALERT Alert: Please select a reason");
                phone.Run("answer Ok", "pick reasonPicker 1", "tap btnClockInOut");
                phone.Expect("ALERT Message: Clock in successful");
                phone.Run("answer Ok");
                // The same button changes to clock-out after the clock-in.
                phone.Expect("[Button btnClockInOut] Caregiver Clock-Out");
                phone.Run("tap btnClockInOut");
                phone.Expect("ALERT Message: Clock out successful");
                phone.Run("answer Ok", "tap Lopez, Maria");
                phone.Expect("[Button changeCaregiver] Change Caregiver");
                // Once the caregiver has clocked out, the clock button is gone from the shift's
                // options, and Change Caregiver is still there.
                Assert.DoesNotContain("[Button clockInOut]", phone.Screen());
                // The clock-out is stored at 12:00 on the shift's day, which is the shift's end,
                // and not at the time the test runs.
                Assert.Contains("\"checkOutTime\": \"" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + " 12:00", Json(phone));
            }
        }

        // in Swahili (day-first dates) the on-behalf clock opens on the shift's day and clocks out at the shift's end
        [Fact]
        public void CaregiverClockedInAndOutOnTheirBehalfInSwahili()
        {
            var yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // the chosen language lives in statics that outlive the phone in this process: they are put back after
            var culture = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            // AppResources is reached through reflection, because its static Culture property is
            // not public. Its value is saved here so the finally block can put it back.
            var resources = typeof(QualaVio.App).Assembly.GetType("QualaVio.AppResources").GetProperty("Culture", BindingFlags.NonPublic | BindingFlags.Static);
            var resourceCulture = resources.GetValue(null);
            try
            {
                using (var phone = DeviceTest.LoggedIn(data))
                {
                    // After the language changes, the next tab is tapped by its translated label.
                    phone.Run("menu Settings", "tap Display Language", "pick pickersLang Swahili", "tap Anwani", "item clientList1 Diaz",
                              "tap Calendar", "item schedule " + yesterday, "tap Lopez, Maria", "tap Caregiver Clock-In");
                    // Even with day-first dates, the picker shows the shift's day, and in
                    // yyyy-MM-dd form.
                    phone.Expect("[DatePicker startDatePicker] " + yesterday);
                    phone.Run("pick reasonPicker 1", "tap btnClockInOut", "answer Ok", "tap btnClockInOut");
                    phone.Expect("ALERT Message: Clock out successful");
                    Assert.Contains("\"checkOutTime\": \"" + yesterday + " 12:00", Json(phone));
                }
            }
            finally
            {
                // The culture is put back on the UI thread. The resource culture is put back after
                // it, so later tests in this process run in the language they had before.
                Xamarin.Forms.Platform.Android.UiThread.Invoke(() => Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo = culture);
                resources.SetValue(null, resourceCulture);
            }
        }

        [Fact]
        public void WorkedShiftApprovedWithTheNursesSignature()
        {
            var yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // Maria Lopez worked yesterday's shift for Carla Diaz (clocked on her behalf)
                phone.Run("tap Contacts", "item clientList1 Diaz", "tap Calendar", "item schedule " + yesterday,
                          "tap Lopez, Maria", "tap Caregiver Clock-In", "pick reasonPicker 1", "tap btnClockInOut", "answer Ok",
                          "tap btnClockInOut", "answer Ok", "tap Home");

                phone.Run("tap Calendar", "tap Consent for Signature", "item clientList1 Diaz");
                phone.Expect("== Consent for signature (Approve_TimeSheet) ==");
                phone.Run("date pickerFromD " + yesterday, "tap View Time Sheet");
                phone.Expect("Cagegiver Name: Lopez, Maria");
                // The actual time shown begins at 08:00 AM on yesterday's date, in MM-dd-yyyy
                // form.
                phone.Expect("Shift Actual Time: /   From: " + DateTime.Today.AddDays(-1).ToString("MM-dd-yyyy") + " 08:00 AM");

                phone.Run("tap Approve");
                // Approve is refused until a shift in the timesheet has been selected.
                phone.Expect("ALERT Alert: Please select any shift.");
                // Tapping the caregiver's row selects the shift, and the signature is drawn before
                // saving.
                phone.Run("answer Ok", "tap Cagegiver Name", "tap Approve", "sign signatureView", "tap Save");
                phone.Expect("ALERT Message: Signature successfully uploaded.");
                phone.Run("answer Ok");

                // Picks out the file name that comes after /media/ in the stored signature URL.
                var url = System.Text.RegularExpressions.Regex.Match(Json(phone), "\"nurseSignatureUrl\": \"[^\"]*/media/([^\"]+)\"");
                Assert.True(url.Success);
                // The uploaded signature must exist as a file under blobs/media in the phone's
                // data folder.
                Assert.True(File.Exists(Path.Combine(phone.DataFolder, "blobs", "media", url.Groups[1].Value)));

                phone.Run("tap Consent for Signature", "item clientList1 Diaz", "date pickerFromD " + yesterday, "tap View Time Sheet");
                // Opening the same timesheet again shows it already approved, with the button
                // disabled.
                phone.Expect("[Button] Approved (disabled)");
            }
        }

        [Fact]
        public void LastShiftCopiedForTodayUnlessTheCaregiverIsBusy()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Contacts", "item clientList1 Lee", "tap Last Shift");
                // The last shift is today's seeded 09:00 shift with this caregiver. Copying it for
                // today would put the same caregiver on the same hours twice.
                phone.Expect("[Label cgName] Lopez, Maria");
                phone.Expect("Start Time: 09:00 AM");
                phone.Run("tap COPY SHIFT FOR TODAY");
                phone.Expect("ALERT Alert: Caregiver is unavailable for given time.");

                phone.Run("answer Ok", "back", "back", "item clientList1 Diaz", "tap Last Shift");
                // This client's last shift starts at 10:00, and the copy for today succeeds.
                phone.Expect("Start Time: 10:00 AM");
                phone.Run("tap COPY SHIFT FOR TODAY");
                phone.Expect("ALERT Message: You have successfully created a shift for Diaz, Carla");
                phone.Run("answer Ok", "back", "tap Calendar", "item schedule " + Today);
                phone.Expect("== Client Shift Details (Client_ShiftDetails) ==");
                // The copied shift shows on today's client calendar with its 10:00 start.
                phone.Expect("[Label] 10:00 AM");
            }
        }

        [Fact]
        public void ShiftCreatedForAClientShowsInItsCalendar()
        {
            var day = DateTime.Today.AddDays(2).ToString("yyyy-MM-dd");
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Contacts", "item clientList1 Lee", "tap Last Shift", "tap CREATE SHIFT");
                phone.Expect("== Create Shift (ChangeShiftDetails) ==");
                phone.Run("date startDatePicker " + day, "time startTimePicker 15:00", "date endDatePicker " + day, "time endTimePicker 17:00", "tap SAVE");
                // Saving without a plan of care is refused, even though the dates and times are
                // already set.
                phone.Expect("ALERT Alert: Please select Plan of care");
                phone.Run("answer Ok", "pick pickerPOC Private Pay", "pick pickerCallT Personal Care");
                // The bill rate label fills in once both the plan of care and the call type are
                // picked.
                phone.Expect("[Label lblBillR] 32.00");
                phone.Run("tap CHANGE CG", "item cgList Carter", "tap SAVE");
                // The 15:00 start shows as 03:00 PM, and the caregiver is the one chosen with
                // CHANGE CG.
                phone.Expect("ALERT Message: You have successfully created a shift for Lee, Ann with Carter James starting from 03:00 PM.");

                phone.Run("answer Ok", "back", "back", "tap Calendar", "item schedule " + day);
                phone.Expect("== Client Shift Details (Client_ShiftDetails) ==");
                phone.Expect("[Label] 03:00 PM (tap)");
                phone.Expect("[Label] Carter, James (tap)");
            }
        }

        // a shift of next month stays on the client's calendar after coming back from its day's page
        [Fact]
        public void NextMonthsShiftStaysOnTheClientsCalendarAfterItsDay()
        {
            var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
            // Day 1 of next month plus 9 days, which is always the 10th of next month.
            var day = month.AddDays(9).ToString("yyyy-MM-dd");
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Contacts", "item clientList1 Lee", "tap Last Shift", "tap CREATE SHIFT",
                          "date startDatePicker " + day, "time startTimePicker 15:00", "date endDatePicker " + day, "time endTimePicker 17:00",
                          "pick pickerPOC Private Pay", "pick pickerCallT Personal Care", "tap SAVE", "answer Ok", "back", "back", "tap Calendar");
                // the first tap pages to that month (its shifts load), the second opens the day
                phone.Run("item schedule " + day, "item schedule " + day, "back");
                // After coming back from the day's page, the schedule is still on next month, with
                // its shift counted.
                phone.Expect("[Schedule schedule] " + month.ToString("yyyy-MM") + ", 1 appointments");
                phone.Run("item schedule " + day);
                phone.Expect("== Client Shift Details (Client_ShiftDetails) ==");
            }
        }

        // a copied overnight shift ends on the next day, not before it starts
        [Fact]
        public void CopiedOvernightShiftEndsTheNextDay()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Contacts", "item clientList1 Diaz", "tap Last Shift", "tap CREATE SHIFT",
                          "date startDatePicker " + DateTime.Today.AddDays(5).ToString("yyyy-MM-dd"), "time startTimePicker 22:00",
                          "date endDatePicker " + DateTime.Today.AddDays(6).ToString("yyyy-MM-dd"), "time endTimePicker 02:00",
                          "pick pickerPOC 1", "pick pickerCallT 1", "tap CHANGE CG", "item cgList Carter", "tap SAVE", "answer Ok",
                          "back", "back", "tap Last Shift", "tap COPY SHIFT FOR TODAY");
                phone.Expect("ALERT Message: You have successfully created a shift for Diaz, Carla with Carter, James starting from 10:00 PM.");
                // The copy starts today at the 22:00 start of the shift it was made from. Single
                // makes sure exactly one such shift exists.
                var copy = phone.Server.Records("shifts").OfType<Newtonsoft.Json.Linq.JObject>().Single(s => (string)s["fromDate"] == Today && (string)s["startTime"] == "22:00");
                // The source shift ran from 22:00 on day +5 to 02:00 on day +6. The copy starting
                // today therefore ends at 02:00 tomorrow, one day after it starts, not earlier on
                // the same day.
                Assert.Equal(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), (string)copy["toDate"]);
            }
        }
    }
}
