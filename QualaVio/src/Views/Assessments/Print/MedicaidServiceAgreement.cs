/*
 * Builds Medicaid service agreement PDFs from a list of client records, then hands each PDF to a
 * save service and a dashboard upload. For each record, one Word document is built in memory
 * holding two identical copies of the agreement. Each copy is an A4 section with its own page
 * numbers and agency footer, and holds client fields, a weekly schedule table, billing lines,
 * fixed policy text and signature lines. The leading section left by EnsureMinimal is dropped, the
 * document is rendered to PDF and saved under a fixed name, and the stored name becomes the URL
 * that PostPdfOnDashboard posts. Errors outside the two signature blocks stop the batch and go to
 * Segment analytics.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Microsoft.AppCenter.Analytics;
using Plugin.Multilingual;
using Segment;
using Segment.Model;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Resources;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// An instance holds no state beyond the four values given to its constructor, and
    /// MedicadeService_Report never changes them. So one instance can run several batches, and each
    /// batch uses the same agency index, signature setting, report id and client-report flag.
    /// Everything made per agreement lives in local variables inside the report loop, including
    /// streams, documents and HTTP clients.
    /// </summary>
    public class MedicaidServiceAgreement
    {
        /// <summary>
        /// clientIndex is read in two places. It is the index into Date_Shifts.AgencyName wherever
        /// the agreement text names the agency, and it is the constructor argument of each
        /// PostPdfOnDashboard built after a PDF is saved. Because it is fixed per instance, every
        /// agreement in one call names the same agency, whatever agency data the records carry in
        /// their own address lists.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// strReportId is never read while a document is built. It only travels, unchanged, to
        /// uploadPDFUrl for each PDF, together with the file URL and isClientReport.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// flagPhysical is tested per signature entry in both signature loops, before any image
        /// download, so when it is set no signature URL is requested at all. isClientReport is not
        /// read during the build and goes only to uploadPDFUrl.
        /// </summary>
        bool flagPhysical, isClientReport;
        /// <summary>
        /// The values passed here set the agency and dashboard target through clientIndex, whether
        /// signature images are shown through flagPhysical, and the report and client-report flags
        /// used when the upload is posted.
        /// </summary>
        public MedicaidServiceAgreement(int clientIndex, bool flagPhysical, string strReportId, Boolean isClientReport)
        {
            // Nothing is checked here. A clientIndex that does not fit AgencyName is not caught at
            // this point. It only shows up later, when the agency name is first looked up for the
            // funds sentence, which comes after the logo download and all the client fields of the
            // first record.
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Builds one PDF agreement for each entry in dataList. Each PDF is saved on the device,
        /// its stored file name is turned into a media URL, and that URL is posted to the
        /// dashboard. A null list does nothing. Any exception ends the whole batch, so entries
        /// after the failing one are never produced, and the failure is reported to analytics
        /// instead of being thrown to the caller.
        /// </summary>
        public async Task MedicadeService_Report(List<GetMedicaidServiceList> dataList, string ssn)
        {
            // The two signature try blocks further down are the only places where an error is
            // absorbed and building goes on. Any other exception jumps straight to the catch at
            // the end of this method, whether it comes from a date parse, the logo download, the
            // agency lookup, PDF conversion or the save services. Records finished before it keep
            // the files and uploads they produced.
            try
            {
                // An empty list passes this check, but the loop then has nothing to do. So neither
                // a null nor an empty list saves, posts or reports anything.
                if (dataList != null)
                {
                    // Records are processed strictly in list order. For each record, the PDF save
                    // and the file-store lookup are awaited before the next document is started.
                    // uploadPDFUrl is called without await, so this method does not wait for any
                    // upload to finish before it moves on to the next record or returns.
                    foreach (GetMedicaidServiceList s in dataList)
                    {
                        // A new stream and document are made for each entry so that content from
                        // one client never carries into the next PDF. Neither one is disposed
                        // inside this loop.
                        MemoryStream stream = new MemoryStream();

                        //Create a new word document
                        WordDocument document = new WordDocument();

                        // EnsureMinimal gives the new document a first section before the copy
                        // loop starts, so document.LastSection has a section to point at on the
                        // first pass. That extra section ends up in front of both copies and is
                        // removed just before conversion.
                        document.EnsureMinimal();

                        // This style is applied to every paragraph in the schedule table cells. It
                        // is added to the document once per entry, before the two copies are
                        // built, so both copies share it.
                        IWParagraphStyle style = document.AddParagraphStyle("SimpleSmall");
                        style.CharacterFormat.FontSize = 10f;
                        // Only paragraphs that call ApplyStyle with this style name get this face
                        // and size, and in this method those are the paragraphs inside the
                        // schedule table cells. All other text keeps the document defaults, with
                        // sizes set on each text range one by one.
                        style.CharacterFormat.FontName = "Segoe UI";
                        // Setting paragraph alignment 
                        style.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                        style.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                        style.ParagraphFormat.LeftIndent = 0f;
                        style.ParagraphFormat.RightIndent = 0f;
                        style.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                        // With the Multiple rule, spacing is scaled from the font size. The value
                        // 12.96 here is a multiplier, not points.
                        style.ParagraphFormat.LineSpacing = 12.96f;
                        // Zero spacing above and below keeps each table row no taller than its
                        // text, the AtLeast height and the 4.535 point cell padding require.
                        style.ParagraphFormat.BeforeSpacing = 0f;
                        style.ParagraphFormat.AfterSpacing = 0f;


                        // This loop runs exactly twice, so each agreement PDF holds two full
                        // copies of the agreement. Each copy sits in its own section and restarts
                        // page numbering at 1.
                        for (int r = 0; r < 2; r++)
                        {
                            // Inside the loop LastSection is the section added by the previous
                            // pass, or the EnsureMinimal section on the first pass. Setting its
                            // margins and page size here only touches that earlier section, and
                            // the new section below gets its own setup.
                            document.LastSection.PageSetup.Margins.All = 15;
                            //Specify the page size to A4
                            document.LastSection.PageSetup.PageSize = PageSize.A4;

                            //Add a new section to the Word document
                            IWSection section = document.AddSection();
                            //Specify the page setup for the section
                            section.PageSetup.Margins.All = 15;         //Page margin
                            // The new section is set to A4 with 15 point margins on all sides, the
                            // same values the loop gives the earlier section, so both copies share
                            // one page layout.
                            section.PageSetup.PageSize = Syncfusion.DocIO.DLS.PageSize.A4;     //Page size
                            section.PageSetup.PageStartingNumber = 1;     //Starting page number
                            // The first argument, true, places the page number at the top of the
                            // page, aligned right. The number belongs to this section's page
                            // setup, so each of the two copies carries its own page numbers.
                            section.PageSetup.InsertPageNumbers(true, Syncfusion.DocIO.DLS.PageNumberAlignment.Right);
                            _ = section.PageSetup.PageNumbers;

                            //Page starting number is '1'.
                            section.PageSetup.RestartPageNumbering = true;

                            //Create a new paragraph
                            IWParagraph paragraph = section.AddParagraph();

                            // One client serves the logo and both signature downloads in this
                            // pass. A new client is created on each of the two passes and is never
                            // disposed.
                            HttpClient client = new HttpClient();
                            // The logo is added only when a URL is present. Without one, the title
                            // paragraph is the first content on the page.
                            if (!string.IsNullOrWhiteSpace(s.LogoImage))
                            {
                                // Result blocks until the response headers arrive, and only the
                                // body is awaited. A failed request is not checked, so an error
                                // body may be handed to AppendPicture, which can throw and abort
                                // every remaining agreement.
                                var img = await client.GetAsync(s.LogoImage).Result.Content.ReadAsStreamAsync();
                                // The logo goes into the first paragraph of the section, ahead of
                                // the title paragraph, and is centred. Its size is fixed at 80
                                // wide and 60 high, so an image of another shape is stretched to
                                // fit that box.
                                IWPicture picture = paragraph.AppendPicture(img);
                                picture.HorizontalAlignment = Syncfusion.DocIO.ShapeHorizontalAlignment.Center;
                                picture.Height = 60;
                                picture.Width = 80;
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            // The title is centred, and at 15 points bold it is the largest text
                            // in the agreement. The section headings further down use 13 points.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.Tabs.AddTab(500, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                            IWTextRange textRange2 = paragraph.AppendText("Medicaid Service Agreement");
                            textRange2.CharacterFormat.FontSize = 15;
                            textRange2.CharacterFormat.Bold = true;

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            // This first field paragraph starts the client block. Its 30 points of
                            // space above set the block apart from the title, while each later
                            // field line uses 2 points above and 2 below.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            // The left indent of 3.4, right indent of -0.85 and exact 11 point
                            // line height set here are repeated by hand on nearly every later body
                            // paragraph. A change to the body layout has to be made in each of
                            // those copies, not in one place.
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            // Under the Exactly rule each line gets 11 points whatever its font
                            // size, which gives the 10 point field text an even line pitch through
                            // the whole client block.
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 30f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                            // The label is appended before the name check. A record without a
                            // first name still prints "Client Name: " with nothing after it, and
                            // the next field starts on a new line below.
                            IWTextRange textRange1 = paragraph.AppendText("Client Name: ");
                            textRange1.CharacterFormat.FontSize = 10f;
                            textRange1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange1.CharacterFormat.Bold = true;
                            if (!string.IsNullOrWhiteSpace(s.FirstName))
                            {
                                // The name appears only when FirstName is present. A LastName that
                                // is null still gives ", First" as the output.
                                IWTextRange text1 = paragraph.AppendText((s.LastName + ", " + s.FirstName));
                                // Field values get size 10 but are not bold. That contrast with
                                // the bold label is how label and value are told apart on every
                                // field line in the form.
                                text1.CharacterFormat.FontSize = 10;
                            }

                            // DOB, like the referral, contact and admission dates below, is parsed
                            // with DateTime.Parse using the current culture. Text that cannot be
                            // parsed throws and ends the whole batch. Whatever the input format,
                            // the date is printed as MM-dd-yyyy.
                            if (!string.IsNullOrWhiteSpace(s.dOB))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                // The DOB label is created only inside this check, so a record
                                // without a DOB has no DOB line at all. The address line, by
                                // contrast, always appears.
                                IWTextRange textRange = paragraph.AppendText("DOB: ");
                                textRange.CharacterFormat.Bold = true;
                                textRange.CharacterFormat.FontSize = 10f;
                                // The parsed value is formatted with MM-dd-yyyy, whose dashes are
                                // literal characters. So the output uses dashes whatever the
                                // current culture, even though the input is read with that
                                // culture. Single-digit months and days gain a leading zero, so
                                // month 3, day 7 prints as 03-07 before the year.
                                var dt1 = DateTime.Parse(s.dOB);
                                // The weekday is computed here, but it never reaches the document.
                                var dy1 = dt1.DayOfWeek;
                                var date1 = dy1.ToString();
                                var dateformat = dt1.ToString("MM-dd-yyyy");
                                IWTextRange text1 = paragraph.AppendText(dateformat);
                                text1.CharacterFormat.FontSize = 10;
                            }
                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            // Unlike most fields, the address line has no presence check around
                            // it. It appears on every agreement, even when all its parts are
                            // blank.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                            // As a worked case, with only City and State filled, the value reads
                            // as two spaces, the city, a space, the state and one trailing space,
                            // because each empty part still brings its joining space.
                            IWTextRange textRange3 = paragraph.AppendText("Address: ");
                            textRange3.CharacterFormat.FontSize = 10f;
                            textRange3.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange3.CharacterFormat.Bold = true;
                            // Each address part is joined with a single space whether it is filled
                            // or not, so missing parts leave extra spaces, and null parts become
                            // empty text.
                            IWTextRange text3 = paragraph.AppendText((s.AddressLine + " " + s.Address + " " + s.City + " " + s.State + " " + s.PostalCode));
                            text3.CharacterFormat.FontSize = 10;
                            // Only a null list is checked. An empty list still prints the "Service
                            // Type:" label with nothing after it. Entries without a name are
                            // skipped, and each name is padded with a space on both sides.
                            if (s.CarePlanType != null)
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                // The label is written once, and the loop below appends every
                                // named care plan to this same paragraph instead of giving each
                                // plan its own line.
                                IWTextRange textRange = paragraph.AppendText("Service Type: ");
                                textRange.CharacterFormat.Bold = true;
                                textRange.CharacterFormat.FontSize = 10f;
                                // For care plans named A and B, the line reads "Service Type: "
                                // followed by " A " and " B ". On the page that shows as two
                                // spaces before A and two spaces between the names.
                                foreach (GetCarePlanTypeData se in s.CarePlanType)
                                {
                                    if (!string.IsNullOrWhiteSpace(se.CarePlanName))
                                    {
                                        IWTextRange text4 = paragraph.AppendText(" " + se.CarePlanName + " ");
                                        text4.CharacterFormat.FontSize = 10;
                                    }
                                }
                            }

                            // Home phone, email and cell phone each get a line only when
                            // non-blank. Each value is printed exactly as stored, with no
                            // reformatting of digits and no check on the email text.
                            if (!string.IsNullOrWhiteSpace(s.HomePhone))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange = paragraph.AppendText("Home Phone: ");
                                textRange.CharacterFormat.Bold = true;
                                textRange.CharacterFormat.FontSize = 10f;
                                IWTextRange text4 = paragraph.AppendText(s.HomePhone);
                                text4.CharacterFormat.FontSize = 10;
                            }

                            if (!string.IsNullOrWhiteSpace(s.EmailId))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange20 = paragraph.AppendText("Email Address: ");
                                textRange20.CharacterFormat.FontSize = 10f;
                                textRange20.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange20.CharacterFormat.Bold = true;
                                IWTextRange text5 = paragraph.AppendText(s.EmailId);
                                text5.CharacterFormat.FontSize = 10;
                            }

                            if (!string.IsNullOrWhiteSpace(s.MobileNumber))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange20 = paragraph.AppendText("Cell Phone: ");
                                textRange20.CharacterFormat.FontSize = 10f;
                                textRange20.CharacterFormat.Bold = true;
                                IWTextRange text5 = paragraph.AppendText(s.MobileNumber);
                                text5.CharacterFormat.FontSize = 10;
                            }

                            // Referral, contact and admission dates each sit on a line of their
                            // own and are skipped when blank, so a blank date never reaches
                            // DateTime.Parse.
                            if (!string.IsNullOrWhiteSpace(s.referralDate))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                                IWTextRange textRange5 = paragraph.AppendText("Referral Date: ");
                                textRange5.CharacterFormat.FontSize = 10f;
                                textRange5.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange5.CharacterFormat.Bold = true;
                                DateTime dt6 = DateTime.Parse(s.referralDate);
                                string dateformat1 = dt6.ToString("MM-dd-yyyy");
                                IWTextRange text6 = paragraph.AppendText(dateformat1);
                                text6.CharacterFormat.FontSize = 10f;
                                text6.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            if (!string.IsNullOrWhiteSpace(s.contactDate))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange5 = paragraph.AppendText("Contact Date: ");
                                textRange5.CharacterFormat.FontSize = 10f;
                                textRange5.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange5.CharacterFormat.Bold = true;
                                DateTime dt7 = DateTime.Parse(s.contactDate);
                                string dateformat2 = dt7.ToString("MM-dd-yyyy");
                                IWTextRange text7 = paragraph.AppendText(dateformat2);
                                text7.CharacterFormat.FontSize = 10f;
                                text7.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            if (!string.IsNullOrWhiteSpace(s.admissionDate))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange5 = paragraph.AppendText("Admission Date: ");
                                textRange5.CharacterFormat.FontSize = 10f;
                                textRange5.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                // Here the date is parsed before the label is made bold. If
                                // parsing throws, the label paragraph is already in the document,
                                // but the batch stops, so this document is never converted or
                                // saved.
                                DateTime dt8 = DateTime.Parse(s.admissionDate);
                                string dateformat3 = dt8.ToString("MM-dd-yyyy");
                                textRange5.CharacterFormat.Bold = true;
                                IWTextRange text8 = paragraph.AppendText(dateformat3);
                                text8.CharacterFormat.FontSize = 10f;
                                text8.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            // Only null is tested, so an empty source list still prints the
                            // "Referral Source: " label with nothing after it.
                            if (s.referralSourse != null)
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                                IWTextRange textRange5 = paragraph.AppendText("Referral Source: ");
                                textRange5.CharacterFormat.FontSize = 10f;
                                textRange5.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange5.CharacterFormat.Bold = true;
                                // Sources without a last name are skipped. Several sources are
                                // appended with no separator between them.
                                foreach (GetReferralSourseData s1 in s.referralSourse)
                                {
                                    if (!string.IsNullOrWhiteSpace(s1.LastName))
                                    {
                                        // With sources A, x and B, y, the line reads "A, xB, y". A
                                        // source with a last name but a blank first name prints
                                        // its last name followed by a comma and a space.
                                        IWTextRange text8 = paragraph.AppendText(s1.LastName + ", " + s1.FirstName);
                                        text8.CharacterFormat.FontSize = 10f;
                                        text8.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                    }
                                }
                            }

                            // The start-of-care value is printed exactly as given, with no date
                            // parsing. Unlike the other dates, it is not reformatted.
                            if (!string.IsNullOrWhiteSpace(s.StartOfCase))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange19 = paragraph.AppendText("Start of Care Date: ");
                                textRange19.CharacterFormat.FontSize = 10f;
                                textRange19.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange19.CharacterFormat.Bold = true;
                                IWTextRange text40 = paragraph.AppendText(s.StartOfCase);
                                text40.CharacterFormat.FontSize = 10f;
                                text40.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            IWTextRange textRange6 = paragraph.AppendText("Requested services in client's/responsible party's own words:");
                            textRange6.CharacterFormat.FontSize = 10f;
                            textRange6.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange6.CharacterFormat.Bold = true;

                            // The requested-services label above always prints. The client's own
                            // words follow only when present, so a missing entry leaves the label
                            // standing with no text under it.
                            if (!string.IsNullOrWhiteSpace(s.requestedService))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                // The free-text paragraphs for requested services and for the
                                // services list use the Multiple rule, with 10 points above and
                                // none below. They are not held to the exact 11 point pitch of the
                                // field lines, and they get a gap from the label above them.
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 10f;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                IWTextRange text10 = paragraph.AppendText(s.requestedService);
                                text10.CharacterFormat.FontSize = 10f;
                                text10.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            // Service notes have no label of their own. When present, they come
                            // straight after the requested-services text, so on the page the two
                            // read as one block under the same label.
                            if (!string.IsNullOrWhiteSpace(s.serviceNotes))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange text10 = paragraph.AppendText(s.serviceNotes);
                                text10.CharacterFormat.FontSize = 10f;
                                text10.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            // A provider's Services value is collected even when null or blank,
                            // and string.Join prints a null as empty text. The count check only
                            // skips the second paragraph when the provider list is empty. The
                            // "Services:" label still prints for an empty list.
                            if (s.serviceProviderList != null)
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 10f;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                IWTextRange textRange = paragraph.AppendText("Services: ");
                                textRange.CharacterFormat.FontSize = 10f;
                                textRange.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange.CharacterFormat.Bold = true;
                                // One entry is added per provider, in list order, with no blank
                                // check. For providers whose Services are "A", null and "B", the
                                // joined text is "A, , B".
                                List<string> serviceType = new List<string>();
                                foreach (GetServiceProviders se in s.serviceProviderList)
                                {
                                    serviceType.Add(se.Services);
                                }
                                if (serviceType.Count > 0)
                                {
                                    //Create a new paragraph
                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                    paragraph.ParagraphFormat.RightIndent = -0.85f;
                                    paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.LineSpacing = 11f;
                                    paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                    paragraph.ParagraphFormat.AfterSpacing = 2f;
                                    // All services share one line below the label paragraph, each
                                    // pair separated by a comma and a space.
                                    IWTextRange text11 = paragraph.AppendText(string.Join(", ", serviceType));
                                    text11.CharacterFormat.FontSize = 10f;
                                    text11.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                }
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            IWTextRange textRange12 = paragraph.AppendText("SSN: ");
                            textRange12.CharacterFormat.FontSize = 10f;
                            textRange12.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange12.CharacterFormat.Bold = true;
                            // The SSN comes from the caller and not from the record, so every
                            // agreement in one batch shows the same value. Blank input prints
                            // "N/A".
                            if (!string.IsNullOrWhiteSpace(ssn))
                            {
                                // The SSN is printed exactly as passed in. No masking or
                                // formatting is applied to it in this method.
                                IWTextRange text12 = paragraph.AppendText(ssn);
                                text12.CharacterFormat.FontSize = 10f;
                                text12.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }
                            else
                            {
                                // With this fallback the SSN line always shows a value, in the
                                // same way the cost share line falls back to "0.0".
                                IWTextRange text12 = paragraph.AppendText("N/A");
                                text12.CharacterFormat.FontSize = 10f;
                                text12.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            // The centred heading has 5 points above and 5 below, more than the 2
                            // point field lines, which marks the start of the schedule.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 5f;
                            IWTextRange textRange7 = paragraph.AppendText("Schedule and Units");
                            textRange7.CharacterFormat.FontSize = 10f;
                            textRange7.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange7.CharacterFormat.Bold = true;

                            //Create a table
                            Syncfusion.DocIO.DLS.IWTable firstTable = section.AddTable();

                            // The table header row spans one cell 490 wide. The rows below it hold
                            // seven cells of 70 each, which also adds up to 490.
                            firstTable.TableFormat.LeftIndent = 3.968f;
                            // The table is filled row by row: the title row, the day-name row,
                            // then one row of schedule entries. Each row's cells are created one
                            // at a time with AddCell, and the width set on each cell fixes its
                            // column.
                            WTableRow row = firstTable.AddRow();
                            // Marking the first row as a header repeats the "Schedule Snapshot"
                            // title on each page if the table breaks across pages.
                            row.IsHeader = true;
                            // Each of the three rows repeats the same white background, at-least
                            // height and 4.535 point padding on all four sides, so a change to the
                            // table's look has to be made in every row.
                            row.RowFormat.BackColor = Syncfusion.Drawing.Color.White;
                            // AtLeast lets a row grow past its set height. The entries row needs
                            // this when several slots are appended to one day cell and wrap.
                            row.HeightType = Syncfusion.DocIO.DLS.TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;

                            WTableCell cell = row.AddCell();
                            cell.Width = 490;

                            IWParagraph para = cell.AddParagraph();
                            // The style is applied before any text is appended. The bold and size
                            // set on the text range then sit on top of the style's own settings.
                            para.ApplyStyle("SimpleSmall");
                            IWTextRange text9 = para.AppendText("Schedule Snapshot ");
                            text9.CharacterFormat.Bold = true;
                            text9.CharacterFormat.FontSize = 10f;

                            // The two false arguments make an empty row. It does not copy the
                            // header flag or the cells of the row before it.
                            row = firstTable.AddRow(false, false);
                            row.RowFormat.BackColor = Syncfusion.Drawing.Color.White;
                            row.HeightType = Syncfusion.DocIO.DLS.TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;

                            WTableCell cell1 = row.AddCell();
                            // Columns run Sunday to Saturday, and the entries row below fills its
                            // cells in the same order. A column's name and its schedule match only
                            // while both rows keep this order.
                            cell1.Width = 70;

                            IWParagraph para1 = cell1.AddParagraph();
                            para1.ApplyStyle("SimpleSmall");
                            text9 = para1.AppendText("Sun");
                            text9.CharacterFormat.Bold = true;
                            text9.CharacterFormat.FontSize = 10f;

                            WTableCell cell2 = row.AddCell();
                            cell2.Width = 70;
                            IWParagraph para2 = cell2.AddParagraph();
                            para2.ApplyStyle("SimpleSmall");
                            text9 = para2.AppendText("Mon");
                            text9.CharacterFormat.Bold = true;
                            text9.CharacterFormat.FontSize = 10f;

                            WTableCell cell3 = row.AddCell();
                            cell3.Width = 70;
                            IWParagraph para3 = cell3.AddParagraph();
                            para3.ApplyStyle("SimpleSmall");
                            text9 = para3.AppendText("Tues");
                            text9.CharacterFormat.Bold = true;
                            text9.CharacterFormat.FontSize = 10f;

                            WTableCell cell4 = row.AddCell();
                            cell4.Width = 70;
                            IWParagraph para4 = cell4.AddParagraph();
                            para4.ApplyStyle("SimpleSmall");
                            text9 = para4.AppendText("Wed");
                            text9.CharacterFormat.Bold = true;
                            text9.CharacterFormat.FontSize = 10f;

                            WTableCell cell5 = row.AddCell();
                            cell5.Width = 70;
                            IWParagraph para5 = cell5.AddParagraph();
                            para5.ApplyStyle("SimpleSmall");
                            text9 = para5.AppendText("Thur");
                            text9.CharacterFormat.Bold = true;
                            text9.CharacterFormat.FontSize = 10f;

                            WTableCell cell6 = row.AddCell();
                            cell6.Width = 70;
                            IWParagraph para6 = cell6.AddParagraph();
                            para6.ApplyStyle("SimpleSmall");
                            text9 = para6.AppendText("Fri");
                            text9.CharacterFormat.Bold = true;
                            text9.CharacterFormat.FontSize = 10f;

                            WTableCell cell7 = row.AddCell();
                            cell7.Width = 70;
                            IWParagraph para7 = cell7.AddParagraph();
                            para7.ApplyStyle("SimpleSmall");
                            text9 = para7.AppendText("Sat");
                            text9.CharacterFormat.Bold = true;
                            text9.CharacterFormat.FontSize = 10f;

                            // This third row holds the schedule itself, one cell per day, with the
                            // same row settings as the day-name row.
                            row = firstTable.AddRow(false, false);
                            row.RowFormat.BackColor = Syncfusion.Drawing.Color.White;
                            row.HeightType = Syncfusion.DocIO.DLS.TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = 4.535f;
                            row.RowFormat.Paddings.Left = 4.535f;
                            row.RowFormat.Paddings.Right = 4.535f;
                            row.RowFormat.Paddings.Bottom = 4.535f;

                            WTableCell cell8 = row.AddCell();
                            cell8.Width = 70;
                            IWParagraph para8 = cell8.AddParagraph();
                            para8.ApplyStyle("SimpleSmall");
                            // This changes the font size of the last text range from the row
                            // above, not of the cell being built. The day entries appended below
                            // are never given a size, so they take the SimpleSmall size of 10.
                            text9.CharacterFormat.FontSize = 10;
                            if (s.SundaySchedule != null)
                            {
                                // Every non-blank entry for the day is appended to the same
                                // paragraph with no separator, so several time slots run together.
                                // A null list leaves the cell empty. The other six days follow the
                                // same pattern.
                                foreach (GetSundayScheduleData s2 in s.SundaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(s2.Sunday))
                                    {
                                        text9 = para8.AppendText(s2.Sunday);
                                    }
                                }
                            }

                            WTableCell cell9 = row.AddCell();
                            cell9.Width = 70;
                            IWParagraph para9 = cell9.AddParagraph();
                            para9.ApplyStyle("SimpleSmall");
                            // At this point text9 refers to the last entry appended to the Sunday
                            // cell. If Sunday added nothing, it still refers to the "Sat" label.
                            // So this line sets that range to 10 and leaves the Monday cell's text
                            // untouched.
                            text9.CharacterFormat.FontSize = 10;
                            if (s.MondaySchedule != null)
                            {
                                foreach (GetMondayScheduleData s3 in s.MondaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(s3.Monday))
                                    {
                                        text9 = para9.AppendText(s3.Monday);
                                    }
                                }
                            }

                            WTableCell cell10 = row.AddCell();
                            cell10.Width = 70;
                            IWParagraph para10 = cell10.AddParagraph();
                            para10.ApplyStyle("SimpleSmall");
                            text9.CharacterFormat.FontSize = 10;
                            if (s.TuesdaySchedule != null)
                            {
                                foreach (GetTuesdayScheduleData s4 in s.TuesdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(s4.Tuesday))
                                    {
                                        text9 = para10.AppendText(s4.Tuesday);
                                    }
                                }
                            }

                            WTableCell cell11 = row.AddCell();
                            cell11.Width = 70;
                            IWParagraph para11 = cell11.AddParagraph();
                            para11.ApplyStyle("SimpleSmall");
                            text9.CharacterFormat.FontSize = 10;
                            if (s.WednesdaySchedule != null)
                            {
                                foreach (GetWednesdayScheduleData s5 in s.WednesdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(s5.Wednesday))
                                    {
                                        text9 = para11.AppendText(s5.Wednesday);
                                    }
                                }
                            }

                            WTableCell cell12 = row.AddCell();
                            cell12.Width = 70;
                            IWParagraph para12 = cell12.AddParagraph();
                            para12.ApplyStyle("SimpleSmall");
                            text9.CharacterFormat.FontSize = 10;
                            if (s.ThursdaySchedule != null)
                            {
                                foreach (GetThursdayScheduleData s6 in s.ThursdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(s6.Thursday))
                                    {
                                        text9 = para12.AppendText(s6.Thursday);
                                    }
                                }
                            }

                            WTableCell cell13 = row.AddCell();
                            cell13.Width = 70;
                            IWParagraph para13 = cell13.AddParagraph();
                            para13.ApplyStyle("SimpleSmall");
                            text9.CharacterFormat.FontSize = 10;
                            if (s.FridaySchedule != null)
                            {
                                foreach (GetFridayScheduleData s7 in s.FridaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(s7.Friday))
                                    {
                                        text9 = para13.AppendText(s7.Friday);
                                    }
                                }
                            }

                            WTableCell cell14 = row.AddCell();
                            cell14.Width = 70;
                            IWParagraph para14 = cell14.AddParagraph();
                            para14.ApplyStyle("SimpleSmall");
                            text9.CharacterFormat.FontSize = 10;
                            if (s.SaturdaySchedule != null)
                            {
                                foreach (GetSaturdayScheduleData s8 in s.SaturdaySchedule)
                                {
                                    if (!string.IsNullOrWhiteSpace(s8.Saturday))
                                    {
                                        // Saturday is the last cell, so no later line touches its
                                        // final entry, and all its entries keep the style's size.
                                        text9 = para14.AppendText(s8.Saturday);
                                    }
                                }
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            IWTextRange textRange13 = paragraph.AppendText("Duration: ");
                            textRange13.CharacterFormat.FontSize = 10f;
                            textRange13.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange13.CharacterFormat.Bold = true;
                            // Duration and times are not listed here, because they are read from
                            // the schedule table above.
                            IWTextRange text13 = paragraph.AppendText("See Schedule Snapshot");
                            text13.CharacterFormat.FontSize = 10f;
                            text13.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            // Times uses the same fixed value text and the same label and value
                            // formatting as Duration. Neither line reads a record field.
                            IWTextRange textRange4 = paragraph.AppendText("Times: ");
                            textRange4.CharacterFormat.FontSize = 10f;
                            textRange4.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange4.CharacterFormat.Bold = true;
                            IWTextRange text14 = paragraph.AppendText("See Schedule Snapshot");
                            text14.CharacterFormat.FontSize = 10f;
                            text14.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                            // Both weekly totals are printed as stored strings. Nothing here
                            // parses them or checks them against the schedule cells, so any
                            // mismatch between the totals and the table is printed as given.
                            if (!string.IsNullOrWhiteSpace(s.totalHour))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange8 = paragraph.AppendText("Total Hours per Week: ");
                                textRange8.CharacterFormat.FontSize = 10f;
                                textRange8.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange8.CharacterFormat.Bold = true;
                                IWTextRange text15 = paragraph.AppendText(s.totalHour);
                                text15.CharacterFormat.FontSize = 10f;
                                text15.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            if (!string.IsNullOrWhiteSpace(s.totalUnitsPerWeek))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange9 = paragraph.AppendText("Total Units per Week: ");
                                textRange9.CharacterFormat.FontSize = 10f;
                                textRange9.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange9.CharacterFormat.Bold = true;
                                IWTextRange text16 = paragraph.AppendText(s.totalUnitsPerWeek);
                                text16.CharacterFormat.FontSize = 10f;
                                text16.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            // The Billing and Charges heading opens the second half of the form.
                            // It and the later section headings are 13 points bold and centred,
                            // with 5 or 10 points above.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange textRange10 = paragraph.AppendText("Billing and Charges");
                            textRange10.CharacterFormat.FontSize = 13f;
                            textRange10.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange10.CharacterFormat.Bold = true;

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // The billing label paragraph has 10 points above and none below. This
                            // separates it from the heading while keeping it close to the
                            // frequency line that may follow.
                            IWTextRange textRange11 = paragraph.AppendText("Billing Mechanism: ");
                            textRange11.CharacterFormat.FontSize = 10f;
                            textRange11.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange11.CharacterFormat.Bold = true;
                            // The billing mechanism is always printed as "Medicaid", whatever the
                            // record holds.
                            IWTextRange text17 = paragraph.AppendText("Medicaid");
                            text17.CharacterFormat.FontSize = 10f;
                            text17.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            // Billing frequency and payer source each appear only when non-blank.
                            // They are printed as stored, with no mapping to fixed wording.
                            if (!string.IsNullOrWhiteSpace(s.billingFrequency))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange22 = paragraph.AppendText("Billing Frequency: ");
                                textRange22.CharacterFormat.FontSize = 10f;
                                textRange22.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange22.CharacterFormat.Bold = true;
                                IWTextRange text18 = paragraph.AppendText(s.billingFrequency);
                                text18.CharacterFormat.FontSize = 10f;
                                text18.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            if (!string.IsNullOrWhiteSpace(s.PayerSource))
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                paragraph.ParagraphFormat.AfterSpacing = 2f;
                                IWTextRange textRange9 = paragraph.AppendText("Payer Source: ");
                                textRange9.CharacterFormat.FontSize = 10f;
                                textRange9.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                textRange9.CharacterFormat.Bold = true;
                                IWTextRange text16 = paragraph.AppendText(s.PayerSource);
                                text16.CharacterFormat.FontSize = 10f;
                                text16.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            // All call types share one paragraph. A rate is placed after a tab and
                            // ends with a line break, so each code and rate pair sits on its own
                            // line. A code without a rate has no break after it and runs into the
                            // next code.
                            if (s.callType != null)
                            {
                                //Create a new paragraph
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 5f;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                // As a worked case, the entries (X, 5), (Y, no rate) and (Z, 7)
                                // produce X, a tab, 5 and a break, then YZ, a tab, 7 and a break.
                                // An entry with a rate but no code starts its line with the tab
                                // alone.
                                foreach (GetCallTypeData s9 in s.callType)
                                {
                                    if (!string.IsNullOrWhiteSpace(s9.CallTypeCode))
                                    {
                                        IWTextRange text19 = paragraph.AppendText(s9.CallTypeCode);
                                        text19.CharacterFormat.FontSize = 10f;
                                        text19.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                    }

                                    if (!string.IsNullOrWhiteSpace(s9.DefaultRates))
                                    {
                                        // No tab stop is added to this paragraph, so the rate
                                        // lands at the next default tab position after the code
                                        // text.
                                        IWTextRange text20 = paragraph.AppendText("\t" + s9.DefaultRates + "\n");
                                        text20.CharacterFormat.FontSize = 10f;
                                        text20.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                    }
                                }
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            // This paragraph is always added, and it carries the cost share label
                            // and its value on one line.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange textRange14 = paragraph.AppendText("Cost Share:  $ ");
                            textRange14.CharacterFormat.FontSize = 10f;
                            textRange14.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange14.CharacterFormat.Bold = true;
                            // A blank responsibility prints "0.0" after the dollar sign, so the
                            // cost share never shows as empty.
                            if (!string.IsNullOrWhiteSpace(s.ClientResponsibility))
                            {
                                // The value is printed as stored after the dollar sign, with no
                                // rounding or currency formatting, so "25" shows as "Cost Share:
                                // $ 25".
                                IWTextRange text21 = paragraph.AppendText(s.ClientResponsibility);
                                text21.CharacterFormat.FontSize = 10f;
                                text21.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }
                            else
                            {
                                IWTextRange text21 = paragraph.AppendText("0.0");
                                text21.CharacterFormat.FontSize = 10f;
                                text21.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange textRange15 = paragraph.AppendText("Authorizations");
                            textRange15.CharacterFormat.FontSize = 13f;
                            textRange15.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange15.CharacterFormat.Bold = true;

                            // This paragraph holds the funds sentence. It uses the Multiple rule
                            // rather than Exactly, with 10 points above, so it stands apart from
                            // the heading.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Only the exact, case-sensitive text "No" switches the sentence to
                            // "do not". Any other answer, including a blank one, gives an
                            // authorizing sentence, which then has a double space after "I".
                            string value = "";
                            if (!string.IsNullOrWhiteSpace(s.DoesClientAllowAideAccessToFunds))
                            {
                                IWTextRange text22 = paragraph.AppendText(s.DoesClientAllowAideAccessToFunds);
                                text22.CharacterFormat.FontSize = 10f;
                                text22.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                text22.CharacterFormat.Bold = true;
                                if (s.DoesClientAllowAideAccessToFunds.Equals("No"))
                                {
                                    value = "do not";
                                }
                            }
                            // AgencyName is indexed by clientIndex, which is set when this object
                            // is built. An index outside its range throws and ends the whole
                            // batch.
                            IWTextRange text23 = paragraph.AppendText(" I " + value + " authorize " + Date_Shifts.AgencyName[clientIndex] + "  staff to assist me with the use of my funds for bill paying and other activites such as shopping, entertainment, etc. I understand that if I send staff to the store, I must provide them with enough funds to purchase items requested. Staff will not use their own money and be paid back upon return.");
                            text23.CharacterFormat.FontSize = 10f;
                            text23.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                            // The vehicle sentence gets its own paragraph, with 5 points above
                            // instead of the 10 used before the funds sentence.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // The vehicle sentence follows the same rule as the funds sentence.
                            // Only the exact text "No" turns it into a refusal.
                            string agreement = "";
                            if (!string.IsNullOrWhiteSpace(s.DoesClientAllowAideAccessToClientVehicle))
                            {
                                IWTextRange text24 = paragraph.AppendText(s.DoesClientAllowAideAccessToClientVehicle);
                                text24.CharacterFormat.FontSize = 10f;
                                text24.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                text24.CharacterFormat.Bold = true;
                                // As with funds, a blank answer prints no bold answer text and
                                // leaves agreement empty, so the sentence starts " I  authorize".
                                if (s.DoesClientAllowAideAccessToClientVehicle.Equals("No"))
                                {
                                    agreement = "do not";
                                }
                            }
                            // The agency name is looked up twice here from the same AgencyName
                            // entry, so both mentions match each other and match the funds
                            // sentence.
                            IWTextRange text25 = paragraph.AppendText(" I " + agreement + " authorize " + Date_Shifts.AgencyName[clientIndex] + " staff access to my personal vehicle for my errands and appointments. I agree to maintain proper insurance and will furnish a copy to " + Date_Shifts.AgencyName[clientIndex] + ".If I do not have a vehicle, I agree to abide by the rules set forth in the Transportation Policy to which I will sign.");
                            text25.CharacterFormat.FontSize = 10f;
                            text25.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                            //Create a new paragraph
                            paragraph = section.AddParagraph();

                            // This writes the footer for the current section. Each of the two
                            // copies gets the agency footer, and each agency address ends in a
                            // line break followed by its contact number.
                            paragraph = section.HeadersFooters.Footer.AddParagraph();
                            // The empty body paragraph added just before this one stays in the
                            // section and gives a blank line between the vehicle sentence and the
                            // Discharge heading. This centred paragraph lives in the section
                            // footer.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;

                            // Only null is tested. With an empty list the footer paragraph stays
                            // blank. With several agencies, every entry is appended to one
                            // paragraph, and each company name starts straight after the previous
                            // contact number.
                            if (s.agencyAddress != null)
                            {
                                foreach (GetAgencyAddressData s10 in s.agencyAddress)
                                {
                                    // Missing parts turn into empty text, so an entry with only a
                                    // company name still prints the company, some spaces and the
                                    // comma that stands between city and state.
                                    IWTextRange text27 = paragraph.AppendText((s10.CompanyName + " " + s10.Address + " " + s10.AddressLine + " " + s10.City + ", " + s10.State + " " + s10.Zip + "\n" + s10.ContactNo));
                                    text27.CharacterFormat.FontSize = 10;
                                }
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            // The Discharge heading has 10 points above and no presence check. It
                            // and the two text paragraphs after it print on every agreement.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange textRange16 = paragraph.AppendText("Discharge");
                            textRange16.CharacterFormat.FontSize = 13f;
                            textRange16.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange16.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // Both agency mentions come from AgencyName at clientIndex. The 30 day
                            // notice period is part of the fixed text and is not read from the
                            // record.
                            IWTextRange text29 = paragraph.AppendText("Client will be discharged to community when services are no longer needed, per client's/responsible party's request, case manager order, " + Date_Shifts.AgencyName[clientIndex] + " request for rebroker or when Personal Support Services are no longer appropriate. In case of discharge by " + Date_Shifts.AgencyName[clientIndex] + ", client will receive a written Discharge Notice 30 days prior to discharge date.Client has the right to cancel this Service Agreement at any time.");
                            text29.CharacterFormat.FontSize = 10f;
                            text29.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange textRange17 = paragraph.AppendText("License Verification");
                            textRange17.CharacterFormat.FontSize = 13f;
                            textRange17.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange17.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // The licensing paragraph and the regulator contact block after it are
                            // fixed text, the same on every agreement and on both copies. No
                            // record field changes them.
                            IWTextRange text31 = paragraph.AppendText("Clients can call for information or questions about the provider concerning any violation of licensing requirements that was not resolved to the client's satisfaction by notifying the provider. Client's can place their complaints with the DCH HFRD without fear of retribution.");
                            text31.CharacterFormat.FontSize = 10f;
                            text31.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // The embedded line break splits the contact block into two lines
                            // inside one paragraph, so the 2 points of spacing apply only above
                            // the block as a whole.
                            IWTextRange text32 = paragraph.AppendText("Ga Department of Community Health - Healthcare Facility Regulation Division - Healthcare Section \n2 Peachtree Street NW Suite 31 Atlanta, Ga 30303 Phone: 404-657-5850 Fax:404-657-8934");
                            text32.CharacterFormat.FontSize = 10f;
                            text32.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // The Provider Contact label always prints. With a null or empty
                            // agency list it stands alone.
                            IWTextRange text33 = paragraph.AppendText("Provider Contact: ");
                            text33.CharacterFormat.FontSize = 10f;
                            text33.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            text33.CharacterFormat.Bold = true;
                            if (s.agencyAddress != null)
                            {
                                // Each agency entry is appended to this one paragraph in list
                                // order, and the next company name starts directly after the
                                // previous entry's contact number.
                                foreach (GetAgencyAddressData s11 in s.agencyAddress)
                                {
                                    // Unlike the footer, this text puts no break or space before
                                    // the contact number, so the number is joined straight onto
                                    // the zip code.
                                    IWTextRange text34 = paragraph.AppendText((s11.CompanyName + " " + s11.Address + " " + s11.AddressLine + " " + s11.City + ", " + s11.State + " " + s11.Zip + s11.ContactNo));
                                    text34.CharacterFormat.FontSize = 10f;
                                }
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            IWTextRange textRange18 = paragraph.AppendText("Acknowledgement");
                            textRange18.CharacterFormat.FontSize = 13f;
                            textRange18.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRange18.CharacterFormat.Bold = true;

                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 5f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            // The acknowledgement text is fixed and names no client or agency, so
                            // it is the same on every agreement.
                            IWTextRange text35 = paragraph.AppendText("By signing below, I acknowledge that I have read, understood and agree to abide by the policies set forth in this Service Agreement. I also acknowledge that I have received instruction, educational materials, copies of consent forms and verbalized understanding of the Client's Rights and Responsibilities.");
                            text35.CharacterFormat.FontSize = 10f;
                            text35.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;


                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            // This paragraph gets a 5.4 left indent, 12.96 multiple spacing and
                            // automatic spacing before and after. The try block below starts a new
                            // paragraph right away, so this one remains in the section as an empty
                            // line above the client signatures.
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 5.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            paragraph.ParagraphFormat.SpaceBeforeAuto = true;
                            paragraph.ParagraphFormat.SpaceAfterAuto = true;

                            // Any failure while downloading or placing the client signature is
                            // swallowed here, so the agreement is still produced, and only part of
                            // the signature line may appear. The labels below always print.
                            try
                            {
                                // The client signature paragraph is new and keeps default
                                // formatting, apart from the 25 points of space set when an image
                                // is added. The images and dated name runs all land here.
                                paragraph = section.AddParagraph();
                                if (s.signature != null)
                                {
                                    // Each entry can add an image, a dated name run, both or
                                    // neither. All of them are appended side by side to this one
                                    // paragraph in list order.
                                    foreach (GetSignatureListData signList in s.signature)
                                    {
                                        // Signature images are left out when flagPhysical is set,
                                        // so the page has room for a signature in ink. The date
                                        // and name are still printed.
                                        if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                        {
                                            // This spacing is set on the shared paragraph each
                                            // time an image is added. The last value set is the
                                            // one that counts.
                                            paragraph.ParagraphFormat.BeforeSpacing = 25;
                                            // The download uses the client created for this pass,
                                            // the same one that fetched the logo.
                                            var img = await client.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                                            IWPicture picture = paragraph.AppendPicture(img);
                                            picture.Height = 50;
                                            picture.Width = 70;
                                        }

                                        if (!string.IsNullOrWhiteSpace(signList.signDate))
                                        {
                                            // This uses the same parse and MM-dd-yyyy output as
                                            // the DOB line. A failure here is caught below and
                                            // only cuts the client signature line short, rather
                                            // than ending the batch.
                                            var dt2 = DateTime.Parse(signList.signDate);
                                            var dy2 = dt2.DayOfWeek;
                                            var date2 = dy2.ToString();
                                            var dateformat2 = dt2.ToString("MM-dd-yyyy");
                                            // A new tab stop at the same position is added for
                                            // every signature. The tabs and padding spaces line
                                            // the date and name up under the "Date Signed" and
                                            // "Client Name" labels printed below.
                                            paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                                            // This prints the client name from the record, not
                                            // from the signature entry. Each signature entry that
                                            // has a date repeats it in the same paragraph.
                                            IWTextRange text37 = paragraph.AppendText("\t" + dateformat2 + "\t\t                " + s.LastName + ", " + s.FirstName);
                                            // The date and name run is 10 points and not bold,
                                            // unlike the bold label line that follows.
                                            text37.CharacterFormat.FontSize = 10f;
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            { }


                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 11f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            // Twenty-five points below the client labels separate them from the
                            // nurse signature paragraph that follows.
                            paragraph.ParagraphFormat.AfterSpacing = 25f;
                            paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                            // The label text is fixed and prints even when no client signature
                            // entry exists, leaving the labels under an empty line.
                            IWTextRange text36 = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                            text36.CharacterFormat.FontSize = 10f;
                            text36.CharacterFormat.Bold = true;


                            // This keeps the designation of the last signature entry only. It
                            // stays empty when there are no entries, or when the loop fails before
                            // any entry is reached.
                            string designation = "";
                            try
                            {
                                // Unlike the client block, the nurse signatures go straight into
                                // this formatted paragraph. It is not replaced, so its 5.4 indent
                                // and 10 points above apply to the images and names.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 5.4f;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                paragraph.ParagraphFormat.BeforeSpacing = 10f;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                if (s.signature != null)
                                {
                                    foreach (GetSignatureListData signList in s.signature)
                                    {
                                        // designation is taken from each entry before the image
                                        // and name checks, so even an entry with neither one
                                        // changes it. The label line then uses whichever entry
                                        // came last.
                                        designation = signList.designation;
                                        // The nurse image follows the same rule as the client
                                        // image: it is skipped when flagPhysical is set, and no
                                        // download is made in that case.
                                        if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                        {
                                            var img = await client.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                            IWPicture picture = paragraph.AppendPicture(img);
                                            picture.Height = 50;
                                            picture.Width = 70;
                                        }

                                        if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                        {
                                            // The nurse line is gated on the nurse name but parses
                                            // signDate. A blank or bad date throws into the
                                            // swallowing catch below, which drops the rest of the
                                            // nurse signature line.
                                            var dt2 = DateTime.Parse(signList.signDate);
                                            var dy2 = dt2.DayOfWeek;
                                            var date2 = dy2.ToString();
                                            var dateformat2 = dt2.ToString("MM-dd-yyyy");
                                            paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                                            // Each entry with a nurse name adds its own date and
                                            // name run to this paragraph. It uses the same tab and
                                            // space padding as the client run, so both line up
                                            // with their labels.
                                            IWTextRange text37 = paragraph.AppendText("\t" + dateformat2 + "\t\t                " + signList.nurseName);
                                            text37.CharacterFormat.FontSize = 10f;
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }

                            //Create a new paragraph
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 3.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            // The small negative first-line indent pulls the label's first line
                            // slightly left of the 3.4 left indent.
                            paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
                            paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);

                            // An empty designation leaves the label starting with a space, as "
                            // Signature".
                            IWTextRange text39 = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                            // With designation X, the line reads X Signature, then the Date Signed
                            // column, then X again under the name column. The label is bold, like
                            // the client label line.
                            text39.CharacterFormat.FontSize = 10f;
                            text39.CharacterFormat.Bold = true;
                        }
                        // The document starts with a section from EnsureMinimal and every pass of
                        // the loop adds its own section, so the first one is removed here to keep
                        // a blank page out of the PDF. This runs once, after both passes, so
                        // exactly one section is removed.
                        document.Sections.Remove(document.Sections[0]);
                        DocIORenderer renderer = new DocIORenderer();
                        // The converted PDF holds the two copies one after the other, because each
                        // copy is its own section of this one document.
                        PdfDocument pdfDoc = renderer.ConvertToPDF(document);
                        // The renderer and the Word document can be disposed before the save,
                        // because the PDF object already holds the converted content.
                        renderer.Dispose();
                        document.Dispose();
                        // The PDF is written into the memory stream created for this record at the
                        // top of the loop. Nothing is written to device storage until the save
                        // service is called.
                        pdfDoc.Save(stream);
                        // The stream is rewound here so that Save reads the PDF from its first
                        // byte. Without this it would start at the end and write an empty file.
                        stream.Position = 0;
                        // Close is called once the stream holds the PDF, before the stream is
                        // handed to the save service.
                        pdfDoc.Close();

                        // Every record is saved under the same fixed name. What happens to a file
                        // of that name saved for an earlier record is decided by the save service,
                        // not by this method.
                        await DependencyService.Get<QualaVio.Interfaces.ISave>().Save("MedicaidService_Agreement.pdf", "application/pdf", stream);

                        // The lookup uses that same fixed name and runs only after the save has
                        // been awaited. The name it returns is the one the URL and the upload are
                        // built from.
                        var fileName = await DependencyService.Get<QualaVio.Interfaces.IFileStore>().Get_PDFFileStream("MedicaidService_Agreement.pdf");
                        // The media URL is built from the name the file store returns. If that
                        // lookup gives back an empty or null name, the URL ends at the folder
                        // path.
                        string url = "https://mediastorage.example/media/" + fileName;

                        // A new poster is made for every record with the same clientIndex. Every
                        // upload in one batch therefore gets the same index, along with the same
                        // report id and client-report flag.
                        PostPdfOnDashboard post = new PostPdfOnDashboard(clientIndex);
                        // The dashboard file name changes only with the assessment date setting
                        // and not with the client entry. Several entries in one batch therefore
                        // share the same upload name.
                        post.uploadPDFUrl(url, "MedicaidService_Agreement_" + Utils.Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception text, the stack trace and the user email are sent. The error
                // is not rethrown, so the caller cannot tell that the agreements stopped partway.
                Client _client = Segment.Analytics.Client;
                // userEmail becomes the user id of the tracked event, and the same email is also
                // stored among the event properties.
                var userEmail = Settings.Email;
                // The class and method name in the properties let this failure be told apart from
                // other exceptions tracked under the same event name.
                var dict = new Segment.Model.Properties
                    {
                        {"User Email", Settings.Email },
                        {"Exception Message", e.Message },
                        {"Exception ", e.StackTrace },
                        {"Exception Class","MedicaidServiceAgreement/MedicadeService_Report" }
                    };
                // The tracked event uses the email read above as its user id, the fixed name
                // Exception, and the property set built just before it.
                _client.Track(userEmail, "Exception", dict);
            }
        }
    }
}
