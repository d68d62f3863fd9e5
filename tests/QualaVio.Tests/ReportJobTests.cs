/*
 * Runs report generation end to end on the simulated phone. Each test reaches a visit's reports
 * page, sometimes after filling in assessment pages or posting data straight to the server, then
 * taps a report tile. It waits for the background drawing to save a PDF and reads the PDF back.
 * Saved watches the phone's output for the SAVED line, Uploads polls the server's data file for
 * the dashboard registration, and PdfText and Poppler run the poppler command-line tools, which
 * must be on the path. The constructor registers the Android saver before each test, so the phone
 * writes real files into its data folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using QualaVio.Device;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>
    /// The reports of a visit: from the day's visit through the hub to the reports pages, a report is
    /// drawn from the client's data on the server, saved on the device, uploaded and registered on the client's
    /// dashboard; the uploaded reports are listed under their tags and open again from the blob store.
    /// </summary>
    public class ReportJobTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test; each test disposes its own phone with using before Dispose
        /// deletes this folder.
        /// </summary>
        readonly string data = DeviceTest.NewData();

        // ReportTests registers its own ISave for the whole process; the phone saves through the head's, as its MainActivity registers it
        public ReportJobTests() =>
            Xamarin.Forms.DependencyService.Register<QualaVio.Interfaces.ISave, QualaVio.Droid.Dependency.SaveAndroid>();

        public void Dispose()
        {
            // The phone is disposed by the test's own using block before this runs; an IOException
            // from the delete is swallowed so cleanup cannot fail the test.
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        /// <summary>
        /// Formatted as four-digit year, month and day joined by hyphens, which is how the calendar
        /// names its schedule items.
        /// </summary>
        static string Today => DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>The seeded assessor at the reports of today's visit to Ann Lee.</summary>
        static Phone Reports(string data)
        {
            // The Expect after navigating fails here, early, if the hub did not open the reports
            // page.
            var phone = DeviceTest.LoggedIn(data);
            phone.Run("tap Calendar", "item schedule " + Today, "tap Ann Lee-Supervisory Visit", "tap Reports");
            phone.Expect("== Digital Signature (AllDigitalReports) ==");
            return phone;
        }

        /// <summary>The records of a collection of the server stand-in's data file.</summary>
        static JObject[] Records(Phone phone, string collection) =>
            ((JObject)JObject.Parse(File.ReadAllText(Path.Combine(phone.DataFolder, "server.json")))["collections"])
                .Properties().Where(p => p.Name.Equals(collection, StringComparison.OrdinalIgnoreCase))
                .SelectMany(p => p.Value.OfType<JObject>()).ToArray();

        /// <summary>The path of the report the phone saved (SAVED line), once the report, drawn in the background, is saved.</summary>
        static string Saved(Phone phone, string file)
        {
            // Starts from what is already shown, then adds the output of up to 15 one-second waits
            // until the file name appears.
            var seen = phone.Screen();
            for (int i = 0; i < 15 && !seen.Contains(file); i++)
                seen += phone.Run("wait 1").Screen();
            // Captures the path after "SAVED " on the first line naming the file; since .* stops
            // at a line break, a screen line "SAVED <folder>/Appendix_L.pdf" yields
            // "<folder>/Appendix_L.pdf". If the file never shows up the result is "", and the test
            // fails on its next assertion instead of hanging.
            return Regex.Match(seen, "SAVED (.*" + Regex.Escape(file) + ")").Groups[1].Value;
        }

        /// <summary>The reports registered on the dashboard, once the upload the app runs in the background has registered one.</summary>
        static JObject[] Uploads(Phone phone)
        {
            // Waits at most ten seconds for the first registration and then returns whatever is
            // there, possibly nothing, so Assert.Single reports a missing upload instead of
            // blocking.
            for (int i = 0; i < 10 && Records(phone, "notesreportscategoryws/reportstagsurls").Length == 0; i++)
                phone.Run("wait 1");
            return Records(phone, "notesreportscategoryws/reportstagsurls");
        }

        /// <summary>A PDF's text (poppler's pdftotext), lines joined by spaces.</summary>
        static string PdfText(string path) => Poppler("pdftotext", "-raw \"" + path + "\" -").Replace('\n', ' ');

        /// <summary>Runs a poppler-utils tool.</summary>
        static string Poppler(string tool, string arguments)
        {
            var run = Process.Start(new ProcessStartInfo(tool, arguments) { RedirectStandardOutput = true });
            // Standard output is read to the end before waiting for exit, so a full pipe cannot
            // stall the tool; a non-zero exit code fails the test.
            var text = run.StandardOutput.ReadToEnd();
            run.WaitForExit();
            Assert.Equal(0, run.ExitCode);
            return text;
        }

        [Fact]
        public async Task AMedicationProfileDrawsTheClientsSavedMedicationsAndGoesToTheDashboard()
        {
            using (var phone = Reports(data))
            using (var http = new HttpClient())
            {
                // the medication the medication list page saves for the client (its route and body)
                var body = new JObject
                {
                    ["careClientUUID"] = "c1000000-0000-4000-8000-000000000001",
                    ["nurseUUID"] = "e1000000-0000-4000-8000-000000000001",
                    ["medicationList"] = new JArray(new JObject { ["medicationName"] = "Metformin", ["frequency"] = "Twice daily", ["route"] = "Oral", ["status"] = "Active" }),
                };
                (await http.PostAsync(new Uri(phone.ServerUri, "WebServices-0.0.1-SNAPSHOT/api/CareClientMedicationListInformationWS/addClientMedications"),
                    new StringContent(body.ToString(), Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();

                phone.Run("tap Medication Profile");
                var saved = Saved(phone, "Medication_Profile.pdf");
                // The file lies under the phone's data folder, which shows the head's SaveAndroid
                // did the saving.
                Assert.StartsWith(phone.DataFolder, saved);

                var text = PdfText(saved);
                // The expected phrases mix seeded client data, such as the name and date of birth,
                // with the medication posted above.
                foreach (var drawn in new[] { "Client Name: Lee, Ann", "DOB: 04-12-1941", "Sunrise Home Care", "Metformin", "Twice daily", "Oral" })
                    Assert.Contains(drawn, text);

                // Exactly one registration, tied to the client by careClientUUID, filed under this
                // tile's sub-category, named after the report, and pointing at the uploaded media.
                var upload = Assert.Single(Uploads(phone));
                Assert.Equal("c1000000-0000-4000-8000-000000000001", (string)upload["careClientUUID"]);
                Assert.Equal("402", (string)upload["subCategoryId"]);
                Assert.StartsWith("Medication_Profile_", (string)upload["docName"]);
                Assert.Contains("/media/", (string)upload["urls"]);
            }
        }

        [Fact]
        public void TheDisasterPlanTileDrawsTheDisasterLevelTheConsentsPageSaved()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // The "wait 1" steps let each page finish loading before the next tap reaches it.
                phone.Run("tap Calendar", "item schedule " + Today, "tap Ann Lee-Supervisory Visit", "tap Recurring Assessment", "wait 1",
                          "tap Consents", "wait 1", "tap Disaster", "wait 1", "tap Level 2- Moderate Priority", "tap buttonSave");
                phone.Expect("ALERT Message: Data added successfully.");
                // Three "back" steps return from the consents page to the visit hub, where Reports
                // is found.
                phone.Run("answer Ok", "back", "back", "back", "tap Reports", "wait 1", "tap Disaster Plan Triage Level");
                var text = PdfText(Saved(phone, "Disaster_Plan.pdf"));
                foreach (var drawn in new[] { "Lee, Ann", "Sunrise Home Care", "Level 2- Moderate Priority" })
                    Assert.Contains(drawn, text);
                // This report registers under a different sub-category from the medication
                // profile.
                Assert.Equal("416", (string)Assert.Single(Uploads(phone))["subCategoryId"]);
            }
        }

        [Fact]
        public void TheClientsSignatureIsOnTheDigitalReportNotOnThePhysicalOne()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // Signs both pads and saves them, so the digital report has signatures to draw.
                phone.Run("tap Calendar", "item schedule " + Today, "tap Ann Lee-Supervisory Visit", "tap Supervisory Visit", "tap Signature",
                          "sign signPad_1", "sign signPad_2", "tap SAVE");
                phone.Expect("ALERT Message: Signature saved successfully");
                phone.Run("answer Ok", "back", "tap Reports", "tap Appendix L");
                var digital = Saved(phone, "Appendix_L.pdf");
                // the pictures besides the agency's logo (the seeded 80x40 placeholder)
                string Pictures(string pdf) => Regex.Replace(Poppler("pdfimages", "-list \"" + pdf + "\""), @".* image +80 +40 .*", "");
                Assert.Contains(" image ", Pictures(digital));

                // The physical-signature tab draws the same report without the signature pictures,
                // though it still carries the client's name.
                phone.Run("tab Physical Signature", "tap Appendix L");
                var physical = Saved(phone, "Appendix_L.pdf");
                Assert.DoesNotContain(" image ", Pictures(physical));
                Assert.Contains("Lee, Ann", PdfText(physical));
            }
        }

        [Fact]
        public void TheSupervisoryVisitReportHoldsTheBodyReviewAndEveryNeedsAnswerSaved()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // "Yes#n" and "No#n" choose the answer buttons of the page's questions by
                // position; typed text is quoted because it contains spaces.
                phone.Run("tap Calendar", "item schedule " + Today, "tap Ann Lee-Supervisory Visit", "tap Supervisory Visit", "tap Body Review", "wait 1",
                          "tap Yes#1", "type entryMobilityYesNo \"Uses walker since fall\"", "tap No#2", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully");
                phone.Run("answer Ok", "tap Needs/Progress", "wait 1", "tap Yes#1", "tap Yes#2", "tap No#3", "type entryWeight \"Lost 3 lbs\"", "tap Yes#4",
                          "tap No#5", "type entrySocialClients \"Wants more visits\"", "tap Yes#6", "tap Avoid hospitalizations", "tap Avoid injury",
                          "tap Stabilize", "tap Being met", "type entryNotes \"Taught fall prevention\"", "tap Yes#7", "tap Yes#8", "tap No#9", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully");
                phone.Run("answer Ok", "back", "tap Reports", "wait 1", "tap Supervisory Visit");
                var text = PdfText(Saved(phone, "Supervisory_Visit.pdf"));
                // Each phrase must appear contiguously in the raw text, so it checks the labels
                // and their order as well as the answers.
                foreach (var drawn in new[]
                {
                    "Body Systems Review Mobility: Yes Uses walker since fall Mental: No",
                    "Goals: Being met Teaching Provided: Taught fall prevention Verbalized Understanding: Yes Client Participates in Care Plan: Yes Overall Needs Are Being Met: No",
                    "Appears in Good Hygiene: Yes Residence Clean, Pest Free, Safe for Ambulation: Yes Weight Remained Stable: No Weight Detail: Lost 3 lbs",
                    "Nutritional Need Being Met: Yes Social and Psychological Need Being Met: No Social and Psychological Details: Wants more visits",
                    "Current Care Plan Meets the Need: Yes Condition or Disease: Stabilize Current Care Plan Effect: Avoid hospitalizations Current Care Plan Effect: Avoid injury",
                })
                    Assert.Contains(drawn, text);
            }
        }

        [Fact]
        public void TheSupervisoryVisitReportHoldsTheVitalsSavedOnTheVisit()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // The pulse page below reuses the entry named mmBP for its single value.
                phone.Run("tap Calendar", "item schedule " + Today, "tap Ann Lee-Supervisory Visit", "tap Supervisory Visit", "tap Vitals", "wait 1",
                          "tap Blood Pressure", "wait 1", "type mmBP 128", "type hgBp 82", "tap Daily", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully");
                phone.Run("answer Ok", "tap Pulse", "wait 1", "type mmBP 72", "tap Weekly", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully");
                phone.Run("answer Ok", "back", "back", "tap Reports", "wait 1", "tap Supervisory Visit");
                var text = PdfText(Saved(phone, "Supervisory_Visit.pdf"));
                // The two blood-pressure entries come out as one reading, 128 over 82, and each
                // vital's schedule appears under monitoring.
                foreach (var drawn in new[] { "Vitals Blood Pressure: 128/82 Pulse: 72", "Vital Signs Monitoring Blood Pressure Schedule: Daily Pulse Schedule: Weekly" })
                    Assert.Contains(drawn, text);
            }
        }

        [Fact]
        public void TheSupervisoryVisitReportDrawnTwiceHoldsTheVisitStartOnce()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                phone.Run("tap Calendar", "item schedule " + Today, "tap Ann Lee-Supervisory Visit", "tap Supervisory Visit", "tap SV Start", "wait 1",
                          "tap Visit After Fall", "tap Yes#1", "type entryName \"Jo Carer\"", "tap SAVE");
                phone.Expect("ALERT Message: Data added successfully");
                phone.Run("answer Ok", "back", "tap Reports", "wait 1", "tap Supervisory Visit");
                // The first draw is waited out, so the second tap starts only after the first file
                // has been saved.
                Saved(phone, "Supervisory_Visit.pdf");
                phone.Run("tap Supervisory Visit");
                // A single match shows that drawing again does not add the visit-start answers a
                // second time.
                Assert.Single(Regex.Matches(PdfText(Saved(phone, "Supervisory_Visit.pdf")), "Caregiver Name: Jo Carer"));
            }
        }

        [Fact]
        public void TheServiceAgreementPrintsTheAnswersOfTheTransportationTab()
        {
            using (var phone = DeviceTest.LoggedIn(data))
            {
                // The seventh and eighth questions of the Transportation tab are the ones the
                // Service Agreement prints.
                phone.Run("tap Calendar", "item schedule " + Today, "tap Ann Lee-Supervisory Visit", "tap Recurring Assessment", "wait 1", "tap Environment", "wait 1",
                          "tab Transportation", "wait 1", "tap Yes#7", "tap No#8", "tap Save");
                phone.Expect("ALERT Message: Data added successfully.");
                phone.Run("answer Ok", "back", "back", "tap Reports", "wait 1", "tap Service Agreement");
                var text = PdfText(Saved(phone, "Service_Agreement.pdf"));
                Assert.Contains("Yes I authorize Sunrise Home Care staff to assist me with the use of my funds", text);
                Assert.Contains("No I do not authorize Sunrise Home Care staff access to my personal vehicle", text);
            }
        }

        [Fact]
        public async Task TheUploadedReportIsListedUnderItsTagAndOpensFromTheBlobStore()
        {
            using (var phone = Reports(data))
            using (var http = new HttpClient())
            {
                phone.Run("tab Tags");
                phone.Expect("[Label 61] Admission Packet");
                phone.Expect("[Image] printer.png");
                // Before any upload the tag's printer image carries no media address, so tapping
                // it only asks for a report.
                Assert.DoesNotContain("/media/", phone.Screen());
                phone.Run("tap printer");
                phone.Expect("ALERT Alert: Please select a report for print");

                phone.Run("answer Ok", "tab Physical Signature", "tap Appendix L");
                // A non-empty path means the physical Appendix L was drawn and saved, and its
                // upload is then registered once.
                Assert.NotEqual("", Saved(phone, "Appendix_L.pdf"));
                Assert.Single(Uploads(phone));
                phone.Run("tab Tags");
                // After the upload the tag row's image carries the PDF's address, which is read
                // from the screen listing.
                var url = Regex.Match(phone.Show(false), @"\[Image (https://\S+/media/\S+\.pdf)\] printer\.png").Groups[1].Value;
                Assert.NotEqual("", url);
                phone.Run("tap printer");
                phone.Expect("OPEN " + url);

                // the browser fetches the PDF: the blob store serves what the phone uploaded
                var file = Path.Combine(data, "opened.pdf");
                // Only the path of the address is fetched, and it is fetched from the local
                // server, so its host never has to resolve.
                File.WriteAllBytes(file, await http.GetByteArrayAsync(new Uri(phone.ServerUri, new Uri(url).AbsolutePath)));
                var text = PdfText(file);
                foreach (var drawn in new[] { "Appendix L", "Lee, Ann", "04-12-1941", "I hereby request and authorize: Sunrise Home Care" })
                    Assert.Contains(drawn, text);
            }
        }
    }
}
