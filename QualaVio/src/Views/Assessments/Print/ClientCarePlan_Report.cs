/*
 * Builds an "Extended Care Plan" PDF for one client and hands it to the platform's save and upload
 * services. PrintReport fills the class fields from a series of GetClientsData calls. Each call
 * has its own try/catch, so a failed call leaves its field at its start value and that report
 * section is dropped. Two local helpers then lay the fields out as headings and "label: value"
 * lines in a Syncfusion DocIO Word document. The document is rendered to PDF, saved through the
 * ISave dependency service, and its stored file name is posted as a URL to the dashboard. A
 * failure in the layout, render or upload code goes to Segment analytics, and no PDF is produced
 * in that case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.History;
using QualaVio.Views.Home;
using Segment;
using Segment.Model;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    public partial class ClientCarePlan_Report
    {
        /// <summary>
        /// Used both as the key for every GetClientsData fetch and as an index into the static
        /// Date_Shifts name and DOB arrays. An index outside those arrays throws inside the outer
        /// try, so the report is not built.
        /// </summary>
        private int clientIndex;
        private bool flagPhysical;
        /// <summary>
        /// Starts as an empty string rather than null, but the constructor overwrites it with
        /// whatever the caller passes, null included.
        /// </summary>
        private string strReportId = "";
        /// <summary>
        /// Stays empty when no agency row carries a logo, and the logo download and picture are
        /// then skipped.
        /// </summary>
        private string logoImage = "";

        private GetClientsData getClientsData = new GetClientsData();

        /// <summary>
        /// Starts as an empty list, so the footer loop has nothing to write if the address fetch
        /// throws before assigning it.
        /// </summary>
        private List<GetClientsData.AgencyAddressClientData> agencyAddressCall =
            new List<GetClientsData.AgencyAddressClientData>();

        /// <summary>
        /// Remains null when the care plan info fetch throws. Every later use checks it for null
        /// first.
        /// </summary>
        private GetClientsData.Print_ClientInfo clientInfo;

        /// <summary>
        /// Stays null until a care plan is assigned, so any code reading it must handle the null
        /// case.
        /// </summary>
        private Res_CarePlanResponse
            CarePlan_Nurse = null;

        /// <summary>
        /// Null unless the schedule fetch succeeds; the Schedule Information section is only
        /// written when it is set.
        /// </summary>
        private Schedule_DataList
            dataSchedule;

        /// <summary>
        /// Null unless the allergy fetch succeeds; the Allergies section is only written when it is
        /// set.
        /// </summary>
        private TreatAllergiesList
            treat;

        /// <summary>
        /// Starts empty, and the Surgical History section also checks for null in case the fetch
        /// returns null.
        /// </summary>
        private List<Surgical_History.Surgery> surgeries = new List<Surgical_History.Surgery>();

        /// <summary>
        /// Passed through unchanged to the dashboard upload call along with strReportId.
        /// </summary>
        private bool isClientReport = false;

        /// <summary>
        /// Null unless the limitations fetch succeeds; it gates the Assist Levels heading and its
        /// twelve lines.
        /// </summary>
        private GetClientsData.ReportsLimitations reportLimit;
        /// <summary>
        /// These date and support-need strings start empty, so a missing value reads as blank
        /// rather than null.
        /// </summary>
        private string dtReAssessment = "";
        private string strTransportation = "";
        private string strHouseKeep = "";
        private string strTelephone = "";
        private string strBathingAssist = "";
        private string strAssessmentDate = "";

        /// <summary>
        /// Only stores the four arguments; nothing is loaded here, so the other fields keep their
        /// start values until assigned later in this partial class.
        /// </summary>
        public ClientCarePlan_Report(int clientIndex, bool flagPhysical,string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Fetches the client's care plan data itself (agency address, care plan info, schedule,
        /// allergies, surgeries, limitations and care tasks), each step in its own catch so a
        /// failed section is left out, then builds the Extended Care Plan PDF, saves it and posts
        /// its link to the dashboard. A failure outside the steps is sent to analytics.
        /// </summary>
        public async Task PrintReport()
        {
            // Catches anything thrown after the fetch steps, such as a bad DOB or surgery date, a
            // failed logo download, or a render or save error. The catch reports it to analytics,
            // and no PDF is saved.
            try
            {
                try
                {
                    // If several agency rows have a non-blank LogoImage, the loop keeps
                    // overwriting, so the last one wins.
                    agencyAddressCall = await getClientsData.GetClientsAgencyAddress(clientIndex);
                    foreach (GetClientsData.AgencyAddressClientData agency in agencyAddressCall)
                    {
                        if (!string.IsNullOrWhiteSpace(agency.LogoImage))
                        {
                            logoImage = agency.LogoImage;
                        }
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    // Only non-blank values replace the empty start strings, so a blank source
                    // value and a missing one print the same way.
                    clientInfo = await getClientsData.GetClientCarePlanInfo_Print(clientIndex);
                    if (clientInfo != null)
                    {
                        if (!string.IsNullOrWhiteSpace(clientInfo.transportationAssistLevel))
                        {
                            strTransportation = clientInfo.transportationAssistLevel;
                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.breathingAssistLevel))
                        {
                            strBathingAssist = clientInfo.breathingAssistLevel;
                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.telephoneUseAssistLevel))
                        {
                            strTelephone = clientInfo.telephoneUseAssistLevel;
                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.houseKeepingAssistLevel))
                        {
                            strHouseKeep = clientInfo.houseKeepingAssistLevel;
                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.assessmentDate))
                        {
                            // The date is reformatted as month-day-year with dashes. If it cannot
                            // be parsed, Parse throws into this step's catch and the later
                            // assignments in this block are skipped, which means dtReAssessment
                            // stays empty.
                            strAssessmentDate = DateTime.Parse(clientInfo.assessmentDate).ToString("MM-dd-yyyy");
                        }
                        if (!string.IsNullOrWhiteSpace(clientInfo.expectedReassessmentDay))
                        {
                            dtReAssessment = clientInfo.expectedReassessmentDay;
                        }
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    dataSchedule = await getClientsData.GetClientsSchedule(clientIndex);
                }
                catch (Exception)
                {
                }
                try
                {
                    treat = await getClientsData.GetClientsAllergies(clientIndex);
                }
                catch (Exception)
                {
                }
                try
                {
                    surgeries = await getClientsData.GetSurgeriesData(clientIndex);
                }
                catch (Exception)
                {
                }
                try
                {
                    reportLimit = await getClientsData.GetReportsLimitations(clientIndex);
                }
                catch (Exception)
                {
                }
                try
                {
                    CarePlan_Nurse = await getClientsData.GetClientCareTask_Print(clientIndex);
                }
                catch (Exception)
                {
                }

                // The stream receives the finished PDF and is rewound before it is handed to the
                // save service.
                MemoryStream stream = new MemoryStream();
                WordDocument document = new WordDocument();
                // EnsureMinimal gives the new document one section and paragraph, so LastSection
                // is non-null for the page setup that follows.
                document.EnsureMinimal();
                // A 15-point margin on every side of an A4 page.
                document.LastSection.PageSetup.Margins.All = 15;
                document.LastSection.PageSetup.PageSize = PageSize.A4;

                WSection section = document.LastSection;
                section.PageSetup.PageStartingNumber = 1;
                // Page numbers are added right-aligned and restart at 1 for this section.
                section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                section.PageSetup.RestartPageNumbering = true;

                IWParagraph paragraph = section.AddParagraph();
                IWTextRange text;
                // Used only to download the agency logo.
                HttpClient cl = new HttpClient();

                // A bold section title on its own line.
                void AddHeading(string title)
                {
                    // Each heading starts a new paragraph and reassigns the shared paragraph
                    // variable, so later code always appends to the newest paragraph.
                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                    paragraph.ParagraphFormat.BeforeSpacing = 10;
                    paragraph.ParagraphFormat.AfterSpacing = 2;
                    text = paragraph.AppendText(title);
                    text.CharacterFormat.FontSize = 12;
                    text.CharacterFormat.Bold = true;
                    text.CharacterFormat.TextColor = Color.Black;
                }

                // One "label: value" line; blank values leave the line out.
                void AddLine(string label, string value)
                {
                    // The values passed in are often built with string concatenation. Null parts
                    // become empty, so a line is dropped only when every part is blank;
                    // whitespace-only results such as " " are also dropped.
                    if (string.IsNullOrWhiteSpace(value))
                        return;
                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                    paragraph.ParagraphFormat.LeftIndent = 15;
                    paragraph.ParagraphFormat.RightIndent = (float)7.73;
                    paragraph.ParagraphFormat.BeforeSpacing = 1;
                    paragraph.ParagraphFormat.AfterSpacing = 1;
                    // The label is bold at 9 points and the value is appended as a separate,
                    // non-bold 9-point run.
                    text = paragraph.AppendText(label + ": ");
                    text.CharacterFormat.FontSize = 9;
                    text.CharacterFormat.Bold = true;
                    paragraph.AppendText(value).CharacterFormat.FontSize = 9;
                }

                if (!string.IsNullOrWhiteSpace(logoImage))
                {
                    // The logo is fetched over HTTP, and its response stream is inserted as a
                    // picture into the paragraph created at the start of the section.
                    var ms = await (cl.GetAsync(logoImage).Result.Content.ReadAsStreamAsync());
                    IWPicture picture = paragraph.AppendPicture(ms);
                    picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                    picture.Height = 60;
                    picture.Width = 80;
                    // Square wrapping lets the centred title that follows sit beside the 80 by 60
                    // logo instead of below it.
                    picture.TextWrappingStyle = TextWrappingStyle.Square;
                }

                paragraph = section.AddParagraph();
                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                text = paragraph.AppendText("Extended Care Plan");
                text.CharacterFormat.FontSize = 15f;
                text.CharacterFormat.Bold = true;

                paragraph = section.AddParagraph();
                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                paragraph.ParagraphFormat.BeforeSpacing = 30;
                paragraph.ParagraphFormat.AfterSpacing = 5;
                // A right-justified tab stop at 300 points, combined with the two tab characters
                // before "DOB:", pushes the DOB toward the right of the client name line.
                paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                text = paragraph.AppendText("Client Name: ");
                text.CharacterFormat.FontSize = 10;
                text.CharacterFormat.Bold = true;
                paragraph.AppendText(Date_Shifts.strcareClientName[clientIndex]).CharacterFormat.FontSize = 10;
                text = paragraph.AppendText("\t\t DOB: ");
                text.CharacterFormat.Bold = true;
                text.CharacterFormat.FontSize = 10;
                // A blank DOB prints the label with no value. A non-blank value that cannot be
                // parsed throws to the outer catch, and the whole report is abandoned.
                if (!string.IsNullOrWhiteSpace(Date_Shifts.strClientDOB[clientIndex]))
                {
                    paragraph.AppendText(DateTime.Parse(Date_Shifts.strClientDOB[clientIndex]).ToString("MM-dd-yyyy")).CharacterFormat.FontSize = 10;
                }

                AddLine("Assessment Date", strAssessmentDate);
                AddLine("Re-Assessment", dtReAssessment);
                if (clientInfo != null)
                {
                    AddLine("Reason for Assessment", clientInfo.reasonForAssessment);
                    AddLine("Admission Date", clientInfo.dateOfAdmission);
                    AddLine("Start of Care Date", clientInfo.startOfCase);
                    AddLine("Hospital Preference", clientInfo.hospitalPreference);
                    AddLine("Medically Frail/Compromised", clientInfo.medicallyFrail);
                    AddLine("Fall Risk", clientInfo.fallRisk);
                    AddLine("Choking Risk", clientInfo.chokingRisk);
                    AddLine("On Oxygen", clientInfo.isOnOxygen);
                    AddLine("Litres", clientInfo.oxygenLiters);
                    AddLine("Physician Name", clientInfo.physicianName);
                    AddLine("Physician Phone", clientInfo.physicianPhone);
                    AddLine("Pharmacy Name", clientInfo.pharmacyName);
                    AddLine("Pharmacy Phone", clientInfo.pharmacyPhone);
                    // Each payer gets its own "Payer Source" line, in the order the list holds
                    // them.
                    if (clientInfo.payor != null)
                    {
                        foreach (GetClientsData.GetClientPayers payer in clientInfo.payor)
                        {
                            AddLine("Payer Source", payer.PayerName);
                        }
                    }
                }

                if (dataSchedule != null)
                {
                    AddHeading("Schedule Information");
                    // The empty-string prefix turns a null day value into "", so AddLine drops
                    // that day.
                    AddLine("Sun", "" + dataSchedule.Sunday);
                    AddLine("Mon", "" + dataSchedule.Monday);
                    AddLine("Tues", "" + dataSchedule.Tuesday);
                    AddLine("Wed", "" + dataSchedule.Wednesday);
                    AddLine("Thur", "" + dataSchedule.Thursday);
                    AddLine("Fri", "" + dataSchedule.Friday);
                    AddLine("Sat", "" + dataSchedule.Saturday);
                    // This line is never blank because of the suffix. A null frequency still
                    // prints " days per week".
                    AddLine("Frequency", dataSchedule.frequency + " days per week");
                    AddLine("Total Hours Per Week", "" + dataSchedule.totalHour);
                    AddLine("Schedule Notes", "" + dataSchedule.ServiceNotes);
                }

                if (treat != null)
                {
                    AddHeading("Allergies");
                    AddLine("Medical", treat.medicalAllergy);
                    AddLine("Food", treat.foodAllergy);
                    AddLine("Environmental", treat.environmentalAllergy);
                }

                // The heading is only written when at least one surgery exists.
                if (surgeries != null && surgeries.Count > 0)
                {
                    AddHeading("Surgical History");
                    foreach (Surgical_History.Surgery data in surgeries)
                    {
                        // A blank date gives an empty value, so that surgery's line is dropped. A
                        // date such as one in March of some year prints as "03.yyyy" (month and
                        // year only). An unparseable date throws to the outer catch.
                        AddLine(data.surgery, string.IsNullOrWhiteSpace(data.dates) ? "" : DateTime.Parse(data.dates).ToString("MM.yyyy"));
                    }
                }

                if (reportLimit != null)
                {
                    AddHeading("Assist Levels");
                    AddLine("Bathing", reportLimit.bathing);
                    AddLine("Dressing", reportLimit.dressing);
                    AddLine("Grooming", reportLimit.grooming);
                    AddLine("Toileting", reportLimit.assistLevelToileting);
                    AddLine("Mobility", reportLimit.mobilityAssistLevel);
                    AddLine("Medication", reportLimit.medicationAssistLevel);
                    AddLine("Meals", reportLimit.mealsAsseistLevel);
                    AddLine("Eating", reportLimit.eatingAsseistLevel);
                    AddLine("Laundry", reportLimit.loundryAssistLevel);
                    AddLine("Vision", reportLimit.assistLevelForVision);
                    AddLine("Hearing", reportLimit.assstLevelForHearing);
                    AddLine("Speech", reportLimit.assstLevelForSpeech);
                }
                // These four come from clientInfo and print without a heading, right after the
                // Assist Levels lines or straight after the earlier sections when reportLimit is
                // null.
                AddLine("Transportation", strTransportation);
                AddLine("Housekeeping", strHouseKeep);
                AddLine("Telephone", strTelephone);
                AddLine("Breathing", strBathingAssist);

                // Care Tasks needs both the response and its service list. Each subcategory prints
                // its notes line, then one line per user answer to each question.
                if (CarePlan_Nurse != null && CarePlan_Nurse.servicesListBOList != null)
                {
                    AddHeading("Care Tasks");
                    foreach (Res_CarePlan_Nurse subCategory in CarePlan_Nurse.servicesListBOList)
                    {
                        AddLine(subCategory.SubCategory, "" + subCategory.CategoryNotes);
                        if (subCategory.QuestionList != null)
                        {
                            foreach (Task_QuestionList question in subCategory.QuestionList)
                            {
                                if (question.UserAnwser != null)
                                {
                                    foreach (Task_Answers answer in question.UserAnwser)
                                    {
                                        // Collects the days whose field is non-blank. An answer
                                        // "Yes" set on Monday and PRN prints "Yes (Mon, PRN)",
                                        // while an answer with no days prints the answer alone.
                                        var days = new List<string>();
                                        if (!string.IsNullOrWhiteSpace(answer.Sunday)) days.Add("Sun");
                                        if (!string.IsNullOrWhiteSpace(answer.Monday)) days.Add("Mon");
                                        if (!string.IsNullOrWhiteSpace(answer.Tuesday)) days.Add("Tue");
                                        if (!string.IsNullOrWhiteSpace(answer.Wednesday)) days.Add("Wed");
                                        if (!string.IsNullOrWhiteSpace(answer.Thursday)) days.Add("Thu");
                                        if (!string.IsNullOrWhiteSpace(answer.Friday)) days.Add("Fri");
                                        if (!string.IsNullOrWhiteSpace(answer.Saturday)) days.Add("Sat");
                                        if (!string.IsNullOrWhiteSpace(answer.PRN)) days.Add("PRN");
                                        // If both the answer and the day list are empty, the value
                                        // is "" and AddLine skips the question.
                                        AddLine(question.Question, answer.Answer + (days.Count > 0 ? " (" + string.Join(", ", days) + ")" : ""));
                                    }
                                }
                            }
                        }
                    }
                    // The notes line comes after every subcategory line, still inside the Care
                    // Tasks section.
                    AddLine("Notes", CarePlan_Nurse.notes);
                }

                if (clientInfo != null)
                {
                    if (clientInfo.aideHousingTaskList != null)
                    {
                        AddHeading("Housekeeping Tasks");
                        foreach (GetClientsData.GetHousekeepingAides task in clientInfo.aideHousingTaskList)
                        {
                            // When both frequency and specifics are null or empty, the value is a
                            // single space, which AddLine treats as blank and skips.
                            AddLine(task.TaskName, task.TaskFrequency + " " + task.TaskSpecifics);
                        }
                    }
                    if (clientInfo.goalsList != null)
                    {
                        AddHeading("Goals");
                        foreach (GetClientsData.CarePlanGoals goal in clientInfo.goalsList)
                        {
                            AddLine("Goal", goal.Goals);
                        }
                    }
                    // Teaching prints as a plain line with no heading, between Goals and Discharge
                    // Planning.
                    AddLine("Teaching", clientInfo.teachingList);
                    if (clientInfo.dischargeList != null)
                    {
                        AddHeading("Discharge Planning");
                        // Each discharge entry repeats the full set of seven labelled lines. Blank
                        // ones are dropped individually.
                        foreach (GetClientsData.CarePlanDischargeList discharge in clientInfo.dischargeList)
                        {
                            AddLine("Can Client Participate in the Discharge Planning Process", discharge.CanClientParticipateInTheDischargePlanningProcess);
                            AddLine("Is Family Present and Participating", discharge.IsFamilyPresentAndParticipatingInThePlanningProcess);
                            AddLine("Name of Family Member", discharge.NameOfFamilyMember);
                            AddLine("Client Health Prognosis", discharge.ClientHealthPrognosis);
                            // The arrangement choice and its specifics are joined with a space. An
                            // entry with neither is skipped, as with housekeeping tasks.
                            AddLine("First Preference", discharge.ChoiceOfArrangementOfFirstPreference + " " + discharge.SpecificsOfFirstPreference);
                            AddLine("Second Preference", discharge.ChoiceOfArrangementOfSecondPreference + " " + discharge.SpecificsOfSecondPreference);
                            AddLine("Notes", discharge.Notes);
                        }
                    }
                    AddLine("Narrative", clientInfo.narrative);
                }

                paragraph = section.HeadersFooters.Footer.AddParagraph();
                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                // Every agency row's address and contact number are appended to one centred footer
                // paragraph, and rows are not separated from each other.
                foreach (GetClientsData.AgencyAddressClientData agencyData in agencyAddressCall)
                {
                    paragraph.AppendText(agencyData.FullAddress + "\n" + agencyData.ContactNo).CharacterFormat.FontSize = 10;
                }
                section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                // The Word document is converted while still open. The renderer and Word document
                // are disposed only after the PdfDocument exists.
                DocIORenderer renderer = new DocIORenderer();
                PdfDocument pdfDocument = renderer.ConvertToPDF(document);
                renderer.Dispose();
                document.Dispose();
                pdfDocument.Save(stream);
                // Rewinding is needed because Save leaves the position at the end, and the save
                // service would otherwise read nothing.
                stream.Position = 0;
                pdfDocument.Close();

                // The file name passed here is the same one the file store is asked for next, and
                // that call returns the stored file name used to build the URL.
                await DependencyService.Get<ISave>().Save("Extended_CarePlan.pdf", "application/pdf", stream);

                var fileName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Extended_CarePlan.pdf");
                // The stored file name is appended to a fixed storage base URL to form the link
                // posted to the dashboard.
                var url = "https://storage.example/media/" + fileName;
                PostPdfOnDashboard postPdf = new PostPdfOnDashboard(clientIndex);
                // The posted file name embeds Settings.AssessmentDate rather than the local
                // strAssessmentDate, together with the report id and client-report flag from the
                // constructor.
                postPdf.uploadPDFUrl(url, "Extended_CarePlan_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
            }
            catch (Exception ex)
            {
                // The event is tracked under the signed-in user's email, and the class and method
                // name are included so the source can be identified in analytics.
                Analytics.Client.Track(Settings.Email, "Exception", new Properties()
                {
                    { "User Email", Settings.Email},
                    { "Exception Message", ex.Message },
                    { "Exception ", ex.StackTrace },
                    { "Exception Class", "ClientCarePlan_Report/PrintReport" }
                });
            }
        }
    }
}
