/*
 * Builds one PDF admission-to-services report for each AdmissionForm record and hands each PDF off
 * for storage and upload. For each record, AdmissionForm_Report lays out a Syncfusion DocIO Word
 * document in a fixed order: a logo fetched over HTTP, a title, client and date lines, labelled
 * answers that appear only when present, fixed remarks, signature images with a caption, and an
 * agency-address footer. The document is rendered to PDF in memory, written to a local file
 * through the platform ISave service, and looked up again through IFileStore. The result is then
 * passed to PostPdfOnDashboard together with the client index, report id and client-report flag
 * given to the constructor. The logoImage and designation fields are shared across loop
 * iterations, so values set for one form can carry into the next. An exception that no inner try
 * block handles stops the whole batch and is reported to Segment analytics.
 */
namespace QualaVio.Views.Assessments.Print
{
    #region Using Directives
    using QualaVio.Interfaces;
    using QualaVio.Models.Response;
    using QualaVio.Utils;
    using Segment;
    using Segment.Model;
    using Syncfusion.DocIO;
    using Syncfusion.DocIO.DLS;
    using Syncfusion.DocIORenderer;
    using Syncfusion.Pdf;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    #endregion

    /// <summary>
    /// Holds the constructor's settings for a batch of admission reports, plus two working fields,
    /// logoImage and designation, that AdmissionForm_Report overwrites as it walks each form.
    /// </summary>
    public class AdmissionServices_Report
    {
        /// <summary>
        /// Report id passed unchanged to PostPdfOnDashboard.uploadPDFUrl with every generated PDF;
        /// nothing else in this class reads it.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// When true, no signature images are downloaded and the caption line gets 30 points of
        /// extra space above it. When false, each signature entry with a URL is drawn as an image.
        /// </summary>
        bool flagPhysical;
        /// <summary>
        /// Passed to the PostPdfOnDashboard constructor for each upload, once per form.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Passed as the last argument to uploadPDFUrl for each form.
        /// </summary>
        bool isClientReport;
        /// <summary>
        /// Logo URL for the header image. It is first read from agencyAddress[0], and the footer
        /// loop later overwrites it with each address item's LogoImage, so after a form it holds
        /// the last item's value. If the next form's address list is null, that earlier value stays
        /// and its logo is still downloaded.
        /// </summary>
        string logoImage = "";
        /// <summary>
        /// Set from each signature entry in turn, so the caption shows the last entry's
        /// designation. With a null signature list it keeps the previous form's value, or the empty
        /// string on the first form.
        /// </summary>
        string designation = "";

