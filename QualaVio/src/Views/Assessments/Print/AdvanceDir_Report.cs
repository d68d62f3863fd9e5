/*
 * Builds one Advance Directives PDF for each record. It lays the record out as a Word document
 * with Syncfusion DocIO, converts that to PDF with DocIORenderer, saves the PDF through the
 * platform ISave service, gets the stored file name from IFileStore and posts the resulting link
 * through PostPdfOnDashboard. The values given to the constructor are read on every pass:
 * flagPhysical decides whether signature images are downloaded and placed, and the other three go
 * to the dashboard upload. The document must be fully built before it is rendered, and the PDF
 * stream must be rewound before the save service reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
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
    /// <summary>
    /// Holds settings that are fixed at construction and only read afterwards, so one instance can
    /// run AdvanceDirReport on any number of lists.
    /// </summary>
    public class AdvanceDir_Report
    {
        /// <summary>
        /// Passed unchanged to uploadPDFUrl for every record.
        /// </summary>
        private bool isClientReport;
        /// <summary>
        /// Passed to the PostPdfOnDashboard constructor for every record.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// When true, neither the client nor the nurse signature image is downloaded or placed; the
        /// dated name lines are still printed.
        /// </summary>
        private bool flagPhysical;
        /// <summary>
        /// Passed unchanged to uploadPDFUrl as the report identifier.
        /// </summary>
        private string strReportId = "";

        public AdvanceDir_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Builds, saves and posts one Advance Directives PDF for each entry in dataList, in the
        /// same way as the other consent reports: logo, client line, the representative and
        /// directive answers, signatures, agency footer. A null list does nothing; an exception
        /// outside the signature blocks ends the loop and is sent to analytics.
        /// </summary>
        public async Task AdvanceDirReport(List<GetAdvanceDirList> dataList)
        {
            try
            {
                if (dataList != null)
                {
                    foreach (var obj in dataList)
                    {
                        // A fresh stream for each record, so one record's PDF bytes never mix with
                        // another's; it stays empty until the PDF is saved into it near the end of
                        // the pass.
                        MemoryStream stream = new MemoryStream();
                        WordDocument document = new WordDocument();
                        // EnsureMinimal gives the new document a section and a paragraph, so
                        // LastSection is not null when the margins and page size are set next.
                        document.EnsureMinimal();
                        // Margins are 15 points on every side, and the page is A4.
                        document.LastSection.PageSetup.Margins.All = 15;
                        document.LastSection.PageSetup.PageSize = PageSize.A4;

                        WSection section = document.LastSection;
                        section.PageSetup.PageStartingNumber = 1;
                        // Page numbers are centred and start at 1; RestartPageNumbering keeps this
                        // section's count from carrying on from an earlier one.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Center);
                        section.PageSetup.RestartPageNumbering = true;

                        // This first paragraph holds only the logo, if there is one; the title
                        // always goes into a new paragraph after it.
                        IWParagraph paragraph = section.AddParagraph();
                        // One client per record, reused for the logo and for every signature
                        // download in this pass.
                        HttpClient cl = new HttpClient();

                        if (!string.IsNullOrWhiteSpace(obj.LogoImage))
                        {
                            // The logo is downloaded from its URL and the response stream is
                            // appended as a picture; there is no local catch, so a failed download
                            // or an image that cannot be decoded goes to the method's outer
                            // handler.
                            var ms = await (cl.GetAsync(obj.LogoImage).Result.Content.ReadAsStreamAsync());
                            IWPicture picture = paragraph.AppendPicture(ms);
                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                            picture.Height = 60;
                            picture.Width = 80;
                            // Square wrapping lets the paragraphs that follow flow beside the 80 x
                            // 60 point logo rather than below it.
                            picture.TextWrappingStyle = TextWrappingStyle.Square;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        IWTextRange text = paragraph.AppendText("Advance Directives");
                        text.CharacterFormat.FontSize = 15f;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 30;
                        paragraph.ParagraphFormat.AfterSpacing = 5;
                        // A right-aligned tab stop at 300 points, which the "\t\t" before the DOB
                        // label lines up against.
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        text = paragraph.AppendText("Client Name: ");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;
                        // The name is printed only when FirstName is non-blank; LastName is not
                        // checked. FirstLetterToUpper returns null for null, and string
                        // concatenation treats null as empty, so "smith" and "anna" give "Smith,
                        // Anna", while a null last name gives ", Anna".
                        if (!string.IsNullOrWhiteSpace(obj.FirstName))
                        {
                            paragraph.AppendText(FirstLetterToUpper(obj.LastName) + ", " + FirstLetterToUpper(obj.FirstName)).CharacterFormat.FontSize = 10;
                        }
                        text = paragraph.AppendText("\t\t DOB: ");
                        text.CharacterFormat.Bold = true;
                        text.CharacterFormat.FontSize = 10;
                        if (!string.IsNullOrWhiteSpace(obj.dOB))
                        {
                            // DateTime.Parse follows the current culture and throws on text it
                            // cannot read, which sends control to the outer handler. A parsed date
                            // prints as month, day and four-digit year, joined by hyphens.
                            var dt = DateTime.Parse(obj.dOB);
                            paragraph.AppendText(dt.ToString("MM-dd-yyyy")).CharacterFormat.FontSize = 10;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 5;
                        text = paragraph.AppendText("Date of Admission: ");
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;
                        if (!string.IsNullOrWhiteSpace(obj.DateOfAdmission))
                        {
                            // Parsed and formatted the same way as the DOB above, with the same
                            // failure path.
                            var dt = DateTime.Parse(obj.DateOfAdmission);
                            paragraph.AppendText(dt.ToString("MM-dd-yyyy")).CharacterFormat.FontSize = 10;
                        }

                        // The client's representative: the yes/no answer, then one line per
                        // representative with the powers of attorney held.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        text = paragraph.AppendText("Client Representative");
                        text.CharacterFormat.FontSize = 12;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        text = paragraph.AppendText("Does the client have a designated representative? ");
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;
                        // A null answer prints as nothing after the question, leaving only the
                        // bold label.
                        paragraph.AppendText(obj.HaveADesignatedRepresentative ?? "").CharacterFormat.FontSize = 10;

                        if (obj.clientRepresentative != null)
                        {
                            // Each representative gets its own paragraph, indented 15 points. The
                            // phone, address and POA text is appended to that paragraph after
                            // newline characters, and null fields concatenate as empty, so every
                            // label still prints.
                            foreach (GetRepresentativeList rep in obj.clientRepresentative)
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.LeftIndent = 15;
                                paragraph.ParagraphFormat.AfterSpacing = 2;
                                text = paragraph.AppendText(rep.FirstName + " " + rep.LastName);
                                text.CharacterFormat.FontSize = 10;
                                text.CharacterFormat.Bold = true;
                                if (!string.IsNullOrWhiteSpace(rep.Family))
                                {
                                    // The Family value is shown in parentheses after the name only
                                    // when it is non-blank.
                                    paragraph.AppendText(" (" + rep.Family + ")").CharacterFormat.FontSize = 10;
                                }
                                paragraph.AppendText("\nPhone: " + rep.MobilePhone + "    Email: " + rep.EmailId).CharacterFormat.FontSize = 10;
                                paragraph.AppendText("\nAddress: " + rep.Address + " " + rep.City + ", " + rep.State + " " + rep.PostalCode + " " + rep.Country).CharacterFormat.FontSize = 10;
                                paragraph.AppendText("\nHealth Care POA: " + rep.HealthPOA + "    Financial POA: " + rep.FinancialPOA).CharacterFormat.FontSize = 10;
                            }
                        }

                        // The directive answers, each with where the document is kept.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        text = paragraph.AppendText("Advance Directives");
                        text.CharacterFormat.FontSize = 12;
                        text.CharacterFormat.Bold = true;
                        // With a null answer list, the section heading prints with nothing under
                        // it.
                        if (obj.AnswerForAdvanceDirective != null)
                        {
                            foreach (GetAnswersList answer in obj.AnswerForAdvanceDirective)
                            {
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.LeftIndent = 15;
                                paragraph.ParagraphFormat.AfterSpacing = 2;
                                paragraph.AppendText(answer.AnswerForAdvanceDirective ?? "").CharacterFormat.FontSize = 10;
                                // The location label and value are added only when a location is
                                // given, so answers without one take a single line.
                                if (!string.IsNullOrWhiteSpace(answer.LocationOfDocument))
                                {
                                    text = paragraph.AppendText("\nLocation of Document: ");
                                    text.CharacterFormat.FontSize = 10;
                                    text.CharacterFormat.Bold = true;
                                    paragraph.AppendText(answer.LocationOfDocument).CharacterFormat.FontSize = 10;
                                }
                            }
                        }
                        // The Documents label appears only when dacs is not null; an empty list
                        // prints the label alone.
                        if (obj.dacs != null)
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                            paragraph.ParagraphFormat.BeforeSpacing = 5;
                            text = paragraph.AppendText("Documents: ");
                            text.CharacterFormat.FontSize = 10;
                            text.CharacterFormat.Bold = true;
                            foreach (GetDocsList doc in obj.dacs)
                            {
                                paragraph.AppendText("\n" + doc.DocName).CharacterFormat.FontSize = 10;
                            }
                        }

                        // Every agency entry is appended, in list order, to this one footer
                        // paragraph. Each entry puts its address on one line and its contact
                        // number after a newline.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        if (obj.agencyAddress != null)
                        {
                            foreach (GetAgencyAddressData agencyData in obj.agencyAddress)
                            {
                                paragraph.AppendText(agencyData.CompanyName + " " + agencyData.Address + " " + agencyData.AddressLine + " " + agencyData.City + ", " + agencyData.State + " " + agencyData.Zip + "\n" + agencyData.ContactNo).CharacterFormat.FontSize = 10;
                            }
                        }
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Client signature images are left out of the physical copy, which is
                        // signed by hand; the date and name are printed either way.
                        try
                        {
                            // A single paragraph, 25 points below the content, holds every client
                            // signature entry: the image, if placed, followed by the date and the
                            // client's name.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 25;
                            if (obj.signature != null)
                            {
                                foreach (GetSignatureListData signList in obj.signature)
                                {
                                    // The image is placed only for a non-blank URL, and only when
                                    // this is not the physical copy.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        // A download or decode failure here is absorbed by the
                                        // empty catch below. That also skips the remaining
                                        // signature entries, though the rest of the page is still
                                        // built.
                                        var ms = await (cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync());
                                        IWPicture picture = paragraph.AppendPicture(ms);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        var dt = DateTime.Parse(signList.signDate);
                                        // A tab stop is added once for each dated entry. The
                                        // leading "\t" moves the date to the 300-point stop, and
                                        // the spaces after the second tab separate it from the
                                        // name.
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        paragraph.AppendText("\t" + dt.ToString("MM-dd-yyyy") + "\t\t                " + obj.LastName + ", " + obj.FirstName).CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // The label row uses the same tab layout as the signature row above it, so
                        // "Date Signed" and "Client Name" sit under the printed date and name.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.LeftIndent = (float)3.4;
                        paragraph.ParagraphFormat.AfterSpacing = 25;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        text = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.LeftIndent = (float)5.4;
                        paragraph.ParagraphFormat.BeforeSpacing = 20;
                        // Ends up holding the designation of the last signature entry that was
                        // read. It stays empty when there are no signatures, and then the label
                        // row further down begins with " Signature".
                        string designation = "";
                        try
                        {
                            if (obj.signature != null)
                            {
                                foreach (GetSignatureListData signList in obj.signature)
                                {
                                    // This is set before anything in the entry can throw, so an
                                    // entry whose image fails still supplies the designation for
                                    // the label row.
                                    designation = signList.designation;
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        var ms = await (cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync());
                                        IWPicture picture = paragraph.AppendPicture(ms);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }
                                    // The nurse line depends on nurseName, but signDate is parsed
                                    // without a blank check. If parsing fails, the catch below
                                    // absorbs it and later entries are not processed.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        var dt = DateTime.Parse(signList.signDate);
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        paragraph.AppendText("\t" + dt.ToString("MM-dd-yyyy") + "\t\t                " + signList.nurseName).CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // This row labels the nurse line above; its tab layout matches that line,
                        // and designation fills both the signature and name columns.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.LeftIndent = (float)3.4;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        text = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;

                        // The Word document is converted to PDF and then disposed along with the
                        // renderer. The PDF is saved into the stream, and the stream is rewound to
                        // position 0 so the save service reads it from the start. Only then is the
                        // PDF closed.
                        DocIORenderer renderer = new DocIORenderer();
                        PdfDocument pdfDocument = renderer.ConvertToPDF(document);
                        renderer.Dispose();
                        document.Dispose();
                        pdfDocument.Save(stream);
                        stream.Position = 0;
                        pdfDocument.Close();

                        // Every record is saved under the same name, "Advance_Directive.pdf"; the
                        // file store lookup that follows returns the stored name used to build the
                        // link.
                        await DependencyService.Get<ISave>().Save("Advance_Directive.pdf", "application/pdf", stream);

                        var fileName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Advance_Directive.pdf");
                        // The link is a fixed media base address with the returned file name
                        // appended.
                        var url = "https://storage.example/media/" + fileName;
                        PostPdfOnDashboard postPdf = new PostPdfOnDashboard(clientIndex);
                        // The dashboard file name combines "Advance_Directive_" with
                        // Settings.AssessmentDate, so records processed in one call share the same
                        // display name.
                        postPdf.uploadPDFUrl(url, "Advance_Directive_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }
            }
            catch (Exception ex)
            {
                // The analytics event is keyed by the user's email and carries the message, the
                // stack trace and a fixed location tag.
                Analytics.Client.Track(Settings.Email, "Exception", new Properties()
                {
                    { "User Email", Settings.Email},
                    { "Exception Message", ex.Message },
                    { "Exception ", ex.StackTrace },
                    { "Exception Class", "AdvanceDir_Report/Print" }
                });
            }
        }

        /// <summary>
        /// Capitalizes only the first character and leaves the rest unchanged. Null input returns
        /// null rather than throwing.
        /// </summary>
        public string FirstLetterToUpper(string str)
        {
            if (str == null)
                return null;

            // For longer strings only the first character changes; for example, "van dyke" becomes
            // "Van dyke".
            if (str.Length > 1)
                return char.ToUpper(str[0]) + str.Substring(1);

            // This is reached only for strings of length 0 or 1. For example, "a" becomes "A" and
            // "" stays "".
            return str.ToUpper();
        }
    }
}
