/*
 * Builds a client's rights statement as a PDF for each entry of the list it is given, using
 * Syncfusion DocIO to lay out a Word document in memory and DocIORenderer to convert it. Each
 * document holds an optional logo, the client's name and birth date, a hand-numbered list of
 * rights with the agency name inserted, a centered state authority contact block, a footer of
 * agency addresses, and client and nurse signature rows. The constructor only stores four
 * settings, and ClientRightReport reads them for every entry, so all entries of one call share the
 * same agency index, signature-image rule and upload identifiers. For each PDF, the method hands
 * the bytes to the platform ISave service, looks up the stored name through IFileStore, and passes
 * a URL built from that name to PostPdfOnDashboard. The code drops errors inside the two signature
 * blocks and keeps rendering. Any other error stops the loop and is sent to Segment analytics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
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
    /// <summary>
    /// Prints the client's rights statement for the client at clientIndex. flagPhysical leaves
    /// signature images out, and strReportId and isClientReport are passed on to the dashboard
    /// upload.
    /// </summary>
    public class ClientsRight
    {
        /// <summary>
        /// This value has two uses for each entry. It is the index into Date_Shifts.AgencyName for
        /// every agency name in the body text, and it is the constructor argument to
        /// PostPdfOnDashboard. It never changes after construction, so every entry of one call
        /// prints the same agency name.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// Both signature loops read this flag. It suppresses only the picture downloads, not the
        /// date, name or label rows. It applies to every entry of every call on this instance.
        /// </summary>
        private bool flagPhysical;
        /// <summary>
        /// The document-building code never reads this field. It is only passed on to uploadPDFUrl
        /// together with strReportId.
        /// </summary>
        private bool isClientReport;
        /// <summary>
        /// The empty default never survives construction, because the constructor assigns the
        /// argument unconditionally. A null argument therefore reaches uploadPDFUrl as null.
        /// </summary>
        private string strReportId = "";
        /// <summary>
        /// The constructor only stores its arguments. No download, rendering or upload happens
        /// until ClientRightReport runs, and the same instance can run it again with the same
        /// settings.
        /// </summary>
        public ClientsRight(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;

        }
        /// <summary>
        /// Builds, saves and posts one PDF for each entry in dataList, in list order. A null list
        /// does nothing. An exception outside the two signature blocks ends the whole loop and is
        /// sent to analytics. Entries finished before it stay saved and posted, and later entries
        /// are never built.
        /// </summary>
        public async Task ClientRightReport(List<GetAdvanceDirList> dataList)
        {
            // This try covers the entire loop rather than each entry. After a throw, no later
            // entry gets a document, a saved file or an upload call.
            try
            {

                // An empty list also passes this check. The loop then runs zero times, and the
                // method returns without touching the save or file services.
                if (dataList != null)
                {

                    // Entries share nothing except the four instance fields and the fixed output
                    // file name. The stream, document, HttpClient and designation are all created
                    // fresh inside the loop.
                    foreach (var obj in dataList)
                    {
                        // A fresh stream for each entry. It is filled from the rendered PDF and
                        // handed to the save service.
                        MemoryStream stream = new MemoryStream();
                        // This iteration owns the document and disposes it right after the
                        // conversion to PDF, so nothing may touch it once rendering starts.
                        WordDocument document = new WordDocument();
                        // EnsureMinimal creates the first section and paragraph, so LastSection is
                        // non-null for the page setup below.
                        document.EnsureMinimal();
                        // Margins are in points, and the same 15 applies to the top, bottom, left
                        // and right edges.
                        document.LastSection.PageSetup.Margins.All = 15;
                        document.LastSection.PageSetup.PageSize = PageSize.A4;


                        // Only this one section is ever used. Every body paragraph, the footer and
                        // the page numbers all belong to this object.
                        WSection section = document.LastSection;

                        // Together with RestartPageNumbering below, this makes numbering begin at
                        // 1 on the first page of this document.
                        section.PageSetup.PageStartingNumber = 1;

                        // Centered page numbers start at 1 and restart in this section, so each
                        // client's PDF counts its own pages.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Center);

                        section.PageSetup.RestartPageNumbering = true;
                        // The first body paragraph holds only the logo. The title starts in a new
                        // paragraph after it.
                        IWParagraph paragraph = section.AddParagraph();
                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;

                        // One client is shared by the logo and signature downloads for this entry.
                        HttpClient cl = new HttpClient();


                        // The logo is fetched only when a URL is present. Otherwise the first
                        // paragraph stays empty.
                        if (!string.IsNullOrWhiteSpace(obj.LogoImage))
                        {
                            // The code waits for GetAsync through Result and passes the content
                            // stream straight to AppendPicture. Any exception from the request or
                            // from reading the picture falls outside the two inner try blocks, so
                            // it ends processing of this entry and every later one.
                            var ms = await (cl.GetAsync(obj.LogoImage).Result.Content.ReadAsStreamAsync());

                            IWPicture picture = paragraph.AppendPicture(ms);
                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Left;
                            // Height and width are both fixed, so the logo is drawn at 80 by 60
                            // points whatever its own shape. A square source image comes out wider
                            // than it is tall.
                            picture.Height = 60;
                            picture.Width = 80;
                            // Square wrapping lets the following text flow beside the logo instead
                            // of below it.
                            picture.TextWrappingStyle = TextWrappingStyle.Square;
                        }


                        // From here on, each block follows the same pattern: add a new body
                        // paragraph, set its format, then append one or more text runs.
                        // Reassigning the paragraph variable leaves the logo paragraph unchanged.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        IWTextRange text = paragraph.AppendText("Statement of Client's Rights");
                        // At 15pt, the title is the largest text in the document. Every other run
                        // is 8pt or 10pt.
                        text.CharacterFormat.FontSize = 15f;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        // BodyText keeps the paragraph at body level rather than at a heading
                        // outline level.
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                        // The name line and all the rights paragraphs reuse these 7.73pt indents
                        // on both sides, so the text block stays aligned down the page.
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        // At 30pt, this before spacing is the largest gap in the body and
                        // separates the title from the client details. The 5pt after it keeps the
                        // next line close.
                        paragraph.ParagraphFormat.BeforeSpacing = 30;
                        paragraph.ParagraphFormat.AfterSpacing = 5;
                        // A right-aligned tab at 300pt, used by the "\t\t DOB: " run below to push
                        // the date of birth to the right.
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // The label run is 8pt bold and the name run is 10pt regular, so label and
                        // value differ in both size and weight.
                        text = paragraph.AppendText("Client Name: ");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;
                        // The name is printed only when FirstName is non-blank. A record with only
                        // LastName shows the label with no name.
                        if (!string.IsNullOrWhiteSpace(obj.FirstName))
                        {
                            // This prints LastName, a comma and a space, then FirstName. For
                            // example, FirstName Ann and LastName Lee give "Lee, Ann". A null
                            // LastName concatenates as empty text and gives ", Ann".
                            paragraph.AppendText(obj.LastName + ", " + obj.FirstName).CharacterFormat.FontSize = 10;
                        }

                        // This run is appended whether or not a name was printed, so the DOB label
                        // always appears on this line.
                        text = paragraph.AppendText("\t\t DOB: ");
                        text.CharacterFormat.Bold = true;
                        text.CharacterFormat.FontSize = 10;

                        // With a blank dOB, the label stays on the line with no value after it.
                        // Nothing else in the document depends on the parsed date.
                        if (!string.IsNullOrWhiteSpace(obj.dOB))
                        {
                            // DateTime.Parse throws on text it cannot read. That throw reaches the
                            // outer catch, which abandons this entry and every entry after it.
                            var dt = DateTime.Parse(obj.dOB);

                            dt.DayOfWeek.ToString();
                            // Month first with dashes, for example 3 July 1950 becomes
                            // "07-03-1950".
                            string MonthFirstOrYear = dt.ToString("MM-dd-yyyy");

                            paragraph.AppendText(MonthFirstOrYear).CharacterFormat.FontSize = 10;
                        }
                        // This is the intro line to the rights list, centered and bold. It has
                        // only 2pt before it because the 5pt after the name line already separates
                        // them.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // AgencyName is indexed by clientIndex. An index outside its range throws,
                        // which ends the whole loop through the outer catch.
                        text = paragraph.AppendText("All clients admitted to " + Date_Shifts.AgencyName[clientIndex] + " have the following rights:");
                        // At 10pt bold, the intro is larger than the 8pt rights that follow, so it
                        // reads as a heading for the list.
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        // Every numbered right below is its own paragraph with identical settings:
                        // left alignment, 7.73pt indents, Exactly line spacing, 2pt before, 0
                        // after, and 8pt black text. A change to the list style has to be repeated
                        // in each block.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // The numbers are typed into the strings rather than produced by a list
                        // style. Adding or removing a right means renumbering the later strings by
                        // hand.
                        text = paragraph.AppendText("1. The right of access to accurate and easy to understand information.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // Long rights rely on wrapping within their own paragraph. None of these
                        // strings contains a manual line break.
                        text = paragraph.AppendText("2. The right to be treated as an adult with respect, consideration and dignity including privacy in treatment and in care of personal needs.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("3. The right to voice grievances and complaints regarding treatment or care that furnished or not furnished without fear of retaliation, discrimination, coercion or reprisal.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("4. The right to a choice of approved service provider(s).");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("5. The right to accept or refuse services.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // Right 6 ends with a colon and is followed by sub-items a to e, each in
                        // its own paragraph.
                        text = paragraph.AppendText("6. The right to self-determination, including the opportunity to:");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // The sub-items are indented by three leading spaces inside the text, not
                        // by a larger LeftIndent. They therefore share the 7.73pt paragraph indent
                        // with the numbered rights.
                        text = paragraph.AppendText("   a. Participate in preparing the care plan and any changes in the plan.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("   b. Decide whether or not to participate in any given activity.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("   c. Be involved to the extent possible in program planning and operation.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("   d. Refuse care and be informed of the consequences of refusal.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("   e. End participation in services at any time.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // Numbering resumes at 7 after the five sub-items of right 6.
                        text = paragraph.AppendText("7. The right to be fully informed, at the time of admission, of care plan, services, related charges and any changes in the service plan.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("8. The right to be advised in advance of the provider(s) who will furnish care and the frequency and duration of visits ordered or requested.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("9. The right to have property and residence treated with respect.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("10. The right to participate in a program of services designed to encourage independence, learning, growth and awareness of constructive ways to develop one's interests and talents.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("11. The right to be cared for in an atmosphere of sincere interest and concern in which needed support and services are provided.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("12. The right to a safe, secure and clean environment.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("13. The right to communicate with others and to be understood by others to the extent of the client's capability.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("14. The right to confidential treatment of all information, including information in client's record.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("15. The right to requirement for written consent for release of information to person's not authorized under the law to receive that information.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("16. The right to receive services in accordance with the current care plan.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("17. The right to be informed of the name, business telephone number and business address of the person supervising the services and how to contact that person.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("18. The right to be fully and promptly informed of any cost share liability and the consequences if any cost share is not paid.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // Right 19 refers to the state licensing authority whose contact block is
                        // printed as centered lines after right 26.
                        text = paragraph.AppendText("19. The right to receive a written notice of the address and telephone number of the state licensing authority, the Department of Community Health, which further explains that the department is charged with the responsibility of licensing the provider and investigating client complaints, which appear to violate licensing regulations.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // The agency name is inserted five times into this one right. Every
                        // reference uses the same clientIndex entry.
                        text = paragraph.AppendText("20. The right to obtain a copy of "+Date_Shifts.AgencyName[clientIndex]+" most recent completed report of licensure inspection from "+Date_Shifts.AgencyName[clientIndex]+" upon written request. "+Date_Shifts.AgencyName[clientIndex]+" is not required to release the report of licensure inspection until "+Date_Shifts.AgencyName[clientIndex]+" has had an opportunity to file a written plan of correction for the violations, if any, identified. "+Date_Shifts.AgencyName[clientIndex]+" reserves the right to charge a nominal fee for copying.");
                        // Even with five agency name insertions, this stays one paragraph at the
                        // same 8pt size as the other rights.
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("21. The right to review client's record upon request.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("22. The right to receive adequate and appropriate care and services without discrimination.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("23. The right to be free from mental, verbal, sexual and physical abuse, neglect, exploitation, isolation, excessive medication, corporal or unusual punishment, including interference with daily functions of living.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        text = paragraph.AppendText("24. The right to be free from chemical or physical restraints.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // Right 25 holds two sentences in one string, separated by two spaces, so
                        // they wrap as one paragraph.
                        text = paragraph.AppendText("25. The right to be informed of the complaint procedures and the right to submit complaints without fear of discrimination or retaliation and to have them investigated by the provider within a reasonable period of time.  The complaint procedure provided shall include the name, business address and telephone number of the person designated by the provider to handle complaints and questions.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // Right 26 is the last numbered item. The next block switches to the
                        // centered contact lines.
                        text = paragraph.AppendText("26. The right to be fully informed, as evidenced by the client's written acknowledgement of these rights, of all rules and regulations regarding client conduct and responsibilities.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        // The state authority contact block is centered, bold and 8pt. Each line
                        // is its own paragraph so the lines stay separate.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        // These contact paragraphs set no indents and no before or after spacing,
                        // so they use the document defaults rather than the 7.73pt indents of the
                        // rights list.
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        text = paragraph.AppendText("Department of Community Health");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        text = paragraph.AppendText("Healthcare Facility Regulation Division");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        text = paragraph.AppendText("Healthcare Section");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        // The address, phone and fax lines are literal text. Each is a separate
                        // paragraph, so editing one line does not affect the others.
                        text = paragraph.AppendText("Two Peachtree Street NW Suite 31");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        text = paragraph.AppendText("Atlanta, GA 30303-3142");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        text = paragraph.AppendText("Phone# (404)-657-5850");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        text = paragraph.AppendText("Complaints Only: (404)-657-5728 or 1-800-878-6442");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        text = paragraph.AppendText("Fax: 404-657-8934");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        // This is the last body paragraph before the footer is built. Building the
                        // footer does not change where later body paragraphs go.
                        text = paragraph.AppendText("To report abuse of elder persons or adults with disabilities call: Phone # 856-552-4464");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;
                        text.CharacterFormat.Bold = true;



                        // Footer text repeats on every page. All agency address entries are
                        // appended into one footer paragraph, each with a line break before its
                        // contact number.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // A null or empty agencyAddress leaves the footer paragraph with no text.
                        if (obj.agencyAddress != null)
                        {
                            // No separator follows ContactNo. With two entries, the second entry's
                            // CompanyName starts on the same line as the first entry's contact
                            // number.
                            foreach (GetAgencyAddressData agencyData in obj.agencyAddress)
                            {
                                // Null fields concatenate as empty text but keep their spaces and
                                // comma. For example, a null AddressLine leaves two spaces between
                                // Address and City.
                                paragraph.AppendText(agencyData.CompanyName + " " + agencyData.Address + " " + agencyData.AddressLine + " " + agencyData.City + ", " + agencyData.State + " " + agencyData.Zip + "\n" + agencyData.ContactNo).CharacterFormat.FontSize = 10;
                            }
                        }
                        // Paragraphs[0] is the paragraph just added above, so it always exists at
                        // this point.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Back in the body, section.AddParagraph appends after the last contact
                        // line, whatever was added to the footer in between.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                        paragraph.ParagraphFormat.LeftIndent = (float)7.73;
                        paragraph.ParagraphFormat.RightIndent = (float)7.73;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        // The 2pt after spacing keeps the acknowledgement close to the client
                        // signature paragraph below.
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        // Acknowledgement text printed above the signature rows.
                        text = paragraph.AppendText("Digital signature below and physical signature on the Document Confirmation page indicates acceptance by client of the full two page Statement of Client's Rights.");
                        text.CharacterFormat.FontSize = 8;
                        text.CharacterFormat.TextColor = Color.Black;

                        // Any exception in the client signature block is dropped. Whatever was
                        // appended before the failure stays, and rendering goes on with the rest
                        // of the page.
                        try
                        {
                            // Every client signature entry goes into this one paragraph, so
                            // several entries run on in sequence rather than on separate lines.
                            paragraph = section.AddParagraph();
                            // When signature is null, this paragraph is still added. It stays
                            // empty but still takes one line above the client label row.
                            if (obj.signature != null)
                            {
                                // A throw for one entry jumps past the rest of the loop, so
                                // entries after it add neither images nor dates.
                                foreach (GetSignatureListData signList in obj.signature)
                                {

                                    // When flagPhysical is true the signature image is left out,
                                    // since the paper copy is signed by hand. The date and name
                                    // line below is still printed.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        // Extra space above the image applies only when an image
                                        // is added. Without one, the date line sits close to the
                                        // acknowledgement text.
                                        paragraph.ParagraphFormat.BeforeSpacing = 25;
                                        // This download uses the HttpClient created for the logo.
                                        // The picture goes into the shared paragraph, so the date
                                        // text for the same entry follows it in that paragraph.
                                        var ms = await (cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync());
                                        IWPicture picture = paragraph.AppendPicture(ms);
                                        // At 50 by 70 points, the client signature is smaller than
                                        // the logo. The nurse image below uses the same size, so
                                        // the two signature rows match.
                                        picture.Height = 50;
                                        picture.Width = 70;

                                    }

                                    // The client date and name are one text run guarded only by
                                    // signDate. A blank signDate therefore leaves the client name
                                    // off this row as well.
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        // DateTime.Parse reads the string using the current
                                        // culture. The result is then reformatted to month, day
                                        // and year, as on the name line above.
                                        var dt = DateTime.Parse(signList.signDate);
                                        dt.DayOfWeek.ToString();
                                        string MonthFirstOrYear = dt.ToString("MM-dd-yyyy");

                                        // The right tab at 300pt matches the tab on the label row
                                        // below, so the date lines up under "Date Signed".
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                                        // The tabs and the run of spaces are chosen to line up
                                        // with the label row at "Client/Representative Signature
                                        // \tDate Signed \t\t                Client Name". Change
                                        // them together.
                                        paragraph.AppendText("\t" + MonthFirstOrYear + "\t\t                " + obj.LastName + ", " + obj.FirstName).CharacterFormat.FontSize = 10;

                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // This is the label row for the client signature. As a separate paragraph
                        // after the signature content, it prints under the image and date line.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        // The signature label rows use smaller indents than the rights list, and a
                        // negative right indent, so the labels can reach past the right margin.
                        paragraph.ParagraphFormat.LeftIndent = (float)3.4;
                        paragraph.ParagraphFormat.RightIndent = (float)-0.85;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        // Exactly spacing fixes each line at 11pt whatever the font size.
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        // The 25pt after spacing is the gap between the client labels and the
                        // nurse signature row, which adds its own 20pt before.
                        paragraph.ParagraphFormat.AfterSpacing = 25;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                        // Label row printed under the client signature line. Its tab and spacing
                        // layout is shared with the date and name text appended above.
                        text = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        // The 10pt size matches the date and name text above, so the tab-aligned
                        // columns line up in both rows.
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;

                        // This is the nurse signature row. As with the client row, the images,
                        // dates and nurse names for every entry go into this one paragraph.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        // The 5.4pt left indent is 2pt more than the 3.4pt used on the label rows
                        // around it.
                        paragraph.ParagraphFormat.LeftIndent = (float)5.4;
                        paragraph.ParagraphFormat.RightIndent = (float)-0.85;
                        // Unlike the label rows, the nurse signature line uses Multiple spacing,
                        // so 12.96 is read as a multiplier rather than a point height.
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = (float)12.960;
                        // This 20pt before spacing always applies, whereas the client row gets its
                        // 25pt only when a client image is drawn.
                        paragraph.ParagraphFormat.BeforeSpacing = 20;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // If several signature entries exist, the last one's designation wins.
                        // With no entries it stays empty, so the label below starts with "
                        // Signature".
                        string designation = "";
                        // If an entry throws inside this block, designation already holds that
                        // entry's value, because it is assigned first. The label row below uses
                        // that value.
                        try
                        {
                            if (obj.signature != null)
                            {
                                // The same signature list is walked a second time, this time
                                // reading the nurse fields of each entry.
                                foreach (GetSignatureListData signList in obj.signature)
                                {

                                    // Assigned before the null or blank checks, so a null
                                    // designation from the last entry leaves null here, and the
                                    // concatenation below prints it as empty text.
                                    designation = signList.designation;

                                    // Nurse signature images follow the same flagPhysical rule as
                                    // the client images.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        // This download uses the same shared HttpClient and the
                                        // same placement as the client image. The surrounding try
                                        // catches any failure, and the remaining entries are then
                                        // skipped.
                                        var ms = await (cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync());
                                        IWPicture picture = paragraph.AppendPicture(ms);
                                        picture.Height = 50;
                                        picture.Width = 70;

                                    }
                                    // A blank nurseName skips the date and name text for this
                                    // entry, even when signDate is filled in.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {

                                        // This reads signDate but is guarded only by nurseName. A
                                        // blank or unreadable signDate throws here, the catch
                                        // below drops the error, and any remaining signature
                                        // entries are skipped.
                                        var dt = DateTime.Parse(signList.signDate);
                                        dt.DayOfWeek.ToString();
                                        string MonthFirstOrYear = dt.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                                        // Same tab and space layout as the designation label row
                                        // below. Keep them aligned.
                                        paragraph.AppendText("\t" + MonthFirstOrYear + "\t\t                " + signList.nurseName).CharacterFormat.FontSize = 10;

                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // This is the designation label row, printed under the nurse signature
                        // row.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = (float)3.4;
                        paragraph.ParagraphFormat.RightIndent = (float)-0.85;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        // Under the Exactly rule, 12.96 is a fixed line height in points, whereas
                        // the same number on the nurse row above is read as a multiple.
                        paragraph.ParagraphFormat.LineSpacing = (float)12.960;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        // This row has 2pt after spacing, compared with 25pt after the client
                        // label row, so little space trails below this last line.
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        // A negative first line indent pulls the label's first line slightly left
                        // of the rest of the paragraph.
                        paragraph.ParagraphFormat.FirstLineIndent = (float)-0.566;
                        // For example, designation RN gives "RN Signature", then "Date Signed" at
                        // the tab, then RN again in the column where the client row shows "Client
                        // Name".
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);

                        // The designation comes from the last signature entry processed above.
                        text = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                        text.CharacterFormat.FontSize = 10;
                        text.CharacterFormat.Bold = true;

                        // The Word document is converted to PDF. The renderer and source document
                        // are disposed once the PDF exists, because only pdfDocument is used after
                        // this.
                        DocIORenderer renderer = new DocIORenderer();

                        // Conversion lays out the whole section, including the footer and page
                        // numbers, into PDF pages. Every change to the document has to happen
                        // before this line.
                        PdfDocument pdfDocument = renderer.ConvertToPDF(document);
                        renderer.Dispose();
                        document.Dispose();

                        // Save writes the PDF bytes into the MemoryStream and leaves its position
                        // at the end.
                        pdfDocument.Save(stream);
                        // Rewound so the save service reads the PDF from its first byte.
                        stream.Position = 0;
                        // Close comes after Save, so the bytes already written to the stream
                        // remain available to the save service.
                        pdfDocument.Close();

                        // Every entry is saved under the same file name, so each save replaces the
                        // previous client's file.
                        await DependencyService.Get<ISave>().Save("Client_Right.pdf", "application/pdf", stream);


                        // The stored file name is looked up after the save. The dashboard URL is
                        // built from it.
                        var fileName = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Client_Right.pdf");
                        // fileName is appended as it is to a fixed storage prefix. No encoding or
                        // separator is added.
                        var url = "https://storage.example/media/" + fileName;
                        // This is the same clientIndex used for every AgencyName lookup, so the
                        // upload and the printed agency name refer to the same index.
                        PostPdfOnDashboard postPdf = new PostPdfOnDashboard(clientIndex);
                        // The upload name uses Settings.AssessmentDate, so it is the same for
                        // every entry in the list.
                        postPdf.uploadPDFUrl(url, "Client_Right_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);

                    }


                }
            }
            catch (Exception ex)
            {
                // Only the message and stack trace are recorded. The entry that failed is not
                // identified.
                Analytics.Client.Track(Settings.Email, "Exception", new Properties()
                {
                    { "User Email", Settings.Email},
                    { "Exception Message", ex.Message },
                    { "Exception ", ex.StackTrace },
                    { "Exception Class", "ClientsRight/Print" }
                });

            }
        }
    }
}
