/*
 * For each record in a list, builds a two-section Word privacy notice with Syncfusion DocIO,
 * converts it to PDF in memory, saves it through the platform ISave service and posts a link to
 * the stored file through PostPdfOnDashboard. Record fields supply the names, dates, signature
 * lists and agency addresses. Logo and signature images are downloaded over HTTP while the
 * document is built. The four constructor values are fixed for the instance and read by every
 * record in a call, and the agency wording comes from Date_Shifts.AgencyName at clientIndex.
 * Record failures are collected and thrown together as one AggregateException, which the outer
 * handler reports to Segment analytics before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Drawing;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Xamarin.Forms;
using QualaVio.Utils;
using QualaVio.Models.Response;
using QualaVio.Interfaces;
using Segment;
using Segment.Model;
using QualaVio.Views.Home;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Builds a two-section privacy notice per client record, renders it to PDF, saves it on the
    /// device and posts the stored file's link to the client's dashboard record. A record that
    /// throws is skipped and the rest of the batch is still produced; the failures are then sent
    /// as an analytics event and rethrown to the caller.
    /// </summary>
    public class HIPAA_Report
    {
        /// <summary>
        /// Indexes Date_Shifts.AgencyName for every agency sentence in both sections and is passed
        /// to PostPdfOnDashboard. It is fixed for the instance, so every record in one call is
        /// written under the same agency name.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// When true, no client or nurse signature image is downloaded or drawn. The date and name
        /// text on the signature rows is still written.
        /// </summary>
        bool flagPhysical;
        /// <summary>
        /// Not read while the document is built; it is passed unchanged to uploadPDFUrl for each
        /// record.
        /// </summary>
        bool isClientReport;
        /// <summary>
        /// Passed to uploadPDFUrl with every record's link. The empty initializer is overwritten by
        /// the constructor argument, which is not checked before it is sent.
        /// </summary>
        private string strReportId = "";
        /// <summary>
        /// Only stores the four values and validates none of them; clientIndex is first used when
        /// the notice text indexes AgencyName.
        /// </summary>
        public HIPAA_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }
        /// <summary>
        /// Each element of dataList yields its own document and its own upload. A null list does
        /// nothing, and an empty list also does nothing.
        /// </summary>
        public async Task Hippa_Report(List<GetAdvanceDirList> dataList)
        {
            // Holds one exception for each record that failed inside the inner try. It is read
            // once, after the loop, to decide whether the batch as a whole throws.
            List<Exception> failures = new List<Exception>();
            // The outer try receives both the AggregateException built from record failures and
            // any exception raised outside the per-record try, and sends either one to the
            // analytics handler below.
            try
            {
                // With a null list the loop never runs and failures stays empty, so the method
                // completes normally and sends no analytics event.
                if (dataList != null)
                {
                    // Records are handled one after another: each record's downloads, rendering,
                    // save and file-store lookup are awaited before the next record starts.
                    // Example: with three records where the second throws, the first and third are
                    // still saved and posted, and failures ends with one entry.
                    foreach (var data in dataList)
                    {
                    // Anything thrown while this record's document is built, rendered, saved or
                    // looked up in the file store is caught and recorded here, so the loop moves
                    // on to the next record. Work already done for earlier records, including
                    // their posted links, is not undone.
                    try
                    {

                    // The stream gets the finished PDF and is rewound before it is handed to the
                    // save service, so its contents must be complete before the save call.
                    MemoryStream stream = new MemoryStream();

                    //Creates a new Word document.
                    WordDocument wordDocument = new WordDocument();
                    //Adds new section to the Word document.
		            wordDocument.EnsureMinimal();
		            // Margins and page size are set on LastSection here and again on the same
		            // section below. Both pairs write the same values, so changing one pair alone
		            // leaves the final result set by whichever runs last.
		            wordDocument.LastSection.PageSetup.Margins.All = 15;
                    wordDocument.LastSection.PageSetup.PageSize = PageSize.A4;
                    // section is the first section, created by EnsureMinimal. Everything up to its
                    // footer goes into it: the logo, the title, the name line and the list of uses
                    // and disclosures.
                    IWSection section = wordDocument.LastSection;
                    // With RestartPageNumbering set below, numbering for this section begins at
                    // this value.
                    section.PageSetup.PageStartingNumber = 1;
                    // Page numbers in section one start at 1 and restart, and section two also
                    // starts at 1, so each half of the notice is numbered on its own.
                    section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                    var indexPageNumber = section.PageSetup.PageNumbers;
                    if (true)
                        section.PageSetup.RestartPageNumbering = true;
		            section.PageSetup.Margins.All = 15;
                    section.PageSetup.PageSize = PageSize.A4;
                    
                    //Add first paragraph to section.
                    IWParagraph paragraph = section.AddParagraph();

                    // One client is shared by every logo and signature download for this record.
                    // Each download blocks on .Result before reading the body, so a slow or
                    // failing URL stalls or throws at that point.
                    HttpClient cl = new HttpClient();

                    // The logo is fetched only when a URL is present. Otherwise the header shows
                    // just the title.
                    if (!string.IsNullOrWhiteSpace(data.LogoImage))
                    {
                        Stream imageStream = await cl.GetAsync(data.LogoImage).Result.Content.ReadAsStreamAsync();

                        // AppendPicture reads the image from the downloaded stream. Because both
                        // height and width are set, the picture is fixed at 80 by 60 points
                        // whatever the source image's proportions.
                        var picture = paragraph.AppendPicture(imageStream);
                        picture.HorizontalAlignment = Syncfusion.DocIO.ShapeHorizontalAlignment.Left;
                        picture.Height = 60;
                        picture.Width = 80;
                        // Placing the logo behind the text lets the centred title sit on the same
                        // band as the picture instead of being pushed below it.
                        picture.TextWrappingStyle = TextWrappingStyle.Behind;
                    }

                    // The title always gets its own paragraph. When there is no logo, the
                    // paragraph added before it is left empty.
                    paragraph = section.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                    // The same title text, in 15-point bold, is repeated at the top of the second
                    // section, so both halves read as the same notice.
                    IWTextRange text = paragraph.AppendText("HIPAA Notice of Privacy Practices");
                    text.CharacterFormat.FontSize = 15f;
                    text.CharacterFormat.Bold = true;
                    
                    // The name line uses a 3.4-point left indent and no right indent, so it starts
                    // slightly left of the body paragraphs that follow, which use 7.73-point
                    // indents.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 3.4f;
					paragraph.ParagraphFormat.RightIndent = 0f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					// The 30-point space before the name line keeps it clear of the 60-point logo
					// drawn behind the title.
					paragraph.ParagraphFormat.BeforeSpacing = 30f;
					// Only 2 points follow the name line, and the next paragraph adds its own 5
					// points before it.
					paragraph.ParagraphFormat.AfterSpacing = 2;
					// The right tab at 500 points sends the admission date toward the right edge.
					// A4 is about 595 points wide, so after 15-point margins on both sides about
					// 565 points remain, and 500 fits inside that.
					paragraph.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The label is its own bold run. The name appended after it is a separate
                    // 10-point run without bold, so only the label is bold.
                    text = paragraph.AppendText("Client Name: ");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;
                    // The name is written only when FirstName has text, so a record with only a
                    // last name shows an empty name. When it is written, the form is "Last,
                    // First".
                    if (!string.IsNullOrWhiteSpace(data.FirstName))
                    {
                    // C# concatenation treats a null LastName as empty. A record with only
                    // FirstName "Jane" prints ", Jane", while LastName "Doe" with "Jane" prints
                    // "Doe, Jane".
                    paragraph.AppendText(data.LastName + ", " + data.FirstName).CharacterFormat.FontSize = 10;
                    }
                    // The whole admission block, label and date, is skipped when the stored value
                    // is null, empty or whitespace, so no parse is attempted in that case.
                    if (!string.IsNullOrWhiteSpace(data.DateOfAdmission))
                    {
                    // The leading tab moves this run to the 500-point right tab stop. The date run
                    // follows with no further tab, so the label and the date are aligned together
                    // against that stop.
                    IWTextRange dob = paragraph.AppendText("\t Admission Date: ");
                    // The label is bold at 10 points, and the date run appended after it is
                    // 10-point without bold.
                    dob.CharacterFormat.Bold = true;
                    dob.CharacterFormat.FontSize = 10;
                                // DateTime.Parse uses the current culture, so the same stored
                                // string can read differently on devices with different regional
                                // settings. A value that does not parse throws and ends this
                                // record only; the rest of the batch continues.
                                DateTime dt1 = DateTime.Parse(data.DateOfAdmission);
                                var day = dt1.DayOfWeek;
                                // The custom format gives a two-digit month, a two-digit day and a
                                // four-digit year separated by hyphens, however the stored string
                                // was written.
                                var labelMonth = dt1.ToString("MM-dd-yyyy");

                    paragraph.AppendText(labelMonth).CharacterFormat.FontSize = 10;
                    }

                    // From here on most body paragraphs repeat the same block of settings:
                    // 7.73-point indents on both sides, 11-point line spacing and nothing after.
                    // Between headings and text only the spacing rule and the space before change.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					// 5 points before separate this introduction from the name line above.
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // AgencyName is indexed by clientIndex, so the index must be valid for that
                    // collection. The same index is used in every agency sentence in both
                    // sections.
                    text = paragraph.AppendText("This notice describes how medical information about the client of " + Date_Shifts.AgencyName[clientIndex] + " may be used and disclosed and how the client can access this information.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    // This bold heading gets 10 points before it, more than the 5 points the later
                    // headings use, which sets it apart from the introduction sentence.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 10f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("Who will follow this notice:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    // Numbered items are ordinary paragraphs with the number typed into the text
                    // after three spaces, not a Word list. Inserting or removing an item means
                    // renumbering the strings by hand.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					// Items use only 2 points before, so the numbered lines sit close together
					// under their heading.
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("   1. Make sure that all medical information that identifies the client is kept confidential and private.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The agency name is spliced into the middle of the sentence. Whatever text
                    // AgencyName holds at clientIndex appears as written, with no possessive or
                    // punctuation added.
                    text = paragraph.AppendText("   2. Give client's the information of " + Date_Shifts.AgencyName[clientIndex] + " legal duties and privacy practices with respect to Personal Health Information (PHI).");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // Item 3 ends the first list, and the next paragraph begins the part on uses
                    // and disclosures.
                    text = paragraph.AppendText("   3. Allow the terms of this notice.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    // This lead-in line is centred, while the category headings after it are
                    // left-aligned and bold.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // Concatenation turns a null name into an empty string, which would leave two
                    // adjacent spaces where the name should be.
                    text = paragraph.AppendText("How " + Date_Shifts.AgencyName[clientIndex] + " may use and disclose medical information about a client:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    // Each category that follows is a pair: a bold heading paragraph with Multiple
                    // spacing and 5 points before, then a body paragraph with Exactly spacing and
                    // 2 points before.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("For Care and Treatment:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					// Body paragraphs use exact 11-point spacing, while headings use multiple
					// spacing. Switching a body paragraph to multiple spacing would widen its
					// lines noticeably.
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					// Under the Exactly rule, 11 points is the fixed line height whatever the
					// natural height of the 10-point font.
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The agency name appears twice in this sentence, both times taken from the
                    // same index.
                    text = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " may use medical information about a client to provide him/her with medical treatment or care services, disclosing medical information about client to doctors, nurses, technicians, medical students or " + Date_Shifts.AgencyName[clientIndex] + " personnel who are involved in the care of the client.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                       
                    // The payment heading and its body follow the same heading-and-body pairing as
                    // the care section above.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("For Payment:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The third-party payers are named inside the sentence itself; the paragraph
                    // has no list formatting.
                    text = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " may use medical information about a client so payment can be collected from the client, insurance company, medicaid, or other third party payer.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                       
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The heading reads "Company Operations", and the body below refers to company
                    // staff and company operations.
                    text = paragraph.AppendText("For Company Operations:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // Both references to the agency name use the same index, and the rest of the
                    // sentence is fixed text.
                    text = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " use medical information about a client for company operations. For example, " + Date_Shifts.AgencyName[clientIndex] + " may use medical information to review treatments and services and to evaluate the performance of company staff in caring for clients.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // A heading with the standard 5 points before, followed by its Exactly-spaced
                    // body paragraph.
                    text = paragraph.AppendText("For Health Related Benefits and Services:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // Only the agency name varies in this sentence; no record field is used.
                    text = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " may use medical information to tell a client about health-related benefits or services that may be of interest to the client.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("To Individuals Involved in Client Care or Payment of Client Care:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The release condition, family involvement plus a signed release, is part of
                    // the fixed text and does not depend on any record field.
                    text = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " may release medical information about a client to friends or family who are actively involved in the care of the client and whom client has signed a release of information for.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The research heading keeps the standard heading format: bold, Multiple
                    // spacing and 5 points before.
                    text = paragraph.AppendText("Research:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The sentence names the agency twice, once in each of its two sentences.
                    text = paragraph.AppendText("Under certain circumstances, " + Date_Shifts.AgencyName[clientIndex] + " may use and disclose medical information about a client for research purposes. " + Date_Shifts.AgencyName[clientIndex] + " will always ask for client's specific written permission if the researcher will have access to the client's name, address or other information that reveals who client is and any PHI information.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					// This heading has 2 points before it instead of the 5 used by the other
					// category headings, so it sits closer to the research paragraph above.
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("As Required By Law:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The sentence ends with a colon and introduces the five agency paragraphs
                    // that follow.
                    text = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " will disclose medical information about a client when required to do so by federal, state, or local law. This includes but is not limited to the following agencies:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    // The five agency items use Multiple spacing and 2 points before, like the
                    // numbered items near the top, rather than the Exactly rule used for body
                    // text.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("   1. Medicaid");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
 
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The numbering in these strings is literal text, including the space before
                    // each period, so any change to it has to be made in every item string.
                    text = paragraph.AppendText("   2 . Adult Protective Services");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;


                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                     text = paragraph.AppendText("   3 . Georgia Department of Community Health");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("   4 . Department of Family and Children's Services");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                     // Fifth and last agency item; the final category heading of the first section
                     // follows.
                     text = paragraph.AppendText("   5 . Medicaid CCSP and SOURCE Case Managers and Case Management Offices");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;

                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The last heading of the first section, with 2 points before it like the
                    // heading for the legal agencies.
                    text = paragraph.AppendText("To Avert Serious Threat to Health or Safety:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    text.CharacterFormat.Bold = true;

                    // Unlike the other body paragraphs in this section, this one uses the Multiple
                    // rule. It is the last text placed in the first section's body.
                    paragraph = section.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " may disclose medical information about a client when necessary to prevent a serious threat to client's health and safety or to the health and safety of the public or another person.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    
                    
					// This adds an empty paragraph to the end of the section body. The next line
					// then sends the address text into the footer instead.
					paragraph = section.AddParagraph();
                    // Footer paragraphs belong to this section's HeadersFooters, so the address
                    // text appears on every page that the first section spans.
                    paragraph = section.HeadersFooters.Footer.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                    
                    // One footer line is written for every address entry. With no entries, or a
                    // null list, the footer stays empty.
                    if (data.agencyAddress != null)
                    {
                        // All entries go into one footer paragraph. Each entry is appended as its
                        // own run, with nothing inserted between one entry's contact number and
                        // the next entry's company name.
                        foreach (var ag in data.agencyAddress)
                        {
                              // The seven fields are copied to locals only to build the line
                              // below. A null field becomes empty in the concatenation, leaving
                              // the spaces and comma around it in place.
                              string cName1 = ag.CompanyName;
                            string aName1 = ag.Address;
                            string adLine = ag.AddressLine;
                            string cityName = ag.City;
                            string stateName = ag.State;
                            string zipCode = ag.Zip;
                            string contactNo = ag.ContactNo;

                            // The line joins company name, address, address line and city with
                            // single spaces, puts a comma after the city, adds state and zip
                            // separated by a space, then a newline character and the contact
                            // number, all at 10 points.
                            paragraph.AppendText(cName1 + " " + aName1 + " " + adLine + " " + cityName + ", " + stateName
                                                      + " " + zipCode + "\n" + contactNo).CharacterFormat.FontSize = 10;
                        }
                    }
                    
                    // The footer's first paragraph is the one just added, so this centring repeats
                    // the alignment already set on it.
                    section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment =Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                    // The second section starts on a new page and holds the client rights, the
                    // complaint address and the signatures. It has its own footer, filled
                    // separately below.
                    IWSection section1 = wordDocument.AddSection();
                    // Numbering for the second section is also given a starting value of 1.
                    section1.PageSetup.PageStartingNumber = 1;
                           section1.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                    var indexPageNumber1 = section.PageSetup.PageNumbers;
		            // Margins and page size are set again for this section, to the same 15-point
		            // A4 layout as the first section.
		            section1.PageSetup.Margins.All = 15;
                    section1.PageSetup.PageSize = PageSize.A4;
                    // The logo is downloaded a second time for this section, because a stream
                    // already read for the first picture cannot be reused.
                    if (!string.IsNullOrWhiteSpace(data.LogoImage))
                    {
                        // Here the paragraph is added only when there is a logo, so without one
                        // the second section starts directly with the title paragraph.
                        paragraph = section1.AddParagraph();
                        Stream imageStream1 = await cl.GetAsync(data.LogoImage).Result.Content.ReadAsStreamAsync();
                        // The second logo uses the same size, left alignment and behind-text
                        // wrapping as the first, so both halves have the same header band.
                        var picturprintface1 = paragraph.AppendPicture(imageStream1);
                        picturprintface1.HorizontalAlignment = Syncfusion.DocIO.ShapeHorizontalAlignment.Left;
                        picturprintface1.Height = 60;
                        picturprintface1.Width = 80;
                        picturprintface1.TextWrappingStyle = TextWrappingStyle.Behind;
                    }

                    // The repeated title is centred, 15-point and bold, as on page one.
                    paragraph = section1.AddParagraph();
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                    IWTextRange textRange1 = paragraph.AppendText("HIPAA Notice of Privacy Practices");
                    textRange1.CharacterFormat.FontSize = 15f;
                    textRange1.CharacterFormat.Bold = true;

                    // Unlike page one's name line, this one uses the 7.73-point body indents and
                    // nothing after, but keeps the 30 points before.
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 30f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
					// This tab stop is at 300 points, not 500 as on page one. The two tabs before
					// "DOB" therefore carry the date past that stop.
					paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The label is a bold 10-point black run, with the name appended as a separate
                    // plain run.
                    textRange1 = paragraph.AppendText("Client Name: ");
                    textRange1.CharacterFormat.FontSize = 10;
                    textRange1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                    textRange1.CharacterFormat.Bold = true;
                    // The same FirstName rule as page one applies: a blank first name shows the
                    // label with no name.
                    if (!string.IsNullOrWhiteSpace(data.FirstName))
                    {
                    paragraph.AppendText(data.LastName + ", " + data.FirstName).CharacterFormat.FontSize = 10;
                    }
                    // The DOB block, label and value, appears only when dOB has text. The
                    // admission date is not repeated on this page.
                    if (!string.IsNullOrWhiteSpace(data.dOB))
                    {
                        IWTextRange dob1 = paragraph.AppendText("\t\t DOB: ");
                        dob1.CharacterFormat.Bold = true;
                        dob1.CharacterFormat.FontSize = 10;

                        // DOB is parsed the same way as the admission date, so an unparseable
                        // value here also ends this record.
                        DateTime dt1 = DateTime.Parse(data.dOB);
                        var day = dt1.DayOfWeek;
                                // Uses the same hyphenated month-day-year format as the admission
                                // date.
                                var labelMonth1 = dt1.ToString("MM-dd-yyyy");
                    // The DOB value is a 10-point run without bold.
                    paragraph.AppendText(labelMonth1).CharacterFormat.FontSize = 10;
                    }

                    // The heading for the rights list is bold with Multiple spacing and 5 points
                    // before.
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    textRange1 = paragraph.AppendText("Client's Rights regarding medical information: ");
                    textRange1.CharacterFormat.FontSize = 10;
                    textRange1.CharacterFormat.Bold = true;


                    // The five rights items use the Exactly rule, unlike the numbered items on
                    // page one, which use Multiple spacing. Each item is a plain paragraph with
                    // literal numbering.
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("   1. Client has the right to inspect and copy medical information that may be used to make decision about client care and services.");
                    // No text colour is set on these items, so they take the document's default
                    // colour instead of the explicit black used on page one.
                    text.CharacterFormat.FontSize = 10;
                    
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The sentence spans two source lines, and the agency name appears twice in
                    // it.
                    text = paragraph.AppendText("   2. If client feels that medical information that " + Date_Shifts.AgencyName[clientIndex]
                                     + " has about the client is incorrect or incomplete, client may ask " + Date_Shifts.AgencyName[clientIndex] + " to amend that information in writing.");
                    text.CharacterFormat.FontSize = 10;
                    
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The agency name is inserted once, partway through the second sentence.
                    text = paragraph.AppendText("   3. Client has the right to request an accounting of disclosures. This is a list of the disclosures that "
                                      + Date_Shifts.AgencyName[clientIndex] + " has made in regards to medical information about the client.");
                    text.CharacterFormat.FontSize = 10;
                    
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The three uses named here, treatment, payment and health care operations,
                    // are fixed text.
                    text = paragraph.AppendText("   4. Client has the right to restrict or limit which medical information "
                                     + Date_Shifts.AgencyName[clientIndex] + " uses or discloses about the client for treatment, payment or health care operations.");
                    text.CharacterFormat.FontSize = 10;
                    



                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // Item 5 is the last right; the complaints heading follows.
                    text = paragraph.AppendText("   5. Client has the right to request confidential communications.");
                    text.CharacterFormat.FontSize = 10;
                    

                    // This heading uses the Exactly rule with 5 points before, unlike the
                    // Multiple-spaced headings elsewhere.
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    text = paragraph.AppendText("Complaints");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.Bold = true;

                    // The complaint paragraph is created before the address loop below, and its
                    // text is appended only once the loop has settled on addressHIPAA.
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // Only the last address in the list survives this loop, so the complaint
                    // sentence quotes a single address. With no addresses, the sentence ends after
                    // "at ".
                    string addressHIPAA = "";
                     // A null address list leaves addressHIPAA empty.
                     if (data.agencyAddress != null)
                    {
                        foreach (var ag in data.agencyAddress)
                        {
                              string cName1 = ag.CompanyName;
                            string aName1 = ag.Address;
                            string adLine = ag.AddressLine;
                            string cityName = ag.City;
                            string stateName = ag.State;
                            string zipCode = ag.Zip;
                            string contactNo = ag.ContactNo;
                            // The string has the same layout as the footer lines, so the complaint
                            // sentence ends with the contact number after a newline character.
                            addressHIPAA = cName1 + " " + aName1 + " " + adLine + " " + cityName + ", " + stateName
                                                      + " " + zipCode + "\n" + contactNo;
                        }
                    }
                    // The whole complaint run, address included, is bold. The agency name is
                    // followed directly by " HIPAA officer", with no possessive.
                    text = paragraph.AppendText("If a client believes that his/her privacy rights have been violated, the client may file a complaint with " + Date_Shifts.AgencyName[clientIndex] + " HIPAA officer at " + addressHIPAA);
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.Bold = true;

                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // Bold heading with the Exactly rule and 5 points before, like the complaints
                    // heading.
                    text = paragraph.AppendText("Other uses of Medical Information:");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.Bold = true;

                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing = 0f;
                    // The agency name is the only variable part of this sentence.
                    text = paragraph.AppendText("Other uses and disclosures of medical information not covered by this notice or the laws that apply to "
                                     + Date_Shifts.AgencyName[clientIndex] + " will be made only with the client's specific written permission.");
                    text.CharacterFormat.FontSize = 10;
  
                    // The 25 points after this acknowledgement leave room for the signature row
                    // that follows.
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 7.73f;
					paragraph.ParagraphFormat.RightIndent = 7.73f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 5f;
					paragraph.ParagraphFormat.AfterSpacing =25f;
                    // The acknowledgement is fixed first-person text and does not vary by record.
                    text = paragraph.AppendText("My signature on this page and physical signature on the Document Confirmation page acknowledges that this document has been fully explained to me and that I have been given a copy of this document.");
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.Bold = true;


                        // Failures while fetching signatures are swallowed here. The notice is
                        // still produced without the client signature line rather than aborting,
                        // and whatever was appended before the failure stays in the paragraph.
                        try
                        {
                             // The client signature row is created inside the try and before any
                             // download, so it stays in the document even if an entry throws,
                             // possibly empty. It gets no indent or spacing settings of its own
                             // apart from the 25 points set when an image is drawn.
                             paragraph = section1.AddParagraph();

                             // A null signature list leaves this row empty, and the caption row
                             // below is still written.
                             if(data.signature!=null)
                            {foreach (GetSignatureListData signList in data.signature)
                    {
                    // Signature images are drawn only when flagPhysical is false. With
                    // flagPhysical true, the spot is left for a handwritten signature, but the
                    // date and name still print.
                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                    {
                        // The extra space above is added only when an image is drawn, so a
                        // physical-signature copy keeps the paragraph's default spacing.
                        paragraph.ParagraphFormat.BeforeSpacing = 25f;
                    // Each entry with a URL starts its own download through the shared client. A
                    // failing download throws into this block's catch and stops the remaining
                    // entries of this row.
                    Stream imageStream = await cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();

                    // The signature is drawn inline at 70 by 50 points, smaller than the logo, and
                    // without the behind-text wrapping used for the logos.
                    var picture = paragraph.AppendPicture(imageStream);
                    picture.Height = 50;
                    picture.Width = 70;
                    }
                    // Date and name are written only when signDate has text, so an entry with a
                    // signature image but no date shows only the image.
                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                    {
                                // An unparseable signDate throws into the catch below rather than
                                // into the record's catch. The record still completes, but later
                                // entries on this row are skipped.
                                DateTime dt1 = DateTime.Parse(signList.signDate);
                                var day = dt1.DayOfWeek;
                                // Uses the same hyphenated month-day-year format as the dates
                                // above.
                                var labelMonth1 = dt1.ToString("MM-dd-yyyy");

                               // The date and name columns line up with the 300-point tab used by
                               // the caption row below. The trailing spaces after the two tabs
                               // push the name under "Client Name".
                               paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                        // Every signature entry appends to the same paragraph, so several entries
                        // end up side by side on one line.
                        paragraph.AppendText("\t" + labelMonth1 + "\t\t                " + data.LastName + ", " + data.FirstName).CharacterFormat.FontSize = 10;
                    }

                    }
                            }

                    }
                        catch (Exception ex)
                        {

                        }
                    // Caption paragraph for the client row. The small negative right indent lets
                    // it run slightly past the right margin, and the 25 points after it separate
                    // it from the nurse row.
                    paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 3.4f;
					paragraph.ParagraphFormat.RightIndent = -0.85f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 11f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 25f;
					// The 300-point right tab is added here too, so the tab characters in the
					// caption land on the same stop as those in the signature row above.
					paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The caption row repeats the same tab layout as the signature row above it,
                    // so the labels sit under the date and name.
                    text = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                    // The caption is 10-point and bold, unlike the plain date and name text above
                    // it.
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.Bold = true;

                    // Holds the designation of the last signature entry. It stays empty if there
                    // are no entries, in which case the caption below reads " Signature" with no
                    // title.
                    string designation="";
                    // Nurse-row failures are caught separately from client-row failures, so an
                    // exception in the client row does not stop this row from being attempted.
                    try {
                             // The nurse row has its own settings, a 5.4-point left indent and
                             // exact 12.96-point line spacing, while the client row sets none of
                             // these.
                             paragraph = section1.AddParagraph();
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
                paragraph.ParagraphFormat.LeftIndent = 5.4f;
                paragraph.ParagraphFormat.RightIndent = -0.85f;
                paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                paragraph.ParagraphFormat.BeforeSpacing = 10f;
                paragraph.ParagraphFormat.AfterSpacing = 0f;

                             // With a null signature list, designation stays empty and no nurse
                             // text or image is added.
                             if(data.signature!=null)
                            {foreach (GetSignatureListData signList in data.signature)
                    {
                         // designation is assigned before any image or date work, so even an entry
                         // that throws later has already set it.
                         designation = signList.designation;
                    // Nurse images follow the same flagPhysical rule as the client images.
                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                    {
                    // The nurse signature is downloaded through the same shared client as the logo
                    // and the client signature.
                    Stream imageStream = await cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();

                    // Several entries with nurse URLs place their images side by side in this one
                    // paragraph, each at 70 by 50 points.
                    var picture = paragraph.AppendPicture(imageStream);
                    picture.Height = 50;
                    picture.Width = 70;
                    }
                    // The nurse line depends on nurseName; a blank signDate prints the name with
                    // an empty date. An entry with an unreadable date throws, and the catch below
                    // drops the rest of the nurse line.
                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                    {
                                var labelMonth1 = string.IsNullOrWhiteSpace(signList.signDate) ? "" : DateTime.Parse(signList.signDate).ToString("MM-dd-yyyy");
                               // The tab stop is added before each entry's text is appended to
                               // this shared row.
                               paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                        // Each entry's text starts with a tab, so the date goes to the 300-point
                        // stop and the nurse name follows after two more tabs and padding spaces,
                        // in the same layout as the client row.
                        paragraph.AppendText("\t" + labelMonth1 + "\t\t                " + signList.nurseName).CharacterFormat.FontSize = 10;
                    }

                    }
                            }

                    }
                        catch (Exception ex)
                        {

                        }

                         // Caption for the nurse row, using the same 300-point tab layout as the
                         // client caption.
                         paragraph = section1.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
					paragraph.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.Level10;
					paragraph.ParagraphFormat.LeftIndent = 3.4f;
					paragraph.ParagraphFormat.RightIndent = -0.85f;
					paragraph.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
					paragraph.ParagraphFormat.LineSpacing = 12.96f;
					paragraph.ParagraphFormat.BeforeSpacing = 2f;
					paragraph.ParagraphFormat.AfterSpacing = 2f;
					// The small negative first-line indent pulls the caption's first line slightly
					// left of the paragraph's indent.
					paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
					paragraph.ParagraphFormat.Tabs.AddTab(300, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                    // The designation fills both the signature label and the name column. Example:
                    // with designation "RN" the caption reads "RN Signature", then "Date Signed",
                    // then "RN".
                    text = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                    text.CharacterFormat.FontSize = 10;
                    text.CharacterFormat.Bold = true;
                    // An empty paragraph is added after the caption as the last body paragraph of
                    // the second section.
                    paragraph = section1.AddParagraph();
                    // This is the second section's own footer. It gets the same address lines as
                    // section one, so both pages carry the agency details.
                    paragraph = section1.HeadersFooters.Footer.AddParagraph();
					paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                    // The same address loop as in the first footer runs again, so both footers
                    // show identical text. A null list leaves this footer empty too.
                    if (data.agencyAddress != null)
                    {
                        foreach (var ag1 in data.agencyAddress)
                        {
                              string cName1 = ag1.CompanyName;
                            string aName1 = ag1.Address;
                            string adLine = ag1.AddressLine;
                            string cityName = ag1.City;
                            string stateName = ag1.State;
                            string zipCode = ag1.Zip;
                            string contactNo = ag1.ContactNo;

                            // Each entry is appended as its own 10-point run, in the same layout
                            // as the first footer.
                            paragraph.AppendText(cName1 + " " + aName1 + " " + adLine + " " + cityName + ", " + stateName
                                                      + " " + zipCode + "\n" + contactNo).CharacterFormat.FontSize = 10;
                        }
                    }
                    //Instantiation of DocIORenderer for Word to PDF conversion
                    DocIORenderer render = new DocIORenderer();
                    //Converts Word document into PDF document
                    PdfDocument pdfDocument = render.ConvertToPDF(wordDocument);
                    //Releases the resources used by DocIORenderer
                    render.Dispose();
                    //Dispose the document.
                    wordDocument.Dispose();
                    //Saves the PDF file
                    pdfDocument.Save(stream);
                    // The stream is rewound so the save service reads the PDF from its first byte.
                    // Otherwise it would read from the end and get nothing.
                    stream.Position = 0;
                    //Close the document.
                    pdfDocument.Close();

                    // Every record is saved under the same file name, so each save may replace the
                    // previous one on the device. The stored name is looked up afterward instead
                    // of reusing this one.
                    await DependencyService.Get<ISave>().Save("HIPAA_Notice.pdf", "application/pdf", stream);

                    // Get_PDFFileStream is awaited for a string naming the stored PDF. That
                    // string, not the name passed to Save, becomes the last part of the link.
                    string newFileName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("HIPAA_Notice.pdf");

                    // The public link is the media base followed by whatever name the file store
                    // returns for the saved PDF.
                    string strMedia1 = "https://storage.example/media/" + newFileName;
                
                    // A new poster is created for each record with the instance's clientIndex, so
                    // every record in the batch posts against the same client index.
                    PostPdfOnDashboard postPdf = new PostPdfOnDashboard(this.clientIndex);
                    // The dashboard name combines a prefix with Settings.AssessmentDate, not the
                    // record's own dates, so all records in one run share the same dashboard name.
                    // This call is not awaited.
                    postPdf.uploadPDFUrl(strMedia1, "HIPAA_Notice_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                    catch (Exception recordEx)
                    {
                        // The exception is recorded instead of rethrown, which lets the foreach go
                        // on to the next record.
                        failures.Add(recordEx);
                    }
                    }
                
                }
                // The aggregate is thrown inside the outer try, so the handler below catches and
                // tracks it before it reaches the caller. Example: if two of five records fail,
                // InnerExceptions holds two exceptions and one analytics event covers the whole
                // batch.
                if (failures.Count > 0)
                    throw new AggregateException(failures);
            }
            catch (Exception e)
            {
                // Exceptions are recorded as an analytics "Exception" event keyed by the user
                // email. They are then rethrown, so callers can tell a failed run from a
                // successful one.
                Segment.Client _client = Analytics.Client;
                // The user email serves both as the tracked user id and as a property value.
                string id = Utils.Settings.Email;
                string eventName = "Exception";
                // Only the caught exception's message and stack trace are sent. For an aggregate,
                // the inner exceptions' own stack traces are not added to these properties.
                Properties properties = new Properties()
                          {
                           { "User Email",Utils.Settings.Email},
                            { "Exception Message", e.Message},
                              { "Exception ", e.StackTrace},
                              { "Exception Class", "Hippa_Report/Hippa_Report"}
                              };
                                   // Track is called once per failed run, with the event name and
                                   // properties built above.
                                   _client.Track(id, eventName, properties);
                // The bare throw rethrows the same exception object with its original stack trace,
                // so callers can read InnerExceptions to see which records failed.
                throw;
                
            }
            }
        
       
    }
}
