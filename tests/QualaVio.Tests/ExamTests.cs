/*
 * Drives the examination pages of a visit through an in-process phone, one fresh data folder per
 * test. Each test logs in, walks from Home through the calendar to today's assessment visit and
 * into Examination, then types, ticks and saves on one body-system page. It leaves the page, opens
 * it again and reads the screen text to check what was kept. Some tests stop the phone's server,
 * or change a record it serves, to show what a page does when a load or save fails. The tests
 * share no state but the statics that DeviceTest.Start resets.
 */
using System;
using System.IO;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// The examination of a visit on the device: vitals with their past alerts, a body-system
    /// exam with its past notes, reached from today's assessment visit through the visit hub.
    /// </summary>
    public class ExamTests : IDisposable
    {
        /// <summary>
        /// Set by a field initializer, so each test-class instance gets its own empty folder; xUnit
        /// builds one instance per test, so no test starts on data another test saved.
        /// </summary>
        readonly string data = DeviceTest.NewData();

        /// <summary>
        /// xUnit calls this after the test method returns, so the test's using block has already
        /// disposed the phone.
        /// </summary>
        public void Dispose()
        {
            // An IOException, such as a file still held open, is swallowed, so cleanup never turns
            // a passing test into a failure.
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        /// <summary>Home → today's assessment visit → Recurring Assessment → Examination.</summary>
        static Phone AtExamination(string data)
        {
            // The folder is new, so LoggedIn normally takes its first-login path: the OTP, the
            // PIN, then Home.
            var phone = DeviceTest.LoggedIn(data);
            // The schedule item is keyed by today's date in year-month-day form, so the visit must
            // fall on the day the test runs.
            phone.Run("tap Calendar", "item schedule " + DateTime.Today.ToString("yyyy-MM-dd"), "tap Bob Roy-Assessment",
                      "tap Recurring Assessment", "tap Examination");
            // Expect matches text anywhere on the screen, ignoring case; this header line gives
            // both the page title and the page's class.
            phone.Expect("== Examination (Examination_Home) ==");
            return phone;
        }

        [Fact]
        public void PulseOutOfItsLimitsIsAPastAlertAndItsNotesArePastNotes()
        {
            using (var phone = AtExamination(data))
            {
                // A Save with nothing entered must stop at the page's own validation alert, which
                // "answer Ok" dismisses before the real entry.
                phone.Run("tap Vitals", "tap Pulse");
                // left empty: the page's own warning, nothing saved
                phone.Run("tap Save");
                phone.Expect("ALERT Alert: Please select a monitoring schedule");
                phone.Run("answer Ok");

                // A reading of 72 lies inside the limits 50 to 100, so this save raises no past
                // alert.
                phone.Run("type mmBP 72", "type highPulse 100", "type lowPulse 50", "tap Daily", "type otherNotes pulse steady", "tap Save");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok");
                phone.Expect("== Vitals (Vitals_Home) ==");

                phone.Run("tap Pulse");
                // Opening Pulse again shows the last saved reading, which confirms the first save
                // was stored.
                phone.Expect("[Entry mmBP] \"72\"");
                // A reading of 130 lies above its new high limit of 120, so this save raises the
                // past alert checked below.
                phone.Run("type mmBP 130", "type highPulse 120", "type lowPulse 40", "type otherNotes pulse racing", "tap Save", "answer Ok");

                phone.Run("tap Pulse", "tap Past Alerts");
                phone.Expect("== Past Alerts (Past_PulseAlerts) ==");
                var alerts = phone.Screen();
                // The alert list shows each alert's limits; only the second save had 120 as its
                // high limit.
                Assert.Contains("[Label] 120", alerts);       // the out-of-range reading's limits
                Assert.DoesNotContain("[Label] 100", alerts); // the in-range one raised none
                Assert.Contains("Nora Bennett", alerts);

                phone.Run("back", "tap View Past Notes");
                var notes = phone.Screen();
                // Notes are listed newest first. The first check keeps an IndexOf of -1 from
                // passing the order test.
                Assert.True(notes.IndexOf("pulse racing") >= 0 && notes.IndexOf("pulse racing") < notes.IndexOf("pulse steady"), notes);

                // the tile's tick, once Examination has recorded the visit's tabs again
                phone.Run("back", "back", "back", "tap Vitals");
                // Line endings are stripped so the label and its tick image match as two lines on
                // any platform. Three backs reach Examination, and tapping Vitals opens the hub
                // again.
                Assert.Contains("[Label] Pulse (tap)\n[Image] tab_checked.png", phone.Screen().Replace("\r", ""));
            }
        }

        [Fact]
        public void BowelProgramScheduleSurvivesASecondSave()
        {
            using (var phone = AtExamination(data))
            {
                // The second save changes nothing on the page, so it must send the schedule read
                // back from the first save, not a blank one.
                phone.Run("tap Digestion", "tab Gastrointestinal", "tap Yes", "tap Son", "type programSchedule after breakfast", "tap Save", "answer Ok",
                          "back", "tap Digestion", "tab Gastrointestinal", "tap Save", "answer Ok", "back", "tap Digestion", "tab Gastrointestinal");
                phone.Expect("[Entry programSchedule] \"after breakfast\"");
                // The empty text with its placeholder shows that the date was left unset rather
                // than filled by default.
                phone.Expect("[Entry entryDateP] \"\" (Select Date)");    // no date of last BM was chosen
            }
        }

        [Fact]
        public void CardiovascularAnswersNotYetSavedAreKeptOnComingBack()
        {
            using (var phone = AtExamination(data))
            {
                // View Past Notes with unsaved answers raises an alert; after Ok the page must
                // still hold the typed note and the tick.
                phone.Run("tap Cardio & Pulmonary", "tap Dizziness", "type otherNotes feels faint", "tap View Past Notes", "answer Ok");
                phone.Expect("[Editor otherNotes] \"feels faint\"");
                Assert.Contains("[Image] NU_check_box_Checked.png (tap)\n[Label] Dizziness (tap)", phone.Screen().Replace("\r", ""));

                // Leaving for another tab and returning must not reload the unsaved answers from
                // the store.
                phone.Run("tab Pulmonary", "tab Cardiovascular");
                phone.Expect("[Editor otherNotes] \"feels faint\"");

                // Each tab keeps its own otherNotes, so the Pulmonary text must survive a round
                // trip through Cardiovascular.
                phone.Run("tab Pulmonary", "type otherNotes short of breath", "tab Cardiovascular", "tab Pulmonary");
                phone.Expect("[Editor otherNotes] \"short of breath\"");
            }
        }

        /// <summary>Home → today's assessment visit, a diagnosis added on Current Medical → Examination → Vitals.</summary>
        static Phone AtVitalsWithADiagnosis(string data)
        {
            var phone = DeviceTest.LoggedIn(data);
            // Each "wait 1" gives a page's asynchronous load time to finish before the next
            // command. The diagnosis added here is what the Vitals pickers offer.
            phone.Run("tap Calendar", "item schedule " + DateTime.Today.ToString("yyyy-MM-dd"), "tap Bob Roy-Assessment", "tap Recurring Assessment", "wait 1",
                      "tap Current Medical", "tab Diagnosis", "wait 1", "type diagnosisName Hypertension", "type icd10Code I10", "tap Medicaid", "tap Add Diagnosis",
                      "answer Ok", "back", "wait 1", "tap Examination", "tap Vitals");
            return phone;
        }

        [Fact]
        public void WeightWithNoCorrespondingDiagnosisKeepsItsReadingAndIsNotRefused()
        {
            using (var phone = AtVitalsWithADiagnosis(data))
            {
                // Ticking the no-diagnosis box with a reading must save the reading and leave
                // Refused unticked.
                phone.Run("tap Weight", "wait 1", "type entryWeight 150", "tap No corresponding Diagnosis for Weight", "tap Daily", "tap Save");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok", "tap Weight", "wait 1");
                var screen = phone.Screen().Replace("\r", "");
                Assert.Contains("[Entry entryWeight] \"150\"", screen);
                Assert.Contains("NU_check_box_Unchecked.png (tap)\n[Label] Refused (tap)", screen);
            }
        }

        [Fact]
        public void GlucoseSecondDiagnosisIsSavedWithoutAFirst()
        {
            using (var phone = AtVitalsWithADiagnosis(data))
            {
                // Only the second diagnosis picker is set; the save must not require the first
                // one.
                phone.Run("tap Glucose", "wait 1", "pick dxPicker2 Hypertension", "tap Daily", "tap Save");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok", "tap Glucose", "wait 1");
                phone.Expect("[Picker dxPicker2] \"Hypertension\"");
            }
        }

        [Fact]
        public void CardiovascularExamIsSavedAndInItsPastNotes()
        {
            using (var phone = AtExamination(data))
            {
                // The exam page saves with an upper-case SAVE button and its own success wording,
                // unlike Vitals.
                phone.Run("tap Cardio & Pulmonary", "tap Dizziness", "tap Less than 3 seconds", "type otherNotes dizzy on standing", "tap SAVE");
                phone.Expect("ALERT Message: Data saved successfully");
                phone.Run("answer Ok", "tap View Past Notes");
                phone.Expect("== Previous Notes (ViewPastNotes) ==");
                phone.Expect("[Label] dizzy on standing");
                phone.Expect("[Label] Nora Bennett");

                // Two backs leave Past Notes and the exam page, so the page is loaded fresh from
                // what was saved.
                phone.Run("back", "back", "tap Cardio & Pulmonary");
                phone.Expect("[Editor otherNotes] \"dizzy on standing\"");
                Assert.Contains("[Image] NU_check_box_Checked.png (tap)\n[Label] Dizziness (tap)", phone.Screen().Replace("\r", ""));
            }
        }

        [Fact]
        public void MentalNotesSavedWithoutATaskAreShownAgain()
        {
            using (var phone = AtExamination(data))
            {
                // The note is saved with no task ticked, and it must still be read back when the
                // tab opens again.
                phone.Run("tap Cognitive & Mental", "tab Mental", "wait 1", "type otherNotes calm and oriented", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok", "back", "tap Cognitive & Mental", "tab Mental", "wait 1");
                phone.Expect("[Editor otherNotes] \"calm and oriented\"");
            }
        }

        [Fact]
        public void NoseOtherLimitationSurvivesASecondSave()
        {
            using (var phone = AtExamination(data))
            {
                // Two saves, the second with no change, must keep the typed text of the other
                // limitation.
                phone.Run("tap Head & Skin", "tap Congestion", "tap Other#2", "type Enter Here Nosebleeds", "tap SAVE", "answer Ok",
                          "back", "tap Head & Skin", "tap SAVE", "answer Ok", "back", "tap Head & Skin");
                // The typed Other field has no name, so only its value identifies it.
                phone.Expect("[Entry] \"Nosebleeds\"");
            }
        }

        [Fact]
        public void DateOfLastBMSurvivesASecondSave()
        {
            // Both strings come from the same day, three days back: the date command takes
            // year-month-day, and the entry shows month-day-year.
            string day = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"), shown = DateTime.Today.AddDays(-3).ToString("MM-dd-yyyy");
            using (var phone = AtExamination(data))
            {
                phone.Run("tap Digestion", "tab Gastrointestinal", "tap entryDateP", "date dateLastBM " + day, "tap Save", "answer Ok",
                          "back", "tap Digestion", "tab Gastrointestinal", "tap Save", "answer Ok", "back", "tap Digestion", "tab Gastrointestinal");
                phone.Expect("[Entry entryDateP] \"" + shown + "\"");
            }
        }

        [Fact]
        public void DigestionSavesWithTheServerDownSayDataNotSavedAndKeepTheForm()
        {
            using (var phone = AtExamination(data))
            {
                phone.Run("tap Digestion", "wait 1", "tab Genitourinary", "wait 1", "type otherNotes frequent urination");
                // The server is stopped only after the page has loaded, so the load succeeds and
                // the save fails.
                phone.Server.Stop();
                phone.Run("tap Save");
                phone.Expect("ALERT Message: Data not saved");
                phone.Run("answer Ok");
                phone.Expect("[Editor otherNotes] \"frequent urination\"");
                // The Save button is still shown, so the user can try again without retyping.
                phone.Expect("[Button] Save");

                // The Mouth tab must report a failed save in the same way and keep its own note.
                phone.Run("tab Mouth", "type otherNotes dry lips", "tap Save");
                phone.Expect("ALERT Message: Data not saved");
                phone.Run("answer Ok");
                phone.Expect("[Editor otherNotes] \"dry lips\"");
            }
        }

        [Fact]
        public void MouthLimitationsAndItsNoProblemsBoxAreShownAgainAsSaved()
        {
            using (var phone = AtExamination(data))
            {
                phone.Run("tap Digestion", "wait 1", "tap Gingivitis", "tap Save", "answer Ok", "back", "tap Digestion", "wait 1");
                var screen = phone.Screen().Replace("\r", "");
                Assert.Contains("NU_check_box_Checked.png (tap)\n[Label] Gingivitis (tap)", screen);
                // A limitation saved as Gingivitis must come back as a tick, not as typed Other
                // text.
                Assert.DoesNotContain("otherLimitation_1", screen);    // Gingivitis is no typed Other

                phone.Run("tap No Medical Problems with Mouth", "tap Save", "answer Ok", "back", "tap Digestion", "wait 1");
                screen = phone.Screen().Replace("\r", "");
                Assert.Contains("NU_check_box_Checked.png (tap)\n[Label] No Medical Problems with Mouth (tap)", screen);
                // Ticking No Medical Problems and saving must drop the limitations saved before
                // it.
                Assert.DoesNotContain("Gingivitis", screen);
            }
        }

        [Fact]
        public void NutritionTypeAndReasonOfAWeightChangeAreShownAgain()
        {
            using (var phone = AtExamination(data))
            {
                // The radio image for Gain, and its reason, must come back after the page reloads
                // from the store.
                phone.Run("tap Nutrition", "wait 1", "tap Yes#1", "tap Gain", "type reasonChange new diet", "tap Save", "answer Ok",
                          "back", "tap Nutrition", "wait 1");
                phone.Expect("[Entry reasonChange] \"new diet\"");
                Assert.Contains("NU_checked_radio.png (tap)\n[Label] Gain (tap)", phone.Screen().Replace("\r", ""));
            }
        }

        [Fact]
        public void DigestionOpenedWithTheServerDownShowsItsFormsBlank()
        {
            using (var phone = AtExamination(data))
            {
                // The server is stopped before Digestion opens, so every load the page starts
                // fails.
                phone.Server.Stop();
                phone.Run("tap Digestion", "wait 1");
                phone.Expect("ALERT Message: Data not loaded");
                phone.Run("answer Ok");
                // Even after a failed load the form is still drawn and can be saved.
                phone.Expect("[Label] No Medical Problems with Mouth (tap)");
                phone.Expect("[Button] Save");
                // each tab says so when it is shown
                foreach (var tab in new[] { "Gastrointestinal", "Genitourinary" })
                {
                    phone.Run("tab " + tab, "wait 1");
                    phone.Expect("ALERT Message: Data not loaded");
                    phone.Run("answer Ok");
                }
                phone.Expect("[Label] No Medical Genitourinary Problems (tap)");
                phone.Expect("[Button] Save");
            }
        }

        [Fact]
        public void GenitourinaryCareScheduleOtherNameAndTheUntickedPadsOrDiapersAreShownAgain()
        {
            using (var phone = AtExamination(data))
            {
                // no surgery picked: the care schedule was sent blank, and never read back
                phone.Run("tap Digestion", "wait 1", "tab Genitourinary", "wait 1", "tap Dribbling", "tap Other", "type Enter Here blood in urine", "tap Wears Pads",
                          "tap Yes", "type careSchedule every 8 hours", "tap Save", "answer Ok", "back", "tap Digestion", "wait 1", "tab Genitourinary", "wait 1");
                phone.Expect("[Entry careSchedule] \"every 8 hours\"");
                phone.Expect("[Entry] \"blood in urine\"");
                var screen = phone.Screen().Replace("\r", "");
                Assert.Contains("NU_check_box_Checked.png (tap)\n[Label] Wears Pads (tap)", screen);
                Assert.Contains("NU_check_box_Unchecked.png (tap)\n[Label] Wears Diapers (tap)", screen);
            }
        }

        [Fact]
        public void GenitourinarySurgeriesAreKeptWhenTheirListFailsAndDroppedByNoCorrespondingSurgery()
        {
            using (var phone = AtExamination(data))
            {
                // The record is added to what the server returns for that path; the test keeps a
                // reference to it so it can change the list later.
                var surgeries = new Newtonsoft.Json.Linq.JObject { ["surgeryList"] = Newtonsoft.Json.Linq.JArray.Parse("[{surgery:'Appendectomy'},{surgery:'Hernia repair'}]") };
                phone.Server.Records("careclientmedicalhistoryws/careclientmedicalsurgeries").Add(surgeries);
                // This reopens the Genitourinary tab from the page behind it, so the pickers show
                // what was stored.
                string[] reopen = { "back", "tap Digestion", "wait 1", "tab Genitourinary", "wait 1" };
                phone.Run("tap Digestion", "wait 1", "tab Genitourinary", "wait 1", "pick surgeryPicker1 Appendectomy", "pick surgeryPicker2 \"Hernia repair\"", "tap Save", "answer Ok");

                // the surgery list cannot be read: the save keeps the saved surgeries
                var list = surgeries["surgeryList"];
                // A string in place of the array makes the surgery list unreadable while the page
                // loads and saves.
                surgeries["surgeryList"] = "broken";
                phone.Run(reopen);
                phone.Run("tap Save", "answer Ok");
                // The real list is restored before the check, so the pickers can show the names
                // that were kept.
                surgeries["surgeryList"] = list;
                phone.Run(reopen);
                phone.Expect("[Picker surgeryPicker1] \"Appendectomy\"");
                phone.Expect("[Picker surgeryPicker2] \"Hernia repair\"");

                // the ticked box is saved, not the surgeries it hides
                phone.Run("tap No corresponding surgery", "tap Save", "answer Ok");
                phone.Run(reopen);
                var screen = phone.Screen().Replace("\r", "");
                // The box is read back as ticked, and neither surgery name appears anywhere on the
                // screen.
                Assert.Contains("NU_check_box_Checked.png (tap)\n[Label] No corresponding surgery (tap)", screen);
                Assert.DoesNotContain("Appendectomy", screen);
            }
        }

        [Fact]
        public void MouthDenturesCanBeTickedWhenOtherLimitationsWereSaved()
        {
            using (var phone = AtExamination(data))
            {
                // Dentures and Upper are ticked and saved on a page that already had Gingivitis
                // saved. All three ticks must come back together.
                phone.Run("tap Digestion", "wait 1", "tap Gingivitis", "tap Save", "answer Ok", "back", "tap Digestion", "wait 1",
                          "tap Dentures", "tap Upper", "tap Save", "answer Ok", "back", "tap Digestion", "wait 1");
                var screen = phone.Screen().Replace("\r", "");
                Assert.Contains("NU_check_box_Checked.png (tap)\n[Label] Dentures (tap)", screen);
                Assert.Contains("NU_check_box_Checked.png (tap)\n[Label] Upper (tap)", screen);
                Assert.Contains("NU_check_box_Checked.png (tap)\n[Label] Gingivitis (tap)", screen);
            }
        }
    }
}
