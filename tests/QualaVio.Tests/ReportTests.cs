/*
 * Renders each report from hand-built model lists or a seeded backend server, then reads the
 * resulting PDF back as text or as an image list through poppler-utils. The constructor registers
 * KeptFiles as the ISave service, so every report that saves lands in the saved dictionary under
 * its file name. Reports that return their stream instead are stored there by hand. Text and
 * Poppler write the saved bytes into Data and run the tool on them. Backend tests start the server
 * with SeededClient, which also fills the static Date_Shifts arrays and the application's nurseId,
 * and send the app's HTTP to it through Network.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using QualaVio.Device;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Server;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Print;
using QualaVio.Views.Assessments.Print.New_Home;
using QualaVio.Views.Home;
using Xamarin.Forms;
using Xunit;

namespace QualaVio.Tests
{
    /// <summary>The reports draw their data into the PDF they hand to ISave (read back with poppler's pdftotext).</summary>
    public class ReportTests : AppTest
    {
        /// <summary>
        /// Each saved PDF's bytes by file name; a second save under the same name overwrites the
        /// first.
        /// </summary>
        readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();

        /// <summary>
        /// The one agency address that most model lists carry; the tests check that its name and
        /// street appear in the output.
        /// </summary>
        static readonly GetAgencyAddressData[] Agency =
        {
            new GetAgencyAddressData { CompanyName = "Sunrise Home Care", Address = "12 Oak Street", City = "Macon", State = "GA", Zip = "31201", ContactNo = "478-555-0100" }
        };

        /// <summary>
        /// A new instance per test, so each test registers a KeptFiles bound to its own empty
        /// dictionary.
        /// </summary>
        public ReportTests() => DependencyService.RegisterSingleton<ISave>(new KeptFiles(saved));

        [Fact]
        public async Task AppendixLDrawsTheClientAndAgency()
        {
            await new ApendixL_Report(0, false, "report-1", true).ApendixList(new List<GetApendixL_List>
            {
                new GetApendixL_List { FirstName = "Ann", LastName = "Lee", DOB = "1950-03-07", agencyAddress = Agency }
            });

            var text = Text("Appendix_L.pdf");
            Assert.Contains("Lee, Ann", text);
            // A DOB given as 1950-03-07 is drawn as 03-07-1950.
            Assert.Contains("03-07-1950", text);
            Assert.Contains("Sunrise Home Care", text);
            Assert.Contains("12 Oak Street", text);
        }

        [Fact]
        public async Task CostShareWordReportRendersItsDataAndLogo()
        {
            // The using declaration stops the server when the test ends.
            using var server = BackendServer.Start(0, Path.Combine(Data, "server.json"));
            // Points blob uploads at this server, so the uploaded logo can be fetched back from
            // its base URL.
            BlobTesting.ConnectionString = server.BlobConnectionString;
            var logo = await BlobTesting.Instance.UploadFileAsync(new MemoryStream(Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==")));
            // The Date_Shifts arrays are static and shared across tests, so each test sets the
            // entries it needs before rendering.
            Date_Shifts.AgencyName = new[] { "Sunrise Home Care" };

            await new CostShare_Report(0, false, "report-2", true).CostShareCol_Report(new List<GetCostShareList>
            {
                new GetCostShareList
                {
                    FirstName = "Ann", LastName = "Lee", dOB = "1950-03-07", medicaidNo = "MCD-48151", ClientResponsibility = "125",
                    LogoImage = server.BaseUrl + "/" + BlobStorage.Account + "/" + BlobTesting.ContainerName + "/" + logo,
                    payer = new[] { new GetPayerList { PayerName = "CCSP Waiver" } }, agencyAddress = Agency
                }
            });

            var text = Text("CostShareCollection_Policy.pdf");
            // Every listed phrase must appear, for example the ClientResponsibility "125" drawn as
            // "$ 125".
            foreach (var drawn in new[] { "Cost Share Collection Policy", "Lee, Ann", "03-07-1950", "CCSP Waiver", "MCD-48151", "$ 125", "submitted to Sunrise Home Care", "12 Oak Street" })
                Assert.Contains(drawn, text);
            // pdfimages -list prints two header lines, so element 2 is the first image row; it
            // must exist and say image.
            Assert.Contains("image", Poppler("CostShareCollection_Policy.pdf", "pdfimages", "-list {0}").Split('\n')[2]);
        }

        [Fact]
        public async Task ClientResponsibilityPrintsANurseSignedWithoutADateAndTheNext()
        {
            Date_Shifts.AgencyName = new[] { "Sunrise Home Care" };
            await new ClientResponsibility(0, true, "report-3", true).ClientResponse_Report(new List<GetDisasterPlanList.GetDisasterPlanListData>
            {
                new GetDisasterPlanList.GetDisasterPlanListData
                {
                    // One nurse signature has no signDate and the other has one; both names must
                    // still print.
                    FirstName = "Ann", LastName = "Lee", dOB = "1950-03-07", agencyAddress = Agency,
                    signature = new[] { new GetSignatureListData { nurseName = "Nora Bennett" }, new GetSignatureListData { nurseName = "Sam Ortiz", signDate = "2024-05-01" } }
                }
            });

            var text = Text("Client_Responsibility.pdf");
            Assert.Contains("Nora Bennett", text);
            Assert.Contains("Sam Ortiz", text);
        }

        [Fact]
        public async Task ServiceRecordPrintsTheBowelMovementScheduleInTheBMRow()
        {
            Date_Shifts.AgencyName = new[] { "Sunrise Home Care" };
            await new HCService_Records(0, false, "report-4", true).Service_Records(new List<GetServiceRecordsList>
            {
                new GetServiceRecordsList { FirstName = "Ann", LastName = "Lee", weightMonitoringSchedule = "Weekly", BMMonitoringSchedule = "Daily", agencyAddress = Agency }
            });

            // The saved file name starts with the agency name set above.
            var text = Text("Sunrise Home Care_ServiceRecord_Form.pdf");
            Assert.Contains("Weekly", text);
            Assert.Contains("Daily", text);
        }

        [Fact]
        public void DiagnosisListIsSaved()
        {
            using var server = SeededClient();
            using var network = Network(server);
            Date_Shifts.employeeName = new[] { "Nora Bennett" };
            Date_Shifts.employeeUUID = new[] { Nurse };

            // The constructor starts the work on the UI thread and the save comes later, so Until
            // polls until the file appears.
            OnUi(() => new Print_Diagnosis(0, false, "report-5", true));

            Until(() => saved.ContainsKey("Full_DXList.pdf"), "the diagnosis list");
            Assert.Contains("Full Client Diagnosis List", Text("Full_DXList.pdf"));
        }

        [Fact]
        public async Task CarePlanIsDrawnForAClientWithNoHearingOrVisionLimitations()
        {
            using var server = SeededClient();
            using var network = Network(server);
            Assert.Contains("Functional Limitations", await CarePlanText());
        }

        [Fact]
        public async Task CarePlanDoesNotPrintTheHospitalPreferenceAsMedicallyFrail()
        {
            using var server = SeededClient();
            using var network = Network(server);
            // Stores the hospital preference on the server before the plan is fetched.
            server.Api.Handle("ConsentsWS", "addDisasterInformation", new JObject { ["careClientUUID"] = AnnLee, ["hospitalPreference"] = "Macon General" });

            var text = await CarePlanText();
            Assert.Contains("Hospital Preference:Macon General", text);
            // The preference must appear under its own label and not under Compromised.
            Assert.DoesNotContain("Compromised:Macon General", text);
        }

        /// <summary>The text of Ann Lee's care plan (its PDF is returned, not saved).</summary>
        async Task<string> CarePlanText()
        {
            // These statics and the agencyLogo property are set before Print_CarePlan is
            // constructed.
            Date_Shifts.strCarePlanType = new[] { "Personal care" };
            Date_Shifts.strClientDOB = new[] { "1941-04-12" };
            OnUi(() => Application.Current.Properties["agencyLogo"] = "https://mediastore.example/media/sunrise-logo.png");
            var plan = OnUi(() => new Print_CarePlan(0));
            // clientsCarePlan returns the PDF's stream instead of saving it, so its bytes go into
            // saved by hand for Text.
            saved["Care_Plan.pdf"] = (await OnUi(() => plan.clientsCarePlan())).ToArray();
            return Text("Care_Plan.pdf");
        }

        [Fact]
        public async Task AReportWhoseLogoCannotBeDownloadedFailsToItsCaller()
        {
            // the agency's logo on a server that does not answer
            const string logo = "http://127.0.0.1:1/sunrise-logo.png";
            // Each of the three reports is given a logo URL that gets no answer, and each must
            // fault its task.
            await Assert.ThrowsAnyAsync<Exception>(() => new PrintCareClientInfo(0, false, "report-6", true).ClientInfoForm_Report(new List<CareClientInfoForm>
            {
                new CareClientInfoForm { firstName = "Ann", lastName = "Lee", agencyDetails = new[] { new GetAgencyAddressData { CompanyName = "Sunrise Home Care", LogoImage = logo } } }
            }));
            await Assert.ThrowsAnyAsync<Exception>(() => new ConsentSupport(0, false, "report-7", true).PersonalConsentsReport(new List<GetPersonalList>
            {
                new GetPersonalList { FirstName = "Ann", LastName = "Lee", LogoImage = logo }
            }));
            // Only the server is started here, with no Network redirect.
            using var server = SeededClient();
            OnUi(() => Application.Current.Properties["agencyLogo"] = logo);
            var plan = OnUi(() => new Print_CarePlan(0));
            await Assert.ThrowsAnyAsync<Exception>(() => OnUi(() => plan.clientsCarePlan()));
        }

        [Fact]
        public async Task FinancialAgreementDrawsTheNurseSignatureOnlyAboveTheNursesLabel()
        {
            using var server = SeededClient();
            using var network = Network(server);
            BlobTesting.ConnectionString = server.BlobConnectionString;
            // the client's signature a 1x1 picture, the nurse's 2x1
            string Picture(string png) => "https://mediastore.example/media/" + BlobTesting.Instance.UploadFileAsync(new MemoryStream(Convert.FromBase64String(png))).Result;
            server.Api.Handle("ClientSignatureWS", "addClientSignature", new JObject
            {
                ["careClientUUID"] = AnnLee, ["appointmentId"] = "5001", ["nurseUUID"] = Nurse,
                ["clientSignatureURL"] = Picture("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="),
                ["nurseSignatureURL"] = Picture("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAAC0lEQVR4nGNgAAMAAAcAAbKGrPQAAAAASUVORK5CYII="),
            });

            // The agreement is returned rather than saved, so it is stored by hand.
            saved["Financial_Agreement.pdf"] = (await new Print_FinancialAgreement(0, false).printFinancialAgreement()).ToArray();

            // the form's two pages, each with the nurse's signature once and the client's once
            var images = Poppler("Financial_Agreement.pdf", "pdfimages", "-list {0}").Split('\n');
            // Each pdfimages row has type, width and height columns; this counts rows for a
            // 2-wide, 1-high image, expecting one per page across two pages.
            Assert.Equal(2, images.Count(l => Regex.IsMatch(l, " image +2 +1 ")));
            // The same count for 1-by-1 images, which must also number two.
            Assert.Equal(2, images.Count(l => Regex.IsMatch(l, " image +1 +1 ")));
        }

        const string AnnLee = "c1000000-0000-4000-8000-000000000001", Nurse = "e1000000-0000-4000-8000-000000000001";

        /// <summary>The server stand-in, its seeded client Ann Lee the report's client (index 0, her visit 5001) and its seeded nurse the app's.</summary>
        BackendServer SeededClient()
        {
            // Each call starts its own server on the data file; the caller's using statement stops
            // it.
            var server = BackendServer.Start(0, Path.Combine(Data, "server.json"));
            Date_Shifts.careClientuuid = new[] { AnnLee };
            Date_Shifts.strAppointmentId = new[] { "5001" };
            Date_Shifts.strcareClientName = new[] { "Ann Lee" };
            Date_Shifts.AgencyName = new[] { "Sunrise Home Care" };
            // Sets the application's nurseId property on the UI thread.
            OnUi(() => new Application().Properties["nurseId"] = Nurse);
            return server;
        }

        /// <summary>The app's requests to the backend's hosts go to the server stand-in, as on the phone.</summary>
        static HttpRedirect Network(BackendServer server)
        {
            // Started before it is returned, so requests are redirected as soon as the caller
            // holds it; disposing it ends the redirect.
            var redirect = new HttpRedirect(new Uri(server.BaseUrl));
            redirect.Start();
            return redirect;
        }

        /// <summary>
        /// pdftotext with -raw and "-" writes the text to standard output. Newlines become spaces,
        /// so a phrase split across lines, such as "Lee," and "Ann", still matches "Lee, Ann".
        /// </summary>
        string Text(string file) => Poppler(file, "pdftotext", "-raw \"{0}\" -").Replace('\n', ' ');

        /// <summary>Runs a poppler-utils tool on a PDF the report saved.</summary>
        string Poppler(string file, string tool, string arguments)
        {
            // Fails with the file name when the report never saved it.
            Assert.True(saved.ContainsKey(file), file + " was not saved");
            var path = Path.Combine(Data, file);
            File.WriteAllBytes(path, saved[file]);
            // The format string puts the file path into the tool's arguments.
            var run = Process.Start(new ProcessStartInfo(tool, string.Format(arguments, path)) { RedirectStandardOutput = true });
            // Reading all output before WaitForExit keeps a full output pipe from blocking the
            // tool.
            var text = run.StandardOutput.ReadToEnd();
            run.WaitForExit();
            // A non-zero exit fails the test instead of returning partial text.
            Assert.Equal(0, run.ExitCode);
            return text;
        }

        class KeptFiles : ISave
        {
            readonly Dictionary<string, byte[]> files;
            public KeptFiles(Dictionary<string, byte[]> files) => this.files = files;

            public Task Save(string filename, string contentType, MemoryStream stream)
            {
                // ToArray copies the whole MemoryStream whatever its position, and the same file
                // name overwrites.
                files[filename] = stream.ToArray();
                return Task.CompletedTask;
            }
        }
    }
}