        #region Constructor
        /// <summary>
        /// Only stores its arguments. No document is built and no network access happens until
        /// AdmissionForm_Report is awaited.
        /// </summary>
        public AdmissionServices_Report(int clientIndex,
            bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        #endregion
        #region AdmissionForm_Report

        /// <summary>
        /// Processes dataList in order and produces and uploads one PDF per form; a null or empty
        /// list does nothing. Inner try blocks absorb failures in the logo lookup, the date parsing
        /// and the signature text. A failure anywhere else, such as a logo or signature download,
        /// rendering or saving, jumps to the outer catch, so the forms after the failing one are
        /// not processed and the caller sees no exception.
        /// </summary>
        public async Task AdmissionForm_Report(List<AdmissionForm> dataList)
        {
            try
            {

                if (dataList != null)
                {
                    foreach (AdmissionForm admissionForm in dataList)
                    {
                        // A new stream for each form receives the rendered PDF. Its position is
                        // reset before it is handed to ISave.Save.
                        MemoryStream ms = new MemoryStream();
                        WordDocument wordDocument = new WordDocument();
                        // EnsureMinimal gives the new document one section with one paragraph, so
                        // LastSection is non-null on the following lines.
                        wordDocument.EnsureMinimal();
                        // Sets 15-point margins on all sides and an A4 page; the same values are
                        // set again on the section variable below.
                        wordDocument.LastSection.PageSetup.Margins.All = 15;
                        wordDocument.LastSection.PageSetup.PageSize = PageSize.A4;
                        WSection section = wordDocument.LastSection;
                        section.PageSetup.PageStartingNumber = 1;
                        // Page numbers are centered, start at 1, and restart in this section.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Center);
                        var pgNumber = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;
                        // This first body paragraph holds only the logo picture, and stays empty
                        // when there is no logo URL.
                        IWParagraph paragraph = section.AddParagraph();
                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;
                        try
                        {
                            // Only the first address entry supplies the header logo. An empty list
                            // throws on index 0, and the empty catch then leaves logoImage as it
                            // was.
                            if (admissionForm.agencyAddress != null)
                            {
                                logoImage = admissionForm.agencyAddress[0].LogoImage;
                            }
                        }
                        catch (Exception)
                        {
                        }


                        // This one client serves both the logo download and every signature
                        // download for the current form.
                        HttpClient cl = new HttpClient();
                        if (!string.IsNullOrWhiteSpace(logoImage))
                        {
                            // Waits for the HTTP response through Result and then awaits the body
                            // stream. A network or HTTP failure here is not caught locally and
                            // ends the batch through the outer catch.
                            Stream pdfImage = await cl.GetAsync(logoImage).Result.Content.ReadAsStreamAsync();
                            IWPicture Picture = paragraph.AppendPicture(pdfImage);
                            // The picture is centered, sized to 80 by 60 points, and uses square
                            // text wrapping.
                            Picture.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                            Picture.Height = 60;
                            Picture.Width = 80;
                            Picture.TextWrappingStyle = TextWrappingStyle.Square;
                        }
                        // Title paragraph: centered, bold, 15-point text.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Left, TabLeader.NoLeader);
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        var headerText = paragraph.AppendText("Admission to Services");
                        headerText.CharacterFormat.FontSize = 15;
                        headerText.CharacterFormat.Bold = true;

                        // Client line: left-aligned, indented 7.73 points on both sides, with 30
                        // points above it. The right-aligned tab stop at 500 pushes any text that
                        // follows a tab character toward the right margin, which is where the DOB
                        // goes.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 30;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        var headerText1 = paragraph.AppendText("Client Name: ");
                        headerText1.CharacterFormat.FontSize = 10;
                        headerText1.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        // The name is written as last name, comma, first name, but only FirstName
                        // is checked. For example, FirstName X and LastName Y print as "Y, X". A
                        // blank FirstName drops the name entirely, while the "Client Name:" label
                        // stays.
                        if (!string.IsNullOrWhiteSpace(admissionForm.FirstName))
                        {
                            var headerText2 = paragraph.AppendText(admissionForm.LastName + ", " + admissionForm.FirstName);
                            headerText2.CharacterFormat.FontSize = 10;
                            headerText2.CharacterFormat.Bold = true;
                        }

                        try
                        {
                            // The DOB label is appended before the value is parsed, so an
                            // unparseable DOB leaves "DOB:" with nothing after it, and the catch
                            // suppresses the error. A valid value is parsed with the invariant
                            // culture and rewritten as a two-digit month, two-digit day and
                            // four-digit year joined by hyphens.
                            if (!string.IsNullOrWhiteSpace(admissionForm.DOB))
                            {
                                var headerText3 = paragraph.AppendText("\tDOB: ");
                                headerText3.CharacterFormat.FontSize = 10;
                                DateTime dateTime = DateTime.Parse(admissionForm.DOB, CultureInfo.InvariantCulture);
                                var date = dateTime.ToString("MM-dd-yyyy");
                                var headerText4 = paragraph.AppendText(date);
                                headerText4.CharacterFormat.FontSize = 10;
                                headerText4.CharacterFormat.Bold = true;
                            }
                        }
                        catch (Exception)
                        {

                        }
                        // The admission date and start-of-care date share one try block. If the
                        // admission date fails to parse, the start-of-care date is skipped too,
                        // and the line keeps only the text appended before the failure.
                        try
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                            // The label is added only when a date is present; the date goes
                            // through the same invariant parse and month-day-year output as the
                            // DOB.
                            if (!string.IsNullOrWhiteSpace(admissionForm.DateOfAdmission))
                            {
                                paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                                var headerText3 = paragraph.AppendText("Admission Date: ");
                                headerText3.CharacterFormat.FontSize = 10;
                                headerText3.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                DateTime dateTime = DateTime.Parse(admissionForm.DateOfAdmission, CultureInfo.InvariantCulture);
                                var date = dateTime.ToString("MM-dd-yyyy");
                                var headerText4 = paragraph.AppendText(date);
                                headerText4.CharacterFormat.FontSize = 10;
                                headerText4.CharacterFormat.Bold = true;
                            }
                            // A tab comes before this label, so the start-of-care date sits at the
                            // right tab stop. When the admission date is blank, the line begins
                            // with that tab.
                            if (!string.IsNullOrWhiteSpace(admissionForm.StartOfCase))
                            {
                                var headerText5 = paragraph.AppendText("\tStart of Care Date: ");
                                headerText5.CharacterFormat.FontSize = 10;
                                headerText5.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                                DateTime dateTime = DateTime.Parse(admissionForm.StartOfCase, CultureInfo.InvariantCulture);
                                var date = dateTime.ToString("MM-dd-yyyy");
                                var headerText6 = paragraph.AppendText(date);
                                headerText6.CharacterFormat.FontSize = 10;
                                headerText6.CharacterFormat.Bold = true;
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // This paragraph is always added, so if both answers below are blank it
                        // still leaves an empty line in the report.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                        // The answer text is printed exactly as received, in bold, after its plain
                        // label. A blank or whitespace-only answer omits both the label and the
                        // value.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ClientAdequate))
                        {
                            var headerText7 = paragraph.AppendText("Rapport with client/Family is Adequate?: ");
                            headerText7.CharacterFormat.FontSize = 10;
                            headerText7.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText8 = paragraph.AppendText(admissionForm.ClientAdequate);
                            headerText8.CharacterFormat.FontSize = 10;
                            headerText8.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText8.CharacterFormat.Bold = true;
                        }
                        // Type of services follows a tab on the same line as the rapport answer,
                        // so it lands at the right tab stop.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ServiceType))
                        {
                            var headerText9 = paragraph.AppendText("\tType of services: ");
                            headerText9.CharacterFormat.FontSize = 10;
                            headerText9.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText10 = paragraph.AppendText(admissionForm.ServiceType);
                            headerText10.CharacterFormat.FontSize = 10;
                            headerText10.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText10.CharacterFormat.Bold = true;
                        }


                        // This paragraph is created only when the answer is present, so a blank
                        // value leaves no empty line, unlike the shared two-answer lines.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ClientGeneralAppearance))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);
                            var headerText11 = paragraph.AppendText("Client's General Appearance: ");
                            headerText11.CharacterFormat.FontSize = 10;
                            headerText11.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText12 = paragraph.AppendText(admissionForm.ClientGeneralAppearance);
                            headerText12.CharacterFormat.FontSize = 10;
                            headerText12.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText12.CharacterFormat.Bold = true;
                        }
                        // A second shared two-answer line, added even when both answers are blank.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.Tabs.AddTab(500, TabJustification.Right, TabLeader.NoLeader);

                        if (!string.IsNullOrWhiteSpace(admissionForm.ClientAppropriateDecisions))
                        {
                            var headerText13 = paragraph.AppendText("Client makes appropriate decisions?: ");
                            headerText13.CharacterFormat.FontSize = 10;
                            headerText13.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText14 = paragraph.AppendText(admissionForm.ClientAppropriateDecisions);
                            headerText14.CharacterFormat.FontSize = 10;
                            headerText14.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText14.CharacterFormat.Bold = true;
                        }
                        // The nursing-care answer follows a tab and lands at the right tab stop on
                        // the same line as the decisions answer.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ClientReceiveNursingCare))
                        {
                            var headerText15 = paragraph.AppendText("\tClient receives nursing care?: ");
                            headerText15.CharacterFormat.FontSize = 10;
                            headerText15.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText16 = paragraph.AppendText(admissionForm.ClientReceiveNursingCare);
                            headerText16.CharacterFormat.FontSize = 10;
                            headerText16.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText16.CharacterFormat.Bold = true;
                        }
                        // The fixed remarks line is always printed, with 5 points of spacing above
                        // and below, whatever the form contains.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 5f;
                        var headerText17 = paragraph.AppendText("Remarks: Personal Support Services will start after client's admission to services.");
                        headerText17.CharacterFormat.FontSize = 10;
                        headerText17.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        // From here on, each answer gets its own paragraph only when it is
                        // present. Each paragraph uses the same 7.73-point indents and 2-point
                        // spacing, but no tab stop, because each holds a single label and value.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ProviderAssessmentCompletedByRn))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var headerText18 = paragraph.AppendText("Provider Assessment completed by an RN: ");
                            headerText18.CharacterFormat.FontSize = 10;
                            headerText18.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText19 = paragraph.AppendText(admissionForm.ProviderAssessmentCompletedByRn);
                            headerText19.CharacterFormat.FontSize = 10;
                            headerText19.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText19.CharacterFormat.Bold = true;
                        }
                        // Same pattern: the label is plain, the answer is bold, and the paragraph
                        // is added only for a non-blank answer.
                        if (!string.IsNullOrWhiteSpace(admissionForm.PlanOfCareDiscussesWithClient))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var headerText20 = paragraph.AppendText("Plan of Care initialized and discussed with client: ");
                            headerText20.CharacterFormat.FontSize = 10;
                            headerText20.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText21 = paragraph.AppendText(admissionForm.PlanOfCareDiscussesWithClient);
                            headerText21.CharacterFormat.FontSize = 10;
                            headerText21.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText21.CharacterFormat.Bold = true;
                        }
                        // Same conditional paragraph, filled from ScheduleDisscuseWithClient.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ScheduleDisscuseWithClient))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var headerText22 = paragraph.AppendText("Schedule discussed with client: ");
                            headerText22.CharacterFormat.FontSize = 10;
                            headerText22.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText23 = paragraph.AppendText(admissionForm.ScheduleDisscuseWithClient);
                            headerText23.CharacterFormat.FontSize = 10;
                            headerText23.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText23.CharacterFormat.Bold = true;
                        }


                        // Same conditional paragraph. The value is the stored answer, not a
                        // computed interval.
                        if (!string.IsNullOrWhiteSpace(admissionForm.FollowUp62Days))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var headerText24 = paragraph.AppendText("Nurse will follow up every 60-62 days: ");
                            headerText24.CharacterFormat.FontSize = 10;
                            headerText24.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText25 = paragraph.AppendText(admissionForm.FollowUp62Days);
                            headerText25.CharacterFormat.FontSize = 10;
                            headerText25.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText25.CharacterFormat.Bold = true;
                        }
                        // Same conditional paragraph. The answer is printed as given, not as a
                        // phone number.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ClientContactNumberForProvider))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var headerText26 = paragraph.AppendText("Client was given contact number for provider: ");
                            headerText26.CharacterFormat.FontSize = 10;
                            headerText26.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText27 = paragraph.AppendText(admissionForm.ClientContactNumberForProvider);
                            headerText27.CharacterFormat.FontSize = 10;
                            headerText27.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText27.CharacterFormat.Bold = true;
                        }
                        // Same conditional paragraph, filled from
                        // ClientUnderstaningFrequencyServices.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ClientUnderstaningFrequencyServices))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var headerText28 = paragraph.AppendText("Client verbalized understanding of services and frequency of services: ");
                            headerText28.CharacterFormat.FontSize = 10;
                            headerText28.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText29 = paragraph.AppendText(admissionForm.ClientUnderstaningFrequencyServices);
                            headerText29.CharacterFormat.FontSize = 10;
                            headerText29.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText29.CharacterFormat.Bold = true;
                        }
                        // Same conditional paragraph, filled from ClientConsentFormSigned.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ClientConsentFormSigned))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var headerText30 = paragraph.AppendText("Client was given copies of all consent forms signed: ");
                            headerText30.CharacterFormat.FontSize = 10;
                            headerText30.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText31 = paragraph.AppendText(admissionForm.ClientConsentFormSigned);
                            headerText31.CharacterFormat.FontSize = 10;
                            headerText31.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText31.CharacterFormat.Bold = true;
                        }
                        // ClientPicture is printed as text, like the other answers. No image is
                        // loaded from it.
                        if (!string.IsNullOrWhiteSpace(admissionForm.ClientPicture))
                        {
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                            paragraph.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph.ParagraphFormat.RightIndent = 7.73f;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.BeforeSpacing = 2f;
                            paragraph.ParagraphFormat.AfterSpacing = 2f;
                            var headerText32 = paragraph.AppendText("Client picture was taken: ");
                            headerText32.CharacterFormat.FontSize = 10;
                            headerText32.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            var headerText33 = paragraph.AppendText(admissionForm.ClientPicture);
                            headerText33.CharacterFormat.FontSize = 10;
                            headerText33.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            headerText33.CharacterFormat.Bold = true;
                        }

                        // This fixed bold statement is always printed, whatever the form contains.
                        // The 25 points after it separate it from the signature block.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 7.73f;
                        paragraph.ParagraphFormat.RightIndent = 7.73f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.BeforeSpacing = 5f;
                        paragraph.ParagraphFormat.AfterSpacing = 25f;
                        var headerText34 = paragraph.AppendText("Client is safe to be alone but is recommended to have supervision from friends/family due to cognitive/mobility deficits: ");
                        headerText34.CharacterFormat.FontSize = 10;
                        headerText34.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        headerText34.CharacterFormat.Bold = true;

                        // Signature paragraph. Every signature image and every date-and-name text
                        // for all entries is appended to this single paragraph, with multiple line
                        // spacing and a smaller left indent than the answers.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 5.4f;
                        paragraph.ParagraphFormat.RightIndent = -.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 10f;
                        paragraph.ParagraphFormat.AfterSpacing = 0f;
                        // A null signature list leaves this paragraph empty and keeps designation
                        // from earlier.
                        if (admissionForm.signature != null)
                        {
                            foreach (GetSignatureListData signList in admissionForm.signature)
                            {
                                designation = signList.designation;
                                // An image is drawn only when the entry has a URL and flagPhysical
                                // is false.
                                if (!string.IsNullOrWhiteSpace(signList.NurseSignatureURL) && !flagPhysical)
                                {
                                    // This download is not inside the local try block, so a
                                    // failure here ends the batch through the outer catch.
                                    Stream imgStream = await cl.GetAsync(signList.NurseSignatureURL).Result.Content.ReadAsStreamAsync();
                                    IWPicture signaturePicture = paragraph.AppendPicture(imgStream);
                                    signaturePicture.Height = 50;
                                    signaturePicture.Width = 70;
                                }
                                try
                                {
                                    // Text is written only when nurseName is present, and a
                                    // parseable signDate is then required. A missing or invalid
                                    // date throws, and the catch skips this entry's text, while
                                    // any image already appended for the entry stays.
                                    if (!string.IsNullOrWhiteSpace(signList.nurseName))
                                    {
                                        DateTime dateTime = DateTime.Parse(signList.signDate, CultureInfo.InvariantCulture);
                                        var date = dateTime.ToString("MM-dd-yyyy");
                                        // A right tab stop at 300 is added each time a named entry
                                        // is written. The text is a tab, the month-day-year date,
                                        // two tabs and padding spaces, then the name, which lines
                                        // the values up with the caption's columns below.
                                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                                        var headerText35 = paragraph.AppendText("\t" + date + "\t\t                " + signList.nurseName);
                                        headerText35.CharacterFormat.FontSize = 10;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        // Caption paragraph: indented 3.4 points, with a small negative first-line
                        // indent and the same 300-point right tab stop as the signature text.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                        paragraph.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph.ParagraphFormat.RightIndent = -.85f;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph.ParagraphFormat.BeforeSpacing = 2f;
                        paragraph.ParagraphFormat.AfterSpacing = 2f;
                        paragraph.ParagraphFormat.FirstLineIndent = -.566f;
                        paragraph.ParagraphFormat.Tabs.AddTab(300, TabJustification.Right, TabLeader.NoLeader);
                        // Uses the tab layout of the signature text. With designation X it reads
                        // "X Signature", a tab, "Date Signed", then tabs and spaces before "X". An
                        // empty designation leaves just " Signature" and a trailing blank.
                        var headerText20a = paragraph.AppendText(designation + " Signature\tDate Signed \t\t                " + designation);
                        headerText20a.CharacterFormat.FontSize = 10;
                        headerText20a.CharacterFormat.Bold = true;
                        // The extra 30 points above the caption apply only when flagPhysical is
                        // set, which is also the case in which no signature images are drawn.
                        if (flagPhysical)
                        {

                            paragraph.ParagraphFormat.BeforeSpacing = 30;
                        }
                        // Adds a trailing empty paragraph after the caption.
                        paragraph = section.AddParagraph();


                        //Footer section
                        paragraph = section.HeadersFooters.Footer.AddParagraph();
                        // The paragraph belongs to this section's footer, so its text repeats on
                        // every page.
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        //Appends agency address text
                        if (admissionForm.agencyAddress != null)
                        {
                            // Each address item is appended as one text run into the same footer
                            // paragraph. Several items therefore run together in a single centered
                            // paragraph, with no separator other than the newline inside each run.
                            foreach (GetAgencyAddressData item in admissionForm.agencyAddress)
                            {
                                string conatctNoString = "";

                                // A blank ContactNo leaves an empty string, so the line after the
                                // newline is empty.
                                if (!string.IsNullOrWhiteSpace(item.ContactNo))
                                {
                                    conatctNoString = item.ContactNo;
                                }

                                // The parts are joined with spaces and a comma before State. A
                                // null part becomes empty in string concatenation, so a null
                                // AddressLine, for example, leaves two spaces in a row.
                                var headerText21 = paragraph.AppendText(item.CompanyName + " "
                                + item.Address + " " + item.AddressLine + " " + item.City
                                + ", " + item.State + " " + item.Zip
                                + "\n" + conatctNoString);
                                headerText21.CharacterFormat.FontSize = 10;
                                // Overwrites the shared logo field. After the loop, logoImage
                                // holds the last item's LogoImage, which a later form with a null
                                // address list would reuse.
                                logoImage = item.LogoImage;
                            }
                        }

                        // Centers the first paragraph of the footer's paragraph collection.
                        section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        // The DocIO renderer converts the finished Word document into a Syncfusion
                        // PDF document in memory.
                        DocIORenderer render = new DocIORenderer();

                        //Convert Word document into PDF document
                        PdfDocument pdfDocument = render.ConvertToPDF(wordDocument);
                        // The renderer and the Word document are disposed only after the
                        // conversion, because the PDF has been built by then.
                        render.Dispose();
                        //Dispose the document
                        wordDocument.Dispose();
                        // Writes the PDF into the memory stream, then rewinds the stream to 0 so
                        // that ISave.Save reads from the first byte instead of from the end left
                        // by the write.
                        pdfDocument.Save(ms);
                        ms.Position = 0;
                        // Closes the PDF document once its bytes are in the stream.
                        pdfDocument.Close();




                        // Every form is saved under the same local file name, so each iteration
                        // replaces the previous form's file before it is read back.
                        await DependencyService.Get<ISave>().Save("AdmissionForm.pdf", "application/pdf", ms);
                        // The value returned for the saved file is appended to the fixed media
                        // prefix on the next line to form the upload address.
                        var FilePath = await DependencyService.Get<IFileStore>().Get_PDFFileStream("AdmissionForm.pdf");
                        var uploadFilePath = "https://mediastorage.example/media/" + FilePath;
                        // A new PostPdfOnDashboard is created for each form. The uploaded name is
                        // "AdmissionForm" followed by Settings.AssessmentDate and ".pdf", so forms
                        // in one batch share that name unless the setting changes between
                        // iterations.
                        PostPdfOnDashboard postPdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                        postPdfOnDashboard.uploadPDFUrl(uploadFilePath,
                            "AdmissionForm" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);
                    }
                }
            }

            catch (Exception ex)
            {
                // Reports the failure to Segment as an "Exception" event under the user id
                // Settings.MobilePhone, with the user's email, the stack trace and the message.
                // Two property keys end in a space as written, and anyone filtering on them must
                // match that exactly.
                Client segmentIo = Analytics.Client;
                string trackName = Settings.MobilePhone;
                string eventName = "Exception";
                Properties properties = new Properties() {
                    { "User Email", Settings.Email },
                    { "Exception ", ex.StackTrace },
                    { "Exception Message ", ex.Message }
                };
                // After tracking, the method returns normally. No exception reaches the caller,
                // and the forms not yet processed are skipped.
                segmentIo.Track(trackName, eventName, properties);
            }
        }

        #endregion
    }
}
