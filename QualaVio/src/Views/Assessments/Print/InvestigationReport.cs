/*
 * Builds one PDF per GetDischargePlanList entry for an investigation-of-complaints and personnel
 * code of ethics form, then saves it and hands it on for upload. For each entry a Syncfusion DocIO
 * Word document is laid out paragraph by paragraph: an optional logo, a title, the client name and
 * DOB line, the complaints text with the agency name and administrator contact, thirteen numbered
 * conduct rules, the client and staff signature blocks, and an agency address footer. The logo and
 * the signature images are fetched over HTTP from URLs in the data, and flagPhysical turns off
 * only the signature images. The document is converted to PDF in memory, written through platform
 * services resolved with DependencyService, and the resulting path is passed to PostPdfOnDashboard
 * with the report id. Any failure outside the two signature blocks is reported to Segment
 * analytics and stops the remaining entries.
 */
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using Segment.Model;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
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
    /// Holds the per-report settings passed to the constructor. Investigation_Report reads them for
    /// every entry it renders, so one instance renders a whole list for the same client index and
    /// report id.
    /// </summary>
    public class InvestigationReport
    {
        /// <summary>
        /// Report identifier handed unchanged to uploadPDFUrl for every PDF produced. It holds an
        /// empty string until the constructor assigns it.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// Index into Date_Shifts.AgencyName for each agency-name insertion in the body text, and
        /// also passed to PostPdfOnDashboard. An index outside that collection throws, and the
        /// outer catch then ends the whole run.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// When true, client and staff signature images are neither downloaded nor placed. The
        /// signature dates and names are still written, so only the text parts of both signature
        /// lines appear.
        /// </summary>
        bool flagPhysical;
        /// <summary>
        /// Passed through unchanged to uploadPDFUrl. Nothing in the rendering depends on it.
        /// </summary>
        bool isClientReport;
        /// <summary>
        /// Only stores the four values; no document or network work happens until
        /// Investigation_Report runs.
        /// </summary>
        public InvestigationReport(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }
        /// <summary>
        /// Renders, saves and uploads one PDF per list entry, in list order, awaiting each save
        /// before the next entry starts. A null list does nothing and an empty list loops zero
        /// times, so neither produces a file or an analytics event.
        /// </summary>
        public async Task Investigation_Report(List<GetDischargePlanList> dataList)
        {
            try
            {
                if (dataList != null)
                {
                    foreach (GetDischargePlanList data in dataList)
                    {
                        // A fresh stream and document per entry keep one client's content out of
                        // the next. The stream receives the finished PDF bytes near the end of the
                        // loop body.
                        MemoryStream stream = new MemoryStream();
                        WordDocument document = new WordDocument();
                        // EnsureMinimal gives the empty document one section with one paragraph,
                        // which makes LastSection non-null for the page setup below.
                        document.EnsureMinimal();
                        // Margins are in points. A4 is about 595 points wide, so 15-point margins
                        // leave roughly 565 points for content, enough for the 500-point tab stop
                        // used later.
                        document.LastSection.PageSetup.Margins.All = 15;
                        document.LastSection.PageSetup.PageSize = Syncfusion.DocIO.DLS.PageSize.A4;

                        IWSection section = document.LastSection;
                        // The logo goes into this first paragraph. When there is no logo it stays
                        // empty and only adds a blank line before the title.
                        IWParagraph paragraph = section.AddParagraph();

                        //Sets the margin of each section
                        section.PageSetup.Margins.All = 15;

                        //Sets page size for each section
                        section.PageSetup.PageSize = Syncfusion.DocIO.DLS.PageSize.A4;

                        //Inserts page number at bottom right corner of the page by setting this property as true
                        section.PageSetup.PageStartingNumber = 1;
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);

                        //Restarts the specified page number
                        section.PageSetup.RestartPageNumbering = true;

                        // One client per entry serves the logo and every signature download in
                        // this pass.
                        HttpClient httpClient = new HttpClient();

                        // The logo is optional: a null, empty or whitespace URL skips the download
                        // entirely.
                        if (!string.IsNullOrWhiteSpace(data.LogoImage))
                        {
                            // The response content is read as a stream and embedded directly. A
                            // failed request or an unreadable image throws here, and because this
                            // is outside the signature try blocks, the outer catch ends processing
                            // of all remaining entries.
                            var stream1 = await httpClient.GetAsync(data.LogoImage)
                          .Result.Content.ReadAsStreamAsync();

                            IWPicture pic = paragraph.AppendPicture(stream1);
                            pic.HorizontalAlignment = ShapeHorizontalAlignment.Left;

                            // A fixed 80 by 60 point box regardless of the source image's shape,
                            // so a logo with a different aspect ratio is stretched to fit.
                            pic.Height = 60f;
                            pic.Width = 80f;
                            // Square wrapping with left alignment lets the following title
                            // paragraph flow beside the logo rather than below it.
                            pic.TextWrappingStyle = TextWrappingStyle.Square;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        // The title uses 15-point bold, larger than the 13-point section headings
                        // further down.
                        IWTextRange txtRang1 = paragraph.AppendText("Investigation of Complaints & Personal Code of Ethics");
                        txtRang1.CharacterFormat.FontSize = 15;
                        txtRang1.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        // These indent, spacing and rule values recur on nearly every body
                        // paragraph. No shared style object is used, so changing the look
                        // consistently means editing each copy.
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        // 30 points before this line push the client details clear of the logo and
                        // title block.
                        paragraph.ParagraphFormat.BeforeSpacing = 30f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // A right-aligned tab stop at 300 points, which the tab characters in the
                        // DOB label below use to move that label toward the right of the line.
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);

                        IWTextRange txtRange1 = paragraph.AppendText("Client Name: ");
                        txtRange1.CharacterFormat.FontSize = 10;
                        txtRange1.CharacterFormat.TextColor = Color.Black;
                        txtRange1.CharacterFormat.Bold = true;

                        // Only FirstName is tested. With LastName L and FirstName F the text is
                        // "L, F"; a null LastName concatenates as empty, giving ", F"; a blank
                        // FirstName writes nothing, leaving the label alone.
                        if (!string.IsNullOrWhiteSpace(data.FirstName))
                        {
                            IWTextRange txtRange7 = paragraph.AppendText(data.LastName + ", " + data.FirstName);
                            txtRange7.CharacterFormat.FontSize = 10;
                        }

                        // Written even when the client name is missing, so the DOB label always
                        // follows the name label.
                        IWTextRange txtRangeDOB = paragraph.AppendText("\t\t DOB: ");
                        txtRangeDOB.CharacterFormat.Bold = true;
                        txtRangeDOB.CharacterFormat.FontSize = 10;

                        // DOB is optional: a blank value skips the date, but the label above
                        // stays.
                        if (!string.IsNullOrWhiteSpace(data.dOB))
                        {
                            // DateTime.Parse reads the string using the device's current culture.
                            // A FormatException goes to the outer catch and stops this entry and
                            // all later ones.
                            DateTime dt = DateTime.Parse(data.dOB);
                            DayOfWeek day = dt.DayOfWeek;
                            day.ToString();
                            // Renders as a two-digit month, two-digit day and four-digit year
                            // joined by hyphens, whatever layout the input string had.
                            var formatDt = dt.ToString("MM-dd-yyyy");

                            IWTextRange txtRange7 = paragraph.AppendText(formatDt);
                            txtRange7.CharacterFormat.FontSize = 10;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        // Headings use AtLeast line spacing so their 13-point text can grow the
                        // line beyond 11 points, while the body paragraphs below use Exactly.
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;

                        IWTextRange txtRange4 = paragraph.AppendText("Investigation of Complaints");
                        txtRange4.CharacterFormat.FontSize = 13;
                        txtRange4.CharacterFormat.TextColor = Color.Black;
                        txtRange4.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        // Exactly fixes every line of this long paragraph at 11 points. With
                        // 10-point text that keeps the block compact, but a larger font here would
                        // be clipped instead of expanding the line.
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;

                        string adminDetails = "";
                        // The administrator contact is built from the agency address list. A null
                        // list leaves adminDetails empty, so the "Administrator Contact :" label
                        // has nothing after it.
                        if (data.agencyAddress != null)
                        {
                            foreach (GetAgencyAddressData address in data.agencyAddress)
                            {
                                // Each pass replaces adminDetails instead of appending, so with
                                // several addresses only the last appears in the body text, while
                                // the footer below lists them all. Null parts concatenate as empty
                                // strings, leaving extra spaces but no exception.
                                adminDetails = address.CompanyName + " " + address.Address + " " + address.AddressLine + " " + address.City + ", " + address.State + " " + address.Zip + " " + address.ContactNo;
                            }
                        }

                        paragraph.ParagraphFormat.Tabs.AddTab(500f, TabJustification.Right, TabLeader.NoLeader);
                        // The agency name is read from Date_Shifts.AgencyName at clientIndex five
                        // times within this one text run. The administrator contact built above
                        // sits between the rights text and the response-time text.
                        IWTextRange txtRange5 = paragraph.AppendText("As a consumer receiving services from "+Date_Shifts.AgencyName[clientIndex]+", each client has the right to be informed of the complaint procedures and the right to submit complaints without fear of discrimination or retaliation and to have them investigated by "+ Date_Shifts.AgencyName[clientIndex] + " within a reasonable period of time. Client may register a complaint or grievance against " + Date_Shifts.AgencyName[clientIndex] + " or employee and may submit it to the Administrator of " + Date_Shifts.AgencyName[clientIndex] + ". \nAdministrator Contact : " + adminDetails + "\nAny complaint or grievance registered with "+ Date_Shifts.AgencyName[clientIndex] +" will be responded to within 24 hours and the client placing said complaint will be informed in writing as to a solution within 5 (five) business days. Client can call for information or questions about the provider concerning a violation of licensing requirements that was not resolved to the client's satisfaction by complaining to the provider. Every attempt will be made to arrive at a solution that will benefit the client. If, after all actions, the client is still not satisfied, the client can place their complaint to the Department of Community Health without reprisal or disruption of service.");
                        txtRange5.CharacterFormat.FontSize = 10;
                        txtRange5.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;

                        // The second section heading, formatted like the first: centered, 13-point
                        // bold, with 10 points above.
                        IWTextRange txtRange8 = paragraph.AppendText("Personnel Code of Ethics");
                        txtRange8.CharacterFormat.FontSize = 13;
                        txtRange8.CharacterFormat.TextColor = Color.Black;
                        txtRange8.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRange2 = paragraph.AppendText("Any employee of " + Date_Shifts.AgencyName[clientIndex] + " should not do any of the following. Please report to "+ Date_Shifts.AgencyName[clientIndex]+" any violations of this list.");
                        txtRange2.CharacterFormat.FontSize = 10;
                        txtRange2.CharacterFormat.TextColor = Color.Black;


                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // Each rule is a separate paragraph whose number is part of the literal
                        // text with leading spaces, not a Word numbered list. Inserting or
                        // removing a rule therefore means renumbering the following strings by
                        // hand. Each uses 2 points before and none after to keep the list tight.
                        IWTextRange txtRangeL1 = paragraph.AppendText("    1. Use a client's car or funds for personal reasons.");
                        txtRangeL1.CharacterFormat.FontSize = 10;
                        txtRangeL1.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRangeL12 = paragraph.AppendText("    2. Consume a client's food or beverages without direct permission from the client to do so.");
                        txtRangeL12.CharacterFormat.FontSize = 10;
                        txtRangeL12.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRangeL3 = paragraph.AppendText("    3. Use a client's telephone for personal reasons.");
                        txtRangeL3.CharacterFormat.FontSize = 10;
                        txtRangeL3.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRangeL4 = paragraph.AppendText("    4. Discuss religious/political topics, or personal employee issues with a client/family member.");
                        txtRangeL4.CharacterFormat.FontSize = 10;
                        txtRangeL4.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRangeL5 = paragraph.AppendText("    5. Accept gifts or financial gratuities from a client or family member.");
                        txtRangeL5.CharacterFormat.FontSize = 10;
                        txtRangeL5.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRangeL6 = paragraph.AppendText("    6. Lend or borrow any item or money to or from a client.");
                        txtRangeL6.CharacterFormat.FontSize = 10;
                        txtRangeL6.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRangeL7 = paragraph.AppendText("    7. Sell or buy gifts, food or other items to or from a client.");
                        txtRangeL7.CharacterFormat.FontSize = 10;
                        txtRangeL7.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRangeL9 = paragraph.AppendText("    8. Purchase anything for a client, except as required by the care plan.");
                        txtRangeL9.CharacterFormat.FontSize = 10;
                        txtRangeL9.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRangeL10 = paragraph.AppendText("    9. Bring outside visitors (i.e. children, friends, relative, pets, etc.) to the client's home.");
                        txtRangeL10.CharacterFormat.FontSize = 10;
                        txtRangeL10.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRange10 = paragraph.AppendText("    10. Smoke in the client's home or while on a shift for a client.");
                        txtRange10.CharacterFormat.FontSize = 10;
                        txtRange10.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRange11 = paragraph.AppendText("    11. Report for duty under the influence of alcohol or illegal substances.");
                        txtRange11.CharacterFormat.FontSize = 10;
                        txtRange11.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange txtRange12 = paragraph.AppendText("    12. Sleep in the client's home.");
                        txtRange12.CharacterFormat.FontSize = 10;
                        txtRange12.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        // The last rule carries 25 points after, separating the list from the
                        // signature area that starts next.
                        paragraph.ParagraphFormat.AfterSpacing = 25f;
                        IWTextRange txtRange13 = paragraph.AppendText("    13. Remain in the client's home after services are rendered or visit after scheduled services are over.");
                        txtRange13.CharacterFormat.FontSize = 10;
                        txtRange13.CharacterFormat.TextColor = Color.Black;

                        // Failures while fetching or placing client signatures are caught below
                        // and ignored, so the caption row and the rest of the document still
                        // render. Whatever was appended before the failure stays in the paragraph.
                        try
                        {
                            // Created before the null check, so even with no signatures this empty
                            // paragraph holds the space above the caption row.
                            paragraph = section.AddParagraph();
                            if (data.signature != null)
                            {
                                // Every signature entry appends into this same paragraph, so
                                // several entries put their images and date-and-name texts one
                                // after another in one paragraph rather than on separate lines.
                                foreach (GetSignatureListData signList in data.signature)
                                {
                                    // An image is placed only when a URL exists and flagPhysical
                                    // is false. The 25 points of space before are added only in
                                    // that case, so text-only signatures sit closer to the rule
                                    // list.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        paragraph.ParagraphFormat.BeforeSpacing = 25f;
                                        var stream1 = await httpClient.GetAsync(signList.ClientSignatureURL)
                                      .Result.Content.ReadAsStreamAsync();

                                        // A 70 by 50 point box, smaller than the logo; the staff
                                        // signature uses the same size.
                                        IWPicture pic = paragraph.AppendPicture(stream1);

                                        pic.Height = 50f;
                                        pic.Width = 70f;
                                   }
                                    // The date and client name are written only when signDate is
                                    // present, so an entry with an image but no date shows only
                                    // the image.
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        DateTime dt1 = DateTime.Parse(signList.signDate);
                                        DayOfWeek day1 = dt1.DayOfWeek;
                                        day1.ToString();
                                        var formatDt1 = dt1.ToString("MM-dd-yyyy");
                                        // Adds a 300-point right stop on each pass. The tab before
                                        // the date moves it to a stop, and the trailing tabs and
                                        // spaces push the client name further right, following the
                                        // layout of the caption row below.
                                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                                        // The name comes from the report data, not the signature
                                        // entry, so each entry repeats the same client name.
                                        IWTextRange txtRangesign = paragraph.AppendText("\t" + formatDt1 + "\t\t                " + data.LastName + ", " + data.FirstName);
                                        txtRangesign.CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {

                        }
                        // The caption row for the client block, placed after the signature values
                        // so the labels sit beneath them.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        // A negative right indent lets the caption reach slightly into the right
                        // margin.
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 25f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);

                        // Uses the same tab pattern as the signature text above (a tab, then two
                        // tabs plus spaces), so "Date Signed" and "Client Name" line up under the
                        // date and name.
                        IWTextRange txtRangeSign = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        txtRangeSign.CharacterFormat.FontSize = 10;
                        txtRangeSign.CharacterFormat.Bold = true;

                        // Filled from the signature entries inside the try below and read after it
                        // for the staff caption. It stays empty when there are no signatures or
                        // the block fails before reaching the loop.
                        string designation = "";
                        try
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 5.4f;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            // 12.96-point exact line spacing, slightly taller than the 11 used in
                            // the body.
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;

                            if (data.signature != null)
                            {
                                // The same single-paragraph layout as the client block, reading
                                // the nurse image and nurse name instead.
                                foreach (GetSignatureListData signList in data.signature)
                                {
                                    // Overwritten on each pass, so the caption uses the
                                    // designation of the last entry. A null designation
                                    // concatenates as empty in the caption.
                                    designation = signList.designation;
                                    // As with the client image, skipped when flagPhysical is true
                                    // or the URL is blank.
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                    {
                                        var stream1 = await httpClient.GetAsync(signList.NurseSignatureURL)
                                      .Result.Content.ReadAsStreamAsync();

                                        IWPicture pic = paragraph.AppendPicture(stream1);

                                        pic.Height = 50f;
                                        pic.Width = 70f;
                                    }
                                    // This branch runs whenever nurseName is present and then
                                    // parses signDate. If signDate is blank or unparseable, Parse
                                    // throws, the catch below absorbs it, and later entries in
                                    // this block are not processed.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        DateTime dt1 = DateTime.Parse(signList.signDate);
                                        DayOfWeek day1 = dt1.DayOfWeek;
                                        day1.ToString();
                                        var formatDt1 = dt1.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);
                                        IWTextRange txtRangesign = paragraph.AppendText("\t" + formatDt1 + "\t\t                " + signList.nurseName);
                                        txtRangesign.CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {

                        }
                        // The caption row for staff. Designation fills both the signature label
                        // and the name column label: designation D yields "D Signature", then
                        // "Date Signed", then "D".
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Right, TabLeader.NoLeader);

                        IWTextRange txtRangesign2 = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                        txtRangesign2.CharacterFormat.FontSize = 10;
                        txtRangesign2.CharacterFormat.Bold = true;


                        // The body gets one more empty paragraph. The variable is then reassigned
                        // to a new paragraph in the section footer, so the address text lands in
                        // the footer that repeats on every page of this section.
                        paragraph = section.AddParagraph();
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        if (data.agencyAddress != null)
                        {
                            // Unlike the body text, every address is appended here, one run per
                            // address in the same footer paragraph, with the contact number after
                            // a newline character.
                            foreach (GetAgencyAddressData address in data.agencyAddress)
                            {
                                IWTextRange txtRangeFooter = paragraph.AppendText(address.CompanyName + " " + address.Address + " " + address.AddressLine + " " + address.City + ", " + address.State + " " + address.Zip + "\n" + address.ContactNo);
                                txtRangeFooter.CharacterFormat.FontSize = 10;
                            }
                        }
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        //Converts i.e. MS Word to PDF
                        Syncfusion.DocIORenderer.DocIORenderer render = new Syncfusion.DocIORenderer.DocIORenderer();

                        // Conversion reads the finished Word document, so all content must be
                        // added before this call. The renderer and the document are disposed only
                        // after the PdfDocument exists.
                        PdfDocument pdfDocument = render.ConvertToPDF(document);
                        render.Dispose();

                        //Closes the instance of document objects.
                        document.Dispose();


                        // The PDF bytes go into the stream created at the start of this entry.
                        pdfDocument.Save(stream);

                        // Rewinding lets the save service read the whole PDF. Left at the end
                        // after Save, the stream would read as empty.
                        stream.Position = 0;
                        pdfDocument.Close();
                        // The platform save service is resolved through DependencyService and must
                        // be registered for the running platform. The file name is fixed, so every
                        // entry writes to the same name, and the next line reads back the file
                        // just written.
                        await DependencyService.Get<ISave>().Save("Investigation.pdf", "application/pdf", stream);
                        // Returns a path for the saved file under the same fixed name, which must
                        // match the name used in Save above.
                        string FilePath = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Investigation.pdf");
                        // The returned path is appended to a fixed base address to form the URL
                        // handed to the upload.
                        var Source = "https://mediastorage.example/media/" + FilePath;

                        // A new upload object is built per entry with the same client index. The
                        // upload name combines "Investigation_" with the Settings.AssessmentDate
                        // value read at the time of each call.
                        PostPdfOnDashboard post = new PostPdfOnDashboard(clientIndex);
                        post.uploadPDFUrl(Source, "Investigation_" + Settings.AssessmentDate+ ".pdf", strReportId, isClientReport);

                    }

                }
            }
            catch (Exception e)
            {
                // Errors from downloads, DOB parsing, agency-name lookup, conversion or saving all
                // end here, stopping the loop. The tracked event records the user email, the
                // message, the stack trace and a fixed class and method label.
                Analytics.Client.Track(Settings.Email, "Exception", new Properties { { "User Email", Settings.Email }, { "Exception Message", e.Message }, { "Exception ", e.StackTrace }, { "Exception Class", "InvestigationReport/Investigation_Report" } });
            }

        }
    }
}
