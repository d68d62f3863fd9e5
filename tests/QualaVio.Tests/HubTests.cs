/*
 * Drives the visit hub and the recurring assessment on a simulated phone through text commands,
 * then checks what the screen shows and what the fake server received. xUnit builds a new instance
 * for each test, so each test gets its own data folder and phone, and Dispose closes the phone and
 * deletes the folder afterwards. Home logs in and empties the static tab list, and AtHub builds on
 * Home to reach the hub; one of them must run before Ticks, Before or After, which all read the
 * phone field. Those helpers split the dump from Show(false) into trimmed lines and pick out the
 * one line a check needs. Saved data is checked both by reopening a page and through the server's
 * records and blob store.
 */
using System;
using System.IO;
using System.Linq;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// The visit hub and the recurring assessment on the device: from
    /// today's seeded visit (Bob Roy's assessment), each section saved with good input, its tick on the
    /// hub, its values shown again after leaving and coming back, a mistake the page checks for, the signature.
    /// </summary>
    public class HubTests : IDisposable
    {
        /// <summary>
        /// Created when xUnit constructs the class for a test, so no two tests share a folder; Home
        /// starts the phone on it, and one test writes a photo file into it.
        /// </summary>
        readonly string data = DeviceTest.NewData();
        /// <summary>
        /// Set by Home and read by every helper; it stays null until Home runs.
        /// </summary>
        Phone phone;

        /// <summary>
        /// Runs after each test, whether it passed or failed.
        /// </summary>
        public void Dispose()
        {
            // The phone is closed before the folder it was started on is deleted; the null check
            // covers a test that threw before Home assigned the field.
            phone?.Dispose();
            // Recursive delete; IOException, which also covers a folder that is already gone since
            // DirectoryNotFoundException derives from it, is swallowed so cleanup does not fail
            // the test, while other exceptions still surface.
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        /// <summary>
        /// Local date in year-month-day form, the form the calendar's "item schedule" command is
        /// given here; it is worked out again on every read.
        /// </summary>
        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>Logged in; a new phone is a new process: the static the ticks are kept in starts afresh (DeviceTest opens the local store in this data folder).</summary>
        Phone Home()
        {
            phone = DeviceTest.LoggedIn(data);
            // The tab list is a static on the view, so it outlives one phone inside the test
            // process; replacing it after login with an empty list stops ticks saved by an earlier
            // test from showing in this one.
            QualaVio.Views.Assessments.AssessmentsView.AllTabsList = new System.Collections.Generic.List<QualaVio.Models.OtherModels.AddCheckTabs>();
            return phone;
        }

        /// <summary>Logged in, today's visit card opened, the Recurring Assessment hub shown.</summary>
        Phone AtHub()
        {
            Home();
            // Opens today's seeded assessment card from the calendar; each Expect checks a page
            // title, so a wrong turn fails here rather than later in the test body.
            phone.Run("tap Calendar", "item schedule " + Today, "tap Bob Roy-Assessment");
            phone.Expect("== Shift Details (AssessmentsView) ==");
            phone.Run("tap Recurring Assessment", "wait 1");
            phone.Expect("== Recurring Assessment (RecurringAssessment_Home) ==");
            return phone;
        }

        /// <summary>The tick images drawn under a hub tile (the lines after its label up to the next tile).</summary>
        string Ticks(string tile)
        {
            // Lets the page settle before the dump is read, as the tests call Ticks straight after
            // a back or an answer.
            phone.Run("wait 1");
            var lines = phone.Show(false).Split('\n').Select(l => l.Trim()).ToList();
            // The whole trimmed line must equal "[Label] Name (tap)"; IndexOf gives -1 when no
            // line does, and the assert then fails naming the tile.
            int at = lines.IndexOf("[Label] " + tile + " (tap)");
            Assert.True(at >= 0, "no tile " + tile);
            // Takes the unbroken run of lines right after the label that each hold a tick image
            // and joins them with spaces; three images with only the middle one checked give
            // "[Image] tab_unchecked.png (tap) [Image] tab_checked.png (tap) [Image]
            // tab_unchecked.png (tap)". A tile with no tick lines under it gives an empty string.
            return string.Join(" ", lines.Skip(at + 1).TakeWhile(l => l.Contains("tab_checked.png") || l.Contains("tab_unchecked.png")));
        }

        /// <summary>The line after the one that holds the text (a radio's image comes before its label).</summary>
        string Before(string text)
        {
            // Returns the line above the first line containing the text, which is where these
            // pages draw a radio's or checkbox's image relative to its label.
            var lines = phone.Show(false).Split('\n').Select(l => l.Trim()).ToList();
            // A substring match where the first hit wins, so text that also occurs earlier on the
            // screen picks that earlier line.
            int at = lines.FindIndex(l => l.Contains(text));
            // Greater than zero rather than not negative: text on the very first line has no line
            // above and fails the same way as missing text.
            Assert.True(at > 0, "no '" + text + "'");
            return lines[at - 1];
        }

        /// <summary>The line after the one that holds the text.</summary>
        string After(string text)
        {
            var lines = phone.Show(false).Split('\n').Select(l => l.Trim()).ToList();
            // Same substring and first-hit rule as Before.
            int at = lines.FindIndex(l => l.Contains(text));
            // Also requires a following line, so text on the last line fails with the message
            // instead of an index error.
            Assert.True(at >= 0 && at + 1 < lines.Count, "no '" + text + "'");
            return lines[at + 1];
        }

        /// <summary>
        /// A fresh hub: the card shows its six tiles, and no section tile shows a checked tick
        /// before anything is saved, which relies on Home having emptied the static tab list.
        /// </summary>
        [Fact]
        public void TodaysVisitCardOpensTheHubAndItsTiles()
        {
            Home();
            // Goes through Home rather than AtHub so the Shift Details tiles can be checked before
            // the hub opens.
            phone.Run("tap Calendar", "item schedule " + Today, "tap Bob Roy-Assessment");
            phone.Expect("== Shift Details (AssessmentsView) ==");
            foreach (var tile in new[] { "Recurring Assessment", "Supervisory Visit", "Reports", "Employee Evaluation", "Skilled Nursing", "Update Care Plan" })
                phone.Expect("[Label] " + tile);

            phone.Run("tap Recurring Assessment", "wait 1");
            foreach (var tile in new[] { "Demographics", "History", "Current Medical", "Environment", "Medication", "Examination", "Billing/Financial", "Consents", "Signature" })
                Assert.DoesNotContain("tab_checked", Ticks(tile));
        }

        [Fact]
        public void SocialDetailsSavedAreShownAgainWithTheTick()
        {
            // Saving the Social tab ticks only the middle of the three Demographics ticks, as the
            // Ticks assertion below spells out.
            AtHub().Run("tap Demographics", "tab Social", "type cultural Irish", "type nativeLang Gaelic", "tap SAVE");
            phone.Expect("ALERT Message: Data added succesfully");
            phone.Run("answer Ok", "back");
            Assert.Equal("[Image] tab_unchecked.png (tap) [Image] tab_checked.png (tap) [Image] tab_unchecked.png (tap)", Ticks("Demographics"));

            phone.Run("tap Demographics", "tab Social", "wait 1");
            phone.Expect("[Entry cultural] \"Irish\"");
            phone.Expect("[Entry nativeLang] \"Gaelic\"");

            // the appearance tab keeps its own answers
            phone.Run("tab Appearance", "wait 1", "tap Good", "type heightEntry 68", "type weightEntry 150", "tap SAVE");
            phone.Expect("ALERT Message: Data saved successfully");
            phone.Run("answer Ok", "back", "wait 1", "tap Demographics", "tab Appearance", "wait 1");
            // Before returns the radio image above the Good label; a checked image there means the
            // choice was loaded back from the save.
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] Good (tap)"));
            phone.Expect("[Entry heightEntry] \"68\"");
            phone.Expect("[Entry weightEntry] \"150\"");
        }

        [Fact]
        public void EmergencyContactAddedIsListedOnDemographics()
        {
            // The + on Demographics opens the contact form.
            AtHub().Run("tap Demographics", "wait 1", "tap +");
            phone.Expect("== Emergency Contacts (EmergencyContacts) ==");
            phone.Run("type firstName Carol", "type lastName Roy", "pick relationship Son", "type mobilePhone 5553330001", "tap Emergency", "tap SAVE");
            phone.Expect("ALERT Message: Data added successfully");
            phone.Run("answer Ok", "wait 1");
            // The list shows the contact as last name, comma, first name, and the role ticked on
            // the form as the responsibility.
            phone.Expect("Contact Name :   Roy, Carol");
            phone.Expect("Responsibility : Emergency");

            phone.Run("back");
            // StartsWith checks only the first Demographics tick, the one the contact save sets.
            Assert.StartsWith("[Image] tab_checked.png", Ticks("Demographics"));
            phone.Run("tap Demographics", "wait 1");
            phone.Expect("Contact Name :   Roy, Carol");

            // the services the agency offers, none taken yet
            phone.Run("tap Services Offered", "wait 1");
            phone.Expect("== Services Offered (ClientOffered_Services) ==");
            // The checkbox line above the label reads off, so no service is taken yet.
            Assert.Equal("[CheckBox] off", Before("[Label] Companion Care"));
            phone.Expect("[Label] Respite Care");
            phone.Run("back");

            // a pharmacy added with its photo (the camera) is offered on the Pharmacy tab
            var photo = Path.Combine(data, "front.png");
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
            // The first back leaves Demographics for the hub; "answer Take Photo" chooses the
            // camera and the photo command then supplies the file written above.
            phone.Run("back", "tap Medication", "wait 1", "tap +", "wait 1", "tap UserProfile", "answer Take Photo", "photo " + photo, "wait 1",
                      "type entryCompanyName Main Street Pharmacy", "type entryWPhone 5554440001", "tap btnSave");
            phone.Expect("ALERT Message: New pharmacy added successfully");
            phone.Run("answer Ok", "wait 1", "pick pickPharmacy Main Street Pharmacy");
            // Single fails if the pharmacy was posted to the referrals endpoint zero times or more
            // than once.
            var pharmacy = phone.Server.Records("referrals").OfType<Newtonsoft.Json.Linq.JObject>().Single(r => (string)r["companyName"] == "Main Street Pharmacy");
            var url = (string)pharmacy["imageUrl"];
            // The blob is matched on the last path segment of imageUrl: a URL ending in
            // "/media/a1.png" needs a blob whose name ends in "/a1.png".
            Assert.Contains(phone.Server.Blobs.Names, n => n.EndsWith("/" + url.Substring(url.LastIndexOf('/') + 1)));
            Assert.Equal("1001", (string)pharmacy["clientLocationId"]);

            // the client card names the contact's ticked role alone
            phone.Run("tap Home", "tap Contacts", "item clientList1 Roy", "tap Client's Info", "tap Contact Information", "tap Other Contacts");
            phone.Expect("[Label] Emergency (tap)");
            // Physician was not ticked on the form, so its absence shows only the ticked role is
            // named.
            Assert.DoesNotContain("Physician", phone.Screen());
        }

        [Fact]
        public void MedicalHistorySavedIsShownAgainWithTheTick()
        {
            AtHub().Run("tap History");
            phone.Expect("[Tabs] *Medical | Surgeries | Events");
            phone.Run("type txtMedicalHistory Hip fracture 2019", "tap btnSave");
            phone.Expect("ALERT Message: Data saved successfully");
            phone.Run("answer Ok", "back");
            Assert.StartsWith("[Image] tab_checked.png", Ticks("History"));

            phone.Run("tap History", "wait 1");
            phone.Expect("[Editor txtMedicalHistory] \"Hip fracture 2019\"");

            // a surgery and the last physician appointment, shown again on the tabs
            phone.Run("tab Surgeries", "wait 1", "type txtSurgery Appendectomy", "date dateSurgery 2015-06-01", "tap btnAdd");
            phone.Expect("ALERT Message: Data saved successfully");
            // a future appointment date is refused and is not the date saved
            phone.Run("answer Ok", "tab Events", "wait 1", "tap Yes", "type phyName Dr Helen Ward", "type causeOfApt Checkup", "date dateOfApt " + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
            phone.Expect("ALERT Alert: Selected date should not be greater than to current date.");
            phone.Run("answer Ok", "tap SAVE");
            phone.Expect("ALERT Message: Data saved successfully");
            // Last takes the newest record posted to the events endpoint, the one this SAVE sent.
            var events = phone.Server.Records("careclienteventsinformationws/careclienteventsinformationbo").OfType<Newtonsoft.Json.Linq.JObject>().Last();
            // The record holds today's date, not tomorrow's, and in month-day-year order, unlike
            // the year-month-day form the date command is given.
            Assert.Equal(DateTime.Today.ToString("MM-dd-yyyy"), (string)events["dateOfAppointment"]);
            phone.Run("answer Ok", "back", "wait 1", "tap History", "tab Surgeries", "wait 1");
            phone.Expect("[List lstSurgeries] 1 item: Appendectomy 2015-06-01");
            phone.Run("tab Events", "wait 1");
            phone.Expect("[Entry phyName] \"Dr Helen Ward\"");
            phone.Expect("[Entry causeOfApt] \"Checkup\"");
            phone.Run("tap Past Appointments", "wait 1");
            phone.Expect("== Past Physician Visit (PastPhysicianAppointments) ==");
            // On the past visits page each value label sits on the line after its caption, so
            // After reads it.
            Assert.Equal("[Label] Dr Helen Ward", After("[Label] Physician Name:"));
            Assert.Equal("[Label] Checkup", After("[Label] Reason for Appointment:"));
        }

        [Fact]
        public void EquipmentDiagnosisAndTreatmentSavedAreShownAgain()
        {
            AtHub().Run("tap Current Medical", "tab DME", "wait 1");
            phone.Expect("[Label] Mobility Aids");
            // Taps the first unchecked checkbox image on the DME tab; the checks after reopening
            // show that it belongs to Walker.
            phone.Run("tap NU_check_box_Unchecked", "tap addbtn");
            phone.Expect("ALERT Message: Data saved successfully");
            phone.Run("answer Ok", "back");
            // The DME save ticks only the middle of the three Current Medical ticks.
            Assert.Equal("[Image] tab_unchecked.png (tap) [Image] tab_checked.png (tap) [Image] tab_unchecked.png (tap)", Ticks("Current Medical"));

            phone.Run("tap Current Medical", "tab DME", "wait 1");
            // On this tab the checkbox image follows its label, so After is used, unlike the
            // radios read with Before.
            Assert.Equal("[Image] NU_check_box_Checked.png (tap)", After("[Label] Walker"));
            Assert.Equal("[Image] NU_check_box_Unchecked.png (tap)", After("[Label] Wheelchair"));

            // a diagnosis added is reviewed on the Diagnosis tab
            phone.Run("tab Diagnosis", "wait 1", "type diagnosisName Hypertension", "type icd10Code I10",
                      "tap Medicaid", "tap Primary Diagnosis", "tap Add Diagnosis");
            phone.Expect("ALERT Message: Data added succesfully");
            phone.Run("answer Ok", "back", "wait 1", "tap Current Medical", "wait 1");
            phone.Expect("Dx Name - Hypertension");
            phone.Expect("ICD 10 Code - I10");
            phone.Expect("Diagnosis Type - Primary Diagnosis");

            // a treatment needs its type; its company and schedule are shown again
            phone.Run("tab Treatment", "wait 1", "tap Yes", "tap SAVE");
            // Answering Yes without choosing a treatment type is refused with an alert.
            phone.Expect("ALERT Alert: Please select a treatment.");
            phone.Run("answer Ok", "tap Physical Therapy", "type Enter Here Rehab Partners", "type Enter Details Here Twice weekly", "tap Add",
                      "tap Approved for Use", "tap SAVE");
            phone.Expect("ALERT Message: Data saved successfully");
            phone.Run("answer Ok", "back", "wait 1", "tap Current Medical", "tab Treatment", "wait 1");
            Assert.Equal("[Image] NU_check_box_Checked.png (tap)", Before("[Label] Physical Therapy (tap)"));
            phone.Expect("[Entry] \"Rehab Partners\"");
            phone.Expect("[Entry] \"Twice weekly\"");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] Approved for Use (tap)"));
        }

        [Fact]
        public void MedicationAddedThenSignedAndPharmacyAnswersAreShownAgain()
        {
            // The medication is listed with its name and route before anything is saved; the Save
            // that follows without a drawn signature is refused.
            AtHub().Run("tap Medication", "wait 1", "tab List", "wait 1", "tap View Medication", "wait 1",
                        "type medicationName Lisinopril", "pick amountUnitPicker Tablet", "tap Oral", "tap Current", "tap buttonAddNewMed", "wait 1");
            phone.Expect("[Label] Name: Lisinopril");
            phone.Expect("[Label] Route: Oral");
            phone.Run("tap buttonSave");
            phone.Expect("ALERT Alert: Please draw your sign.");
            phone.Run("answer Ok", "type editorNotes Reviewed with client", "sign signaturePadView", "tap buttonSave");
            phone.Expect("ALERT Message: Data saved successfully");
            phone.Run("answer Ok", "back");
            // The signed list save ticks only the third Medication tick.
            Assert.Equal("[Image] tab_unchecked.png (tap) [Image] tab_unchecked.png (tap) [Image] tab_checked.png (tap)", Ticks("Medication"));

            // Medical is a radio on the tab the Medication tile opens; it is checked again after
            // leaving and coming back.
            phone.Run("tap Medication", "wait 1", "tap Medical", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back", "tap Medication", "wait 1");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] Medical (tap)"));
            phone.Run("tab List", "wait 1", "tap View Medication", "wait 1");
            phone.Expect("[Label] Name: Lisinopril");

            // the aide's medication tasks
            phone.Run("tab Tasks", "wait 1", "tap Weekly", "type remindrsSpecific Sunday pill box check", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back", "tap Medication", "wait 1", "tab Tasks", "wait 1");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] Weekly (tap)"));
            phone.Expect("[Editor remindrsSpecific] \"Sunday pill box check\"");
        }

        [Fact]
        public void MedicationUpdatedKeepsItsTimeOfDay()
        {
            // TimePicker#1 addresses the first time picker on the form; the time is given in
            // 24-hour form.
            AtHub().Run("tap Medication", "wait 1", "tab List", "wait 1", "tap View Medication", "wait 1",
                        "type medicationName Lisinopril", "pick amountUnitPicker Tablet", "tap Oral", "tap Current", "time TimePicker#1 08:30",
                        "tap buttonAddNewMed", "wait 1", "sign signaturePadView", "tap buttonSave");
            phone.Expect("ALERT Message: Data saved successfully");
            // The update opens the saved medication and saves it again without touching its time.
            phone.Run("answer Ok", "back", "tap Medication", "wait 1", "tab List", "wait 1", "tap View Medication", "wait 1",
                      "tap Update Medication#1", "wait 1", "tap buttonAddNewMed", "wait 1", "sign signaturePadView", "tap buttonSave");
            phone.Expect("ALERT Message: Data saved successfully");
            var saved = phone.Server.Records("medications").OfType<Newtonsoft.Json.Linq.JObject>().Last();
            // The time survives the update and is stored in 12-hour form: 08:30 is saved as "08:30
            // AM".
            Assert.Equal("08:30 AM", (string)saved["medicationList"][0]["timeofDayList"][0]["timeofDay"]);
        }

        [Fact]
        public void ADiscontinueReasonIsNotCarriedToANewMedication()
        {
            AtHub().Run("tap Medication", "wait 1", "tab List", "wait 1", "tap View Medication", "wait 1",
                        "type medicationName Warfarin", "pick amountUnitPicker Tablet", "tap Oral", "tap Discontinued",
                        "pick disc_reasonsPicker Other", "type entryOthers Bleeding risk", "tap buttonAddNewMed", "wait 1");
            // Once a discontinued medication is added, the reason entry is empty again, so the
            // next medication does not start with the old reason.
            phone.Expect("[Entry entryOthers] \"\"");
            // a reason typed, then the status changed to New, is not kept either
            phone.Run("type medicationName Metformin", "pick amountUnitPicker Tablet", "tap Oral", "tap Discontinued",
                      "pick disc_reasonsPicker Other", "type entryOthers Rash", "tap New", "tap buttonAddNewMed", "wait 1",
                      "sign signaturePadView", "tap buttonSave");
            phone.Expect("ALERT Message: Data saved successfully");
            var saved = phone.Server.Records("medications").OfType<Newtonsoft.Json.Linq.JObject>().Last();
            // Reasons follow list order: the first medication keeps its own, and the second,
            // switched to New after a reason was typed, is saved with an empty one.
            Assert.Equal(new[] { "Bleeding risk", "" }, saved["medicationList"].Select(m => (string)m["discontinuedReason"]).ToArray());
        }

        [Fact]
        public void PharmacyRemovedAfterTheTabIsShownAgainIsNotSaved()
        {
            // Saves a picked pharmacy, then moves to Tasks and back so the Pharmacy tab is drawn
            // again from the saved data before the next save.
            AtHub().Run("tap Medication", "wait 2", "pick pickPharmacy 1", "tap Medical", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "tab Tasks", "wait 1", "tab Pharmacy", "wait 2", "tap Image#1", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");
            var saved = phone.Server.Records("CareClientMedicationPharmacyInformationWS/CareClientMedicationPharmacyInformation").OfType<Newtonsoft.Json.Linq.JObject>().Last();
            // After tapping the first image on the redrawn tab and saving, the posted pharmacy
            // list is empty.
            Assert.Empty(saved["pharmacyList"]);
        }

        [Fact]
        public void APolicyExplainedIsTickedAgain()
        {
            // Image#2 is the second image on the Policies page; tapping it ticks that policy's
            // checkbox.
            AtHub().Run("tap Consents", "wait 1", "tap Policies", "wait 1", "tap Image#2", "tap buttonSave");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back", "tap Policies", "wait 1");
            // Before matches part of the policy text and returns the checkbox image drawn above
            // it.
            Assert.Equal("[Image] NU_check_box_Checked.png (tap)", Before("such as cell phone number"));
        }

        [Fact]
        public void GoalsNeedTextThenAreSavedAndTicked()
        {
            // Saving with the goal text empty is refused.
            AtHub().Run("tap Consents", "wait 1", "tap Goals", "wait 1", "tap buttonSave");
            phone.Expect("ALERT Alert: Can't be null");
            phone.Run("answer Ok", "type entry Walk to the mailbox", "tap Facial Photo", "tap buttonSave");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back");
            // Ticks works on any page that lists tiles followed by tick images; here it is the
            // Consents list, where Goals has one tick.
            Assert.Equal("[Image] tab_checked.png (tap)", Ticks("Goals"));

            phone.Run("tap Goals", "wait 1");
            phone.Expect("[Editor entry] \"Walk to the mailbox\"");
            Assert.Equal("[Image] NU_check_box_Checked.png (tap)", Before("[Label] Facial Photo (tap)"));

            // the disaster level, kept and listed among the past levels
            phone.Run("back", "tap Disaster", "wait 1", "tap Level 2- Moderate Priority", "type entrySpecialNeeds Oxygen at night", "tap buttonSave");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back", "tap Disaster", "wait 1");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] Level 2- Moderate Priority (tap)"));
            phone.Expect("[Entry entrySpecialNeeds] \"Oxygen at night\"");
            // Past Levels lists each saved level, with the value on the line after its caption.
            phone.Run("tap Past Levels", "wait 1");
            Assert.Equal("[Label] Level 2- Moderate Priority", After("[Label] Disaster Level:"));

            // the teaching and the advance directive
            phone.Run("back", "back", "tap Teaching", "wait 1", "type entry Fall prevention", "type edtrNotes Client repeated back", "tap buttonSave");
            phone.Expect("ALERT Message: Data added successfully.");
            // Advance Directives takes a radio choice and a DNR checkbox; both are read back
            // further down.
            phone.Run("answer Ok", "back", "tap Advance Directives", "wait 1", "tap I decline to give Home Care agency a copy of my Advance Directive.", "tap DNR", "tap buttonSave");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back", "tap Teaching", "wait 1");
            phone.Expect("[Editor entry] \"Fall prevention\"");
            phone.Expect("[Editor edtrNotes] \"Client repeated back\"");
            phone.Run("back", "tap Advance Directives", "wait 1");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] I decline to give Home Care agency a copy of my Advance Directive. (tap)"));
            Assert.Equal("[Image] NU_check_box_Checked.png (tap)", Before("[Label] DNR (tap)"));

            // the discharge plan, its first preference listed among the past preferences
            phone.Run("back", "tap Discharge", "wait 1", "tap Family", "type entrySpecific Daughter nearby", "tap Good", "tap buttonSave");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back", "tap Discharge", "wait 1");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] Family (tap)"));
            phone.Expect("[Entry entrySpecific] \"Daughter nearby\"");
            phone.Run("tap Past Preferences", "wait 1");
            // The past preferences page lists the first arrangement and specific preference under
            // their captions.
            Assert.Equal("[Label] Family", After("[Label] First Arrangment Preference:"));
            Assert.Equal("[Label] Daughter nearby", After("[Label] First Specific Preference:"));
        }

        [Fact]
        public void HouseholdAnswersSavedAreShownAgainWithTheTick()
        {
            // Fire Safety is tapped before its Yes so that question's radios are on the screen to
            // tap.
            AtHub().Run("tap Environment", "wait 1", "tap With Family", "tap House", "type entryNotes 3", "tap Fire Safety", "tap Yes", "tap buttonSave");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back");
            // The household save ticks only the first of the three Environment ticks.
            Assert.Equal("[Image] tab_checked.png (tap) [Image] tab_unchecked.png (tap) [Image] tab_unchecked.png (tap)", Ticks("Environment"));

            // Fire Safety is tapped again after reopening so its questions are on the screen to
            // read.
            phone.Run("tap Environment", "wait 1", "tap Fire Safety");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] With Family (tap)"));
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] House (tap)"));
            phone.Expect("[Editor entryNotes] \"3\"");
            // The radio image on the line after each question: checked for the smoke detector,
            // unchecked for the extinguisher.
            Assert.Equal("[Image] NU_checked_radio.png (tap)", After("Is there a working smoke detector?"));
            Assert.Equal("[Image] NU_radio_unchecked.png (tap)", After("Is there a fire extinguisher?"));

            // the household tasks tab keeps its own answers
            phone.Run("tab Tasks", "wait 1", "tap Independent", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back", "tap Environment", "wait 1", "tab Tasks", "wait 1");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] Independent (tap)"));

            // and the transportation tab its own
            phone.Run("tab Transportation", "wait 1", "tap Yes", "tap Client's Car", "tap Save");
            phone.Expect("ALERT Message: Data added successfully.");
            phone.Run("answer Ok", "back", "tap Environment", "wait 1", "tab Transportation", "wait 1");
            Assert.Equal("[Image] NU_checked_radio.png (tap)", After("Can client answer the phone without assistance?"));
            Assert.Equal("[Image] NU_checked_radio.png (tap)", Before("[Label] Client's Car (tap)"));
        }

        [Fact]
        public void MedicaidScheduleSavedIsShownAgainWithTheTick()
        {
            // Fills Monday's units, schedule and authorised hours before saving.
            AtHub().Run("tap Billing/Financial", "wait 1", "type mondayDailyUnit 4", "type mondaySchedule 9-11", "type mondayAuthHours 2", "tap Save");
            phone.Expect("ALERT Message: Data saved successfully");
            phone.Run("answer Ok", "back");
            // Billing/Financial has a single tick, set by this save.
            Assert.Equal("[Image] tab_checked.png (tap)", Ticks("Billing/Financial"));

            phone.Run("tap Billing/Financial", "wait 1");
            phone.Expect("[Entry mondayDailyUnit] \"4\"");
            phone.Expect("[Entry mondaySchedule] \"9-11\"");
            phone.Expect("[Entry mondayAuthHours] \"2\"");

            // the responsible payer of the client
            phone.Run("tab Responsible Payer", "wait 1");
            // Nothing is entered on this tab; the payer shown comes from data already on the
            // server.
            Assert.Equal("[Label] medicaid", After("[Label] Payer Names:"));
        }

        [Fact]
        public void SupervisorySectionsSavedAreEachTickedOnTheHub()
        {
            // Opens a supervisory visit card from two days back; Yes#1 and No#2 address repeated
            // labels by position.
            Home().Run("tap Calendar", "item schedule " + DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd"), "tap Ann Lee-Supervisory Visit",
                       "tap Supervisory Visit", "wait 1", "tap SV Start", "wait 1", "tap Schedule", "tap Yes#1", "tap No#2", "tap SAVE");
            phone.Expect("ALERT Message: Data added successfully");
            // A second section saved in the same visit, before returning to the hub.
            phone.Run("answer Ok", "tap Recent Events", "wait 1", "tap No#1", "tap No#2", "tap SAVE");
            phone.Expect("ALERT Message: Data added successfully");
            // the hub rewrites its own row of ticks on appearing: the row stays the visit's first, so both sections tick
            phone.Run("answer Ok");
            phone.Expect("== Supervisory Visit (Supervisory_Home) ==");
            // Each supervisory tile has a single tick: both saved sections are checked and an
            // unsaved one is not.
            Assert.Equal("[Image] tab_checked.png (tap)", Ticks("SV Start"));
            Assert.Equal("[Image] tab_checked.png (tap)", Ticks("Recent Events"));
            Assert.Equal("[Image] tab_unchecked.png (tap)", Ticks("Satisfaction"));
        }

        [Fact]
        public void TwoDiagnosesAddedAreBothListed()
        {
            // The first diagnosis is added; the second is typed on the same tab once its alert is
            // dismissed.
            AtHub().Run("tap Current Medical", "tab Diagnosis", "wait 1", "type diagnosisName Hypertension", "type icd10Code I10", "tap Medicaid", "tap Add Diagnosis");
            phone.Expect("ALERT Message: Data added succesfully");
            phone.Run("answer Ok", "wait 1", "type diagnosisName Type 2 diabetes", "type icd10Code E11.9", "tap Medicaid", "tap Add Diagnosis");
            phone.Expect("ALERT Message: Data added succesfully");
            phone.Run("answer Ok", "back", "wait 1", "tap Current Medical", "tab Diagnosis", "wait 1");
            // Both diagnoses are listed after reopening, so the second add did not replace the
            // first.
            phone.Expect("Dx Name - Hypertension");
            phone.Expect("ICD 10 Code - I10");
            phone.Expect("Dx Name - Type 2 diabetes");
            phone.Expect("ICD 10 Code - E11.9");
        }

        [Fact]
        public void SignatureNeedsTheClientsThenIsSavedAndTicked()
        {
            // Saving with neither pad drawn is refused; both pads are then drawn before saving
            // again.
            AtHub().Run("tap Signature", "wait 1", "tap btnSave");
            phone.Expect("ALERT Alert: Please take the client's signature");
            phone.Run("answer Ok", "sign signPad_1", "sign signPad_2", "tap btnSave");
            phone.Expect("ALERT Message: Signature saved successfully");
            phone.Run("answer Ok");
            // After the save the page returns to the hub without a back command.
            phone.Expect("== Recurring Assessment (RecurringAssessment_Home) ==");
            Assert.Equal("[Image] tab_checked.png (tap)", Ticks("Signature"));

            // both drawings are PNGs in the blob store, named on the visit's signature record
            var record = phone.Server.Records("clientsignaturews/clientsignature").OfType<Newtonsoft.Json.Linq.JObject>().Single();
            Assert.Equal("5002", (string)record["appointmentId"]);
            foreach (var url in new[] { (string)record["clientSignatureURL"], (string)record["nurseSignatureURL"] })
            {
                // Each URL's last path segment must match exactly one blob name.
                var name = phone.Server.Blobs.Names.Single(n => n.EndsWith("/" + url.Substring(url.LastIndexOf('/') + 1)));
                // Compares the first four bytes of each blob with the opening bytes of the PNG
                // file signature.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, phone.Server.Blobs.Get(name).Take(4).ToArray());
            }
        }
    }
}
