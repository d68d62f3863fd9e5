/*
 * Builds one vitals-waiver and photo-consent PDF for each record in a list, then saves and uploads
 * it. For every record, VitalsConsentsList assembles a new Syncfusion WordDocument containing a
 * logo, a client header, the consent wording, a vitals table of six rows under a header, photo
 * consent lines, client and staff signature blocks and an agency footer. It converts that document
 * to PDF with DocIORenderer, saves it through the platform ISave service, and passes the stored
 * file's address to PostPdfOnDashboard. The constructor's values are read throughout the build,
 * and the designation field carries the staff title from the signature loop to the label line
 * below it, and can carry it on to later records. Most sections swallow their own failures;
 * anything else ends the run and is reported as an analytics event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using Plugin.Settings;
using Segment;
using Segment.Model;
using Syncfusion.Drawing;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Xamarin.Essentials;
using Xamarin.Forms;
using Color = Syncfusion.Drawing.Color;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds settings that are fixed when the instance is constructed. One instance can render any
    /// number of records in one call or across calls. The designation field is the only value the
    /// method writes, and it is never reset between records.
    /// </summary>
    public class VitalsConsents
    {
        /// <summary>
        /// Selects the agency name from Home.Date_Shifts.AgencyName for the three paragraphs that
        /// mention the agency. It is also passed to PostPdfOnDashboard. Because it is fixed per
        /// instance, every record in one call names the same agency.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// Written in the staff signature loop and read afterwards for the staff label line. It
        /// starts empty, and a null designation also concatenates as empty, so the label then reads
        /// " Signature". Because it is a field, a record with no signature entries reuses the
        /// designation left by an earlier record.
        /// </summary>
        private string designation = "";
        /// <summary>
        /// When true, client and staff signature images are neither downloaded nor embedded. Dates
        /// and names are still written, so the signature lines keep their text columns without the
        /// pictures.
        /// </summary>
        private bool flagPhysical;
        /// <summary>
        /// Passed unchanged to uploadPDFUrl at the end of each record and not otherwise read here.
        /// </summary>
        private bool isClientReport;
        /// <summary>
        /// Passed unchanged to uploadPDFUrl as the report id for every record rendered by this
        /// instance.
        /// </summary>
        private string strReportId = "";

        /// <summary>
        /// Only stores the four arguments. Nothing is validated here, so a bad index or id shows up
        /// only when VitalsConsentsList uses it.
        /// </summary>
        public VitalsConsents(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }

        /// <summary>
        /// Renders, saves and uploads one PDF per element of dataList, in list order. A null list
        /// or an empty list produces nothing. The whole loop sits in one try, so any exception that
        /// no inner block catches stops the current record and all later records. Examples are a
        /// logo download failure, a DOB that Parse rejects, or a failing save. The exception is
        /// then only reported to analytics, so the returned task completes normally either way.
        /// </summary>
        public async Task VitalsConsentsList(List<GetVitalsConsentsList> dataList)
        {
            try
            {
                if (dataList != null)
                {
                    foreach (var data in dataList)
                    {
                        // Receives the finished PDF bytes for this record. A new stream is created
                        // per record, and it is rewound before being handed to ISave.
                        var stream = new MemoryStream();

                        var document = new WordDocument();
                        // EnsureMinimal gives the new document its one section and one empty
                        // paragraph, so LastSection below is not null. That empty paragraph stays
                        // at the top of the page, ahead of the logo paragraph added next.
                        document.EnsureMinimal();

                        //Section1
                        var section = document.LastSection;

                        // Margins are in points, 15 on every side. On A4, which is about 595 by
                        // 842 points, that leaves roughly 565 points of width. The 540 points of
                        // table columns below fit inside it.
                        section.PageSetup.Margins.All = 15;
                        section.PageSetup.PageSize = PageSize.A4;
                        section.PageSetup.PageStartingNumber = 1;
                        // The first argument places page numbers at the top of the page, aligned
                        // right. Combined with PageStartingNumber 1 and RestartPageNumbering, this
                        // section's pages are numbered from 1 in each generated PDF.
                        section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                        var pagenum = section.PageSetup.PageNumbers;
                        section.PageSetup.RestartPageNumbering = true;

                        // This paragraph holds the logo when there is one, and otherwise stays
                        // empty.
                        var paragraph = section.AddParagraph();

                        // One HttpClient per record, reused for the logo and for every client and
                        // staff signature image downloaded for that record.
                        var cl = new HttpClient();

                        // The logo is optional. A null, empty or whitespace LogoImage skips the
                        // download entirely.
                        if (!string.IsNullOrWhiteSpace(data.LogoImage))
                        {
                            // The response is taken from GetAsync with .Result, and its body
                            // stream is then awaited and embedded as it arrives. This call is
                            // outside any inner try, so a network failure ends the whole run
                            // through the outer catch.
                            var stream1 = await cl.GetAsync(data.LogoImage).Result.Content.ReadAsStreamAsync();

                            var picture = paragraph.AppendPicture(stream1);
                            picture.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                            // Height and width are forced to 60 by 80 points whatever the
                            // proportions of the source image. Inline wrapping makes the picture
                            // flow with the paragraph's text rather than float.
                            picture.Height = 60f;
                            picture.Width = 80f;
                            picture.TextWrappingStyle = TextWrappingStyle.Inline;
                        }

                        // Centred bold title at 15 points, larger than the 10-point body text used
                        // everywhere else.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                        var text2 = paragraph.AppendText("Vitals Waiver and Consent to Photograph");
                        text2.CharacterFormat.FontSize = 15;
                        text2.CharacterFormat.Bold = true;

                        // Client header line. The tab stop at 500 points is right-justified, so
                        // the text after the tab in "\tDOB: " ends at that stop. The name stays at
                        // the left and the date of birth sits at the right of the same line.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        // Level10 is the body-text outline level. These paragraphs therefore never
                        // appear as headings in the document's outline; every body paragraph below
                        // repeats this setting.
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = 7.73F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 30;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.Tabs.AddTab(500.0f, TabJustification.Right, TabLeader.NoLeader);
                        var text10 = paragraph.AppendText("Client Name: ");
                        text10.CharacterFormat.FontSize = 10;
                        text10.CharacterFormat.TextColor = Color.Black;
                        text10.CharacterFormat.Bold = true;

                        // The name prints only when FirstName has text, and LastName is not
                        // checked. A record with only a last name prints no name at all. A null
                        // LastName with the first name Ann prints ", Ann", because null
                        // concatenates as empty.
                        if (!string.IsNullOrWhiteSpace(data.FirstName))
                        {
                            var value1 = paragraph.AppendText(data.LastName + ", " + data.FirstName);
                            value1.CharacterFormat.FontSize = 10;
                        }

                        var text11 = paragraph.AppendText("\tDOB: ");
                        text11.CharacterFormat.Bold = true;
                        text11.CharacterFormat.FontSize = 10;

                        // A null or blank dOB leaves the DOB label with no value after it.
                        if (!string.IsNullOrWhiteSpace(data.dOB))
                        {
                            // Parse uses the current culture. The "MM-dd-yyyy" format then puts a
                            // two-digit month first, so the 7th of March prints as 03-07 followed
                            // by the four-digit year. Text that Parse rejects throws outside any
                            // inner try, which ends this record and all later ones.
                            var date = DateTime.Parse(data.dOB);
                            var day4 = date.DayOfWeek;
                            day4.ToString();
                            var dateStr = date.ToString("MM-dd-yyyy");
                            var value2 = paragraph.AppendText(dateStr);
                            value2.CharacterFormat.FontSize = 10;
                        }

                        // Opening statement. Its first words are the agency name read at
                        // clientIndex. A negative right indent lets the text run 2.55 points into
                        // the right margin, and the other body paragraphs below reuse this same
                        // indent pair.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 10;
                        // This tab stop is set on the paragraph, but the appended text contains no
                        // tab character.
                        paragraph.ParagraphFormat.Tabs.AddTab(300.0f, TabJustification.Right, TabLeader.NoLeader);
                        var value5 = paragraph.AppendText(Home.Date_Shifts.AgencyName[clientIndex] +
                                                          " employees are required to document the vital signs of all clients on all shifts. Each client may choose to refuse for employees to do this. However, with certain medical conditions, monitoring vital signs everyday can be crucially important to one's health and could possibly prevent an emergency situation.");
                        value5.CharacterFormat.FontSize = 10;


                        // Bold subheading for the single-shift case. Its small AfterSpacing keeps
                        // it close to the consent paragraph that follows.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 10;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        var text12 = paragraph.AppendText("For client's with one shift per day:");
                        text12.CharacterFormat.FontSize = 10;
                        text12.CharacterFormat.Bold = true;

                        // Consent paragraph for one shift per day. The agency name is inserted
                        // mid-sentence from the same clientIndex lookup. The wording is fixed and
                        // does not change with the record's vitals choices.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 10;
                        var value6 = paragraph.AppendText("By signing the Document Confirmation page and digitally signing this form, I acknowledge that I have been given a copy of this form and understand its contents.  I also acknowledge that I may choose whether or not to have my vitals taken during my shift.  As indicated by the selections below, I consent or decline to have my vitals take by the " + Home.Date_Shifts.AgencyName[clientIndex] + " staff.  I understand that I may alter the choices on this form at any time in writing.");
                        value6.CharacterFormat.FontSize = 10;

                        //Create a New WTable using the WordDocument class
                        var table = section.AddTable();
                        table.TableFormat.LeftIndent = (float) 3.968;

                        //Adding Table Headers
                        var tableHeader = table.AddRow();
                        // A header row is repeated at the top of each page when the table breaks
                        // across pages. Its white background matches the data rows.
                        tableHeader.IsHeader = true; //Setting as Header
                        tableHeader.RowFormat.BackColor = Color.White;
                        // AtLeast lets the row grow when wrapped cell text needs more height.
                        // Padding is 4.535 points on all four sides, and every data row repeats
                        // these values so cell text aligns.
                        tableHeader.HeightType = TableRowHeightType.AtLeast;
                        tableHeader.RowFormat.Paddings.Top = (float) 4.535;
                        tableHeader.RowFormat.Paddings.Left = (float) 4.535;
                        tableHeader.RowFormat.Paddings.Right = (float) 4.535;
                        tableHeader.RowFormat.Paddings.Bottom = (float) 4.535;
                        // The style is registered on this record's own document. Each record
                        // builds a new WordDocument, so the name "SimpleSmall" is added once per
                        // document. Every header and data cell applies it by name, so it must
                        // exist before the first ApplyStyle call.
                        var style = document.AddParagraphStyle("SimpleSmall");
                        style.CharacterFormat.FontSize = 10;
                        style.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        style.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        style.ParagraphFormat.LeftIndent = 0;
                        style.ParagraphFormat.RightIndent = 0;
                        // Exact spacing of 12.96 points gives every wrapped line inside a cell the
                        // same height, regardless of the font metrics.
                        style.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        style.ParagraphFormat.LineSpacing = 12.96F;
                        style.ParagraphFormat.BeforeSpacing = 0;
                        style.ParagraphFormat.AfterSpacing = 0;
                        // Header cell widths are 150, 100, 70 and 220 points, 540 in total. Each
                        // data row adds its cells in the same order with the same widths, so the
                        // columns line up under these headings.
                        var th10 = tableHeader.AddCell();
                        th10.Width = 150;
                        var headerParagraph = th10.AddParagraph();
                        headerParagraph.ApplyStyle("SimpleSmall");
                        var th10range1 = headerParagraph.AppendText("Vital Sign ");
                        th10range1.CharacterFormat.Bold = true;
                        th10range1.CharacterFormat.FontSize = 10;

                        var th11 = tableHeader.AddCell();
                        th11.Width = 100;
                        var headerParagraph1 = th11.AddParagraph();
                        headerParagraph1.ApplyStyle("SimpleSmall");
                        var th11range1 = headerParagraph1.AppendText("Schedule Consent ");
                        th11range1.CharacterFormat.Bold = true;
                        th11range1.CharacterFormat.FontSize = 10;

                        var th12 = tableHeader.AddCell();
                        th12.Width = 70;
                        var headerParagraph2 = th12.AddParagraph();
                        headerParagraph2.ApplyStyle("SimpleSmall");
                        var th12range1 = headerParagraph2.AppendText("Split Shift ");
                        th12range1.CharacterFormat.Bold = true;
                        th12range1.CharacterFormat.FontSize = 10;

                        var th13 = tableHeader.AddCell();
                        th13.Width = 220;
                        var headerParagraph3 = th13.AddParagraph();
                        headerParagraph3.ApplyStyle("SimpleSmall");
                        var th13range1 = headerParagraph3.AppendText("Corresponding Dx: ");
                        th13range1.CharacterFormat.Bold = true;
                        th13range1.CharacterFormat.FontSize = 10;

                        // Thirty holders, five for each of the six vitals, start as empty strings.
                        // A vital with no data therefore prints "N/A" in each of its three value
                        // cells.
                        string BPMonitoringSchedule = "",
                            FirstCorrespondingDXForBP = "",
                            SecondCorrespondingDXForBP = "",
                            NoCorrespondingDXForBP = "",
                            SplitShiftMonitoringBP = "";
                        string PulseMonitoringSchedule = "",
                            NoCorrespondingDxForPulse = "",
                            FirstCorrespondingDxForPulse = "",
                            SecondCorrespondingDxForPulse = "",
                            SplitShiftMonitoringPulse = "";
                        string TemperatureMonitoringSchedule = "",
                            FirstCurrespondingDXForTemperature = "",
                            SecondCurrespondingDXForTemperature = "",
                            NoCurrespondingDXForTemperature = "",
                            SplitShiftMonitoringTemperature = "";
                        string RespirationsMonitoringSchedule = "",
                            FirstCorrespondingDXForRespirations = "",
                            SecondCorrespondingDXForRespirations = "",
                            NoCorrespondingDXForRespirations = "",
                            SplitShiftMonitoringRespirations = "";
                        string GlucoseMonitoringSchedule = "",
                            SplitShiftGlucose = "",
                            FirstCorrespondingDiagnosisGlucose = "",
                            SecondCorrespondingDiagnosisGlucose = "",
                            NoCurrespondingDXForGlucose = "";
                        string WeightMonitoringSchedule = "",
                            SplitShiftWeight = "",
                            FirstCorrespondingDiagnosisWeight = "",
                            SecondCorrespondingDiagnosisWeight = "",
                            NoCurrespondingDXFoWeight = "";


                        // Flattens the nested vitals data. Each vitalSignData entry, and each
                        // element of each sub-list, overwrites the same holders, so the last
                        // element seen wins. With two BloodPressure entries, the second one's
                        // schedule is printed. A later vitalSignData entry whose BloodPressure is
                        // null leaves the earlier blood pressure values in place.
                        if (data.vitalSignData != null)
                            foreach (var signData in data.vitalSignData)
                            {
                                if (signData.BloodPressure != null)
                                    foreach (var BPData in signData.BloodPressure)
                                    {
                                        // Null properties copied here are acceptable. The row code
                                        // tests every holder with IsNullOrWhiteSpace and prints
                                        // "N/A" for null.
                                        BPMonitoringSchedule = BPData.BPMonitoringSchedule;
                                        FirstCorrespondingDXForBP = BPData.FirstCorrespondingDXForBP;
                                        SecondCorrespondingDXForBP = BPData.SecondCorrespondingDXForBP;
                                        NoCorrespondingDXForBP = BPData.NoCorrespondingDXForBP;
                                        SplitShiftMonitoringBP = BPData.SplitShiftMonitoring;
                                    }

                                if (signData.PulseReading != null)
                                    foreach (var PulseData in signData.PulseReading)
                                    {
                                        PulseMonitoringSchedule = PulseData.PulseMonitoringSchedule;
                                        NoCorrespondingDxForPulse = PulseData.NoCorrespondingDxForPulse;
                                        FirstCorrespondingDxForPulse = PulseData.FirstCorrespondingDxForPulse;
                                        SecondCorrespondingDxForPulse = PulseData.SecondCorrespondingDxForPulse;
                                        SplitShiftMonitoringPulse = PulseData.SplitShiftMonitoring;
                                    }

                                if (signData.TemperatureReading != null)
                                    foreach (var TemperatureData in signData.TemperatureReading)
                                    {
                                        TemperatureMonitoringSchedule = TemperatureData.TemperatureMonitoringSchedule;
                                        FirstCurrespondingDXForTemperature =
                                            TemperatureData.FirstCurrespondingDXForTemperature;
                                        SecondCurrespondingDXForTemperature =
                                            TemperatureData.SecondCurrespondingDXForTemperature;
                                        NoCurrespondingDXForTemperature =
                                            TemperatureData.NoCurrespondingDXForTemperature;
                                        SplitShiftMonitoringTemperature = TemperatureData.SplitShifrMonitoring;
                                    }

                                if (signData.RespirationsReading != null)
                                    foreach (var RespirationData in signData.RespirationsReading)
                                    {
                                        RespirationsMonitoringSchedule = RespirationData.RespirationsMonitoringSchedule;
                                        FirstCorrespondingDXForRespirations =
                                            RespirationData.FirstCorrespondingDXForRespirations;
                                        SecondCorrespondingDXForRespirations =
                                            RespirationData.SecondCorrespondingDXForRespirations;
                                        NoCorrespondingDXForRespirations =
                                            RespirationData.NoCorrespondingDXForRespirations;
                                        SplitShiftMonitoringRespirations = RespirationData.SplitShiftMonitoring;
                                    }

                                if (signData.GlucoseInformation != null)
                                    foreach (var GlucodeData in signData.GlucoseInformation)
                                    {
                                        // Glucose and weight take their values from differently
                                        // named properties, SplitShift and
                                        // FirstCorrespondingDiagnosis, rather than the per-vital
                                        // names used by blood pressure, pulse, temperature and
                                        // respirations.
                                        GlucoseMonitoringSchedule = GlucodeData.GlucoseMonitoringSchedule;
                                        SplitShiftGlucose = GlucodeData.SplitShift;
                                        FirstCorrespondingDiagnosisGlucose = GlucodeData.FirstCorrespondingDiagnosis;
                                        SecondCorrespondingDiagnosisGlucose = GlucodeData.SecondCorrespondingDiagnosis;
                                        NoCurrespondingDXForGlucose = GlucodeData.NoCurrespondingDXForGlucose;
                                    }

                                if (signData.WeightInformation != null)
                                    foreach (var WeightData in signData.WeightInformation)
                                    {
                                        WeightMonitoringSchedule = WeightData.WeightMonitoringSchedule;
                                        SplitShiftWeight = WeightData.SplitShift;
                                        FirstCorrespondingDiagnosisWeight = WeightData.FirstCorrespondingDiagnosis;
                                        SecondCorrespondingDiagnosisWeight = WeightData.SecondCorrespondingDiagnosis;
                                        NoCurrespondingDXFoWeight = WeightData.NoCurrespondingDXFoWeight;
                                    }

                                if (signData.PulseOxInformation != null)
                                    foreach (var PulseOxData in signData.PulseOxInformation)
                                    {
                                        _ = PulseOxData.FirstCorrespondingDxForPulse;
                                        _ = PulseOxData.SecondCorrespondingDxForPulse;
                                        _ = PulseOxData.NoCorrespondingDxForPulse;
                                    }
                            }

                        try
                        {
                            // Blood pressure row. AddRow(false, false) creates an empty row
                            // without copying format or cells from the row above. That is why the
                            // background, height rule, padding and all four cells are set by hand.
                            // The row sits in its own try, so a failure partway through keeps the
                            // cells already added and moves on to the next row.
                            var row = table.AddRow(false, false);
                            row.RowFormat.BackColor = Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = (float) 4.535;
                            row.RowFormat.Paddings.Left = (float) 4.535;
                            row.RowFormat.Paddings.Right = (float) 4.535;
                            row.RowFormat.Paddings.Bottom = (float) 4.535;
                            var cell0 = row.AddCell();
                            cell0.Width = 150;
                            var paragraph1 = cell0.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            // The label column holds fixed text. The trailing space inside the
                            // string has no effect on layout.
                            var range1 = paragraph1.AppendText("Blood Pressure Monitoring ");
                            range1.CharacterFormat.FontSize = 10;

                            var cell1 = row.AddCell();
                            cell1.Width = 100;
                            var paragraph2 = cell1.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            // Schedule cell. It shows the stored schedule text, or "N/A" when the
                            // holder is null, empty or whitespace only.
                            if (!string.IsNullOrWhiteSpace(BPMonitoringSchedule))
                                range1 = paragraph2.AppendText(BPMonitoringSchedule);
                            else
                                range1 = paragraph2.AppendText("N/A");
                            // range1 is reassigned to whichever text was just appended. The
                            // 10-point size therefore applies to this cell's text only, not to the
                            // label set earlier.
                            range1.CharacterFormat.FontSize = 10;

                            var cell2 = row.AddCell();
                            cell2.Width = 70;
                            var paragraph3 = cell2.AddParagraph();
                            paragraph3.ApplyStyle("SimpleSmall");
                            // Split-shift cell, with the same N/A fallback as the schedule cell.
                            if (!string.IsNullOrWhiteSpace(SplitShiftMonitoringBP))
                                range1 = paragraph3.AppendText(SplitShiftMonitoringBP);
                            else
                                range1 = paragraph3.AppendText("N/A");
                            range1.CharacterFormat.FontSize = 10;

                            var cell3 = row.AddCell();
                            cell3.Width = 220;
                            var paragraph4 = cell3.AddParagraph();
                            paragraph4.ApplyStyle("SimpleSmall");
                            // The diagnosis cell joins the three values with single spaces when
                            // any one of them has text. With First "Hypertension", Second empty
                            // and No null, the cell reads "Hypertension" followed by two trailing
                            // spaces. Only when all three are blank does it read "N/A".
                            if (!string.IsNullOrWhiteSpace(FirstCorrespondingDXForBP) ||
                                !string.IsNullOrWhiteSpace(SecondCorrespondingDXForBP) ||
                                !string.IsNullOrWhiteSpace(NoCorrespondingDXForBP))
                                range1 = paragraph4.AppendText(FirstCorrespondingDXForBP + " " +
                                                               SecondCorrespondingDXForBP +
                                                               " " + NoCorrespondingDXForBP);
                            else
                                range1 = paragraph4.AppendText("N/A");

                            range1.CharacterFormat.FontSize = 10;
                        }
                        catch (Exception ex)
                        {
                        }

                        try
                        {
                            // Pulse row. It is laid out exactly like the blood pressure row, with
                            // the same widths and padding, and is filled from the five pulse
                            // holders.
                            var row = table.AddRow(false, false);
                            row.RowFormat.BackColor = Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = (float) 4.535;
                            row.RowFormat.Paddings.Left = (float) 4.535;
                            row.RowFormat.Paddings.Right = (float) 4.535;
                            row.RowFormat.Paddings.Bottom = (float) 4.535;
                            var cell0 = row.AddCell();
                            cell0.Width = 150;
                            var paragraph1 = cell0.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            var range1 = paragraph1.AppendText("Pulse Monitoring ");
                            range1.CharacterFormat.FontSize = 10;

                            var cell1 = row.AddCell();
                            cell1.Width = 100;
                            var paragraph2 = cell1.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(PulseMonitoringSchedule))
                                range1 = paragraph2.AppendText(PulseMonitoringSchedule);
                            else
                                range1 = paragraph2.AppendText("N/A");
                            range1.CharacterFormat.FontSize = 10;

                            var cell2 = row.AddCell();
                            cell2.Width = 70;
                            var paragraph3 = cell2.AddParagraph();
                            paragraph3.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(SplitShiftMonitoringPulse))
                                range1 = paragraph3.AppendText(SplitShiftMonitoringPulse);
                            else
                                range1 = paragraph3.AppendText("N/A");
                            range1.CharacterFormat.FontSize = 10;

                            var cell3 = row.AddCell();
                            cell3.Width = 220;
                            var paragraph4 = cell3.AddParagraph();
                            paragraph4.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(FirstCorrespondingDxForPulse) ||
                                !string.IsNullOrWhiteSpace(SecondCorrespondingDxForPulse) ||
                                !string.IsNullOrWhiteSpace(NoCorrespondingDxForPulse))
                                range1 = paragraph4.AppendText(FirstCorrespondingDxForPulse + " " +
                                                               SecondCorrespondingDxForPulse +
                                                               " " + NoCorrespondingDxForPulse);
                            else
                                range1 = paragraph4.AppendText("N/A");

                            range1.CharacterFormat.FontSize = 10;
                        }
                        catch (Exception ex)
                        {
                        }

                        try
                        {
                            // Temperature row. It uses the same layout and fallback rules, filled
                            // from the temperature holders.
                            var row = table.AddRow(false, false);
                            row.RowFormat.BackColor = Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = (float) 4.535;
                            row.RowFormat.Paddings.Left = (float) 4.535;
                            row.RowFormat.Paddings.Right = (float) 4.535;
                            row.RowFormat.Paddings.Bottom = (float) 4.535;
                            var cell0 = row.AddCell();
                            cell0.Width = 150;
                            var paragraph1 = cell0.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            var range1 = paragraph1.AppendText("Temperature Monitoring ");
                            range1.CharacterFormat.FontSize = 10;

                            var cell1 = row.AddCell();
                            cell1.Width = 100;
                            var paragraph2 = cell1.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(TemperatureMonitoringSchedule))
                                range1 = paragraph2.AppendText(TemperatureMonitoringSchedule);
                            else
                                range1 = paragraph2.AppendText("N/A");
                            range1.CharacterFormat.FontSize = 10;

                            var cell2 = row.AddCell();
                            cell2.Width = 70;
                            var paragraph3 = cell2.AddParagraph();
                            paragraph3.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(SplitShiftMonitoringTemperature))
                                range1 = paragraph3.AppendText(SplitShiftMonitoringTemperature);
                            else
                                range1 = paragraph3.AppendText("N/A");

                            range1.CharacterFormat.FontSize = 10;

                            var cell3 = row.AddCell();
                            cell3.Width = 220;
                            var paragraph4 = cell3.AddParagraph();
                            paragraph4.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(FirstCurrespondingDXForTemperature) ||
                                !string.IsNullOrWhiteSpace(SecondCurrespondingDXForTemperature) ||
                                !string.IsNullOrWhiteSpace(NoCurrespondingDXForTemperature))
                                range1 = paragraph4.AppendText(FirstCurrespondingDXForTemperature + " " +
                                                               SecondCurrespondingDXForTemperature +
                                                               " " + NoCurrespondingDXForTemperature);
                            else
                                range1 = paragraph4.AppendText("N/A");

                            range1.CharacterFormat.FontSize = 10;
                        }
                        catch (Exception ex)
                        {
                        }

                        try
                        {
                            // Respiration row. It uses the same layout and fallback rules, filled
                            // from the respirations holders.
                            var row = table.AddRow(false, false);
                            row.RowFormat.BackColor = Color.White;
                            row.HeightType = TableRowHeightType.AtLeast;
                            row.RowFormat.Paddings.Top = (float) 4.535;
                            row.RowFormat.Paddings.Left = (float) 4.535;
                            row.RowFormat.Paddings.Right = (float) 4.535;
                            row.RowFormat.Paddings.Bottom = (float) 4.535;
                            var cell0 = row.AddCell();
                            cell0.Width = 150;
                            var paragraph1 = cell0.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            var range1 = paragraph1.AppendText("Respiration Monitoring ");
                            range1.CharacterFormat.FontSize = 10;

                            var cell1 = row.AddCell();
                            cell1.Width = 100;
                            var paragraph2 = cell1.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(RespirationsMonitoringSchedule))
                                range1 = paragraph2.AppendText(RespirationsMonitoringSchedule);
                            else
                                range1 = paragraph2.AppendText("N/A");
                            range1.CharacterFormat.FontSize = 10;

                            var cell2 = row.AddCell();
                            cell2.Width = 70;
                            var paragraph3 = cell2.AddParagraph();
                            paragraph3.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(SplitShiftMonitoringRespirations))
                                range1 = paragraph3.AppendText(SplitShiftMonitoringRespirations);
                            else
                                range1 = paragraph3.AppendText("N/A");

                            range1.CharacterFormat.FontSize = 10;

                            var cell3 = row.AddCell();
                            cell3.Width = 220;
                            var paragraph4 = cell3.AddParagraph();
                            paragraph4.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(FirstCorrespondingDXForRespirations) ||
                                !string.IsNullOrWhiteSpace(SecondCorrespondingDXForRespirations) ||
                                !string.IsNullOrWhiteSpace(NoCorrespondingDXForRespirations))
                                range1 = paragraph4.AppendText(FirstCorrespondingDXForRespirations + " " +
                                                               SecondCorrespondingDXForRespirations + " " +
                                                               NoCorrespondingDXForRespirations);
                            else
                                range1 = paragraph4.AppendText("N/A");

                            range1.CharacterFormat.FontSize = 10;
                        }
                        catch (Exception ex)
                        {
                        }

                        try
                        {
                            // Glucose row. The diagnosis cell joins the two glucose diagnosis
                            // holders and the glucose no-diagnosis holder with spaces.
                            var row1 = table.AddRow(false, false);
                            row1.RowFormat.BackColor = Color.White;
                            row1.HeightType = TableRowHeightType.AtLeast;
                            row1.RowFormat.Paddings.Top = (float) 4.535;
                            row1.RowFormat.Paddings.Left = (float) 4.535;
                            row1.RowFormat.Paddings.Right = (float) 4.535;
                            row1.RowFormat.Paddings.Bottom = (float) 4.535;
                            var cell0 = row1.AddCell();
                            cell0.Width = 150;
                            var paragraph1 = cell0.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");
                            var range1 = paragraph1.AppendText("Glucose Monitoring");
                            range1.CharacterFormat.FontSize = 10;

                            var cell1 = row1.AddCell();
                            cell1.Width = 100;
                            var paragraph2 = cell1.AddParagraph();
                            paragraph2.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(GlucoseMonitoringSchedule))
                                range1 = paragraph2.AppendText(GlucoseMonitoringSchedule);
                            else
                                range1 = paragraph2.AppendText("N/A");
                            range1.CharacterFormat.FontSize = 10;

                            var cell2 = row1.AddCell();
                            cell2.Width = 70;
                            var paragraph3 = cell2.AddParagraph();
                            paragraph3.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(SplitShiftGlucose))
                                range1 = paragraph3.AppendText(SplitShiftGlucose);
                            else
                                range1 = paragraph3.AppendText("N/A");
                            range1.CharacterFormat.FontSize = 10;

                            var cell3 = row1.AddCell();
                            cell3.Width = 220;
                            var paragraph4 = cell3.AddParagraph();
                            paragraph4.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(FirstCorrespondingDiagnosisGlucose) ||
                                !string.IsNullOrWhiteSpace(SecondCorrespondingDiagnosisGlucose) ||
                                !string.IsNullOrWhiteSpace(NoCurrespondingDXForGlucose))
                                range1 = paragraph4.AppendText(FirstCorrespondingDiagnosisGlucose + " " +
                                                               SecondCorrespondingDiagnosisGlucose + " " +
                                                               NoCurrespondingDXForGlucose);
                            else
                                range1 = paragraph4.AppendText("N/A");
                            range1.CharacterFormat.FontSize = 10;
                        }
                        catch (Exception ex)
                        {
                        }


                        try
                        {
                            // Weight row, the last of the six. Its locals are named differently,
                            // but the cells, widths and N/A rules are the same as in every other
                            // vitals row.
                            var rowFive = table.AddRow(false, false);
                            rowFive.RowFormat.BackColor = Color.White;
                            rowFive.HeightType = TableRowHeightType.AtLeast;
                            rowFive.RowFormat.Paddings.Top = (float) 4.535;
                            rowFive.RowFormat.Paddings.Left = (float) 4.535;
                            rowFive.RowFormat.Paddings.Right = (float) 4.535;
                            rowFive.RowFormat.Paddings.Bottom = (float) 4.535;
                            var cell0 = rowFive.AddCell();
                            cell0.Width = 150;
                            var paragraphFive1 = cell0.AddParagraph();
                            paragraphFive1.ApplyStyle("SimpleSmall");
                            var rangeFive1 = paragraphFive1.AppendText("Weight Monitoring");
                            rangeFive1.CharacterFormat.FontSize = 10;

                            var cell1 = rowFive.AddCell();
                            cell1.Width = 100;
                            var paragraphFive2 = cell1.AddParagraph();
                            paragraphFive2.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(WeightMonitoringSchedule))
                                rangeFive1 = paragraphFive2.AppendText(WeightMonitoringSchedule);
                            else
                                rangeFive1 = paragraphFive2.AppendText("N/A");
                            rangeFive1.CharacterFormat.FontSize = 10;

                            var cell2 = rowFive.AddCell();
                            cell2.Width = 70;
                            var paragraphFive3 = cell2.AddParagraph();
                            paragraphFive3.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(SplitShiftWeight))
                                rangeFive1 = paragraphFive3.AppendText(SplitShiftWeight);
                            else
                                rangeFive1 = paragraphFive3.AppendText("N/A");
                            rangeFive1.CharacterFormat.FontSize = 10;

                            var cell3 = rowFive.AddCell();
                            cell3.Width = 220;
                            var paragraphFive4 = cell3.AddParagraph();
                            paragraphFive4.ApplyStyle("SimpleSmall");
                            if (!string.IsNullOrWhiteSpace(FirstCorrespondingDiagnosisWeight) ||
                                !string.IsNullOrWhiteSpace(SecondCorrespondingDiagnosisWeight) ||
                                !string.IsNullOrWhiteSpace(NoCurrespondingDXFoWeight))
                                rangeFive1 = paragraphFive4.AppendText(FirstCorrespondingDiagnosisWeight + " " +
                                                                       SecondCorrespondingDiagnosisWeight + " " +
                                                                       NoCurrespondingDXFoWeight);

                            else
                                rangeFive1 = paragraphFive4.AppendText("N/A");

                            rangeFive1.CharacterFormat.FontSize = 10;
                        }
                        catch (Exception ex)
                        {
                        }

                        // Bold subheading for clients with two or more shifts. The paragraph after
                        // it is fixed wording that refers back to the choices shown in the table
                        // above.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        var txt2 = paragraph.AppendText("For client's with 2 or more shifts per day:");
                        txt2.CharacterFormat.FontSize = 10;
                        txt2.CharacterFormat.Bold = true;

                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        var value7 = paragraph.AppendText(
                            "I have more than one shift per day.  I have indicated my choice above of whether or not I want my vitals taken in the am or in the pm according to the consents outlined above.");
                        value7.CharacterFormat.FontSize = 10;
                        
                        // Photo consent heading. The sentence appended to it comes from photoText
                        // below, in the same paragraph.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 5;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        var head = paragraph.AppendText("Consent to Photo: ");
                        head.CharacterFormat.FontSize = 10;
                        head.CharacterFormat.Bold = true;

                        // Only whether photoList is null decides the wording. Any non-null list,
                        // even an empty one, produces the consenting sentence, and null produces
                        // the declining one. An empty list therefore prints consent text with no
                        // photo lines under it.
                        var photoText = "";
                        if (data.photoList != null)
                        {
                            photoText = "I am indicating my consent to photos taken";
                        }
                        else
                        {
                            photoText = "I am not indicating my consent for photos taken";
                        }

                        var value8 = paragraph.AppendText(
                            "By responding to the statements below, " + photoText);
                        value8.CharacterFormat.FontSize = 10;

                        // Each photo entry adds a line only when its PhatoType exactly matches one
                        // of three strings, compared with ordinal, case-sensitive Equals. Other
                        // types add nothing, and duplicate entries add the same line again. A null
                        // PhatoType throws, and the catch below absorbs it, which skips that entry
                        // and all later ones.
                        try
                        {
                            if (data.photoList != null)
                            {
                                foreach (var photoData in data.photoList)
                                {
                                    if (photoData.PhatoType.Equals("Facial Photo"))
                                    {
                                        // Identification line. The type text is printed in bold,
                                        // followed by the fixed purpose sentence. These paragraphs
                                        // set no line-spacing rule, unlike the "No Photos" lines
                                        // in the null branch.
                                        paragraph = section.AddParagraph();
                                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                                        paragraph.ParagraphFormat.AfterSpacing = 2;
                                        var value9 = paragraph.AppendText(photoData.PhatoType);
                                        value9.CharacterFormat.FontSize = 10;
                                        value9.CharacterFormat.Bold = true;
                                        var value10 = paragraph.AppendText(
                                            " Photos of me for identification purposes.");
                                        value10.CharacterFormat.FontSize = 10;
                                    }

                                    if (photoData.PhatoType.Equals("General Photos Allowed"))
                                    {
                                        // General-purpose line, built the same way with its own
                                        // fixed purpose text.
                                        paragraph = section.AddParagraph();
                                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                                        paragraph.ParagraphFormat.AfterSpacing = 2;
                                        var value9 = paragraph.AppendText(photoData.PhatoType);
                                        value9.CharacterFormat.FontSize = 10;
                                        value9.CharacterFormat.Bold = true;
                                        var value10 =
                                            paragraph.AppendText(" Photos for the purpose of: General Purposes");
                                        value10.CharacterFormat.FontSize = 10;
                                    }

                                    if (photoData.PhatoType.Equals("Body Part Photo"))
                                    {
                                        // Body-part line, built the same way with its own fixed
                                        // purpose text.
                                        paragraph = section.AddParagraph();
                                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                                        paragraph.ParagraphFormat.AfterSpacing = 2;
                                        var value9 = paragraph.AppendText(photoData.PhatoType);
                                        value9.CharacterFormat.FontSize = 10;
                                        value9.CharacterFormat.Bold = true;
                                        var value10 = paragraph.AppendText(
                                            " Photos of appropriate parts of my body for supporting documentation of medcial condition.");
                                        value10.CharacterFormat.FontSize = 10;
                                    }
                                }
                            }
                            else
                            {
                                // With no photo list at all, three fixed "No Photos" lines stand
                                // in for the three photo types. The section still names all three
                                // purposes, each one declined.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                                paragraph.ParagraphFormat.LeftIndent = 7.73F;
                                paragraph.ParagraphFormat.RightIndent = -2.55F;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 11F;
                                paragraph.ParagraphFormat.BeforeSpacing = 10;
                                paragraph.ParagraphFormat.AfterSpacing = 2;
                                var value9 = paragraph.AppendText(
                                    "No Photos of me for identification purposes.");
                                value9.CharacterFormat.FontSize = 10;

                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                                paragraph.ParagraphFormat.LeftIndent = 7.73F;
                                paragraph.ParagraphFormat.RightIndent = -2.55F;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 11F;
                                paragraph.ParagraphFormat.BeforeSpacing = 2;
                                paragraph.ParagraphFormat.AfterSpacing = 2;
                                var value10 =
                                    paragraph.AppendText(
                                        "No Photos for the purpose of: General Purposes");
                                value10.CharacterFormat.FontSize = 10;

                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                                paragraph.ParagraphFormat.LeftIndent = 7.73F;
                                paragraph.ParagraphFormat.RightIndent = -2.55F;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                                paragraph.ParagraphFormat.LineSpacing = 11F;
                                paragraph.ParagraphFormat.BeforeSpacing = 2;
                                paragraph.ParagraphFormat.AfterSpacing = 2;
                                var value11 = paragraph.AppendText(
                                    "No Photos of appropriate parts of my body for supporting documentation of medcial condition.");
                                value11.CharacterFormat.FontSize = 10;
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                        // Fixed statement about where photographs are kept. It is printed whether
                        // or not any photo consent was given.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        var value12 = paragraph.AppendText(
                            "Photographs taken will be placed in and remain part of the client medical record.");
                        value12.CharacterFormat.FontSize = 10;

                        // Waiver paragraph, printed for every record whatever the vitals choices
                        // in the table. Its 25 points of AfterSpacing leave room above the client
                        // signature line.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 7.73F;
                        paragraph.ParagraphFormat.RightIndent = -2.55F;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 3;
                        paragraph.ParagraphFormat.AfterSpacing = 25;
                        var value13 = paragraph.AppendText(
                            "By signing the Document Confirmation page and digitally signing this form, I acknowledge that I have been given a copy of this form and understand its contents.  I also acknowledge that I am making an informed decision for " +
                            Home.Date_Shifts.AgencyName[clientIndex] +
                            " employees to not take my vitals during shifts.  I understand that monitoring my health status on a regular basis is important but I am choosing to monitor it on my own.");
                        value13.CharacterFormat.FontSize = 10;

                        try
                        {
                            // One paragraph receives the image and date line of every signature
                            // entry. Several entries are therefore laid out one after another in
                            // that single paragraph rather than on separate lines.
                            paragraph = section.AddParagraph();
                            if (data.signature != null)
                                foreach (var signList in data.signature)
                                {
                                    // The client image is embedded only when ClientSignatureURL
                                    // has text and flagPhysical is false. BeforeSpacing of 25
                                    // points is added only in that case. The download is inside
                                    // this try, so a failure skips the rest of this block but not
                                    // the rest of the document.
                                    if (!string.IsNullOrWhiteSpace(signList.ClientSignatureURL) && !flagPhysical)
                                    {
                                        paragraph.ParagraphFormat.BeforeSpacing = 25;

                                        var stream1 =
                                            await cl.GetAsync(signList.ClientSignatureURL).Result.Content
                                                .ReadAsStreamAsync();

                                        // The signature image is sized to 70 by 50 points,
                                        // slightly smaller than the 80 by 60 logo.
                                        var picture = paragraph.AppendPicture(stream1);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }

                                    // The date line does not depend on the image, so a signDate
                                    // alone still prints. The line starts with a tab and uses the
                                    // same 300-point stop and the same run of tabs and spaces as
                                    // the label row below. Date and client name therefore sit
                                    // under "Date Signed" and "Client Name".
                                    if (!string.IsNullOrWhiteSpace(signList.signDate))
                                    {
                                        // Parse and "MM-dd-yyyy" format the date the same way as
                                        // the DOB in the header. A value Parse rejects throws into
                                        // this block's catch.
                                        var date = DateTime.Parse(signList.signDate);
                                        var day = date.DayOfWeek;
                                        day.ToString();
                                        var dateStr = date.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300.0f, TabJustification.Right,
                                            TabLeader.NoLeader);
                                        var value1 = paragraph.AppendText(
                                            "\t" + dateStr + "\t\t                " + data.LastName + ", " +
                                            data.FirstName);
                                        value1.CharacterFormat.FontSize = 10;
                                    }
                                }
                        }
                        catch (Exception ex)
                        {
                        }

                        // Bold label row under the client signature. The column layout it relies
                        // on is the shared tab stop described for the date line.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 3.4F;
                        paragraph.ParagraphFormat.RightIndent = -(float) 0.85;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 11F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 20;
                        paragraph.ParagraphFormat.Tabs.AddTab(300.0f, TabJustification.Right, TabLeader.NoLeader);
                        var value1Label = paragraph.AppendText(
                            "Client/Representative Signature \tDate Signed \t\t                Client Name");
                        value1Label.CharacterFormat.FontSize = 10;
                        value1Label.CharacterFormat.Bold = true;

                        try
                        {
                            // Staff signature paragraph. It uses a slightly larger left indent and
                            // exact 12.96-point spacing, and receives the image and date line of
                            // each signature entry.
                            paragraph = section.AddParagraph();
                            paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                            paragraph.ParagraphFormat.LeftIndent = (float) 5.4;
                            paragraph.ParagraphFormat.RightIndent = (float) -0.85;
                            paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                            paragraph.ParagraphFormat.LineSpacing = 12.96F;
                            paragraph.ParagraphFormat.BeforeSpacing = 10;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            if (data.signature != null)
                                foreach (var signList1 in data.signature)
                                {
                                    // Overwritten for each entry, so the label below uses the
                                    // designation of the last signature entry. The value stays in
                                    // the field for later records.
                                    designation = signList1.designation;

                                    // The staff image follows the same rule as the client image:
                                    // the URL must have text and flagPhysical must be false. The
                                    // same HttpClient downloads it.
                                    if (!string.IsNullOrWhiteSpace(signList1.NurseSignatureURL) && !flagPhysical)
                                    {
                                        var stream1 =
                                            await cl.GetAsync(signList1.NurseSignatureURL).Result.Content
                                                .ReadAsStreamAsync();

                                        var picture = paragraph.AppendPicture(stream1);
                                        picture.Height = 50;
                                        picture.Width = 70;
                                    }

                                    // The staff date line requires a non-blank nurseName. That
                                    // entry's signDate is then parsed as well, and a value Parse
                                    // rejects ends this block through its catch.
                                    if (!string.IsNullOrWhiteSpace(signList1.nurseName))
                                    {
                                        var date = DateTime.Parse(signList1.signDate);
                                        var day = date.DayOfWeek;
                                        day.ToString();
                                        var dateStr = date.ToString("MM-dd-yyyy");
                                        paragraph.ParagraphFormat.Tabs.AddTab(300.0f, TabJustification.Right,
                                            TabLeader.NoLeader);
                                        var value2 = paragraph.AppendText(
                                            "\t" + dateStr + "\t\t                " + signList1.nurseName);
                                        value2.CharacterFormat.FontSize = 10;
                                    }
                                }
                        }
                        catch (Exception ex)
                        {
                        }

                        // Staff label row. The designation appears both as the signature caption
                        // and in the name column, using the same tab stop so it lines up with the
                        // staff date line. A first-line indent of about -0.57 points moves the
                        // first line slightly left.
                        paragraph = section.AddParagraph();
                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                        paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.Level10;
                        paragraph.ParagraphFormat.LeftIndent = 3.4F;
                        paragraph.ParagraphFormat.RightIndent = -(float) 0.85;
                        paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                        paragraph.ParagraphFormat.LineSpacing = 12.96F;
                        paragraph.ParagraphFormat.BeforeSpacing = 2;
                        paragraph.ParagraphFormat.AfterSpacing = 2;
                        paragraph.ParagraphFormat.FirstLineIndent = (float) -0.566;
                        paragraph.ParagraphFormat.Tabs.AddTab(300.0f, TabJustification.Right, TabLeader.NoLeader);
                        var value2Label = paragraph.AppendText(designation + " Signature" +
                                                          "\tDate Signed " + "\t\t                " + designation);
                        value2Label.CharacterFormat.FontSize = 10;
                        value2Label.CharacterFormat.Bold = true;

                        // An empty trailing paragraph adds space at the end of the body.
                        paragraph = section.AddParagraph();

                        // This paragraph belongs to the section footer, so the agency details
                        // repeat on every page. Each agencyAddress entry appends its address into
                        // this same paragraph. A null or whitespace ContactNo is replaced with an
                        // empty string before concatenation.
                        paragraph = section.HeadersFooters.Footer.AddParagraph();

                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                        if (data.agencyAddress != null)
                            foreach (var agency in data.agencyAddress)
                            {
                                var ContactNo = "";
                                if (!string.IsNullOrWhiteSpace(agency.ContactNo)) ContactNo = agency.ContactNo;

                                var value = paragraph.AppendText(agency.CompanyName + " " + agency.Address + " " +
                                                                 agency.AddressLine + " " + agency.City + ", " +
                                                                 agency.State + " " +
                                                                 agency.Zip + "\n" + ContactNo);
                                value.CharacterFormat.FontSize = 10;
                            }

                        // Conversion happens only after the body and footer are complete. The
                        // renderer and the Word document are disposed right after it, since only
                        // pdfDocument is used afterwards.
                        var renderer = new DocIORenderer();
                        var pdfDocument = renderer.ConvertToPDF(document);
                        renderer.Dispose();
                        document.Dispose();

                        pdfDocument.Save(stream);
                        // The stream must be rewound to 0 so ISave reads the PDF from its first
                        // byte. Otherwise it would start at the end, where Save left the position.
                        stream.Position = 0;
                        pdfDocument.Close();
                        // Every record is saved under the same name, Vitals_Consents.pdf, and the
                        // next call looks up that name again. Records are therefore handled one at
                        // a time, each reusing that file name.
                        await DependencyService.Get<ISave>().Save("Vitals_Consents.pdf", "application/pdf", stream);

                        // IFileStore returns a file name, which is appended to a fixed media base
                        // address to form the URL passed for upload.
                        var fileName = await DependencyService.Get<IFileStore>()
                            .Get_PDFFileStream("Vitals_Consents.pdf");

                        var url = "https://mediastore.example/media/" + fileName;

                        // The upload title joins a fixed prefix with Settings.AssessmentDate, so
                        // every record in one run gets the same title. strReportId and
                        // isClientReport are passed through unchanged.
                        var updatePdfClass = new PostPdfOnDashboard(clientIndex);
                        updatePdfClass.uploadPDFUrl(url,
                            "Vitals_Consents_" + QualaVio.Utils.Settings.AssessmentDate
                            + ".pdf", strReportId, isClientReport);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception that reaches this point is reported as a Segment "Exception" event
                // tied to the stored user email. The event carries the message, the stack trace
                // and a fixed class label, and nothing is rethrown. Examples are a failed logo
                // download, unguarded parsing, saving and uploading.
                var client = Analytics.Client;
                var userEmail = QualaVio.Utils.Settings.Email;
                var eventString = "Exception";
                var properties = new Properties();
                properties.Add("User Email", QualaVio.Utils.Settings.Email);
                properties.Add("Exception Message", ex.Message);
                properties.Add("Exception ", ex.StackTrace);
                properties.Add("Exception Class", "VitalsConsentsList");
                client.Track(userEmail, eventString, properties);
            }
        }
    }
}
