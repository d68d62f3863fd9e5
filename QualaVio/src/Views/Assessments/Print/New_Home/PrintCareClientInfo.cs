/*
 * Builds a client information form for each record passed to ClientInfoForm_Report, using
 * Syncfusion DocIO to lay out a Word document, then renders it to PDF and uploads it. The
 * constructor only stores the client index, report id and report-kind flag that the upload step
 * needs at the end of each record. Each record runs through fixed blocks in order: an optional
 * agency logo fetched over HTTP, the title, label/value rows, advance directives, emergency
 * contacts, a review block with signature lines and an agency footer. The logoImage field is
 * shared across records and across calls, so a record without agency details keeps whatever logo
 * address was stored last. Inside the loop, each record is rendered, saved through the platform
 * ISave service, looked up through IFileStore and posted to the dashboard, in that order.
 */
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Color = Syncfusion.Drawing.Color;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Syncfusion.Pdf;
using System.Net.Http;
using QualaVio.Interfaces;
using QualaVio.Utils;
using Syncfusion.DocIO;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print.New_Home
{
    /// <summary>
    /// Holds per-instance settings for one print run. The same instance can be reused for more
    /// calls, and logoImage then carries its value from one call into the next.
    /// </summary>
    public class PrintCareClientInfo
    {
        /// <summary>
        /// Report id handed unchanged to uploadPDFUrl for every generated form. It stays empty only
        /// until the constructor assigns it.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// Passed to the PostPdfOnDashboard constructor at the end of each record's loop pass. This
        /// class does no other arithmetic or lookup with it.
        /// </summary>
        private int clientIndex;
        bool flagPhysical;
        /// <summary>
        /// Forwarded as the last argument of uploadPDFUrl for every uploaded form.
        /// </summary>
        bool isClientReport;

        /// <summary>
        /// Logo address read by the logo block. It is set from the first agency at the start of a
        /// record and overwritten by each agency in the footer loop. It is never cleared between
        /// records, so a later record whose agencyDetails is null draws the last stored logo again.
        /// </summary>
        string logoImage = "";

        /// <summary>
        /// Only assigns the four arguments to fields, with no checks, so a null strReportId is
        /// stored and later passed on as null.
        /// </summary>
        public PrintCareClientInfo(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Each record becomes its own PDF, saved under the same fixed file name and then uploaded.
        /// Any exception that escapes the inner try blocks, such as an unparsable date, lands in
        /// the outer catch, ends the whole loop and is passed on to the caller. No form is produced
        /// for that record or for any record after it. A null list produces nothing.
        /// </summary>
        public async Task ClientInfoForm_Report(List<Models.Response.CareClientInfoForm> dataList)
        {
            // This try exists only so the catch at the end can rethrow. Records finished before a
            // failure have already been saved and uploaded, and are not rolled back.
            try
            {
                // An empty list passes this check and the loop body simply runs zero times, so no
                // file is written and nothing is uploaded.
                if (dataList != null)
                {
                    foreach (var report in dataList)
                    {
                        // A new stream is made for each record, so every upload carries only that
                        // record's PDF bytes, not bytes left over from an earlier record.
                        MemoryStream stream = new MemoryStream();
                        //New Word document is created
                        WordDocument wordDocument = new WordDocument();

                        //Adding new section to the Word document
                        wordDocument.EnsureMinimal();

                        // Margins of 15 points on every side and A4 paper are applied to the one
                        // section that EnsureMinimal created. Every paragraph below is added to
                        // this same section.
                        wordDocument.LastSection.PageSetup.Margins.All = 15;//pagemargin 
                        wordDocument.LastSection.PageSetup.PageSize = PageSize.A4;

                        //This finds the last section of the document.
                        WSection section = wordDocument.LastSection;

                        //This is for adding the page count on the footer.
                        section.PageSetup.PageStartingNumber = 1;
                        // Page numbers start at 1, use Arabic digits and are right aligned.
                        // RestartPageNumbering keeps the count from continuing from any earlier
                        // section.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        section.PageSetup.PageNumbers.NumberStyle = PageNumberStyle.Arabic;
                        section.PageSetup.RestartPageNumbering = true;

                        //To add spaces
                        IWParagraph paragraph = section.AddParagraph();

                        //Page Setup and Page size
                        section.PageSetup.Margins.All = 15;//pagemargin 
                        section.PageSetup.PageSize = PageSize.A4;

                        // A new client is created for each record and is used only to download the
                        // logo image.
                        HttpClient httpClient = new HttpClient();

                        // The inner try keeps a bad agency list from stopping the form. An empty
                        // agencyDetails list makes index 0 throw ArgumentOutOfRangeException; the
                        // empty catch swallows it, and logoImage keeps its earlier value.
                        try
                        {
                            if (report.agencyDetails != null)
                            {
                                // Only the first agency's logo is drawn at the top. The footer
                                // loop later reads every agency.
                                logoImage = report.agencyDetails[0].LogoImage;
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        // A blank or whitespace-only address skips the picture completely, and the
                        // spacer paragraph above stays empty.
                        if (!string.IsNullOrWhiteSpace(logoImage))
                        {
                            //Agency Logo code
                            Stream ms = await httpClient.GetAsync(logoImage).Result.Content.ReadAsStreamAsync();
                            // The response is taken with .Result, which waits synchronously for
                            // the headers, and the body stream is then awaited. A failed request
                            // throws outside any inner try, so it reaches the outer catch and ends
                            // the whole loop. The picture goes into the first spacer paragraph
                            // created just after the page setup.
                            var picture = paragraph.AppendPicture(ms);
                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                            // Height and width are set directly to fixed values of 60 and 80
                            // points, so every logo is drawn in the same box.
                            picture.Height = 60f;
                            picture.Width = 80f;
                            // Square wrapping together with centre alignment lets the title
                            // paragraph that follows flow around the picture, rather than be
                            // pushed below a separate image line.
                            picture.TextWrappingStyle = TextWrappingStyle.Square;
                        }

                        // A fresh paragraph holds the centred 15-point bold title, so the title
                        // does not pick up the logo paragraph's layout.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, TabJustification.Left, TabLeader.NoLeader);
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        var textRange = paragraph.AppendText("Client Information Form");
                        textRange.CharacterFormat.FontSize = 15;
                        textRange.CharacterFormat.Bold = true;

                        //First Section
                        paragraph = section.AddParagraph();
                        // Every label/value row below repeats this pattern: left alignment,
                        // 7.73-point side indents, exact line spacing, small before and after
                        // spacing, and a right-justified tab stop at 500 points.
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        // Marks the paragraph as body text, so it carries no heading outline level
                        // in the rendered output.
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                        //Left Indentation
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;

                        //Right Indentation
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        // With exact line spacing, every row keeps the same fixed line height
                        // whatever the mix of regular and bold runs on it.
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        //Before Paragraph Spacing
                        paragraph.ParagraphFormat.BeforeSpacing = 30f;

                        //After Paragraph Spacing
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        // The right-justified stop at 500 points is what the leading "\t" in a
                        // second label jumps to. Text after the tab ends at 500 points, so each
                        // row shows one pair on the left and one pair flush right.
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);

                        // DateTime.Parse uses the current culture. An unparsable value throws
                        // FormatException, and because no inner try surrounds it, the outer catch
                        // ends the loop for this record and all later ones. The format
                        // "MM-dd-yyyy" prints a two-digit month, a two-digit day and a four-digit
                        // year joined by hyphens.
                        if (!string.IsNullOrWhiteSpace(report.dateOfReferral))
                        {
                            paragraph.AppendText("Referral Date: ").CharacterFormat.FontSize = 10;
                            var finalDate = DateTime.Parse(report.dateOfReferral);
                            var changeDate = finalDate.ToString("MM-dd-yyyy");
                            var valueText = paragraph.AppendText(changeDate);
                            valueText.CharacterFormat.FontSize = 10;
                            valueText.CharacterFormat.Bold = true;
                        }

                        // The contact date always begins with a tab. When the referral date is
                        // blank, the contact date is still pushed to the right stop and the left
                        // side of the row stays empty.
                        if (!string.IsNullOrWhiteSpace(report.dateOfInitialContact))
                        {
                            paragraph.AppendText("\tContact Date: ").CharacterFormat.FontSize = 10;

                            var finalDate = DateTime.Parse(report.dateOfInitialContact);
                            var changeDate = finalDate.ToString("MM-dd-yyyy");
                            var valueText = paragraph.AppendText(changeDate);
                            valueText.CharacterFormat.FontSize = 10;
                            valueText.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);

                        // The admission date follows the same parse-and-reformat path as the
                        // referral date, so an unparsable value likewise ends the loop.
                        if (!string.IsNullOrWhiteSpace(report.dateOfAdmission))
                        {
                            paragraph.AppendText("Admission Date: ").CharacterFormat.FontSize = 10;

                            var finalDate = DateTime.Parse(report.dateOfAdmission);
                            var changeDate = finalDate.ToString("MM-dd-yyyy");
                            var valueText = paragraph.AppendText(changeDate);
                            valueText.CharacterFormat.FontSize = 10;
                            valueText.CharacterFormat.Bold = true;
                        }

                        // The discharge label is always printed. Its value is appended as stored,
                        // without parsing or reformatting, and "N/A" is written when the value is
                        // blank.
                        paragraph.AppendText("\tDischarge Date: ").CharacterFormat.FontSize = 10;

                        if (!string.IsNullOrWhiteSpace(report.dateOfDischarge))
                        {
                            paragraph.AppendText(report.dateOfDischarge).CharacterFormat.FontSize = 10;
                        }
                        else
                        {
                            paragraph.AppendText("N/A").CharacterFormat.FontSize = 10;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        // The 10-point gap before this row starts the personal-details group. An
                        // after spacing of 0 keeps it close to the address row that follows.
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);

                        // The "Client Name: " label is printed even when no name follows it.
                        var subCore1 = paragraph.AppendText("Client Name: ");
                        subCore1.CharacterFormat.FontSize = 10;
                        subCore1.CharacterFormat.TextColor = Color.Black;

                        // Only firstName is checked. A null lastName concatenates as an empty
                        // string, so a record with just a first name prints a leading comma and
                        // space before it.
                        if (!string.IsNullOrWhiteSpace(report.firstName))
                        {
                            var valueText = paragraph.AppendText(report.lastName + ", " + report.firstName);
                            valueText.CharacterFormat.FontSize = 10;
                            valueText.CharacterFormat.Bold = true;
                        }

                        // The same dOB string is read again for the age further down, with
                        // Convert.ToDateTime. Either parse can throw and end the loop.
                        if (!string.IsNullOrWhiteSpace(report.dOB))
                        {
                            paragraph.AppendText("\tDOB: ").CharacterFormat.FontSize = 10;

                            var finalDate = DateTime.Parse(report.dOB);
                            var changeDate = finalDate.ToString("MM-dd-yyyy");
                            var valueText = paragraph.AppendText(changeDate);
                            valueText.CharacterFormat.FontSize = 10;
                            valueText.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);

                        // The label and value are printed only when address is non-blank. A null
                        // addressline1 concatenates as empty, leaving a trailing space after the
                        // address.
                        if (!string.IsNullOrWhiteSpace(report.address))
                        {
                            var title2 = paragraph.AppendText("Address: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.address + " " + report.addressline1);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);

                        // City sits on the left and state after the tab on the right of the same
                        // row. When city is blank, the state still lands at the right stop.
                        if (!string.IsNullOrWhiteSpace(report.city))
                        {
                            var title2 = paragraph.AppendText("City: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.city);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        if (!string.IsNullOrWhiteSpace(report.state))
                        {
                            var title2 = paragraph.AppendText("\tState: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.state);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        // Zip gets its own paragraph only when present, and that paragraph has no
                        // tab stop. When the postal code is blank, no extra line is added at all.
                        if (!string.IsNullOrWhiteSpace(report.postalCode))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var title2 = paragraph.AppendText("Zip: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.postalCode);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                        // Home phone sits on the left and cell phone after the tab on the right.
                        // Each appears only when its value is non-blank.
                        if (!string.IsNullOrWhiteSpace(report.homePhone))
                        {
                            var title2 = paragraph.AppendText("Home Phone: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(string.Format("{0:(###) ###-####}", report.homePhone));
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        if (!string.IsNullOrWhiteSpace(report.mobileNumber))
                        {
                            var title2 = paragraph.AppendText("\tCell Phone#: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(string.Format("{0:(###) ###-####}", report.mobileNumber));
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                        // The Social Security number is printed exactly as stored in the record,
                        // with no masking or reformatting in this code.
                        if (!string.IsNullOrWhiteSpace(report.clientSSN))
                        {
                            var title2 = paragraph.AppendText("Social Security #: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.clientSSN);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        // This value is written as it arrives, with no mapping, so whatever text
                        // the record holds appears on the form.
                        if (!string.IsNullOrWhiteSpace(report.medicallyFrail))
                        {
                            var title2 = paragraph.AppendText("\tMedically Frail/Compromized: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.medicallyFrail);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                        // Gender sits on the left; the age computed from dOB goes at the right tab
                        // of the same row.
                        if (!string.IsNullOrWhiteSpace(report.gender))
                        {
                            var title2 = paragraph.AppendText("Gender: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.gender);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        if (!string.IsNullOrWhiteSpace(report.dOB))
                        {
                            // Convert.ToDateTime parses with the current culture, just like the
                            // DOB display above. So a value that passed there also passes here.
                            var Bdate = Convert.ToDateTime(report.dOB);

                            // The span is taken against the local current time, and only its
                            // whole-day count is used below.
                            var differ2 = DateTime.Now - Bdate;
                            // The whole-day count is laid onto the calendar from year 1. Adding
                            // 365 days reaches year 2, so the age is 1; adding 364 days stays in
                            // year 1, so the age is 0. A birth date later than now gives negative
                            // days, and AddDays below the minimum throws
                            // ArgumentOutOfRangeException, which ends the loop through the outer
                            // catch.
                            var age =
                                DateTime.MinValue.AddDays(differ2.Days).Year - 1;
                            var title2 = paragraph.AppendText("\tAge: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(age.ToString());
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        // The 10-point gap before this row opens the case-management group.
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                        // Office sits on the left and case manager name at the right tab. Either
                        // can be missing without affecting the other.
                        if (!string.IsNullOrWhiteSpace(report.caseManagementOffice))
                        {
                            var title2 = paragraph.AppendText("Case Management Office: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.caseManagementOffice);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        if (!string.IsNullOrWhiteSpace(report.externalCaseManagerName))
                        {
                            var title2 = paragraph.AppendText("\tCase Manager Name: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.externalCaseManagerName);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                        // The phone sits on the left and the fax at the right tab. The fax value
                        // is appended exactly as stored.
                        if (!string.IsNullOrWhiteSpace(report.externalCaseManagerPhoneNo))
                        {
                            var title2 = paragraph.AppendText("Case Manager Phone#: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(string.Format("{0:(###) ###-####}", report.externalCaseManagerPhoneNo));
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        if (!string.IsNullOrWhiteSpace(report.externalCaseManagerFaxNo))
                        {
                            var title2 = paragraph.AppendText("\tCase Manager Fax: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.externalCaseManagerFaxNo);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);

                        // The Medicaid number is printed on the left. The payer sources block
                        // below appends its text to this same paragraph, at the right tab.
                        if (!string.IsNullOrWhiteSpace(report.medicaidNumber))
                        {
                            var title2 = paragraph.AppendText("Medicaid #: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.medicaidNumber);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }


                        // This try covers only the payer block. A null entry inside payerIdList
                        // throws NullReferenceException while the names are being collected,
                        // before any text is appended, so the payer label is skipped and the rest
                        // of the form still renders.
                        try
                        {
                            // A null list prints nothing here. An empty list still prints the
                            // label with an empty value after it.
                            if (report.payerIdList != null)
                            {
                                List<string> payerList = new List<string>();
                                foreach (var payerData in report.payerIdList)
                                {
                                    payerList.Add(payerData.PayerName);
                                }

                                var title2 = paragraph.AppendText("\tPayer Source: ");
                                title2.CharacterFormat.FontSize = 10;
                                title2.CharacterFormat.TextColor = Color.Black;
                                // string.Join treats null names as empty strings. For example,
                                // payer names "A", null and "B" print as "A, , B".
                                var description = paragraph.AppendText(string.Join(", ", payerList));
                                description.CharacterFormat.FontSize = 10;
                                description.CharacterFormat.TextColor = Color.Black;
                                description.CharacterFormat.Bold = true;
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        // The 10-point gap before this row opens the program and billing group.
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                        if (!string.IsNullOrWhiteSpace(report.transportationProvider))
                        {
                            var title2 = paragraph.AppendText("Transportation Provider: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.transportationProvider);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        if (!string.IsNullOrWhiteSpace(report.medicaidProgram))
                        {
                            var title2 = paragraph.AppendText("\tMedicaid Program: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.medicaidProgram);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                        // The dollar sign belongs to the label, so the stored amount is appended
                        // after it without any number formatting.
                        if (!string.IsNullOrWhiteSpace(report.costShareAmount))
                        {
                            var title2 = paragraph.AppendText("Cost Share Amount: $");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.costShareAmount);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        if (!string.IsNullOrWhiteSpace(report.billingPriorAuth))
                        {
                            var title2 = paragraph.AppendText("\tBilling Prior Authorization: ");
                            title2.CharacterFormat.FontSize = 10;
                            title2.CharacterFormat.TextColor = Color.Black;
                            var description = paragraph.AppendText(report.billingPriorAuth);
                            description.CharacterFormat.FontSize = 10;
                            description.CharacterFormat.TextColor = Color.Black;
                            description.CharacterFormat.Bold = true;
                        }

                        // From Date gets its own paragraph only when present. The leading tab
                        // sends the label and value to the right-justified stop, so the whole pair
                        // ends at 500 points. An unparsable value is outside every inner try and
                        // ends the loop.
                        if (!string.IsNullOrWhiteSpace(report.fromDate))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                            var subCore4 = paragraph.AppendText("\tFrom Date: ");
                            subCore4.CharacterFormat.FontSize = 10;
                            subCore4.CharacterFormat.TextColor = Color.Black;
                            var finalDate = DateTime.Parse(report.fromDate);
                            var changeDate = finalDate.ToString("MM-dd-yyyy");
                            var valueText = paragraph.AppendText(changeDate);
                            valueText.CharacterFormat.FontSize = 10;
                            valueText.CharacterFormat.TextColor = Color.Black;
                            valueText.CharacterFormat.Bold = true;
                        }

                        // To Date uses the same right-aligned layout and parse path as From Date,
                        // on a separate line.
                        if (!string.IsNullOrWhiteSpace(report.toDate))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            paragraph.ParagraphFormat.Tabs.AddTab(
                            500f, TabJustification.Right, TabLeader.NoLeader);
                            var subCore4 = paragraph.AppendText("\tTo Date: ");
                            subCore4.CharacterFormat.FontSize = 10;
                            subCore4.CharacterFormat.TextColor = Color.Black;
                            var finalDate = DateTime.Parse(report.toDate);
                            var changeDate = finalDate.ToString("MM-dd-yyyy");
                            var valueText = paragraph.AppendText(changeDate);
                            valueText.CharacterFormat.FontSize = 10;
                            valueText.CharacterFormat.TextColor = Color.Black;
                            valueText.CharacterFormat.Bold = true;
                        }

                        // This try covers only the advance-directive line. Any exception inside it
                        // is swallowed, and the form continues with the emergency contacts.
                        try
                        {
                            // A null list writes no line at all. A non-null list always writes the
                            // label, even when no names follow it.
                            if (report.advanceDirective != null)
                            {
                                //Second section
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                                //Left Indentation
                                paragraph.ParagraphFormat.LeftIndent = 7.73f;

                                //Right Indentation
                                paragraph.ParagraphFormat.RightIndent = 7.73f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                                //Before Paragraph Spacing
                                paragraph.ParagraphFormat.BeforeSpacing = 2f;

                                //After Paragraph Spacing
                                paragraph.ParagraphFormat.AfterSpacing = 2f;

                                var subCore = paragraph.AppendText("Advance Directives: ");
                                subCore.CharacterFormat.FontSize = 10;
                                subCore.CharacterFormat.TextColor = Color.Black;

                                List<string> list2 = new List<string>();
                                // Blank document names are skipped. A null entry throws
                                // NullReferenceException here after the label has already been
                                // appended, so the form keeps a label with no names after it.
                                foreach (var memberType in report.advanceDirective)
                                {
                                    if (!string.IsNullOrWhiteSpace(memberType.DocName))
                                    {
                                        list2.Add(memberType.DocName);
                                    }
                                }

                                // The names are joined with a comma and space and left in regular
                                // weight. Unlike the data rows above, they are not set in bold.
                                var subCore3 = paragraph.AppendText(string.Join(", ", list2));
                                subCore3.CharacterFormat.FontSize = 10;
                                subCore3.CharacterFormat.TextColor = Color.Black;
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        try
                        {
                            // A null contact list skips the heading entirely. An empty list prints
                            // the "Emergency Contacts" heading with nothing under it.
                            if (report.list != null)
                            {
                                //Second section
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                                //Left Indentation
                                paragraph.ParagraphFormat.LeftIndent = 7.73f;

                                //Right Indentation
                                paragraph.ParagraphFormat.RightIndent = 7.73f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                                //Before Paragraph Spacing
                                paragraph.ParagraphFormat.BeforeSpacing = 5f;

                                //After Paragraph Spacing
                                paragraph.ParagraphFormat.AfterSpacing = 5f;

                                var subCore = paragraph.AppendText("Emergency Contacts");
                                subCore.CharacterFormat.FontSize = 13;
                                subCore.CharacterFormat.TextColor = Color.Black;
                                subCore.CharacterFormat.Bold = true;


                                // Each contact adds at least one paragraph. An exception in the
                                // middle of the list keeps the contacts already written and drops
                                // the rest, because the catch sits outside the loop.
                                foreach (var data in report.list)
                                {
                                    paragraph = section.AddParagraph();
                                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                    paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                    paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                    paragraph.ParagraphFormat.RightIndent = 7.73f;
                                    paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                    paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                    paragraph.ParagraphFormat.AfterSpacing = 2f;
                                    paragraph.ParagraphFormat.Tabs.AddTab(
                                        500f, TabJustification.Right, TabLeader.NoLeader);

                                    // Only FirstName is tested. Last and first names are joined by
                                    // a bare comma with no space, so a null LastName prints as a
                                    // leading comma.
                                    if (!string.IsNullOrWhiteSpace(data.FirstName))
                                    {
                                        var title2 = paragraph.AppendText("Contact Name: ");
                                        title2.CharacterFormat.FontSize = 10;
                                        title2.CharacterFormat.TextColor = Color.Black;
                                        var description = paragraph.AppendText(data.LastName + "," + data.FirstName);
                                        description.CharacterFormat.FontSize = 10;
                                        description.CharacterFormat.TextColor = Color.Black;
                                        description.CharacterFormat.Bold = true;
                                    }

                                    // The phone goes to the right tab of the contact's name row.
                                    // It appears there even when the name part was skipped.
                                    if (!string.IsNullOrWhiteSpace(data.MobilePhone))
                                    {
                                        var title2 = paragraph.AppendText("\tPhone#: ");
                                        title2.CharacterFormat.FontSize = 10;
                                        title2.CharacterFormat.TextColor = Color.Black;
                                        string.Format("{0:(###) ###-####}", data.MobilePhone);
                                        var description = paragraph.AppendText(string.Format("{0:(###) ###-####}", data.MobilePhone));
                                        description.CharacterFormat.FontSize = 10;
                                        description.CharacterFormat.TextColor = Color.Black;
                                        description.CharacterFormat.Bold = true;
                                    }

                                    // The relation line gets its own paragraph without a tab stop.
                                    // It is added only when the relationship text is non-blank.
                                    if (!string.IsNullOrWhiteSpace(data.RelationShip))
                                    {
                                        paragraph = section.AddParagraph();
                                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                                        paragraph.ParagraphFormat.AfterSpacing = 2f;

                                        var title2 = paragraph.AppendText("Relation: ");
                                        title2.CharacterFormat.FontSize = 10;
                                        title2.CharacterFormat.TextColor = Color.Black;
                                        var description = paragraph.AppendText(data.RelationShip);
                                        description.CharacterFormat.FontSize = 10;
                                        description.CharacterFormat.TextColor = Color.Black;
                                        description.CharacterFormat.Bold = true;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        // The "Information Updates and Reviews" heading is always printed,
                        // whatever the record holds, and it is centred at 13 points to match the
                        // contacts heading.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 5f;
                        var subCore5 = paragraph.AppendText("Information Updates and Reviews");
                        subCore5.CharacterFormat.FontSize = 13;
                        subCore5.CharacterFormat.TextColor = Color.Black;
                        subCore5.CharacterFormat.Bold = true;

                        // The after spacing of 0 keeps the date in this paragraph tight against
                        // the signature rules that follow.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                        //Left Indentation
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;

                        //Right Indentation
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        //Before Paragraph Spacing
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;

                        //After Paragraph Spacing
                        paragraph.ParagraphFormat.AfterSpacing = 0f;

                        // The same fromDate value was already parsed for the From Date row under
                        // the same blank check, outside any inner try. So whenever this block runs
                        // the parse succeeds. A blank fromDate leaves this paragraph empty.
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(report.fromDate))
                            {
                                var finalDate = DateTime.Parse(report.fromDate);
                                var changeDate = finalDate.ToString("MM-dd-yyyy");
                                var subCore6 = paragraph.AppendText(changeDate);
                                subCore6.CharacterFormat.FontSize = 13;
                                subCore6.CharacterFormat.TextColor = Color.Black;
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                        //Left Indentation
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;

                        //Right Indentation
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        //Before Paragraph Spacing
                        paragraph.ParagraphFormat.BeforeSpacing = 0f;

                        //After Paragraph Spacing
                        paragraph.ParagraphFormat.AfterSpacing = 5f;

                        // The first row of rules is three underscore runs: a shorter one, then two
                        // longer ones, each of the longer ones preceded by a run of spaces. All
                        // are in 13-point text so the rules line up with the date above.
                        var subCore7 = paragraph.AppendText("__________________");
                        subCore7.CharacterFormat.FontSize = 13;
                        subCore7.CharacterFormat.TextColor = Color.Black;

                        var subCore8 = paragraph.AppendText("          _______________________");
                        subCore8.CharacterFormat.FontSize = 13;
                        subCore8.CharacterFormat.TextColor = Color.Black;

                        var subCore9 = paragraph.AppendText("          _______________________");
                        subCore9.CharacterFormat.FontSize = 13;
                        subCore9.CharacterFormat.TextColor = Color.Black;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                        //Left Indentation
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;

                        //Right Indentation
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;

                        //Before Paragraph Spacing
                        paragraph.ParagraphFormat.BeforeSpacing = 30f;

                        //After Paragraph Spacing
                        paragraph.ParagraphFormat.AfterSpacing = 5f;

                        var subCore10 = paragraph.AppendText(" __________________");
                        subCore10.CharacterFormat.FontSize = 13;
                        subCore10.CharacterFormat.TextColor = Color.Black;

                        var subCore11 = paragraph.AppendText("          _______________________");
                        subCore11.CharacterFormat.FontSize = 13;
                        subCore11.CharacterFormat.TextColor = Color.Black;

                        var subCore12 = paragraph.AppendText("          _______________________");
                        subCore12.CharacterFormat.FontSize = 13;
                        subCore12.CharacterFormat.TextColor = Color.Black;

                        // An empty body paragraph ends the main content. The variable is then
                        // reassigned to a new paragraph in the section's footer.
                        paragraph = section.AddParagraph();
                        //Footer Paragraph

                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        // The footer text is centred. It repeats on every page of the section,
                        // unlike the body content.
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        // Each agency adds its company, address, address line, city, state and
                        // zip, then a newline character and the contact number. The agencies are
                        // appended to the same footer paragraph with no separator between them,
                        // and null parts concatenate as empty strings.
                        if (report.agencyDetails != null)
                        {
                            foreach (var data in report.agencyDetails)
                            {
                                paragraph.AppendText(data.CompanyName + " " + data.Address + " " + data.AddressLine
                                                                       + " " + data.City + ", " + data.State
                                                                       + " " + data.Zip + "\n" + data.ContactNo).CharacterFormat.FontSize = 10;
                                // This overwrites the shared field with each agency's logo, so
                                // after the loop it holds the last agency's address. The current
                                // record's logo was already drawn, so this only changes what a
                                // later record without agency details will show.
                                logoImage = data.LogoImage;
                            }
                        }

                        // The footer's first paragraph is centred once more after all footer text
                        // has been added.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        //Render the Word document to pdf document.
                        DocIORenderer renderer = new DocIORenderer();
                        // ConvertToPDF lays out the finished Word document, including page numbers
                        // and footer, into a PDF. The renderer and Word document are disposed
                        // right away; only pdfDocument is used from here on.
                        PdfDocument pdfDocument = renderer.ConvertToPDF(wordDocument);
                        renderer.Dispose();
                        wordDocument.Dispose();

                        // The PDF bytes are written into the per-record stream. Position is reset
                        // to 0 so the save call reads from the start rather than from the end,
                        // where writing left it.
                        pdfDocument.Save(stream);
                        stream.Position = 0;
                        // The PDF document is closed only after its bytes are in the stream, so
                        // the stream still holds the full file.
                        pdfDocument.Close();

                        // The save is awaited, so the file under the fixed name is written before
                        // the lookup below runs. The next record reuses that same name.
                        await DependencyService.Get<ISave>().Save("CareClientInformationForm.pdf", "application/pdf", stream);

                        // The name returned by IFileStore is the only part of the upload address
                        // that changes from one record to the next.
                        var filename = await DependencyService.Get<IFileStore>().Get_PDFFileStream("CareClientInformationForm.pdf");

                        // The address is formed by joining a fixed media base address and the
                        // returned file name, with no encoding or validation here.
                        var Path = "https://mediastore.example/media/" + filename;

                        // A new uploader is built for each record with the stored client index.
                        // The upload name combines a fixed prefix with Settings.AssessmentDate,
                        // and the stored report id and report-kind flag are passed along.
                        PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                        postPdfOnDashboard.uploadPDFUrl(Path, "CareClient_InformationForm_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the original exception with its stack trace kept. The
                // caller sees the first failure, such as a FormatException from a date parse or a
                // failed logo download.
                throw;
            }
        }
    }
}
