/*
 * Builds a "Required Supervision of Services" PDF for each disaster-plan entry and hands it off
 * for upload. For each entry, a Syncfusion DocIO Word document is filled in order: logo, heading,
 * client name and DOB line, fixed notice paragraphs, client signature row, staff signature row and
 * an agency address footer. It is then rendered to PDF, saved through the platform ISave service,
 * and its stored path is passed to PostPdfOnDashboard. The four constructor values are fixed for
 * the object's life: the agency lookup index, whether signature images are skipped, and the report
 * id and client flag forwarded with each upload. Entries are handled one at a time, and an
 * uncaught error ends the whole batch.
 */
using QualaVio.Interfaces;
using static QualaVio.Models.Response.GetDisasterPlanList;
using QualaVio.Utils;
using Segment;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the per-report settings that ClientResponse_Report reads on every entry. No document
    /// state is kept between calls.
    /// </summary>
    public class SupervisionServices
    {
        /// <summary>
        /// Index into Home.Date_Shifts.AgencyName for the agency named in the notice text, also
        /// passed to PostPdfOnDashboard. An index outside that list throws and ends the batch.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// When true, no client or staff signature images are downloaded, but dates, names and
        /// captions are still written, leaving the signature spots blank.
        /// </summary>
        private bool flagPhysical;
        /// <summary>
        /// Passed unchanged to uploadPDFUrl for each generated PDF.
        /// </summary>
        string strReportId = "";
        private bool isClientReport;

        /// <summary>
        /// Only stores the values; nothing is validated or fetched until ClientResponse_Report
        /// runs.
        /// </summary>
        public SupervisionServices(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// A null or empty list produces no PDFs. Each entry gets its own document, stream and
        /// HttpClient. Every PDF is saved as "Supervision_Services.pdf" and uploaded as
        /// "Supervision_Services_" plus Settings.AssessmentDate plus ".pdf".
        /// </summary>
        public async Task ClientResponse_Report(List<GetDisasterPlanListData> dataList)
        {
            try
            {
                if (dataList != null)
                {
                    foreach (var dt in dataList)
                    {
                        // Receives the rendered PDF bytes and is passed to ISave after being
                        // rewound.
                        MemoryStream stream = new MemoryStream();

                        //Create a Word document
                        WordDocument wordDocument = new WordDocument();
                        //Add a section
                        wordDocument.EnsureMinimal();
                        // The margins of 15 points and A4 size apply to the document's single
                        // section, which every later paragraph and the footer are added to.
                        wordDocument.LastSection.PageSetup.Margins.All = 15;
                        wordDocument.LastSection.PageSetup.PageSize = PageSize.A4;
                        WSection section = wordDocument.LastSection;

                        //Add a paragraph to the section
                        IWParagraph paragraph = section.AddParagraph();
                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;
                        section.PageSetup.PageStartingNumber = 1;
                        // Adds right-aligned page numbers starting at 1, restarted for this
                        // section so each entry's PDF counts from its own first page.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        var pArray = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;

                        // One client serves the logo and every signature download for this entry.
                        HttpClient cl = new HttpClient();
                        if (!string.IsNullOrWhiteSpace(dt.LogoImage))
                        {
                            // .Result blocks until the response arrives. An error status leaves
                            // the logo out. A request that throws or an unreadable body throws
                            // out to the outer catch, and no PDF is produced for this entry or
                            // any later one.
                            HttpResponseMessage logoResponse = cl.GetAsync(dt.LogoImage).Result;
                            if (logoResponse.IsSuccessStatusCode)
                            {
                                Stream imageStreamSource = await logoResponse.Content.ReadAsStreamAsync();
                                // Square wrapping lets following content sit beside the 80×60 logo
                                // instead of being pushed below it.
                                var picture = paragraph.AppendPicture(imageStreamSource);
                                picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                                picture.Height = 60;
                                picture.Width = 80;
                                picture.TextWrappingStyle = TextWrappingStyle.Square;
                            }
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                        IWTextRange headText = paragraph.AppendText("Required Supervision of Services");
                        headText.CharacterFormat.FontSize = 15;
                        headText.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 30;
                        paragraph.ParagraphFormat.AfterSpacing = 0;

                        // The right tab at 500 points pushes the DOB to the far right of the same
                        // line. The result is, for example, "Client Name: Doe, Jane" on the left
                        // and "DOB: 01-31-1980" on the right.
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange patientName = paragraph.AppendText("Client Name: ");
                        patientName.CharacterFormat.FontSize = 10;
                        patientName.CharacterFormat.TextColor = Color.Black;
                        patientName.CharacterFormat.Bold = true;

                        // Only FirstName is checked. When only LastName is present, no name is
                        // printed at all.
                        if (!string.IsNullOrWhiteSpace(dt.FirstName))
                        {
                            IWTextRange patientValue = paragraph.AppendText(dt.LastName + ", " + dt.FirstName);
                            patientValue.CharacterFormat.FontSize = 10;
                        }

                        IWTextRange dob = paragraph.AppendText("\tDOB: ");
                        dob.CharacterFormat.Bold = true;
                        dob.CharacterFormat.FontSize = 10;

                        // DateTime.Parse uses the current culture. A value it can't read throws to
                        // the outer catch, which stops this and all later entries. For example,
                        // "1980-01-31" prints as "01-31-1980".
                        if (!string.IsNullOrWhiteSpace(dt.dOB))
                        {
                            var Date = DateTime.Parse(dt.dOB);
                            Date.DayOfWeek.ToString();
                            string sDate = Date.ToString("MM-dd-yyyy");

                            IWTextRange dobValue = paragraph.AppendText(sDate);

                            dobValue.CharacterFormat.FontSize = 10;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = (float)11.0;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 0;

                        // The agency name comes from shared app state at clientIndex, not from the
                        // entry itself.
                        IWTextRange dataText = paragraph.AppendText(Home.Date_Shifts.AgencyName[clientIndex] + " is required by law to conduct supervisory visits while service is being provided. " +
                            "These supervisory visits are conducted by the company's RN, LPN or Health Coach. Visits are mandatory and are at no cost to the client.");
                        dataText.CharacterFormat.FontSize = 10;
                        dataText.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = (float)11.0;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 0;

                        IWTextRange d2 = paragraph.AppendText("The clients level of care and payer source will determine the frequency at which these visits must be completed. Listed below is the frequency for your particular service.");
                        d2.CharacterFormat.FontSize = 10;
                        d2.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = (float)11.0;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 0;

                        IWTextRange d4 = paragraph.AppendText("Some events will require an additional supervisory visit. For example, if a client is admitted to the " +
                            "hospital, a supervisory visit must be completed upon discharge BEFORE services can resume. This is required by Medicaid law and ensures that the care plan is updated appropriately.");
                        d4.CharacterFormat.FontSize = 10;
                        d4.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = (float)11.0;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        // The 25-point space after this paragraph leaves room above the client
                        // signature row.
                        paragraph.ParagraphFormat.AfterSpacing = 25;

                        IWTextRange d3 = paragraph.AppendText("By signing below, the client acknowledges that supervisory visits are mandatory and will make accommodations to ensure that the nurse is allowed to complete the visit" +
                            " in a compliant and timely manner. The client also acknowledges that services can be placed on hold if the Nurse or Health Coach is not allowed by the client or the client's representative to complete the visit within the required frequency of 60-62 days.");
                        d3.CharacterFormat.FontSize = 10;
                        d3.CharacterFormat.TextColor = Color.Black;
                        // Errors while building the client signature row (failed download, bad
                        // date) are swallowed here. The document is still finished with whatever
                        // the row already held.
                        try
                        {
                            paragraph = section.AddParagraph();
                            // All signature entries write into this single paragraph, so several
                            // entries produce images and date/name runs side by side in one
                            // paragraph.
                            if (dt.signature != null)
                            {
                                foreach (var signList in dt.signature)
                                {
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        // Extra space above is set only when an image is actually
                                        // added.
                                        paragraph.ParagraphFormat.BeforeSpacing = 25;
                                        // Unlike the logo, the response status is not checked.
                                        // Whatever body comes back goes to AppendPicture, and any
                                        // exception lands in the catch below.
                                        Stream imageStreamSource1 = await cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                                        var picture = paragraph.AppendPicture(imageStreamSource1);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        var Date = DateTime.Parse(signList.signDate);
                                        Date.DayOfWeek.ToString();
                                        string sDate = Date.ToString("MM-dd-yyyy");

                                        // The tab at 300 points matches the one on the caption
                                        // row. The date therefore lines up under "Date Signed",
                                        // and the tabs plus spaces carry the client name under
                                        // "Client Name". For example: "\t01-31-2024\t\t
                                        // Doe, Jane".
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        IWTextRange patientValue = paragraph.AppendText("\t" + sDate + "\t\t                " + dt.LastName + ", " + dt.FirstName);
                                        patientValue.CharacterFormat.FontSize = 10;
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        { }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)3.4;
                        paragraph.ParagraphFormat.RightIndent = (float)-.85;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = (float)11.0;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 25;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // Caption row under the client signature row. It uses the same 300-point
                        // tab and spacing as the values above so the columns line up.
                        IWTextRange d11 = paragraph.AppendText("Client/Representative Signature" + " \t" + "Date Signed" + " \t\t                " + "Client Name");
                        d11.CharacterFormat.FontSize = 10;
                        d11.CharacterFormat.Bold = true;
                        // Ends up holding the designation of the last signature entry reached, or
                        // stays empty when there are none. It is used for the staff caption below.
                        string designation = "";
                        try
                        {
                            // Staff signature row: the same layout as the client row, but with the
                            // nurse's image and name.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = (float)5.40;
                            paragraph.ParagraphFormat.RightIndent = (float)-.85;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = (float)12.96;
                            paragraph.ParagraphFormat.BeforeSpacing = 10;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            if (dt.signature != null)
                            {
                                foreach (var signList in dt.signature)
                                {
                                    // Overwritten on every entry, so with several entries only the
                                    // last one's designation reaches the caption.
                                    designation = signList.designation;
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        // Same as the client image: no status check, with failures
                                        // caught by the catch below.
                                        Stream imageStreamSource = await cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                        var picture = paragraph.AppendPicture(imageStreamSource);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    // The date comes from signDate even though only nurseName is
                                    // checked. A null or unreadable signDate throws, and the catch
                                    // ends this row's loop at that point.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        var Date = DateTime.Parse(signList.signDate);
                                        Date.DayOfWeek.ToString();
                                        string sDate = Date.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        IWTextRange patientValue = paragraph.AppendText("\t" + sDate + "\t\t                " + signList.nurseName);
                                        patientValue.CharacterFormat.FontSize = 10;
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        { }
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)3.4;
                        paragraph.ParagraphFormat.RightIndent = (float)-.85;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = (float)12.96;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        // The small negative first-line indent pulls the caption's first line
                        // slightly left of the paragraph's indent.
                        paragraph.ParagraphFormat.FirstLineIndent = (float)-.566;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // With designation "RN" this reads "RN Signature", then "Date Signed",
                        // then "RN" under the name column. With no designation it starts with "
                        // Signature".
                        IWTextRange designationText = paragraph.AppendText(designation + " Signature" + "\t" + "Date Signed" + " \t\t                " + designation);
                        designationText.CharacterFormat.FontSize = 10;
                        designationText.CharacterFormat.Bold = true;

                        //add an empty paragraph.
                        paragraph = section.AddParagraph();

                        //add footer section
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;

                        if (dt.agencyAddress != null)
                        {
                            foreach (var agnAdd in dt.agencyAddress)
                            {

                                IWTextRange text = paragraph.AppendText(agnAdd.CompanyName + " " + agnAdd.Address + " " + agnAdd.AddressLine + " " + agnAdd.City + ", " + agnAdd.State + " " + agnAdd.Zip + "\n" + agnAdd.ContactNo);
                                text.CharacterFormat.FontSize = 10;
                            }
                        }

                        // Re-applies centering to the first footer paragraph after the addresses
                        // are added.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;

                        DocIORenderer renderer = new DocIORenderer();

                        //Convert Word document into PDF document
                        PdfDocument pdfDocument = renderer.ConvertToPDF(wordDocument);

                        //Save the PDF file to the MemoryStream.
                        renderer.Dispose();
                        wordDocument.Dispose();
                        pdfDocument.Save(stream);

                        //Close the document.
                        stream.Position = 0;
                        pdfDocument.Close();
                        // The platform ISave service is resolved through DependencyService and
                        // receives the same file name for every entry.
                        await DependencyService.Get<ISave>().Save("Supervision_Services.pdf", "application/pdf", stream);

                        // The platform IFileStore service returns a stored path for that same file
                        // name, which is appended to the fixed media base address to form the
                        // upload URL.
                        string aFilePath = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Supervision_Services.pdf");

                        string sFilePath = "https://mediastorage.example/media/" + aFilePath;

                        PostPdfOnDashboard serv = new PostPdfOnDashboard(clientIndex);
                        // The upload carries the constructor's report id and client-report flag.
                        // The assessment date is taken from Settings at the time of each call.
                        serv.uploadPDFUrl(sFilePath, "Supervision_Services_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }

            }
            catch (Exception exc)
            {
                // Any exception not caught inside the loop is reported to Segment analytics with
                // the user's email, message and stack trace. It is not rethrown, so callers see a
                // completed task, and entries after the failing one get no PDF.
                Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email },
                { "Exception Message", exc.Message },{ "Exception ", exc.StackTrace },{ "Exception Class", "ClientResponse_Report" } });
            }
        }
    }
}
