/*
 * Builds an A4 PDF that lists every diagnosis for one client, saves it on the device and passes
 * its storage location to the dashboard upload. PrintDxReport fetches the client's diagnoses and
 * agency address through GetClientsData. It then lays out, in page order, the agency logo, a
 * title, the client name and DOB line, the Primary, Secondary and Tertiary summary lines, a
 * numbered diagnosis table with a signature block, and an address footer. The Word document is
 * rendered to PDF with DocIORenderer, written to a memory stream, saved through the ISave
 * dependency service and uploaded with PostPdfOnDashboard. An exception that escapes the inner
 * guards ends the run and is sent as a Segment "Exception" event rather than reaching the caller.
 */
using QualaVio.Interfaces;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using static QualaVio.Views.Assessments.Recurring_Assessments.Treatment.Diagnoses_Rec;
using QualaVio.Views.Home;
using Newtonsoft.Json.Linq;
using Segment;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Keeps the constructor arguments until PrintDxReport runs. One instance produces the report
    /// for the client at clientIndex, and signedDate and agencyAddressCall are overwritten during
    /// that run.
    /// </summary>
    public class FullClientDX
    {
        /// <summary>
        /// When true, the nurse signature image is left out of the signature block; the check is at
        /// the signature paragraph and nothing else reads this flag.
        /// </summary>
        private bool flagPhysical;
        /// <summary>
        /// Passed to every GetClientsData call and used as the index into the Date_Shifts arrays
        /// for name, DOB and employee name, so it must be within the bounds of those arrays.
        /// </summary>
        private int clientIndex;
        /// <summary>
        /// Replaced by the fetch in PrintDxReport. Only the first element is read, for the logo URL
        /// and the footer text, and both uses are skipped when the list is empty.
        /// </summary>
        List<GetClientsData.AgencyAddressClientData> agencyAddressCall = new List<GetClientsData.AgencyAddressClientData>();
        GetClientsData getClientsData = new GetClientsData();
        /// <summary>
        /// Set from the signature data and appended to the uploaded file name. It stays empty when
        /// there are no diagnoses or the signature fetch throws, which gives the name
        /// "Full_DXList_.pdf".
        /// </summary>
        private string signedDate = "";
        string designation = "";
        /// <summary>
        /// Passed unchanged to uploadPDFUrl together with isClientReport.
        /// </summary>
        string strReportId = "";
        bool isClientReport;

        /// <summary>
        /// Only stores the arguments; no data is fetched and no document is built until
        /// PrintDxReport is awaited.
        /// </summary>
        public FullClientDX(int clientIndex, bool flagPhysical, string strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;

            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;

        }

        /// <summary>
        /// Runs the fetch, layout, render, save and upload steps in sequence. The task completes
        /// after the awaited save and file-store calls, and uploadPDFUrl is then called without an
        /// await. Failures are tracked in the outer catch and never thrown to the caller.
        /// </summary>
        public async Task PrintDxReport()
        {

            try
            {
                // The order of this list sets both the order of the summary entries and the row
                // numbering in the table. Both branches below read it, so it must be fetched
                // before any layout.
                List<SingleDx> diagnoses = await getClientsData.GetClientsDiagnosis(clientIndex);
                agencyAddressCall = await getClientsData.GetClientsAgencyAddress(clientIndex);

                // Receives the rendered PDF bytes near the end and is rewound before it is handed
                // to the save service.
                MemoryStream stream = new MemoryStream();

                WordDocument wordDocument = new WordDocument();
                // EnsureMinimal gives the new document one section with a paragraph, so
                // LastSection is non-null for the page setup that follows.
                wordDocument.EnsureMinimal();
                wordDocument.LastSection.PageSetup.Margins.All = 15;
                wordDocument.LastSection.PageSetup.PageSize = PageSize.A4;
                // Every later paragraph, the table and the footer go into this single section.
                WSection section = wordDocument.LastSection;

                section.PageSetup.PageStartingNumber = 1;
                // Right-aligned page numbers start at 1, and numbering restarts for this section.
                section.PageSetup.InsertPageNumbers(true, PageNumberAlignment.Right);
                _ = section.PageSetup.PageNumbers;

                section.PageSetup.RestartPageNumbering = true;
                // paragraph1 acts as a cursor. Each AddParagraph appends after the previous one,
                // so the order of statements is the order on the page.
                IWParagraph paragraph1 = section.AddParagraph();
                section.PageSetup.Margins.All = 15;
                section.PageSetup.PageSize = PageSize.A4;
                // This one client downloads both the logo and the signature image.
                HttpClient client = new HttpClient();


                // The logo is added only when agency data came back. Otherwise this first
                // paragraph stays empty and the title follows it.
                if (agencyAddressCall.Count > 0)
                {
                    // Downloads the LogoImage of the first agency record, and the response body
                    // stream goes straight into AppendPicture.
                    Stream imgStream = await client.GetAsync(agencyAddressCall[(0)].LogoImage).Result.Content.ReadAsStreamAsync();

                    IWPicture image = paragraph1.AppendPicture(imgStream);
                    image.HorizontalAlignment = ShapeHorizontalAlignment.Center;
                    // Sized to 80 by 60 points, centred, with square wrapping so the following
                    // text flows around the picture box.
                    image.Height = 60;
                    image.Width = 80;
                    image.TextWrappingStyle = Syncfusion.DocIO.DLS.TextWrappingStyle.Square;
                }

                paragraph1 = section.AddParagraph();
                // Centred title in 15 pt bold.
                paragraph1.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Left, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                IWTextRange headerText = paragraph1.AppendText("Full Client Diagnosis List");
                headerText.CharacterFormat.FontSize = 15;
                headerText.CharacterFormat.Bold = true;


                paragraph1 = section.AddParagraph();
                paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                paragraph1.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                // The same 7.73 pt indents are used on the summary lines below so their left edges
                // line up with the client line.
                paragraph1.ParagraphFormat.LeftIndent = 7.73f;
                paragraph1.ParagraphFormat.RightIndent = 7.73f;
                paragraph1.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Exactly;
                // 30 pt of space before this paragraph separates the client line from the title
                // and logo.
                paragraph1.ParagraphFormat.BeforeSpacing = 30F;
                paragraph1.ParagraphFormat.AfterSpacing = 5F;
                // Right tab stop at 500 points. The "\tDOB: " text jumps to it, so the name sits
                // at the left and the DOB is pushed to the right on the same line.
                paragraph1.ParagraphFormat.Tabs.AddTab(500f, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);

                IWTextRange clientText = paragraph1.AppendText("Client Name: ");
                clientText.CharacterFormat.FontSize = 10;
                clientText.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                clientText.CharacterFormat.Bold = true;

                // A blank name leaves only the bold "Client Name: " label.
                if (!String.IsNullOrWhiteSpace(Date_Shifts.strcareClientName[clientIndex]))
                {

                    paragraph1.AppendText(Date_Shifts.strcareClientName[clientIndex]).CharacterFormat.FontSize = 10;
                }
                // Has its own try so that a bad date affects only the DOB. The "DOB:" label is
                // appended before parsing, so a failed parse leaves the label with no value.
                try
                {
                    if (!String.IsNullOrWhiteSpace(Date_Shifts.strClientDOB[clientIndex]))
                    {
                        IWTextRange dobText = paragraph1.AppendText("\tDOB: ");
                        dobText.CharacterFormat.FontSize = 10;
                        dobText.CharacterFormat.Bold = true;
                        // InvariantCulture makes the stored text parse the same way on any device
                        // culture, and the output is always MM-dd-yyyy. For example, "1985-03-07"
                        // prints as "03-07-1985".
                        DateTime dob = DateTime.Parse(Date_Shifts.strClientDOB[clientIndex], System.Globalization.CultureInfo.InvariantCulture);
                        string date = dob.ToString("MM-dd-yyyy");
                        paragraph1.AppendText(date).CharacterFormat.FontSize = 10;
                    }
                }
                catch (Exception ex)
                {

                }

                // Has its own try so that a failure while building the summary lines still leaves
                // the heading, table and footer in the report.
                try
                {
                    if (diagnoses.Count > 0)
                    {
                        // Buckets keyed by the diagnosisPriority text. Exactly "1", "2" or "3" go
                        // to the first three lists, and any other value or a blank priority goes
                        // to StrRemaining.
                        List<string> StrPrimary = new List<string>();
                        List<string> StrSecondary = new List<string>();
                        List<string> StrTertiary = new List<string>();
                        List<string> StrRemaining = new List<string>();
                        foreach (SingleDx item in diagnoses)
                        {
                            // Each entry is the diagnosis name followed by its ICD-10 code in
                            // parentheses, with no space between them. For example, "Hypertension"
                            // with "I10" becomes "Hypertension(I10)". A code is added only when
                            // there is a non-blank diagnosis name.
                            string icd11Value = "";
                            if (!String.IsNullOrWhiteSpace(item.iCD10))
                            {
                                icd11Value = "(" + item.iCD10 + ")";
                            }
                            if (!String.IsNullOrWhiteSpace(item.diagnosisPriority))
                            {
                                // Equals compares exactly, so values such as " 1" or "01" fall
                                // through to the else branch.
                                if (item.diagnosisPriority.Equals("1"))
                                {
                                    string icd1Value = "";
                                    if (!String.IsNullOrWhiteSpace(item.iCD10))
                                    {
                                        icd1Value = "(" + item.iCD10 + ")";
                                    }
                                    if (!String.IsNullOrWhiteSpace(item.diagnosis))
                                    {
                                        StrPrimary.Add(item.diagnosis + icd1Value);
                                    }
                                }
                                else if (item.diagnosisPriority.Equals("2"))
                                {
                                    string icd2Value = "";
                                    if (!String.IsNullOrWhiteSpace(item.iCD10))
                                    {
                                        icd2Value = "(" + item.iCD10 + ")";
                                    }
                                    if (!String.IsNullOrWhiteSpace(item.diagnosis))
                                    {
                                        StrSecondary.Add(item.diagnosis + icd2Value);
                                    }


                                }
                                else if (item.diagnosisPriority.Equals("3"))
                                {
                                    string icd3Value = "";
                                    if (!String.IsNullOrWhiteSpace(item.iCD10))
                                    {
                                        icd3Value = "(" + item.iCD10 + ")";
                                    }
                                    if (!String.IsNullOrWhiteSpace(item.diagnosis))
                                    {
                                        StrTertiary.Add(item.diagnosis + icd3Value);
                                    }
                                }
                                else
                                {
                                    if (!String.IsNullOrWhiteSpace(item.iCD10))
                                    {
                                        icd11Value = "(" + item.iCD10 + ")";
                                    }
                                    if (!String.IsNullOrWhiteSpace(item.diagnosis))
                                    {
                                        StrRemaining.Add(item.diagnosis + icd11Value);
                                    }


                                }
                            }
                            else
                            {
                                if (!String.IsNullOrWhiteSpace(item.iCD10))
                                {
                                    icd11Value = "(" + item.iCD10 + ")";
                                }
                                if (!String.IsNullOrWhiteSpace(item.diagnosis))
                                {
                                    StrRemaining.Add(item.diagnosis + icd11Value);
                                }

                            }
                        }
                        // A summary line is printed only when its bucket is non-empty. Entries are
                        // joined with ", ", so two primaries give "Primary Dx: A(X1), B".
                        if (StrPrimary.Count > 0)
                        {
                            paragraph1 = section.AddParagraph();
                            paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph1.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph1.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph1.ParagraphFormat.RightIndent = 7.73f;
                            // Uses the same indents as the client line but tighter 2 pt spacing,
                            // so consecutive summary lines stack closely.
                            paragraph1.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph1.ParagraphFormat.BeforeSpacing = 2F;
                            paragraph1.ParagraphFormat.AfterSpacing = 2F;
                            paragraph1.ParagraphFormat.Tabs.AddTab(500F, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                            IWTextRange textRangeResult = paragraph1.AppendText("Primary Dx: ");
                            textRangeResult.CharacterFormat.FontSize = 10;
                            textRangeResult.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRangeResult.CharacterFormat.Bold = true;
                            IWTextRange textRangeText = paragraph1.AppendText(string.Join(", ", StrPrimary));
                            textRangeText.CharacterFormat.FontSize = 10f;
                            textRangeText.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        }
                        if (StrSecondary.Count > 0)
                        {
                            paragraph1 = section.AddParagraph();
                            paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph1.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph1.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph1.ParagraphFormat.RightIndent = 7.73f;
                            paragraph1.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph1.ParagraphFormat.BeforeSpacing = 2F;
                            paragraph1.ParagraphFormat.AfterSpacing = 2F;
                            paragraph1.ParagraphFormat.Tabs.AddTab(500F, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                            IWTextRange textRangeResult = paragraph1.AppendText("Secondary Dx: ");
                            textRangeResult.CharacterFormat.FontSize = 10;
                            textRangeResult.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRangeResult.CharacterFormat.Bold = true;
                            IWTextRange textRangeText = paragraph1.AppendText(string.Join(", ", StrSecondary));
                            textRangeText.CharacterFormat.FontSize = 10f;
                            textRangeText.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        }
                        if (StrTertiary.Count > 0)
                        {
                            paragraph1 = section.AddParagraph();
                            paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph1.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                            paragraph1.ParagraphFormat.LeftIndent = 7.73f;
                            paragraph1.ParagraphFormat.RightIndent = 7.73f;
                            paragraph1.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                            paragraph1.ParagraphFormat.BeforeSpacing = 2F;
                            paragraph1.ParagraphFormat.AfterSpacing = 2F;
                            paragraph1.ParagraphFormat.Tabs.AddTab(500F, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                            IWTextRange textRangeResult = paragraph1.AppendText("Tertiary Dx: ");
                            textRangeResult.CharacterFormat.FontSize = 10;
                            textRangeResult.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                            textRangeResult.CharacterFormat.Bold = true;
                            IWTextRange textRangeText = paragraph1.AppendText(string.Join(", ", StrTertiary));
                            textRangeText.CharacterFormat.FontSize = 10f;
                            textRangeText.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                        }
                    }
                }
                catch (Exception ex)
                {

                }

                // The centred 13 pt "Diagnosis List" heading is printed even with no diagnoses,
                // and in that case the table and signature block below are omitted.
                paragraph1 = section.AddParagraph();
                paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                paragraph1.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                paragraph1.ParagraphFormat.LeftIndent = 7.73f;
                paragraph1.ParagraphFormat.RightIndent = 7.73f;
                paragraph1.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                paragraph1.ParagraphFormat.BeforeSpacing = 5F;
                paragraph1.ParagraphFormat.AfterSpacing = 5F;
                paragraph1.ParagraphFormat.Tabs.AddTab(500F, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                IWTextRange textResult = paragraph1.AppendText("Diagnosis List");
                textResult.CharacterFormat.FontSize = 13;
                textResult.CharacterFormat.TextColor = Syncfusion.Drawing.Color.Black;
                textResult.CharacterFormat.Bold = true;


                // The table and the signature block both need at least one diagnosis.
                if (diagnoses.Count > 0)
                {
                    // Registers the "SimpleSmall" style on the document: 10 pt, centred, with no
                    // indents or spacing. Every table cell paragraph applies it, and it is added
                    // once because this branch runs once per report.
                    IWParagraphStyle style = wordDocument.AddParagraphStyle("SimpleSmall");
                    style.CharacterFormat.FontSize = 10;
                    style.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                    style.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                    style.ParagraphFormat.LeftIndent = 0;
                    style.ParagraphFormat.RightIndent = 0;
                    style.ParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
                    style.ParagraphFormat.LineSpacing = 12.96f;
                    style.ParagraphFormat.BeforeSpacing = 0f;
                    style.ParagraphFormat.AfterSpacing = 0f;
                    // A five-column table with widths 30, 150, 120, 120 and 120, which is 540
                    // points per row.
                    IWTable table = section.AddTable();
                    //Enter value as Left indent +left padding to align Top Cell Border lines in one row.
                    table.TableFormat.LeftIndent = 3.968f;
                    //Set the table raw as Header Row.
                    WTableRow row = table.AddRow();
                    // As a header row it repeats at the top of each page when the table spans
                    // pages.
                    row.IsHeader = true;
                    row.RowFormat.BackColor = Syncfusion.Drawing.Color.White;
                    row.HeightType = TableRowHeightType.AtLeast;
                    // 4.535 pt padding on every side. Data rows use the same value so the cell
                    // borders line up.
                    row.RowFormat.Paddings.Top = 4.535f;
                    row.RowFormat.Paddings.Left = 4.535f;
                    row.RowFormat.Paddings.Right = 4.535f;
                    row.RowFormat.Paddings.Bottom = 4.535f;
                    WTableCell cell = row.AddCell();
                    cell.Width = 30f;
                    IWParagraph pr1 = cell.AddParagraph();
                    IWTextRange text = pr1.AppendText("S. No.");
                    // The style is applied after the text is appended, and bold and 10 pt are then
                    // set on the range itself on top of the style.
                    pr1.ApplyStyle("SimpleSmall");
                    text.CharacterFormat.Bold = true;
                    text.CharacterFormat.FontSize = 10;

                    cell = row.AddCell();
                    cell.Width = 150f;
                    pr1 = cell.AddParagraph();
                    text = pr1.AppendText("Diagnosis");
                    pr1.ApplyStyle("SimpleSmall");
                    text.CharacterFormat.Bold = true;
                    text.CharacterFormat.FontSize = 10;

                    cell = row.AddCell();
                    cell.Width = 120f;
                    pr1 = cell.AddParagraph();
                    text = pr1.AppendText("ICD 10 Code");
                    pr1.ApplyStyle("SimpleSmall");
                    text.CharacterFormat.Bold = true;
                    text.CharacterFormat.FontSize = 10;


                    cell = row.AddCell();
                    cell.Width = 120f;
                    pr1 = cell.AddParagraph();
                    text = pr1.AppendText("Source of Diagnosis");
                    pr1.ApplyStyle("SimpleSmall");
                    text.CharacterFormat.Bold = true;
                    text.CharacterFormat.FontSize = 10;

                    cell = row.AddCell();
                    cell.Width = 120f;
                    pr1 = cell.AddParagraph();
                    text = pr1.AppendText("Type of Diagnosis");
                    pr1.ApplyStyle("SimpleSmall");
                    text.CharacterFormat.Bold = true;
                    text.CharacterFormat.FontSize = 10;

                    // 1-based serial number for the "S. No." column, incremented after each row.
                    // Every diagnosis gets a row, including those with a blank name that the
                    // summary lines skip.
                    int i = 1;
                    foreach (SingleDx item in diagnoses)
                    {
                        // Creates a row without copying the previous row's format or populating
                        // cells, so the format and all five cells are added explicitly below.
                        WTableRow row1 = table.AddRow(false, false);
                        row1.RowFormat.BackColor = Syncfusion.Drawing.Color.White;
                        row1.HeightType = TableRowHeightType.AtLeast;
                        row1.RowFormat.Paddings.Top = 4.535f;
                        row1.RowFormat.Paddings.Left = 4.535f;
                        row1.RowFormat.Paddings.Right = 4.535f;
                        row1.RowFormat.Paddings.Bottom = 4.535f;
                        WTableCell cell1 = row1.AddCell();
                        cell1.Width = 30f;
                        IWParagraph pr = cell1.AddParagraph();
                        IWTextRange cell1text = pr.AppendText(i + "");
                        cell1text.CharacterFormat.FontSize = 10;
                        pr.ApplyStyle("SimpleSmall");

                        WTableCell cell2 = row1.AddCell();
                        cell2.Width = 150f;
                        IWParagraph pr3 = cell2.AddParagraph();
                        pr3.ApplyStyle("SimpleSmall");
                        if (!String.IsNullOrWhiteSpace(item.diagnosis))
                        {
                            cell1text = pr3.AppendText(item.diagnosis);

                        }
                        else
                        {
                            // A blank name still appends an empty range, so cell1text always
                            // points at this cell's range when the font size is set.
                            cell1text = pr3.AppendText("");
                        }
                        cell1text.CharacterFormat.FontSize = 10;

                        WTableCell cell3 = row1.AddCell();
                        cell3.Width = 120f;
                        IWParagraph pr4 = cell3.AddParagraph();
                        pr4.ApplyStyle("SimpleSmall");
                        if (!String.IsNullOrWhiteSpace(item.iCD10))
                        {
                            cell1text = pr4.AppendText(item.iCD10);
                        }
                        else
                        {
                            cell1text = pr4.AppendText("");
                        }
                        cell1text.CharacterFormat.FontSize = 10;

                        WTableCell cell4 = row1.AddCell();
                        cell4.Width = 120f;
                        IWParagraph pr5 = cell4.AddParagraph();
                        pr5.ApplyStyle("SimpleSmall");
                        if (!String.IsNullOrWhiteSpace(item.dxSource))
                        {
                            cell1text = pr5.AppendText(item.dxSource);
                        }
                        else
                        {
                            cell1text = pr5.AppendText("");
                        }
                        cell1text.CharacterFormat.FontSize = 10;


                        WTableCell cell44 = row1.AddCell();
                        cell44.Width = 120f;
                        IWParagraph pr6 = cell44.AddParagraph();
                        pr6.ApplyStyle("SimpleSmall");
                        cell1text.CharacterFormat.FontSize = 10;
                        // Priorities "1", "2" and "3" map to labels. Any other non-blank priority
                        // appends an empty string, which is the same result as a blank priority.
                        string sType = "";
                        if (!String.IsNullOrWhiteSpace(item.diagnosisPriority))
                        {
                            if (item.diagnosisPriority.Equals("1"))
                            {
                                sType = "Primary Diagnosis";
                            }
                            else if (item.diagnosisPriority.Equals("2"))
                            {
                                sType = "Secondary Diagnosis";
                            }
                            else if (item.diagnosisPriority.Equals("3"))
                            {
                                sType = "Tertiary Diagnosis";
                            }
                            cell1text = pr6.AppendText(sType);
                        }
                        else
                        {
                            cell1text = pr6.AppendText("");
                        }
                        i++;
                    }

                    // Has its own try, so if GetSignatureData fails the table stays but the
                    // signature lines are missing and signedDate stays empty.
                    try
                    {
                        GetClientsData.Print_Signature_Digital signD = await getClientsData.GetSignatureData(clientIndex);
                        paragraph1 = section.AddParagraph();
                        paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph1.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                        paragraph1.ParagraphFormat.LeftIndent = 5.4f;
                        paragraph1.ParagraphFormat.RightIndent = -0.85f;
                        paragraph1.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                        paragraph1.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph1.ParagraphFormat.BeforeSpacing = 10F;
                        paragraph1.ParagraphFormat.AfterSpacing = 0F;
                        // The nurse signature image appears only when its URL is non-blank and
                        // flagPhysical is false. The date and name text is added in either case.
                        if (!String.IsNullOrWhiteSpace(signD.nurseSignatureURL) && !flagPhysical)
                        {
                            Stream imgStream = await client.GetAsync(signD.nurseSignatureURL).Result.Content.ReadAsStreamAsync();

                            IWPicture image = paragraph1.AppendPicture(imgStream);
                            image.Height = 50;
                            image.Width = 70;
                        }
                        // Kept for the uploaded file name built at the end.
                        signedDate = signD.signatureDate;
                        // The tab stop at 300 points places the signature date, and the extra tabs
                        // and spaces push the employee name further right. The label line below
                        // uses the same tab layout so the labels sit under these values.
                        paragraph1.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                        paragraph1.AppendText(
                            "\t" + signD.signatureDate + "\t\t                " + Date_Shifts.employeeName[clientIndex]).CharacterFormat.FontSize = 10;
                        paragraph1 = section.AddParagraph();
                        paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        paragraph1.ParagraphFormat.OutlineLevel = Syncfusion.DocIO.OutlineLevel.BodyText;
                        paragraph1.ParagraphFormat.LeftIndent = 3.4f;
                        paragraph1.ParagraphFormat.RightIndent = -0.85f;
                        paragraph1.ParagraphFormat.LineSpacingRule = Syncfusion.DocIO.LineSpacingRule.Multiple;
                        paragraph1.ParagraphFormat.LineSpacing = 12.96f;
                        paragraph1.ParagraphFormat.BeforeSpacing = 2F;
                        paragraph1.ParagraphFormat.AfterSpacing = 2F;
                        // The 3.4 pt left indent with a negative first-line indent shifts the
                        // label line slightly left of the 5.4 pt value line above it.
                        paragraph1.ParagraphFormat.FirstLineIndent = -0.566f;
                        paragraph1.ParagraphFormat.Tabs.AddTab(300f, Syncfusion.DocIO.DLS.TabJustification.Right, Syncfusion.DocIO.DLS.TabLeader.NoLeader);
                        // Labels are built from designation. For example, "RN" produces "RN
                        // Signature", then "Date Signed", then "RN" under the employee name.
                        IWTextRange sigText = paragraph1.AppendText(signD.designation + " Signature" + "\t" + "Date Signed " +
                                                                    "\t\t                " + signD.designation);
                        sigText.CharacterFormat.FontSize = 10;
                        sigText.CharacterFormat.Bold = true;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // The footer repeats on every page and holds the agency address and contact number
                // on two lines. With no agency data the paragraph stays empty.
                paragraph1 = section.HeadersFooters.Footer.AddParagraph();
                paragraph1.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;

                if (agencyAddressCall.Count > 0)
                {
                    paragraph1.AppendText(agencyAddressCall[0].FullAddress + "\n" + agencyAddressCall[0].ContactNo).CharacterFormat.FontSize = 10;

                }
                // Sets centre alignment on the footer's first paragraph.
                section.HeadersFooters.Footer.Paragraphs[0].ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;



                // Renders the Word document to PDF. The renderer and Word document are disposed
                // right after conversion because only pdfDocument1 is used from here on.
                DocIORenderer renderer = new DocIORenderer();
                PdfDocument pdfDocument1 = renderer.ConvertToPDF(wordDocument);
                renderer.Dispose();
                wordDocument.Dispose();
                // After saving, the stream is rewound to 0 so the save service reads the PDF from
                // its start; the PDF document is closed once its bytes are in the stream.
                pdfDocument1.Save(stream);
                stream.Position = 0;
                pdfDocument1.Close();
                // The device file name is fixed, so each run writes to the same name. The uploaded
                // name below differs only by the signed date.
                await DependencyService.Get<ISave>().Save("Full_DXList_.pdf", "application/pdf", stream);

                // The file store returns the storage path of the saved file, which becomes the
                // tail of the upload URL.
                var path = await DependencyService.Get<IFileStore>().Get_PDFFileStream("Full_DXList_.pdf");
                //call azure storage from hardcoded path
                string uploadPDFUrl = "https://mediastorage.example/media/" + path;

                // Uses the same clientIndex as the report. The file name is "Full_DXList_"
                // followed by signedDate and ".pdf", and an empty signedDate gives
                // "Full_DXList_.pdf".
                PostPdfOnDashboard post = new PostPdfOnDashboard(clientIndex);
                post.uploadPDFUrl(uploadPDFUrl, "Full_DXList_" + signedDate + ".pdf", strReportId, isClientReport);
            }
            catch (Exception ex)
            {
                // Sends the user's email, the exception message, the stack trace and the tag
                // "FullClientDX/Print" to Segment. Nothing is rethrown, so the caller cannot tell
                // that a run failed.
                Analytics.Client.Track(Settings.Email, "Exception", new Segment.Model.Properties()
                {
                    {"User Email", Settings.Email },
                    {"Exception Message", ex.Message },
                    {"Exception ", ex.StackTrace },
                    {"Exception Class", "FullClientDX/Print" }
                });
            }

        }

    }
}
