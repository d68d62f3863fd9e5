/*
 * Turns each cost-share record in a list into a one-page PDF policy form and uploads it. For every
 * record, a Syncfusion DocIO Word document is built one paragraph at a time: a logo, client and
 * payer details, fixed policy text, client and staff signature rows, and an agency address footer.
 * The document is then rendered to PDF and written to a memory stream. The stream is saved through
 * the platform ISave and IFileStore services, and the stored path is handed to PostPdfOnDashboard.
 * The four constructor values hold for every record in one call: they pick the agency name,
 * control whether signature images are drawn, and tag the upload.
 */
using QualaVio.Models.Response;
using QualaVio.Views.Home;
using Segment;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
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
    /// Holds the per-report settings that CostShareCol_Report reads for every record it renders; an
    /// instance carries no other state between calls.
    /// </summary>
    public class CostShare_Report
    {
        /// <summary>
        /// When true, client and nurse signature images are not downloaded or drawn, but signature
        /// dates and names are still written.
        /// </summary>
        bool flagPhysical;
        /// <summary>
        /// Index into Date_Shifts.AgencyName, used for every agency-name mention in the policy
        /// text; it is also passed to PostPdfOnDashboard. It must be a valid index into that
        /// collection, or building the policy text throws and the outer catch ends the whole run.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Passed through unchanged to uploadPDFUrl, together with isClientReport, to identify
        /// where the generated PDF is posted.
        /// </summary>
        string strReportId = string.Empty;
        bool isClientReport = false;
        /// <summary>
        /// Only stores the four values; no document work happens until CostShareCol_Report is
        /// called.
        /// </summary>
        public CostShare_Report(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }
        /// <summary>
        /// Renders, saves and uploads one PDF for each element of dataList, in list order. A null
        /// list does nothing. Any exception outside the two signature blocks leaves the loop, so
        /// later records are not produced, and is reported to Segment analytics instead of reaching
        /// the caller.
        /// </summary>
        public async Task CostShareCol_Report(List<GetCostShareList> dataList)
        {
            try
            {
                // A null list skips all work; an empty list runs the loop zero times, so no file
                // is saved and nothing is uploaded.
                if (dataList != null)
                {
                    foreach (GetCostShareList assessData in dataList)
                    {
                        // A fresh stream and document are created per record, so each PDF holds
                        // only that record's content.
                        MemoryStream stream = new MemoryStream();
                        Syncfusion.DocIO.DLS.WordDocument document = new Syncfusion.DocIO.DLS.WordDocument();
                        // EnsureMinimal gives the document its first section and paragraph, so
                        // LastSection can be used right away for A4 size and 15-point margins.
                        document.EnsureMinimal();
                        document.LastSection.PageSetup.Margins.All = 15f;
                        document.LastSection.PageSetup.PageSize = PageSize.A4;
                        WSection section = document.LastSection;
                        IWParagraph paragraph = section.AddParagraph();
                        section.PageSetup.Margins.All = 15f;
                        section.PageSetup.PageSize = PageSize.A4;
                        section.PageSetup.PageStartingNumber = 1;
                        // Numbering is started at 1, placed centered, and set to restart for this
                        // section, so each record's PDF counts its own pages from 1.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Center);
                        IWPageNumber pageNumber = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;

                        // One client per record serves the logo download and every signature-image
                        // download for that record.
                        HttpClient cl = new HttpClient();
                        // The logo is fetched only when a URL is present; a blank LogoImage leaves
                        // the first paragraph empty and the layout otherwise unchanged.
                        if (!string.IsNullOrWhiteSpace(assessData.LogoImage))
                        {
                            // The HTTP response body is read as a stream and embedded directly as
                            // a picture, so a failed download or unreadable image throws here and
                            // the outer catch stops the run.
                            Stream mainlogo = await cl.GetAsync(assessData.LogoImage).Result.Content.ReadAsStreamAsync();
                            IWPicture stat1 = paragraph.AppendPicture(mainlogo);
                            stat1.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                            stat1.Height = 60f;
                            stat1.Width = 80f;
                            // Fixed at 80 by 60 points and centered with top-and-bottom wrapping,
                            // so the title paragraph that follows always starts below the image
                            // rather than beside it.
                            stat1.TextWrappingStyle = TextWrappingStyle.TopAndBottom;
                        }

                        //Paragraph 0 - COS
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        IWTextRange cos = paragraph.AppendText("Cost Share Collection Policy");
                        cos.CharacterFormat.FontSize = 15f;
                        cos.CharacterFormat.Bold = true;
                        //Paragraph 1 - Client Name and DOB
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 30f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // A right-aligned tab stop at 500 points means the "\t" before the DOB
                        // label pushes the DOB to the right end of the same line as the client
                        // name. The payer line uses the same stop for Medicaid.
                        paragraph.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange clientname = paragraph.AppendText("Client Name: ");
                        clientname.CharacterFormat.FontSize = 10f;
                        clientname.CharacterFormat.TextColor = Color.Black;
                        clientname.CharacterFormat.Bold = true;
                        // The name is written only when FirstName is non-blank, and then as
                        // "LastName, FirstName". A record with only a last name shows the label
                        // with no value.
                        if (!string.IsNullOrWhiteSpace(assessData.FirstName))
                        {
                            paragraph.AppendText(assessData.LastName + ", " + assessData.FirstName).CharacterFormat.FontSize = 10f; ;
                        }
                        IWTextRange dob = paragraph.AppendText("\t DOB: ");
                        dob.CharacterFormat.Bold = true;
                        dob.CharacterFormat.FontSize = 10f;
                        // A blank DOB leaves the label with no value after it.
                        if (!string.IsNullOrWhiteSpace(assessData.dOB))
                        {
                            // DateTime.Parse uses the current culture, and a string it cannot read
                            // throws, which ends processing of this and all later records through
                            // the outer catch.
                            DateTime date = DateTime.Parse(assessData.dOB);
                            DayOfWeek day = date.DayOfWeek;
                            day.ToString();
                            // Reformats to month-day-year with dashes, so "1990-03-15" is printed
                            // as "03-15-1990".
                            var dobDate = date.ToString("MM-dd-yyyy");
                            paragraph.AppendText(dobDate).CharacterFormat.FontSize = 10f; ;
                        }

                        //Paragraph 2 - Payer Medicaid
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange payer = paragraph.AppendText("Payer Source: ");
                        payer.CharacterFormat.FontSize = 10f;
                        payer.CharacterFormat.TextColor = Color.Black;
                        payer.CharacterFormat.Bold = true;
                        // Each payer with a non-blank name is appended to the same line, padded by
                        // a space on both sides. Two payers "A" and "B" print as " A  B " after
                        // the label. A null list prints only the label.
                        if (assessData.payer != null)
                        {
                            foreach (GetPayerList payerData in assessData.payer)
                            {
                                if (!string.IsNullOrWhiteSpace(payerData.PayerName))
                                {
                                    IWTextRange payerText = paragraph.AppendText(" " + payerData.PayerName + " ");
                                    payerText.CharacterFormat.FontSize = 10f;
                                    payerText.CharacterFormat.TextColor = Color.Black;
                                }
                            }
                        }
                        // The leading tab jumps to the right-aligned 500-point stop set above, so
                        // the Medicaid number sits at the right end of the payer line.
                        IWTextRange medicaid = paragraph.AppendText("\tMedicaid: ");
                        medicaid.CharacterFormat.FontSize = 10f;
                        medicaid.CharacterFormat.TextColor = Color.Black;
                        medicaid.CharacterFormat.Bold = true;
                        if (!string.IsNullOrWhiteSpace(assessData.medicaidNo))
                        {
                            IWTextRange medicaiddata = paragraph.AppendText(assessData.medicaidNo);
                            medicaiddata.CharacterFormat.FontSize = 10f;
                            medicaiddata.CharacterFormat.TextColor = Color.Black;
                        }

                        //Paragraph 3 - Cost Share per Month at the time of Admission
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                        IWTextRange assessCostshare = paragraph.AppendText("Assigned Cost Share per Month at the time of Admission: ");
                        assessCostshare.CharacterFormat.FontSize = 10f;
                        assessCostshare.CharacterFormat.TextColor = Color.Black;
                        assessCostshare.CharacterFormat.Bold = true;
                        // A non-blank amount is printed as given after " $ ", so "125.00" shows as
                        // " $ 125.00". The text is not parsed or reformatted as a number.
                        if (!string.IsNullOrWhiteSpace(assessData.ClientResponsibility))
                        {
                            IWTextRange assessCostshareData = paragraph.AppendText(" $ " + assessData.ClientResponsibility);
                            assessCostshareData.CharacterFormat.FontSize = 10f;
                            assessCostshareData.CharacterFormat.TextColor = Color.Black;
                        }
                        else
                        {
                            // A blank or missing amount falls back to the literal "$0.00", so the
                            // line is never left without a value.
                            IWTextRange assessCostshareData = paragraph.AppendText("$0.00");
                            assessCostshareData.CharacterFormat.FontSize = 10f;
                            assessCostshareData.CharacterFormat.TextColor = Color.Black;
                        }

                        //Paragraph 3.1 - CCSP Policy
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // The agency name appears twice in this sentence. Like every other policy
                        // paragraph, it uses the same indents and spacing and 10-point black text.
                        IWTextRange costsharecol = paragraph.AppendText("Medicaid cost share for CCSP clients will be determined by DFACS and submitted to " + Date_Shifts.AgencyName[clientIndex] + " at the time of determination. From time to time, DFACS will submit updated cost share amounts and " + Date_Shifts.AgencyName[clientIndex] + " will institutite these updates immediately upon receipt from DFACS and notify the client in writing. ");
                        costsharecol.CharacterFormat.FontSize = 10f;
                        costsharecol.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 3.2 - CCSP Policy
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange costsharedue = paragraph.AppendText("An estimated cost share shall be collected from the client monthly based on the cost share amount provided by the CCSP case manager at the time of admission.");
                        costsharedue.CharacterFormat.FontSize = 10f;
                        costsharedue.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 3.3 - CCSP Policy
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange ccspresp = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " will hold the client responsible for paying the entire cost share or the entire cost of services if DFACS determines that the client is ineligible for Medicaid or if the client fails to proceed with the Medicaid application.");
                        ccspresp.CharacterFormat.FontSize = 10f;
                        ccspresp.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 3.4 - CCSP Policy
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange ccspsig = paragraph.AppendText("The signature here acknowledges this policy and the agreement to pay cost share in full each month. The signature below also acknowledges that service will be placed on hold until the cost share is paid.");
                        ccspsig.CharacterFormat.FontSize = 10f;
                        ccspsig.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 3.5 - CCSP Policy
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange ccspovrpayments = paragraph.AppendText("If the client overpays the cost share, the next monthly payment will be reduced to reflect the overpayment.");
                        ccspovrpayments.CharacterFormat.FontSize = 10f;
                        ccspovrpayments.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 5 - Client Statement Heading
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange clistatement = paragraph.AppendText("Client Statement:");
                        clistatement.CharacterFormat.FontSize = 10f;
                        clistatement.CharacterFormat.TextColor = Color.Black;
                        clistatement.CharacterFormat.Bold = true;

                        //Paragraph 6 - Client Statement
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // This paragraph and the next two form the client statement; each inserts
                        // the agency name chosen by clientIndex.
                        IWTextRange clistatementdata = paragraph.AppendText("I am aware that I am responsible for the cost of services under the CCSP program and agree to pay the amount listed above each month to " + Date_Shifts.AgencyName[clientIndex] + ".");
                        clistatementdata.CharacterFormat.FontSize = 10f;
                        clistatementdata.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 7 - Client Statement
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange clistatementdata2 = paragraph.AppendText("I understand that if I fail to pay this amount, or a payment plan is not instituted in writing between me and " + Date_Shifts.AgencyName[clientIndex] + ", services may be placed on hold or terminated with 30 days notice.");
                        clistatementdata2.CharacterFormat.FontSize = 10f;
                        clistatementdata2.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 8 - Client Statement
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        IWTextRange clistatementdata3 = paragraph.AppendText("I understand that if my application for Medicaid CCSP Program is denied or not completed, that I am responsible for the full charges of all services received by " + Date_Shifts.AgencyName[clientIndex] + ".");
                        clistatementdata3.CharacterFormat.FontSize = 10f;
                        clistatementdata3.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 9 - CCSP Policy
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        // The 25-point space after this last policy paragraph separates the text
                        // from the signature rows below.
                        paragraph.ParagraphFormat.AfterSpacing = 25f;
                        IWTextRange clistmtnt = paragraph.AppendText("By signing the Document Confirmation page and digitally signing this form, I acknowledge that I have been given a copy of this form and understand its contents. I also acknowledge that I am solely responsible for the paying the cost share monthly.");
                        clistmtnt.CharacterFormat.FontSize = 10f;
                        clistmtnt.CharacterFormat.TextColor = Color.Black;

                        //Paragraph 10 - Client Signature

                        try
                        {
                            // One paragraph receives the output of every signature entry: images,
                            // dates and names are appended one after another on the same line. Any
                            // exception in this block is swallowed, so a failed signature download
                            // leaves the row partly filled while the rest of the form still
                            // renders.
                            paragraph = section.AddParagraph();
                            if (assessData.signature != null)
                            {
                                foreach (GetSignatureListData signList in assessData.signature)
                                {
                                    // The client signature image is drawn only when a URL exists
                                    // and flagPhysical is false.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && flagPhysical == false)
                                    {
                                        // Extra space above is set only when an image is drawn;
                                        // without one the row keeps the default spacing.
                                        paragraph.ParagraphFormat.BeforeSpacing = 25f;
                                        Stream signatureStream = await cl.GetAsync(signList.ClientSignatureURL).Result.Content.ReadAsStreamAsync();
                                        IWPicture stat1 = paragraph.AppendPicture(signatureStream);
                                        stat1.Height = 50f;
                                        stat1.Width = 70f;
                                    }
                                    // The date and client name are written only when a sign date
                                    // exists, so a signature image can appear without the date and
                                    // name text.
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        DateTime date = DateTime.Parse(signList.signDate);
                                        DayOfWeek day = date.DayOfWeek;
                                        day.ToString();
                                        var dates = date.ToString("MM-dd-yyyy");
                                        // A right-aligned stop at 300 points places the date; the
                                        // tabs and spaces after it line the name up under the
                                        // "Client Name" caption in the label row below.
                                        paragraph.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                                        // Uses the record's LastName and FirstName rather than
                                        // anything from the signature entry. Each entry with a
                                        // sign date repeats the date-and-name text on the same
                                        // line.
                                        paragraph.AppendText("\t" + dates + "\t\t                " + assessData.LastName + ", " + assessData.FirstName).CharacterFormat.FontSize = 10f;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                        // The caption row sits under the client signature line and uses the same
                        // 300-point tab and spacing pattern, so its three captions align with the
                        // image, date and name above.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        // The indent is 340 divided by the shared CommanVariables.htmlConversion
                        // factor. The designation caption row uses the same value so the two
                        // caption rows start at the same place.
                        paragraph.ParagraphFormat.LeftIndent = 340 / (float)QualaVio.Utils.CommanVariables.htmlConversion;
                        paragraph.ParagraphFormat.RightIndent = -0.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 25;
                        paragraph.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                        // Tabs and padding spaces separate the three captions so they fall under
                        // the signature image, the date and the name written in the row above.
                        IWTextRange clientsign2 = paragraph.AppendText("Client/Representative Signature \tDate Signed \t\t                Client Name");
                        clientsign2.CharacterFormat.FontSize = 10f;
                        clientsign2.CharacterFormat.Bold = true;

                        // For Nurse Signature
                        string designation = "";
                        // Any exception in this block is caught and discarded. If it happens
                        // inside the signature loop, the designation caption row at the end of the
                        // block is not added either.
                        try
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            // It uses 540 over the same conversion factor, which indents the nurse
                            // signature row more deeply than the 340-based caption rows.
                            paragraph.ParagraphFormat.LeftIndent = 540 / (float)QualaVio.Utils.CommanVariables.htmlConversion;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 10f;
                            paragraph.ParagraphFormat.AfterSpacing = 0f;
                            if (assessData.signature != null)
                            {
                                foreach (GetSignatureListData signList in assessData.signature)
                                {
                                    // It is overwritten for each entry, so the caption row below
                                    // uses the designation of the last signature entry. An empty
                                    // or null list leaves it as "", and the caption then reads "
                                    // Signature".
                                    designation = signList.designation;
                                    if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && flagPhysical == false)
                                    {
                                        Stream signatureStream = await cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                        IWPicture stat1 = paragraph.AppendPicture(signatureStream);
                                        stat1.Height = 50f;
                                        stat1.Width = 70f;
                                    }

                                    // The date and nurse name are added only when a nurse name
                                    // exists. This branch parses signDate without its own blank
                                    // check, so a blank or unreadable date throws here, and the
                                    // enclosing catch skips the rest of this block.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        DateTime date = DateTime.Parse(signList.signDate);
                                        DayOfWeek day = date.DayOfWeek;
                                        day.ToString();
                                        var dates = date.ToString("MM-dd-yyyy");

                                        paragraph.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                                        // It mirrors the client row: a tab to the 300-point stop
                                        // for the date, then padding before the nurse name. Each
                                        // qualifying entry appends its own date and name to the
                                        // same paragraph.
                                        paragraph.AppendText("\t" + dates + "\t\t                " + signList.nurseName).CharacterFormat.FontSize = 10f;
                                    }
                                }
                            }

                            // This caption row for the staff signature shares its indent and tab
                            // stop with the client caption row. This keeps both signature blocks
                            // in the same layout.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 340 / (float)QualaVio.Utils.CommanVariables.htmlConversion;
                            paragraph.ParagraphFormat.RightIndent = -0.85f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                            paragraph.ParagraphFormat.LineSpacing = 12.96f;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            // A small negative first-line indent pulls the caption's first line
                            // slightly left of the paragraph's indent.
                            paragraph.ParagraphFormat.FirstLineIndent = -0.566f;
                            paragraph.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right, TabLeader.NoLeader);
                            // The designation fills both the signature caption and the name
                            // caption. For example, a designation of "RN" produces "RN Signature",
                            // "Date Signed" and "RN".
                            IWTextRange designationsign = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                            designationsign.CharacterFormat.FontSize = 10f;
                            designationsign.CharacterFormat.Bold = true;
                        }
                        catch (Exception ex)
                        {

                        }

                        //Paragraph 8 - Address Footer
                        paragraph = section.AddParagraph();
                        // The footer belongs to the section, so the agency address repeats on
                        // every page. The empty body paragraph added just before it only adds
                        // space after the signature rows.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        if (assessData.agencyAddress != null)
                        {
                            foreach (GetAgencyAddressData agencyData in assessData.agencyAddress)
                            {
                                // Each address entry is appended to the single footer paragraph as
                                // one text run: company name, address lines, city, state and zip,
                                // then a line break and the contact number. Several entries run
                                // together in the same paragraph.
                                paragraph.AppendText(agencyData.CompanyName + " " + agencyData.Address + " " + agencyData.AddressLine + " " + agencyData.City + ", " + agencyData.State + " " + agencyData.Zip + "\n" + agencyData.ContactNo).CharacterFormat.FontSize = 10f;
                            }
                        }
                        // This sets centering on the footer's first paragraph through the
                        // Paragraphs collection, which reaches the same paragraph that received
                        // the address text above.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        //Rendering
                        DocIORenderer render = new Syncfusion.DocIORenderer.DocIORenderer();
                        // The finished Word document is rendered to a PDF. That PDF is what gets
                        // saved, so the renderer and the Word document are disposed right after
                        // conversion.
                        PdfDocument pdfDocument = render.ConvertToPDF(document);
                        //Disposing the objects
                        render.Dispose();
                        // The Word document is not used after conversion; only pdfDocument is
                        // written out below.
                        document.Dispose();

                        //Saving the PDF file to MemoryStream.
                        pdfDocument.Save(stream);

                        //Setting the position of the stream as zero.
                        stream.Position = 0L; 

                        //Closing the PDF document.
                        pdfDocument.Close();


                        // Every record is saved under the same file name. The stored path is read
                        // back straight after each save and uploaded before the next record is
                        // processed.
                        await DependencyService.Get<Interfaces.ISave>().Save("CostShareCollection_Policy.pdf", "application/pdf", stream);
                        // The platform file store returns the stored path for the file name that
                        // was just saved. The code uses that path only to build the public media
                        // URL.
                        var strpdfFilePath = await DependencyService.Get<Interfaces.IFileStore>().Get_PDFFileStream("CostShareCollection_Policy.pdf");
                        // The returned path is appended to a fixed media-storage base address to
                        // form the URL that is sent to the dashboard.
                        string _strpdfpath = "https://mediastorage.example/media/" + strpdfFilePath;

                        // A new poster is made per record with the same clientIndex, so every PDF
                        // in one call targets the same client context.
                        PostPdfOnDashboard posttodash = new PostPdfOnDashboard(clientIndex);
                        // The upload name adds Utils.Settings.AssessmentDate to the base name.
                        // Every record in one call therefore gets the same upload name, and only
                        // strReportId and isClientReport distinguish the posting.
                        posttodash.uploadPDFUrl(_strpdfpath, "CostShareCollection_Policy_" + Utils.Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure ends the loop and is reported to Segment under the signed-in user's
                // email, with the message, stack trace and a fixed class label. Nothing is
                // rethrown, so the caller's await completes normally.
                Segment.Analytics.Client.Track(Utils.Settings.Email, "Exception", new Segment.Model.Properties()
                {
                        { "User Email", Utils.Settings.Email },
                        { "Exception Message", ex.Message },
                        { "Exception ", ex.StackTrace },
                        { "Exception Class", "CostShare_Report/Print" }
                }
                );
            }
        }
    }
}
