/*
 * Drives a scripted phone through today's visit forms and checks both the screen and what the
 * server kept. Each test works in a fresh data folder. It opens a phone through `AtVisit` or
 * `AtRecurringAssessment`, or logs in directly, and disposes that phone with `using`. Steps are
 * sent to `Run`, and `Expect` or `Screen` check the rendered page. The server's `Records` and
 * `Blobs` are then read to prove what was posted. Server outages come from `Server.Stop` partway
 * through a flow, and culture changes are put back in `finally` blocks.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// The visit's forms on the device: the supervisory visit, the skilled nursing visit with its
    /// wound assessment, a caregiver's evaluation and the care plan, each opened from today's seeded visit of
    /// Ann Lee through the visit hub.
    /// </summary>
    public class VisitTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so each test gets its own folder and the
        /// tests share no saved state through it.
        /// </summary>
        readonly string data = DeviceTest.NewData();

        /// <summary>
        /// Only the folder is cleaned here, because each test owns and disposes its phone in its
        /// own `using` block.
        /// </summary>
        public void Dispose()
        {
            // An `IOException` during the recursive delete is swallowed, so a folder that is still
            // locked does not turn a passing test into a failure; other exceptions still surface.
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        /// <summary>A phone at the visit hub of today's supervisory visit of Ann Lee.</summary>
        Phone AtVisit()
        {
            // The caller owns the returned phone and must dispose it.
            var phone = DeviceTest.LoggedIn(data);
            // The calendar item is chosen by today's date in `yyyy-MM-dd` form, so the seeded
            // visits are found whatever day the suite runs.
            phone.Run("tap Calendar", "item schedule " + DateTime.Today.ToString("yyyy-MM-dd"), "tap Ann Lee-Supervisory Visit");
            // Failing here stops the test before any form step, so every caller can assume it
            // starts on the visit hub.
            phone.Expect("== Shift Details (AssessmentsView) ==");
            return phone;
        }

        /// <summary>A phone at the recurring assessment of today's assessment visit of Bob Roy.</summary>
        Phone AtRecurringAssessment()
        {
            var phone = DeviceTest.LoggedIn(data);
            // The trailing `wait 1` comes before the title check, like the `wait 1` steps after
            // taps that load sections further down.
            phone.Run("tap Calendar", "item schedule " + DateTime.Today.ToString("yyyy-MM-dd"), "tap Bob Roy-Assessment", "tap Recurring Assessment", "wait 1");
            phone.Expect("== Recurring Assessment (RecurringAssessment_Home) ==");
            return phone;
        }

        /// <summary>The blob a stored signature URL names is a PNG in the blob store.</summary>
        static void StoredPng(Phone phone, string url)
        {
            // Takes the URL's last segment: for `.../media/x.png` the segment is `x.png`, and
            // exactly one blob name must end with `/x.png`, or `Single` throws.
            Assert.Contains("/media/", url);
            var name = phone.Server.Blobs.Names.Single(n => n.EndsWith("/" + url.Substring(url.LastIndexOf('/') + 1)));
            var png = phone.Server.Blobs.Get(name);
            // Bytes 1 to 3 of a PNG file are the letters P, N and G of its 8-byte signature. The
            // length check makes sure the file holds more than that signature.
            Assert.True(png.Length > 8 && png[1] == (byte)'P' && png[2] == (byte)'N' && png[3] == (byte)'G', "a PNG in the blob store");
        }

        /// <summary>
        /// One supervisory visit covers three round trips: notes and a checkbox on Communication, a
        /// radio answer on Body Review, and two signature pads that must land as two PNG blobs.
        /// </summary>
        [Fact]
        public void SupervisoryVisitSectionIsShownAgainAndTheSignaturesAreStored()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Supervisory Visit", "tap Communication", "type entryNotes Client stable, no incidents",
                          "tap Physician", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok");
                phone.Expect("== Supervisory Visit (Supervisory_Home) ==");
                // The section label followed by `tab_checked.png` is how the hub marks a section
                // that has been saved.
                Assert.Contains("[Label] Communication (tap)\n[Image] tab_checked.png", phone.Screen());

                phone.Run("tap Communication");
                phone.Expect("[Editor entryNotes] \"Client stable, no incidents\"");
                Assert.Contains("[Image] NU_check_box_Checked.png (tap)\n[Label] Physician", phone.Screen());

                // the body review posts its answers by the system's id and reads them back by the system's name
                phone.Run("back", "tap Body Review", "tap No", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok", "tap Body Review");
                // Mobility reads back with Yes unchecked and the next radio checked. This shows
                // that the No tapped before saving came back through the name-based read.
                Assert.Contains("[Label] Mobility\n[Image] NU_radio_unchecked.png (tap)\n[Label] Yes (tap)\n[Image] NU_checked_radio.png", phone.Screen());

                phone.Run("back", "tap Signature", "sign signPad_1", "sign signPad_2", "tap SAVE");
                phone.Expect("ALERT Message: Signature saved successfully .");
                phone.Run("answer Ok");
                // Two pads give two blobs. The `-logo.png` filter leaves out the images that were
                // already in the store.
                Assert.Equal(2, phone.Server.Blobs.Names.Count(n => n.EndsWith(".png") && !n.EndsWith("-logo.png")));   // besides the seeded agencies' logos
            }
        }

        /// <summary>
        /// The server is stopped only after the section has loaded, so only the save fails. The
        /// typed text must survive the failed post.
        /// </summary>
        [Fact]
        public void SupervisorySavesWithTheServerDownSayDataNotSavedAndKeepTheForm()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Supervisory Visit", "tap Communication", "wait 1", "type entryNotes Client stable");
                // The server is not restarted for the rest of this test.
                phone.Server.Stop();
                phone.Run("tap SAVE");
                phone.Expect("ALERT Message: Data not saved");
                phone.Run("answer Ok");
                phone.Expect("[Editor entryNotes] \"Client stable\"");

                // Body Review reports the failure with its own longer message. It must stay on its
                // own page, not return to the hub.
                phone.Run("back", "tap Body Review", "wait 1", "tap No", "tap SAVE");
                phone.Expect("ALERT Message: Data not saved, Please try again later.");
                phone.Run("answer Ok");
                phone.Expect("== Body Review (BodySystem_Review) ==");
            }
        }

        /// <summary>
        /// A start record listing four diagnoses is added before the section opens, so the page has
        /// to build every diagnosis row from it.
        /// </summary>
        [Fact]
        public void SupervisoryVisitStartOfAClientWithFourDiagnosesIsBuiltWhole()
        {
            using (var phone = AtVisit())
            {
                // The record is keyed by client uuid, appointment id and visit type. Its third
                // diagnosis, Asthma, is expected under the Tertiary DX label.
                phone.Server.Records("SVStartSupervisoryVisit/SVStartSupervisoryVisit").Add(new JObject
                {
                    ["careClientUUID"] = "c1000000-0000-4000-8000-000000000001", ["appointmentId"] = "5001", ["typeOfVisit"] = "Schedule",
                    ["diagnosisList"] = new JArray(new[] { "Hypertension", "Diabetes", "Asthma", "Arthritis" }.Select(d => new JObject { ["diagnosis"] = d })),
                });
                phone.Run("tap Supervisory Visit", "tap SV Start", "wait 1");
                phone.Expect("[Label] Tertiary DX - Asthma");
                phone.Run("tap Yes#1", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully.");
            }
        }

        /// <summary>
        /// A save with no date picked must post an explicit JSON null. A later save with a date
        /// must replace that record, not add a second one.
        /// </summary>
        [Fact]
        public void RecentEventsSendTheAppointmentDateOnlyWhenOneIsPicked()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Supervisory Visit", "tap Recent Events", "wait 1", "tap No#1", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully.");
                var saved = phone.Server.Records("RecentEventsWS/RecentEvents").OfType<JObject>().Single();
                // Reading `.Type` needs the key to be present; a missing key would give a null
                // token and throw instead of comparing.
                Assert.Equal(JTokenType.Null, saved["physicianAppointment"].Type);

                phone.Run("answer Ok", "tap Recent Events", "wait 1", "tap \"Select date\"", "date dateOfApt 2026-11-20", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully.");
                // The picked date 2026-11-20 is posted as `11-20-2026`, month first. `Single` also
                // proves the second save overwrote the first record.
                Assert.Equal("11-20-2026", (string)phone.Server.Records("RecentEventsWS/RecentEvents").OfType<JObject>().Single()["physicianAppointment"]);
            }
        }

        /// <summary>
        /// Saving a visit without in and out times is refused, and the time rule is checked before
        /// saving. The visit then reads back, a wound type is required, and both signature URLs
        /// must point at stored PNGs.
        /// </summary>
        [Fact]
        public void SkilledNursingVisitWithAWoundAssessment()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Skilled Nursing", "tap Visit", "check cbWoundCare on", "type edtr_Notes Dressing changed",
                          "tap SAVE");
                phone.Expect("ALERT Alert: Please mark correct time.");
                phone.Run("answer Ok", "time tPicker_In 09:15", "time tPicker_Out 10:00", "tap SAVE");
                phone.Expect("ALERT Message: Data saved successfully.");
                phone.Run("answer Ok");
                phone.Expect("[Image imgSkilledVisit] tab_checked.png");
                phone.Run("tap Visit");
                // Each field is checked on its own, so a lost time, checkbox or note each fails at
                // its own line.
                phone.Expect("[TimePicker tPicker_In] 09:15");
                phone.Expect("[CheckBox cbWoundCare] on");
                phone.Expect("[Editor edtr_Notes] \"Dressing changed\"");

                phone.Run("back", "tap Wound Care", "tab Wound Assessment", "tap SAVE");
                phone.Expect("ALERT Alert: Please choose a type");
                // `71` is the wound-type picker's element name, used as it stands.
                phone.Run("answer Ok", "pick 71 Pressure Ulcer Stage 2", "tap SAVE");
                phone.Expect("ALERT Message: Data saved successfully.");
                phone.Run("answer Ok", "back", "tap Wound Care", "tab Wound Assessment");
                phone.Expect("[Picker 71] \"Pressure Ulcer Stage 2\"");

                phone.Run("back", "tap Signature", "sign signPad_1", "sign signPad_2", "tap SAVE");
                phone.Expect("ALERT Message: Signature saved successfully .");
                phone.Run("answer Ok");
                var sign = phone.Server.Records("clientsignaturews/clientsignature").OfType<JObject>().Single();
                StoredPng(phone, (string)sign["clientSignatureURL"]);
                StoredPng(phone, (string)sign["nurseSignatureURL"]);
            }
        }

        /// <summary>
        /// The second pick on the same open page must be posted as well. Reopening the tab must
        /// show the later type, not the first saved one.
        /// </summary>
        [Fact]
        public void AWoundTypeChangedAfterASaveIsSavedToo()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Skilled Nursing", "tap Wound Care", "tab Wound Assessment", "pick 71 Pressure Ulcer Stage 2", "tap SAVE");
                phone.Expect("ALERT Message: Data saved successfully.");
                phone.Run("answer Ok", "pick 71 Skin Tear", "tap SAVE");
                phone.Expect("ALERT Message: Data saved successfully.");
                phone.Run("answer Ok", "back", "tap Wound Care", "tab Wound Assessment");
                phone.Expect("[Picker 71] \"Skin Tear\"");
            }
        }

        /// <summary>
        /// The device's current culture is switched to day-first `en-GB` before the visit form is
        /// used. The date saved under it must read back as the same calendar day.
        /// </summary>
        [Fact]
        public void SkilledNursingVisitSavedOnAPhoneWithDayFirstDatesIsReadBack()
        {
            // The culture is captured before the phone starts, so the `finally` block can put it
            // back however the test ends.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                using (var phone = AtVisit())
                {
                    // `CurrentCulture` belongs to a thread, so it is set through the UI thread,
                    // where the app reads it. Login and navigation in `AtVisit` have already run
                    // under the previous culture.
                    Xamarin.Forms.Platform.Android.UiThread.Invoke(() => System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-GB"));
                    phone.Run("tap Skilled Nursing", "tap Visit", "date dPicker_VisitDate 2026-03-20", "check cbWoundCare on",
                              "time tPicker_In 09:15", "time tPicker_Out 10:00", "tap SAVE");
                    phone.Expect("ALERT Message: Data saved successfully.");
                    phone.Run("answer Ok", "tap Visit");
                    phone.Expect("[DatePicker dPicker_VisitDate] 2026-03-20");
                    phone.Expect("[CheckBox cbWoundCare] on");
                }
            }
            finally
            {
                // It is put back on the UI thread, so later tests there do not keep formatting
                // dates day-first.
                Xamarin.Forms.Platform.Android.UiThread.Invoke(() => System.Globalization.CultureInfo.CurrentCulture = culture);
            }
        }

        /// <summary>
        /// The evaluation follows the caregiver picked on the first page: that caregiver's name
        /// heads the sections. The posted record carries that caregiver's uuid, and accepting the
        /// signature pad is refused until it has been signed.
        /// </summary>
        [Fact]
        public void CaregiverEvaluationOfThePickedCaregiver()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Employee Evaluation", "pick pickCG Maria Lopez");
                phone.Expect("== Employee Evaluation (EmpEvaluation) ==");

                phone.Run("tap Conditions of Home");
                phone.Expect("[Label] Maria Lopez");
                phone.Run("tap Improvement Needed", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok", "back", "tap Conditions of Home");
                // Kitchen reads back with Satisfactory unchecked and the next radio checked, which
                // matches the saved Improvement Needed answer.
                Assert.Contains("[Label] Kitchen\n[Image] NU_radio_unchecked.png (tap)\n[Label] Satisfactory (tap)\n[Image] NU_checked_radio.png", phone.Screen());

                // an unsigned pad is refused: nothing is posted
                phone.Run("back", "tap Nurse Signature", "tap buttonAccept");
                phone.Expect("ALERT Message: Please add your signature.");
                phone.Run("answer Ok", "sign signaturePadView", "tap buttonAccept");
                phone.Expect("ALERT Message: Evaluation for employee is completed.");
                phone.Run("answer Ok");
                // `Single` also shows that the refused, unsigned accept posted no evaluation
                // record.
                var evaluation = phone.Server.Records("evaluations").OfType<JObject>().Single();
                Assert.Equal("g1000000-0000-4000-8000-000000000001", (string)evaluation["caregiverUUID"]);
                StoredPng(phone, (string)evaluation["nurseSignature"]);
            }
        }

        /// <summary>
        /// The day's second visit, Bob Roy's assessment, is opened straight from the calendar. The
        /// ambulation record must carry that visit's client uuid and appointment id, not another
        /// visit's.
        /// </summary>
        [Fact]
        public void AmbulationOfTheDaysSecondVisitIsSavedToThatVisit()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Calendar", "item schedule " + DateTime.Today.ToString("yyyy-MM-dd"), "tap Bob Roy-Assessment",
                          "tap Employee Evaluation", "pick pickCG 1", "tap Skills Observation", "tap Ambulation", "wait 1",
                          "tap Improvement Needed#1", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully.");
                var ambulation = phone.Server.Records("skillsobservationws/ambulation").OfType<JObject>().Single();
                Assert.Equal("c1000000-0000-4000-8000-000000000002", (string)ambulation["careClientUUID"]);
                Assert.Equal("5002", (string)ambulation["appointmentId"]);
            }
        }

        /// <summary>
        /// The server is stopped after the Skills Observation list has opened. Each section must
        /// still render its form, shown by its SAVE button, and `back` returns to the list for the
        /// next section.
        /// </summary>
        [Fact]
        public void SkillsObservationSectionsWithTheServerDownShowTheirForms()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Employee Evaluation", "pick pickCG Maria Lopez", "tap Skills Observation");
                phone.Server.Stop();
                foreach (var section in new[] { "Vitals", "Personal Care Tasks", "Nutrition", "Cognitive" })
                {
                    phone.Run("tap " + section, "wait 1");
                    phone.Expect("[Button] SAVE");
                    phone.Run("back");
                }
            }
        }

        /// <summary>
        /// A stopped server stays down for its phone, so every section gets a fresh phone from
        /// `AtVisit` over the same data folder.
        /// </summary>
        [Fact]
        public void SkillsObservationSavesWithTheServerDownSayDataNotSavedAndKeepTheForm()
        {
            foreach (var section in new[] { "Vitals", "Personal Care Tasks", "Cognitive" })
                using (var phone = AtVisit())
                {
                    phone.Run("tap Employee Evaluation", "pick pickCG Maria Lopez", "tap Skills Observation",
                              "tap " + section, "wait 1", "tap Satisfactory#1");
                    phone.Server.Stop();
                    phone.Run("tap SAVE");
                    phone.Expect("ALERT Message: Data not saved");
                    phone.Run("answer Ok");
                    // The SAVE button still on screen shows that the page stayed on the form after
                    // the failure alert.
                    phone.Expect("[Button] SAVE");
                }
        }

        /// <summary>
        /// The Tasks tab lists its task rows. A Weekly choice and its specific-request text must
        /// both read back after leaving and reopening Environment.
        /// </summary>
        [Fact]
        public void HouseholdTasksShowTheirChoicesAndKeepThem()
        {
            using (var phone = AtRecurringAssessment())
            {
                phone.Run("tap Environment", "wait 1", "tab Tasks", "wait 1");
                phone.Expect("[Label] Vac, Sweep, Dust, Mop");
                phone.Expect("[Label] Bill Pay");
                phone.Run("tap Weekly", "type vacSpecific Dust the shelves", "tap Save");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok", "back", "tap Environment", "wait 1", "tab Tasks", "wait 1");
                // Daily's radio is unchecked and the radio before the Weekly label is checked,
                // which is the saved choice.
                Assert.Contains("[Label] Vac, Sweep, Dust, Mop\n[Image] NU_radio_unchecked.png (tap)\n[Label] Daily (tap)\n[Image] NU_checked_radio.png (tap)\n[Label] Weekly (tap)", phone.Screen());
                phone.Expect("[Editor vacSpecific] \"Dust the shelves\"");
            }
        }

        /// <summary>
        /// A second tap on the already chosen Weekly clears it. That cleared state, saved again,
        /// must come back with both radios unchecked.
        /// </summary>
        [Fact]
        public void HouseholdTaskClearedAndSavedAgainStaysCleared()
        {
            using (var phone = AtRecurringAssessment())
            {
                phone.Run("tap Environment", "wait 1", "tab Tasks", "wait 1", "tap Weekly", "tap Save", "answer Ok", "tap Weekly", "tap Save", "answer Ok",
                          "back", "tap Environment", "wait 1", "tab Tasks", "wait 1");
                Assert.Contains("[Label] Vac, Sweep, Dust, Mop\n[Image] NU_radio_unchecked.png (tap)\n[Label] Daily (tap)\n[Image] NU_radio_unchecked.png (tap)\n[Label] Weekly (tap)", phone.Screen());
            }
        }

        [Fact]
        public void PhysiciansAndAHospitalAddedOnDemographicsAreListed()
        {
            using (var phone = AtRecurringAssessment())
            {
                // The primary physician's `+` sits next to `addPrimaryPhysician`. After a save the
                // page returns to Demographics and lists the new name.
                phone.Run("tap Demographics", "wait 1", "tap addPrimaryPhysician");
                phone.Expect("== Add Physician (AddPrimaryPhysicians) ==");
                phone.Run("type entryFName Helen", "type entryLName Ward", "type entryAddressL1 3 Elm Street", "tap Save");
                phone.Expect("ALERT Message: New Physician added successfully.");
                phone.Run("answer ok", "wait 1");
                phone.Expect("[Label] Physician Name : Helen Ward");

                // with a primary physician its "+" is hidden: the second "+" is the other physicians', the third the hospitals'
                phone.Run("tap +#2");
                phone.Expect("== Other Physician (AddOtherPhysicians) ==");
                phone.Run("type entryFName Omar", "type entryLName Shah", "tap Save", "answer ok", "wait 1", "tap +#3");
                phone.Expect("== Hospital (AddHospitals) ==");
                phone.Run("type entryCompanyName Memorial Hospital", "tap Save", "answer ok", "wait 1");
                phone.Expect("[Label] Physician Name : Helen Ward");
                phone.Expect("[Label] Physician Name : Omar Shah");
                phone.Expect("[Label] Hospital Name : Memorial Hospital");
            }
        }

        /// <summary>
        /// A pharmacy, a primary and an other physician, and a hospital are added for Ann Lee. Each
        /// list and picker must show only its own kind, and none of them may appear on Bob Roy's
        /// Demographics.
        /// </summary>
        [Fact]
        public void EachReferralPickerAndSectionListsOnlyItsOwnType()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Recurring Assessment", "wait 1", "tap Medication", "wait 1", "tap +", "wait 1", "type entryCompanyName \"Corner Pharmacy\"", "tap btnSave", "answer Ok", "wait 1",
                          "back", "tap Demographics", "wait 1", "tap addPrimaryPhysician", "type entryFName Paul", "type entryLName Grant", "tap Save", "answer ok", "wait 1",
                          "tap +#2", "type entryFName Omar", "type entryLName Shah", "tap Save", "answer ok", "wait 1",
                          "tap +#3", "type entryCompanyName \"Memorial Hospital\"", "tap Save", "answer ok", "wait 1");
                // Splitting on the label gives one more piece than the number of matches: three
                // pieces mean two physicians, the primary and the other one.
                Assert.Equal(2, phone.Screen().Split("Physician Name :").Length - 1);
                // The other-physicians combo offers no items even with two physicians on file.
                phone.Expect("[SfComboBox pickOthersPhy] \"\" 0 items");
                phone.Expect("[Label] Hospital Name : Memorial Hospital");
                phone.Run("back", "tap Medication", "wait 1");
                phone.Expect("[SfComboBox pickPharmacy] \"\" 2 items");

                // Bob Roy's pickers offer the two physicians; none of Ann Lee's referrals is linked to him
                phone.Run("back", "back", "back", "tap Bob Roy-Assessment", "tap Recurring Assessment", "wait 1", "tap Demographics", "wait 1");
                phone.Expect("[SfComboBox pickPrimaryPhy] \"\" 2 items");
                Assert.DoesNotContain("Physician Name", phone.Screen());
                Assert.DoesNotContain("Hospital Name", phone.Screen());
            }
        }

        /// <summary>
        /// PERSONAL CARE starts unchecked in the category list and is checked once one of its
        /// details is saved. On reopening, only the tapped Fall risk is checked, and its neighbour
        /// Uses walker stays unchecked.
        /// </summary>
        [Fact]
        public void CarePlanUpdateIsReadBack()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Update Care Plan");
                phone.Expect("[Image] NU_check_box_Unchecked.png\n[Label] PERSONAL CARE");
                phone.Run("pick carePlanPicker PERSONAL CARE", "tab Details", "tap Safety", "tap Fall risk", "tap SAVE");
                phone.Expect("ALERT Message: Data saved successfully");
                phone.Run("answer Ok", "back", "back", "tap Update Care Plan");
                phone.Expect("[Image] NU_check_box_Checked.png\n[Label] PERSONAL CARE");
                phone.Run("pick carePlanPicker PERSONAL CARE", "tab Details", "tap Safety");
                Assert.Contains("[Image] NU_check_box_Checked.png (tap)\n[Label] Fall risk", phone.Screen());
                Assert.Contains("[Image] NU_check_box_Unchecked.png (tap)\n[Label] Uses walker", phone.Screen());
            }
        }

        [Fact]
        public void ACarePlanQuestionWithTheTextOfAnEarlierOneIsSavedByItsOwnId()
        {
            using (var phone = AtVisit())
            {
                // `Records` is changed in place before the care plan opens. The page therefore
                // loads a Diet question whose text repeats Safety's Fall risk but has its own id,
                // 3123.
                var diet = phone.Server.Records("carePlanQuestions").OfType<JObject>().Single(c => (string)c["SubCategory"] == "Diet" && (string)c["carePlanType"] == "Personal Care");
                ((JArray)diet["QuestionList"]).Add(new JObject { ["QuestionId"] = "3123", ["Question"] = "Fall risk", ["Type"] = "checkbox" });
                // `Fall risk#2` picks the second element with that label, the one added under
                // Diet.
                phone.Run("tap Update Care Plan", "pick carePlanPicker PERSONAL CARE", "tab Details", "tap Safety", "tap Diet", "tap Fall risk#2", "tap SAVE");
                phone.Expect("ALERT Message: Data saved successfully");
                var saved = phone.Server.Records("carePlanAnswers").OfType<JObject>().Single();
                // Only 3123 may be posted. Matching answers by their text would also bring in
                // Safety's Fall risk.
                Assert.Equal(new[] { "3123" }, ((JArray)saved["questionList"]).Select(q => (string)q["questionId"]));
            }
        }

        /// <summary>
        /// Two day images tapped one after the other must both be saved. The read-back expects
        /// Monday and Tuesday selected in the Shower row, after its all-days image.
        /// </summary>
        [Fact]
        public void CareTaskDaysTappedOneAfterAnotherAreAllSaved()
        {
            using (var phone = AtVisit())
            {
                phone.Run("tap Update Care Plan", "pick carePlanPicker PERSONAL CARE", "wait 1", "tap ADL Bathing", "tap Image#3", "tap Image#4", "tap SAVE");
                phone.Expect("ALERT Message: Data saved successfully");
                phone.Run("answer Ok", "back", "back", "tap Update Care Plan", "pick carePlanPicker PERSONAL CARE", "wait 1", "tap ADL Bathing");
                Assert.Contains("[Label] Shower\n[Image] all_unselected.png (tap)\n[Image] monday_selected.png (tap)\n[Image] tuesday_selected.png (tap)", phone.Screen());
            }
        }
    }
}
