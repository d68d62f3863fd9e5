/*
 * Builds a printable service record form for each record in a list, using the DocIO library, then
 * converts it to PDF, saves it on the device and sends a link to it to a dashboard upload.
 * HCService_Records keeps the client index, report id and report kind passed to its constructor.
 * Service_Records walks the list and builds a fresh document per record: header lines, a blank
 * week grid, a series of two-column task tables filled from the record's string fields, signature
 * blocks and three boxed shapes, all in one section. Most tables sit in their own try block that
 * catches only IndexOutOfRangeException, and two catch every Exception. Anything else escapes to
 * the method's outer handler, which reports it to analytics and stops processing the remaining
 * records.
 */
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using Segment.Model;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment;
using LineSpacingRule = Syncfusion.DocIO.LineSpacingRule;
using OutlineLevel = Syncfusion.DocIO.OutlineLevel;
using TabLeader = Syncfusion.DocIO.DLS.TabLeader;
using TabJustification = Syncfusion.DocIO.DLS.TabJustification;
using LineDashing = Syncfusion.DocIO.LineDashing;
using Color = Syncfusion.Drawing.Color;
using Segment;
using QualaVio.Utils;
using QualaVio.Views.Home;


namespace QualaVio.Views.Assessments.Print
{
    /// <summary>
    /// Holds the context shared by every PDF that one call to Service_Records produces. The same
    /// client index, report id and report-kind flag are applied to every record in the list that
    /// call is given.
    /// </summary>
    public class HCService_Records
    {
        /// <summary>
        /// Report id forwarded unchanged to uploadPDFUrl for every generated PDF. The empty initial
        /// value is always replaced by the constructor.
        /// </summary>
        string strReportId = "";
        /// <summary>
        /// Index into Date_Shifts.AgencyName, used for both heading lines, the local PDF name and
        /// the upload name, and handed to PostPdfOnDashboard. It must be a valid position in that
        /// collection before Service_Records runs, because the heading lookup sits outside every
        /// inner try block.
        /// </summary>
        int clientIndex;
        bool flagPhysical;
        /// <summary>
        /// Forwarded as the last argument of uploadPDFUrl for every generated PDF.
        /// </summary>
        bool isClientReport;


        /// <summary>
        /// Only stores its arguments and starts no document work. One instance can therefore be
        /// reused for several lists that share the same client and report context.
        /// </summary>
        public HCService_Records(int clientIndex, bool flagPhysical, String strReportId, bool isClientReport)
        {
            this.flagPhysical = flagPhysical;
            this.clientIndex = clientIndex;
            this.strReportId = strReportId;
            this.isClientReport = isClientReport;
        }
        /// <summary>
        /// For each record, builds a new WordDocument, converts it to a PDF in a memory stream,
        /// saves the PDF through ISave, looks up the stored path through IFileStore, and posts the
        /// resulting link through PostPdfOnDashboard. Records are handled strictly one after
        /// another, and each record's save and lookup are awaited before the next document is
        /// started. A null list does nothing. An empty list runs the loop zero times, so nothing is
        /// saved or uploaded.
        /// </summary>
        public async Task Service_Records(List<GetServiceRecordsList> dataList)
        {

            // Wraps the whole loop. An exception that no inner table block catches ends the loop
            // at that point: the current record and all later records are neither saved nor
            // uploaded, and control goes to the analytics report at the bottom. This includes
            // exceptions from a heading, the save, the file lookup or the upload. The returned
            // task still completes normally, because the handler does not rethrow.
            try
            {
               
                   
                    // With a null list, every statement inside is skipped and the method reaches
                    // its end without building, saving or uploading anything.
                    if (dataList != null)
                    {
                    // Every record gets its own document, stream and PDF. Nothing built for one
                    // record carries over to the next, apart from the instance fields set by the
                    // constructor.
                    foreach (var sData in dataList)
                    {

                                // Receives the PDF bytes near the end of this iteration and is
                                // then handed to the save service. A new stream is created for
                                // each record.
                                MemoryStream stream = new MemoryStream();
                                // A new document is created per record. The SimpleSmall style
                                // below is therefore defined again in every document, which works
                                // because the style creation is inside the loop.
                                WordDocument document = new WordDocument();
                                // EnsureMinimal gives the empty document at least one section with
                                // a paragraph, so LastSection is non-null for the page setup that
                                // follows.
                                document.EnsureMinimal();
                                // 15-point margins on A4 paper, which is about 595 points wide,
                                // leave roughly 565 points for content. The widest tables below
                                // are 500 points plus a 10-point indent, so 510 points, which fits
                                // inside that width.
                                document.LastSection.PageSetup.Margins.All = 15;
                                document.LastSection.PageSetup.PageSize = PageSize.A4;
                                // All content goes into this single section, in the order it is
                                // added. No section breaks or explicit page breaks are added
                                // anywhere, so pages break only where content overflows.
                                IWSection section = document.LastSection;
                                // First paragraph added after the minimal one that EnsureMinimal
                                // created. It carries the centred agency heading.
                                IWParagraph paragraph = section.AddParagraph();

                                
                                // Sets the same margins and paper size again through the section
                                // variable. section is the same LastSection object configured
                                // above, so these values do not change anything.
                                section.PageSetup.Margins.All = 15;
                                section.PageSetup.PageSize = PageSize.A4;
                                // Defines the named paragraph style that most table cells below
                                // apply with ApplyStyle("SimpleSmall"). It has to exist before
                                // those calls, because ApplyStyle finds the style by name within
                                // this document.
                                IWParagraphStyle style = document.AddParagraphStyle("SimpleSmall");
                                // The style sets 10-point text in a fixed font. Cells that want
                                // 8-point text override the size on each individual text range
                                // instead of changing the style.
                                style.CharacterFormat.FontSize = 10f;
                                style.CharacterFormat.FontName = "Segoe UI";
                                // Left-aligned with no indents, so styled text starts at the
                                // cell's inner edge after the row padding.
                                style.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                style.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                style.ParagraphFormat.LeftIndent = 0f;
                                style.ParagraphFormat.RightIndent = 0f;
                                // Exact line spacing keeps every styled line at the same height
                                // whatever the run's font size, so the 8-point and 10-point text
                                // in cells share one line pitch.
                                style.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                style.ParagraphFormat.LineSpacing = 12.96f;
                                style.ParagraphFormat.BeforeSpacing = 0f;
                                // No spacing before or after styled paragraphs. Row height
                                // therefore comes from the line height, the row padding and the
                                // AtLeast height rule.
                                style.ParagraphFormat.AfterSpacing = 0f;



                                // Heading paragraph, centred. The same heading text and layout is
                                // repeated later, before the nutrition table.
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                // A small positive left indent combined with a negative right
                                // indent lets the text run slightly past the right margin.
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                // Five points of space before and after separate the heading from
                                // the client line that follows.
                                paragraph.ParagraphFormat.BeforeSpacing = 5;
                                paragraph.ParagraphFormat.AfterSpacing = 5;
                                // A negative first-line indent pulls the first line slightly left
                                // of the paragraph's left indent.
                                paragraph.ParagraphFormat.FirstLineIndent = -00.566f;

                                // The heading joins the agency name at clientIndex with a fixed
                                // suffix. This lookup sits outside any inner try block, so a
                                // failure here goes straight to the outer handler and ends the
                                // whole method.
                                IWTextRange pdfText = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " Service Record Form Example");
                                pdfText.CharacterFormat.FontSize = 10f;
                                pdfText.CharacterFormat.Bold = true;
                                pdfText.CharacterFormat.FontName = "Segoe UI";

                                // Client line: the client name at the left, then a tab that moves
                                // the start-date label to the right-hand tab stop.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                // Left and right indents of equal size are shared by the three
                                // header lines, so they line up with each other.
                                paragraph.ParagraphFormat.LeftIndent = 7.730F;
                                paragraph.ParagraphFormat.RightIndent = 7.730F;
                                // AtLeast spacing lets a line grow taller than 11 points when its
                                // content needs it, unlike the Exactly rule used by the heading.
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 5;
                                paragraph.ParagraphFormat.AfterSpacing = 0;
                                // A right-justified tab stop at 500 points. Text following a tab
                                // character ends at that position, so the date label lands at the
                                // same right-hand spot however long the name before it is.
                                paragraph.ParagraphFormat.Tabs.AddTab(500.0f, TabJustification.Right, TabLeader.NoLeader);
                                // The label is bold and the name after it is regular weight. Both
                                // are 10 points in the same font.
                                IWTextRange strClientName = paragraph.AppendText("Client Name: ");
                                strClientName.CharacterFormat.FontSize = 10f;
                                strClientName.CharacterFormat.TextColor = Color.Black;
                                strClientName.CharacterFormat.FontName = "Segoe UI";
                                strClientName.CharacterFormat.Bold = true;

                                // The name is printed only when FirstName has visible text;
                                // LastName is not checked. LastName "L" and FirstName "F" give "L,
                                // F". A null LastName gives ", F", because string concatenation
                                // treats null as empty.
                                if (!string.IsNullOrWhiteSpace(sData.FirstName))
                                {
                                    // Last name first, then a comma and a space, then the first
                                    // name.
                                    IWTextRange ClientName = paragraph.AppendText(sData.LastName + ", " + sData.FirstName);
                                    ClientName.CharacterFormat.FontSize = 10f;
                                    ClientName.CharacterFormat.FontName = "Segoe UI";
                                }

                                // The leading tab moves the label to the 500-point stop. No date
                                // value is appended after it.
                                IWTextRange strDob1 = paragraph.AppendText("\t Period Start Date: ");
                                strDob1.CharacterFormat.Bold = true;
                                strDob1.CharacterFormat.FontName = "Segoe UI";
                                strDob1.CharacterFormat.FontSize = 10f;

                                // Employee line, laid out like the client line, with the end-date
                                // label at the right-hand tab stop.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 7.730F;
                                paragraph.ParagraphFormat.RightIndent = 7.730F;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 5;
                                paragraph.ParagraphFormat.AfterSpacing = 0;
                                // These two auto-spacing flags are set here and on the two
                                // signature-label lines, but not on the client line above.
                                paragraph.ParagraphFormat.SpaceBeforeAuto = true;
                                paragraph.ParagraphFormat.SpaceAfterAuto = true;
                                paragraph.ParagraphFormat.Tabs.AddTab(500.0f, TabJustification.Right, TabLeader.NoLeader);
                                // Bold label. The name that follows is appended only when one was
                                // found among the signatures.
                                IWTextRange strEmployeename = paragraph.AppendText("Employee Name: ");
                                strEmployeename.CharacterFormat.FontSize = 10f;
                                strEmployeename.CharacterFormat.TextColor = Color.Black;
                                strEmployeename.CharacterFormat.FontName = "Segoe UI";
                                strEmployeename.CharacterFormat.Bold = true;
                                // Starts empty, so nothing follows the label when there are no
                                // signatures.
                                string nurseName = "";

                                // A null signature list is skipped and the name stays empty.
                                if (sData.signature != null)
                                {
                                    // Every entry overwrites nurseName, so the name in the last
                                    // entry of the list decides what is printed. For example, with
                                    // two signatures whose names are "A" and "B", "B" is shown. A
                                    // blank name in the last entry means no name at all.
                                    foreach (GetSignatureListData signature in sData.signature)
                                    {
                                        nurseName = signature.nurseName;
                                    }
                                }

                                // A whitespace-only name is treated as missing, so only the label
                                // and the end-date label appear on this line.
                                if (!string.IsNullOrWhiteSpace(nurseName))
                                {
                                    // The name is regular weight at 10 points, directly after the
                                    // bold label, with no separator beyond the space at the end of
                                    // the label.
                                    IWTextRange EmployeeName = paragraph.AppendText(nurseName);
                                    EmployeeName.CharacterFormat.FontSize = 10f;
                                    EmployeeName.CharacterFormat.FontName = "Segoe UI";
                                }

                                // Uses the same tab stop as the start-date label one line up, so
                                // the two date labels end at the same horizontal position.
                                IWTextRange strDob = paragraph.AppendText("\t Period End Date: ");
                                strDob.CharacterFormat.Bold = true;
                                strDob.CharacterFormat.FontName = "Segoe UI";
                                strDob.CharacterFormat.FontSize = 10f;

                                // Instruction line. The dotted box appended to this same paragraph
                                // is positioned relative to the page, so where the box appears
                                // does not depend on where this text wraps.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 7.730F;
                                paragraph.ParagraphFormat.RightIndent = 7.730F;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 5;
                                paragraph.ParagraphFormat.AfterSpacing = 0;
                                // One bold black run at 10 points. Long text wraps within the
                                // 7.73-point indents on each side.
                                IWTextRange Strblkink = paragraph.AppendText("Black ink only! Do not use white out! Must be neat and legible or will not be accepted. No scribble. No military time, Am/Pm Only.");
                                Strblkink.CharacterFormat.FontSize = 10f;
                                Strblkink.CharacterFormat.TextColor = Color.Black;
                                Strblkink.CharacterFormat.FontName = "Segoe UI";
                                Strblkink.CharacterFormat.Bold = true;

                                // A 150 by 50 point rectangle anchored to this paragraph. No text
                                // is ever added to this first box.
                                Shape textBoxShape = paragraph.AppendShape(AutoShapeType.Rectangle, 150, 50);
                                // The offset is 110 points down from the top of the page, because
                                // VerticalOrigin is set to Page further down.
                                textBoxShape.VerticalPosition = 110f;
                                textBoxShape.FillFormat.Fill = true;
                                // A white fill hides whatever lies behind the box, since it is
                                // drawn in front of text.
                                textBoxShape.FillFormat.Color = Color.White;
                                //Sets the text wrapping style
                                textBoxShape.WrapFormat.TextWrappingStyle = TextWrappingStyle.InFrontOfText;
                                //Sets the text wrapping type
                                textBoxShape.WrapFormat.TextWrappingType = TextWrappingType.Right;
                                // The horizontal position is measured from the right margin. No
                                // horizontal offset is set here, so the box sits at the origin's
                                // default offset.
                                textBoxShape.HorizontalOrigin = HorizontalOrigin.RightMargin;
                                // Anchoring the vertical origin to the page makes the 110-point
                                // offset absolute on the page, not relative to the anchoring
                                // paragraph.
                                textBoxShape.VerticalOrigin = VerticalOrigin.Page;
                                // A dotted dim-grey outline. The two later boxes use the same
                                // fill, wrap, origin and outline settings.
                                textBoxShape.LineFormat.DashStyle = LineDashing.Dot;
                                textBoxShape.LineFormat.Color = Color.DimGray;

                                // Week grid: a 7-column table made of a label row and six blank
                                // body rows. An IndexOutOfRangeException inside this block is
                                // swallowed: rows already added stay in the section, and building
                                // continues with the paragraph after the block.
                                try

                                {
                                    //Add a table to the first section of the document
                                    WTable table = (WTable)section.AddTable();
                                    //Specifies the left indent value for the row
                                    table.TableFormat.LeftIndent = 10f;

                                    //Specifies the repeated header row

                                    WTableRow row1 = table.AddRow();
                                    // Marks the first row as a header row, which repeats at the
                                    // top of each page the table spans.
                                    row1.IsHeader = true;
                                    //Sets row color
                                    row1.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row1.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row1.RowFormat.Paddings.Top = 4.535F;
                                    // The same padding on every side. Each body row repeats these
                                    // four assignments, because rows added with AddRow(false,
                                    // false) do not copy formatting from the row before.
                                    row1.RowFormat.Paddings.Left = 4.535F;
                                    row1.RowFormat.Paddings.Right = 4.535F;
                                    row1.RowFormat.Paddings.Bottom = 4.535F;

                                    // Corner cell. It holds only an empty styled paragraph, so the
                                    // labels start one column to the right.
                                    WTableCell cell1 = row1.AddCell();
                                    //Specifies the cell width
                                    cell1.Width = 40;
                                    // Only this corner cell drops its borders. Every cell in the
                                    // six body rows keeps its default borders, the first cell
                                    // included.
                                    cell1.CellFormat.Borders.BorderType = BorderStyle.None;

                                    // Even an empty cell gets a styled paragraph, so its height
                                    // follows the same exact line spacing as the cells that hold
                                    // text.
                                    cell1.AddParagraph().ApplyStyle("SimpleSmall");

                                    // Six 40-point label cells follow the corner cell. Seven
                                    // columns at 40 points make a 280-point grid, set 10 points in
                                    // from the margin by the table's left indent.
                                    WTableCell cell2 = row1.AddCell();
                                    //Specifies the cell width
                                    cell2.Width = 40;

                                    // Each label cell follows the same steps: add the cell, set
                                    // its width, add a paragraph, apply the style, then append
                                    // bold 8-point text.
                                    IWParagraph paragraph2 = cell2.AddParagraph();
                                    paragraph2.ApplyStyle("SimpleSmall");

                                    // Bold at 8 points, overriding the style's 10-point size for
                                    // this run only.
                                    IWTextRange cellText = paragraph2.AppendText("M");
                                    cellText.CharacterFormat.Bold = true;
                                    // The size is set on the text range, not on the style, so
                                    // other cells are unaffected.
                                    cellText.CharacterFormat.FontSize = 8F;


                                    // Third column. Every label cell has the same width, so the
                                    // columns stay evenly spaced.
                                    WTableCell cell3 = row1.AddCell();
                                    //Specifies the cell width
                                    cell3.Width = 40;

                                    IWParagraph paragraph3 = cell3.AddParagraph();
                                    paragraph3.ApplyStyle("SimpleSmall");

                                    // Second label, formatted exactly like the first.
                                    IWTextRange cellText1 = paragraph3.AppendText("TU");
                                    cellText1.CharacterFormat.Bold = true;
                                    cellText1.CharacterFormat.FontSize = 8F;

                                    // Fourth column.
                                    WTableCell cell4 = row1.AddCell();
                                    //Specifies the cell width
                                    cell4.Width = 40;

                                    IWParagraph paragraph4 = cell4.AddParagraph();
                                    paragraph4.ApplyStyle("SimpleSmall");

                                    // Third label.
                                    IWTextRange cellText2 = paragraph4.AppendText("W");
                                    cellText2.CharacterFormat.Bold = true;
                                    cellText2.CharacterFormat.FontSize = 8F;


                                    // Fifth column.
                                    WTableCell cell5 = row1.AddCell();
                                    //Specifies the cell width
                                    cell5.Width = 40;

                                    IWParagraph paragraph5 = cell5.AddParagraph();
                                    paragraph5.ApplyStyle("SimpleSmall");

                                    IWTextRange cellText3 = paragraph5.AppendText("TH");
                                    cellText3.CharacterFormat.Bold = true;
                                    cellText3.CharacterFormat.FontSize = 8F;


                                    // Sixth column.
                                    WTableCell cell6 = row1.AddCell();
                                    //Specifies the cell width
                                    cell6.Width = 40;

                                    IWParagraph paragraph6 = cell6.AddParagraph();
                                    paragraph6.ApplyStyle("SimpleSmall");

                                    // Fifth label.
                                    IWTextRange cellText6 = paragraph6.AppendText("F");
                                    cellText6.CharacterFormat.Bold = true;
                                    cellText6.CharacterFormat.FontSize = 8F;


                                    // Seventh and last column of the label row.
                                    WTableCell cell7 = row1.AddCell();
                                    //Specifies the cell width
                                    cell7.Width = 40;


                                    IWParagraph paragraph7 = cell7.AddParagraph();
                                    paragraph7.ApplyStyle("SimpleSmall");

                                    // Sixth label. The header row now holds seven cells: the blank
                                    // corner plus these six labels.
                                    IWTextRange cellText7 = paragraph7.AppendText("SA");
                                    cellText7.CharacterFormat.Bold = true;
                                    cellText7.CharacterFormat.FontSize = 8F;


                                    //Adds row to the table
                                    WTableRow row2 = table.AddRow(false, false);
                                    //Sets row color
                                    row2.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row2.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row2.RowFormat.Paddings.Top = 4.535F;
                                    // First body row: seven 40-point cells, each holding only an
                                    // empty styled paragraph. No field of the record is written
                                    // into the grid.
                                    row2.RowFormat.Paddings.Left = 4.535F;
                                    row2.RowFormat.Paddings.Right = 4.535F;
                                    row2.RowFormat.Paddings.Bottom = 4.535F;



                                    // The first cell of each body row has the same 40-point width
                                    // as the corner cell, so the columns line up under the labels.
                                    WTableCell cell8 = row2.AddCell();
                                    //Specifies the cell width
                                    cell8.Width = 40;

                                    // Empty styled paragraph. The row height then comes from the
                                    // style's exact spacing plus the padding.
                                    cell8.AddParagraph().ApplyStyle("SimpleSmall");



                                    // The cell variable names skip numbers, but each body row
                                    // still adds exactly seven cells, one per column of the label
                                    // row.
                                    WTableCell cell90 = row2.AddCell();
                                    //Specifies the cell width
                                    cell90.Width = 40;

                                    cell90.AddParagraph().ApplyStyle("SimpleSmall");



                                    // Third cell of the first body row.
                                    WTableCell cell91 = row2.AddCell();
                                    //Specifies the cell width
                                    cell91.Width = 40;

                                    cell91.AddParagraph().ApplyStyle("SimpleSmall");



                                    // Fourth cell of the first body row.
                                    WTableCell cell92 = row2.AddCell();
                                    //Specifies the cell width
                                    cell92.Width = 40;

                                    cell92.AddParagraph().ApplyStyle("SimpleSmall");



                                    // Fifth cell of the first body row.
                                    WTableCell cell93 = row2.AddCell();
                                    //Specifies the cell width
                                    cell93.Width = 40;

                                    cell93.AddParagraph().ApplyStyle("SimpleSmall");




                                    // Sixth cell of the first body row.
                                    WTableCell cell94 = row2.AddCell();
                                    //Specifies the cell width
                                    cell94.Width = 40;

                                    cell94.AddParagraph().ApplyStyle("SimpleSmall");

                                    // Seventh and last cell of the first body row.
                                    WTableCell cell95 = row2.AddCell();
                                    //Specifies the cell width
                                    cell95.Width = 40;

                                    // The first body row is complete. The next AddRow call places
                                    // the second body row below it, because the order of AddRow
                                    // calls decides the row order whatever the variable names are.
                                    cell95.AddParagraph().ApplyStyle("SimpleSmall");


                                    //Adds row to the table
                                    WTableRow row49 = table.AddRow(false, false);
                                    //Sets row color
                                    row49.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row49.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row49.RowFormat.Paddings.Top = 4.535F;
                                    // Second body row. It repeats the padding of the first because
                                    // nothing is copied from row to row.
                                    row49.RowFormat.Paddings.Left = 4.535F;
                                    row49.RowFormat.Paddings.Right = 4.535F;
                                    row49.RowFormat.Paddings.Bottom = 4.535F;



                                    // First cell of the second body row.
                                    WTableCell cell96 = row49.AddCell();
                                    //Specifies the cell width
                                    cell96.Width = 40;

                                    // Every cell in this row receives the shared style the same
                                    // way.
                                    cell96.AddParagraph().ApplyStyle("SimpleSmall");


                                    // Second cell of the second body row.
                                    WTableCell cell97 = row49.AddCell();
                                    //Specifies the cell width
                                    cell97.Width = 40;

                                    cell97.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell98 = row49.AddCell();
                                    //Specifies the cell width
                                    cell98.Width = 40;

                                    cell98.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell99 = row49.AddCell();
                                    //Specifies the cell width
                                    cell99.Width = 40;

                                    cell99.AddParagraph().ApplyStyle("SimpleSmall");


                                    // Fifth cell of the second body row.
                                    WTableCell cell100 = row49.AddCell();
                                    //Specifies the cell width
                                    cell100.Width = 40;

                                    cell100.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell101 = row49.AddCell();
                                    //Specifies the cell width
                                    cell101.Width = 40;

                                    cell101.AddParagraph().ApplyStyle("SimpleSmall");

                                    // Seventh and last cell of the second body row.
                                    WTableCell cell102 = row49.AddCell();
                                    //Specifies the cell width
                                    cell102.Width = 40;

                                    cell102.AddParagraph().ApplyStyle("SimpleSmall");


                                    //Adds row to the table
                                    WTableRow row50 = table.AddRow(false, false);
                                    //Sets row color
                                    row50.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row50.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row50.RowFormat.Paddings.Top = 4.535F;
                                    // Third body row. Its AtLeast height lets it grow only if a
                                    // cell's content is taller than one styled line plus padding.
                                    row50.RowFormat.Paddings.Left = 4.535F;
                                    row50.RowFormat.Paddings.Right = 4.535F;
                                    row50.RowFormat.Paddings.Bottom = 4.535F;



                                    // First cell of the third body row.
                                    WTableCell cell110 = row50.AddCell();
                                    //Specifies the cell width
                                    cell110.Width = 40;

                                    cell110.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell111 = row50.AddCell();
                                    //Specifies the cell width
                                    cell111.Width = 40;

                                    cell111.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell112 = row50.AddCell();
                                    //Specifies the cell width
                                    cell112.Width = 40;

                                    cell112.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell113 = row50.AddCell();
                                    //Specifies the cell width
                                    cell113.Width = 40;

                                    cell113.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell114 = row50.AddCell();
                                    //Specifies the cell width
                                    cell114.Width = 40;

                                    cell114.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell115 = row50.AddCell();
                                    //Specifies the cell width
                                    cell115.Width = 40;

                                    cell115.AddParagraph().ApplyStyle("SimpleSmall");


                                    // Seventh cell of the third body row. Together with cell110
                                    // through cell115 it gives this row seven columns.
                                    WTableCell cell1116 = row50.AddCell();
                                    //Specifies the cell width
                                    cell1116.Width = 40;

                                    // Last empty paragraph of the third body row.
                                    cell1116.AddParagraph().ApplyStyle("SimpleSmall");


                                    //Adds row to the table
                                    WTableRow row5 = table.AddRow(false, false);
                                    //Sets row color
                                    row5.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row5.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row5.RowFormat.Paddings.Top = 4.535F;
                                    // Fourth body row, the same seven-cell layout.
                                    row5.RowFormat.Paddings.Left = 4.535F;
                                    row5.RowFormat.Paddings.Right = 4.535F;
                                    row5.RowFormat.Paddings.Bottom = 4.535F;



                                    // First cell of the fourth body row.
                                    WTableCell cell12 = row5.AddCell();
                                    //Specifies the cell width
                                    cell12.Width = 40;

                                    cell12.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell13 = row5.AddCell();
                                    //Specifies the cell width
                                    cell13.Width = 40;

                                    cell13.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell14 = row5.AddCell();
                                    //Specifies the cell width
                                    cell14.Width = 40;

                                    cell14.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell15 = row5.AddCell();
                                    //Specifies the cell width
                                    cell15.Width = 40;

                                    cell15.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell16 = row5.AddCell();
                                    //Specifies the cell width
                                    cell16.Width = 40;

                                    cell16.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell17 = row5.AddCell();
                                    //Specifies the cell width
                                    cell17.Width = 40;

                                    cell17.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell18 = row5.AddCell();
                                    //Specifies the cell width
                                    cell18.Width = 40;

                                    cell18.AddParagraph().ApplyStyle("SimpleSmall");



                                    //Adds row to the table
                                    WTableRow row51 = table.AddRow(false, false);
                                    //Sets row color
                                    row51.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row51.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row51.RowFormat.Paddings.Top = 4.535F;
                                    // Fifth body row.
                                    row51.RowFormat.Paddings.Left = 4.535F;
                                    row51.RowFormat.Paddings.Right = 4.535F;
                                    row51.RowFormat.Paddings.Bottom = 4.535F;



                                    // First cell of the fifth body row.
                                    WTableCell cell120 = row51.AddCell();
                                    //Specifies the cell width
                                    cell120.Width = 40;

                                    cell120.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell121 = row51.AddCell();
                                    //Specifies the cell width
                                    cell121.Width = 40;

                                    cell121.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell122 = row51.AddCell();
                                    //Specifies the cell width
                                    cell122.Width = 40;

                                    cell122.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell123 = row51.AddCell();
                                    //Specifies the cell width
                                    cell123.Width = 40;

                                    cell123.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell124 = row51.AddCell();
                                    //Specifies the cell width
                                    cell124.Width = 40;

                                    cell124.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell125 = row51.AddCell();
                                    //Specifies the cell width
                                    cell125.Width = 40;

                                    cell125.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell126 = row51.AddCell();
                                    //Specifies the cell width
                                    cell126.Width = 40;

                                    cell126.AddParagraph().ApplyStyle("SimpleSmall");

                                    //Adds row to the table
                                    WTableRow row6 = table.AddRow(false, false);
                                    //Sets row color
                                    row6.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row6.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row6.RowFormat.Paddings.Top = 4.535F;
                                    // Sixth and last body row of the grid.
                                    row6.RowFormat.Paddings.Left = 4.535F;
                                    row6.RowFormat.Paddings.Right = 4.535F;
                                    row6.RowFormat.Paddings.Bottom = 4.535F;



                                    // First cell of the last body row.
                                    WTableCell cell19 = row6.AddCell();
                                    //Specifies the cell width
                                    cell19.Width = 40;

                                    cell19.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell20 = row6.AddCell();
                                    //Specifies the cell width
                                    cell20.Width = 40;

                                    cell20.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell21 = row6.AddCell();
                                    //Specifies the cell width
                                    cell21.Width = 40;

                                    cell21.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell22 = row6.AddCell();
                                    //Specifies the cell width
                                    cell22.Width = 40;

                                    cell22.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell23 = row6.AddCell();
                                    //Specifies the cell width
                                    cell23.Width = 40;

                                    cell23.AddParagraph().ApplyStyle("SimpleSmall");

                                    WTableCell cell24 = row6.AddCell();
                                    //Specifies the cell width
                                    cell24.Width = 40;

                                    cell24.AddParagraph().ApplyStyle("SimpleSmall");


                                    WTableCell cell25 = row6.AddCell();
                                    //Specifies the cell width
                                    cell25.Width = 40;

                                    // Last cell of the grid. The try block ends here, and the
                                    // section continues with the instruction paragraph that
                                    // follows.
                                    cell25.AddParagraph().ApplyStyle("SimpleSmall");
                                }

                                catch (IndexOutOfRangeException unix)

                                {
                                }

                                // Instruction paragraph placed between the week grid and the
                                // vitals table.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 7.730F;
                                paragraph.ParagraphFormat.RightIndent = 7.730F;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                                paragraph.ParagraphFormat.LineSpacing = 11f;
                                paragraph.ParagraphFormat.BeforeSpacing = 5;
                                // Five points after this paragraph separate it from the vitals
                                // table that follows.
                                paragraph.ParagraphFormat.AfterSpacing = 5;



                                // Bold black 10-point run in the same font as the header lines.
                                IWTextRange textRange7 = paragraph.AppendText("All service record forms must be signed with date and initialed by both client and employee to be accepted.");
                                textRange7.CharacterFormat.FontSize = 10f;
                                textRange7.CharacterFormat.TextColor = Color.Black;
                                textRange7.CharacterFormat.FontName = "Segoe UI";
                                textRange7.CharacterFormat.Bold = true;

                                // Vitals block: a two-column table with a 400-point label column
                                // and a 100-point schedule column. It has one header row and seven
                                // measurement rows, each schedule cell filled from one schedule
                                // field of the record.
                                try

                                {
                                    // Create table
                                    // Add a table to the first section of the document              
                                    WTable table = (WTable)section.AddTable();
                            //Specifies the left indent value for the row
                            table.TableFormat.LeftIndent = 10f;
                            //Specifies the repeated header row

                            WTableRow row1 = table.AddRow();
                            // Header row holding the section title and a "Schedule" heading.
                            row1.IsHeader = true;
                            //Sets row color
                            row1.RowFormat.BackColor = Color.White;
                            //Sets row height type
                            row1.HeightType = TableRowHeightType.AtLeast;
                            //Sets cell padding at top,left,right,bottom
                            row1.RowFormat.Paddings.Top = 2f;
                            // Two points of padding, tighter than the 4.535 points used in the
                            // week grid.
                            row1.RowFormat.Paddings.Left = 2f;
                            row1.RowFormat.Paddings.Right = 2f;
                            row1.RowFormat.Paddings.Bottom = 2f;


                            //Creates a cell
                            WTableCell cell1 = row1.AddCell();
                            //Specifies the cell width
                            cell1.Width = 400;
                            // The label column has no borders while the schedule column keeps its
                            // default borders. Every two-column task table below follows the same
                            // pattern.
                            cell1.CellFormat.Borders.BorderType = BorderStyle.None;

                            // The title paragraph takes the shared style; its run is then made
                            // bold at 10 points.
                            IWParagraph paragraph1 = cell1.AddParagraph();
                            paragraph1.ApplyStyle("SimpleSmall");

                            // The title is bold at 10 points, larger than the 8-point text in the
                            // rows below.
                            IWTextRange cellText1 = paragraph1.AppendText("VITALS (Enter values, not checkmarks, circle values reported to )");
                            cellText1.CharacterFormat.Bold = true;
                            cellText1.CharacterFormat.FontSize = 10f;

                            // The widths add up to 500 points (400 plus 100), the same figure as
                            // the header lines' tab stop.
                            WTableCell cell2 = row1.AddCell();
                            //Specifies the cell width
                            cell2.Width = 100;

                            // Heading for the schedule column, bold at 10 points.
                            IWParagraph paragraph3 = cell2.AddParagraph();
                            paragraph3.ApplyStyle("SimpleSmall");

                            IWTextRange cellText3 = paragraph3.AppendText("Schedule");
                            cellText3.CharacterFormat.Bold = true;
                            cellText3.CharacterFormat.FontSize = 10f;



                            //Adds row to the table
                            WTableRow row2 = table.AddRow(false, false);



                            //Sets row color
                            row2.RowFormat.BackColor = Color.White;
                            //Sets row height type
                            row2.HeightType = TableRowHeightType.AtLeast;
                            //Sets cell padding at top,left,right,bottom
                            row2.RowFormat.Paddings.Top = 2f;
                            // Each measurement row is built the same way: a new row with its own
                            // colour, height rule and padding, then a label cell and a schedule
                            // cell.
                            row2.RowFormat.Paddings.Left = 2f;
                            row2.RowFormat.Paddings.Right = 2f;
                            row2.RowFormat.Paddings.Bottom = 2f;


                            //Creates a cell
                            WTableCell cell3 = row2.AddCell();
                            //Specifies the cell width
                            cell3.Width = 400;
                            // The label cell drops its borders, like the header's label cell.
                            cell3.CellFormat.Borders.BorderType = BorderStyle.None;

                            IWParagraph paragraph4 = cell3.AddParagraph();
                            paragraph4.ApplyStyle("SimpleSmall");


                            IWTextRange cellText = paragraph4.AppendText("Blood Pressure\nReport values less than 90/50, more than 180/100, out of clients normal range");
                            cellText.CharacterFormat.FontSize = 8;

                            //Creates a cell
                            WTableCell cell4 = row2.AddCell();
                            //Specifies the cell width
                            cell4.Width = 100;

                            // The schedule cell always gets a styled paragraph, so the row keeps
                            // two cells even when there is nothing to print.
                            IWParagraph paragraph5 = cell4.AddParagraph();
                            paragraph5.ApplyStyle("SimpleSmall");

                            // Filled only when BPMonitoringSchedule has visible text.
                            // BPSplitShiftMonitoring is not checked on its own.
                            if (!string.IsNullOrWhiteSpace(sData.BPMonitoringSchedule))
                            {
                                // Joins the two values with a single space, unlike the other
                                // vitals rows. BPMonitoringSchedule "Daily" with
                                // BPSplitShiftMonitoring "Yes" gives "Daily Yes". A null split
                                // value gives "Daily ", with a trailing space.
                                IWTextRange cellText5 = paragraph5.AppendText(sData.BPMonitoringSchedule + " " + sData.BPSplitShiftMonitoring);
                                cellText5.CharacterFormat.FontSize = 8;
                            }

                            //Adds row to the table
                            WTableRow row3 = table.AddRow(false, false);



                            //Sets row color
                            row3.RowFormat.BackColor = Color.White;
                            //Sets row height type
                            row3.HeightType = TableRowHeightType.AtLeast;
                            //Sets cell padding at top,left,right,bottom
                            row3.RowFormat.Paddings.Top = 2f;
                            // Same two-point padding as the other rows of this table.
                            row3.RowFormat.Paddings.Left = 2f;
                            row3.RowFormat.Paddings.Right = 2f;
                            row3.RowFormat.Paddings.Bottom = 2f;


                            //Creates a cell
                            WTableCell cell5 = row3.AddCell();
                            //Specifies the cell width
                            cell5.Width = 400;
                            cell5.CellFormat.Borders.BorderType = BorderStyle.None;

                            IWParagraph paragraph6 = cell5.AddParagraph();
                            paragraph6.ApplyStyle("SimpleSmall");


                            // Label text at 8 points. The label states its own reporting rule, and
                            // no record value is compared against it.
                            IWTextRange cellText2 = paragraph6.AppendText("Temperature\nReport values more than 38.0C/101F or less than 35.0C/96F");
                            cellText2.CharacterFormat.FontSize = 8;

                            //Creates a cell
                            WTableCell cell6 = row3.AddCell();
                            //Specifies the cell width
                            cell6.Width = 100;

                            // Schedule cell for temperature, styled before any text is added.
                            IWParagraph paragraph7 = cell6.AddParagraph();
                            paragraph7.ApplyStyle("SimpleSmall");

                            // Only the temperature schedule decides whether anything is printed.
                            // The split-shift value is not checked.
                            if (!string.IsNullOrWhiteSpace(sData.TemperatureMonitoringSchedule))
                            {
                                // Puts the literal " Split Shift " between the two values.
                                // "Weekly" and "No" give "Weekly Split Shift No". A null
                                // tempSplitShifrMonitoring gives "Weekly Split Shift ", because
                                // null concatenates as empty.
                                IWTextRange temperatureSchedule = paragraph7.AppendText(sData.TemperatureMonitoringSchedule + " Split Shift " + sData.tempSplitShifrMonitoring);
                                temperatureSchedule.CharacterFormat.FontSize = 8;
                            }



                            //Adds row to the table
                            WTableRow row4 = table.AddRow(false, false);



                            //Sets row color
                            row4.RowFormat.BackColor = Color.White;
                            //Sets row height type
                            row4.HeightType = TableRowHeightType.AtLeast;
                            //Sets cell padding at top,left,right,bottom
                            row4.RowFormat.Paddings.Top = 2f;
                            // Respirations row, with the same padding and height rule.
                            row4.RowFormat.Paddings.Left = 2f;
                            row4.RowFormat.Paddings.Right = 2f;
                            row4.RowFormat.Paddings.Bottom = 2f;


                            //Creates a cell
                            WTableCell cell7 = row4.AddCell();
                            //Specifies the cell width
                            cell7.Width = 400;
                            cell7.CellFormat.Borders.BorderType = BorderStyle.None;

                            IWParagraph paragraph8 = cell7.AddParagraph();
                            paragraph8.ApplyStyle("SimpleSmall");


                            IWTextRange cellText4 = paragraph8.AppendText("Respirations\nCount 1 full minute, Report values less than 12 or more than 25");
                            cellText4.CharacterFormat.FontSize = 8;

                            //Creates a cell
                            WTableCell cell8 = row4.AddCell();
                            //Specifies the cell width
                            cell8.Width = 100;

                            // Schedule cell for respirations.
                            IWParagraph paragraph9 = cell8.AddParagraph();
                            paragraph9.ApplyStyle("SimpleSmall");


                            // Same rule as temperature: the schedule value alone decides whether
                            // the cell gets text.
                            if (!string.IsNullOrWhiteSpace(sData.RespirationsMonitoringSchedule))
                            {
                                // Same " Split Shift " format, this time using
                                // RespirationsSplitShiftMonitoring.
                                IWTextRange respirationsSchedule = paragraph9.AppendText(sData.RespirationsMonitoringSchedule + " Split Shift " + sData.RespirationsSplitShiftMonitoring);
                                respirationsSchedule.CharacterFormat.FontSize = 8;
                            }

                            //Adds row to the table
                            WTableRow row5 = table.AddRow(false, false);



                            //Sets row color
                            row5.RowFormat.BackColor = Color.White;
                            //Sets row height type
                            row5.HeightType = TableRowHeightType.AtLeast;
                            //Sets cell padding at top,left,right,bottom
                            row5.RowFormat.Paddings.Top = 2f;
                            // Blood glucose row.
                            row5.RowFormat.Paddings.Left = 2f;
                            row5.RowFormat.Paddings.Right = 2f;
                            row5.RowFormat.Paddings.Bottom = 2f;


                            //Creates a cell
                            WTableCell cell9 = row5.AddCell();
                            //Specifies the cell width
                            cell9.Width = 400;
                            cell9.CellFormat.Borders.BorderType = BorderStyle.None;

                            IWParagraph paragraph10 = cell9.AddParagraph();
                            paragraph10.ApplyStyle("SimpleSmall");

                            IWTextRange cellText6 = paragraph10.AppendText("Blood Glucose\nReport Values less than 50 or more than 350");
                            cellText6.CharacterFormat.FontSize = 8;

                            //Creates a cell
                            WTableCell cell10 = row5.AddCell();
                            //Specifies the cell width
                            cell10.Width = 100;

                            // Schedule cell for blood glucose.
                            IWParagraph paragraph11 = cell10.AddParagraph();
                            paragraph11.ApplyStyle("SimpleSmall");


                            // Same fill rule and string format as temperature and respirations.
                            if (!string.IsNullOrWhiteSpace(sData.GlucoseMonitoringSchedule))
                            {
                                IWTextRange glucoseSchedule = paragraph11.AppendText(sData.GlucoseMonitoringSchedule + " Split Shift " + sData.GlucoseSplitShiftMonitoring);
                                glucoseSchedule.CharacterFormat.FontSize = 8;
                            }

                            //Adds row to the table
                            WTableRow row6 = table.AddRow(false, false);



                            //Sets row color
                            row6.RowFormat.BackColor = Color.White;
                            //Sets row height type
                            row6.HeightType = TableRowHeightType.AtLeast;
                            //Sets cell padding at top,left,right,bottom
                            row6.RowFormat.Paddings.Top = 2f;
                            // Pulse row.
                            row6.RowFormat.Paddings.Left = 2f;
                            row6.RowFormat.Paddings.Right = 2f;
                            row6.RowFormat.Paddings.Bottom = 2f;


                            //Creates a cell
                            WTableCell cell11 = row6.AddCell();
                            //Specifies the cell width
                            cell11.Width = 400;
                            cell11.CellFormat.Borders.BorderType = BorderStyle.None;

                            IWParagraph paragraph12 = cell11.AddParagraph();
                            paragraph12.ApplyStyle("SimpleSmall");


                            IWTextRange cellText8 = paragraph12.AppendText("Pulse\nCount 1 full minute re , sit values less than 50 or more than 100");
                            cellText8.CharacterFormat.FontSize = 8;

                            //Creates a cell
                            WTableCell cell12 = row6.AddCell();
                            //Specifies the cell width
                            cell12.Width = 100;
                            // The pulse schedule paragraph is created here, but the shared style
                            // is applied to it only after the next row's label cell has been
                            // created.
                            IWParagraph paragraph13 = cell12.AddParagraph();

                            // Pulse schedule text at 8 points, when the schedule has visible text.
                            if (!string.IsNullOrWhiteSpace(sData.PulseMonitoringSchedule))
                            {
                                IWTextRange pulseSchedule = paragraph13.AppendText(sData.PulseMonitoringSchedule + " Split Shift " + sData.PulseSplitShiftMonitoring);
                                pulseSchedule.CharacterFormat.FontSize = 8;
                            }

                            //Adds row to the table
                            WTableRow row7 = table.AddRow(false, false);



                            //Sets row color
                            row7.RowFormat.BackColor = Color.White;
                            //Sets row height type
                            row7.HeightType = TableRowHeightType.AtLeast;
                            //Sets cell padding at top,left,right,bottom
                            row7.RowFormat.Paddings.Top = 2f;
                            // Weight row.
                            row7.RowFormat.Paddings.Left = 2f;
                            row7.RowFormat.Paddings.Right = 2f;
                            row7.RowFormat.Paddings.Bottom = 2f;


                            //Creates a cell
                            WTableCell cell13 = row7.AddCell();
                            //Specifies the cell width
                            cell13.Width = 400;
                            cell13.CellFormat.Borders.BorderType = BorderStyle.None;

                            // Styles the pulse schedule paragraph from the previous row, not a
                            // paragraph in this row.
                            paragraph13.ApplyStyle("SimpleSmall");


                            // Here the label text is appended first and the style applied
                            // afterwards, the reverse of the order used in the rows above.
                            IWParagraph paragraph14 = cell13.AddParagraph();

                            IWTextRange cellText10 = paragraph14.AppendText("Weight\nReport value change of 4-1 - 5 pounds in one week");
                            cellText10.CharacterFormat.FontSize = 8;
                            // Applies the shared style to the weight label paragraph.
                            paragraph14.ApplyStyle("SimpleSmall");
                            //Creates a cell
                            WTableCell cell14 = row7.AddCell();
                            //Specifies the cell width
                            cell14.Width = 100;

                            // Unlike the other schedule cells, this paragraph gets no ApplyStyle
                            // call, and its text gets no explicit font size.
                            IWParagraph paragraph15 = cell14.AddParagraph();

                            // Filled only when weightMonitoringSchedule has visible text.
                            if (!string.IsNullOrWhiteSpace(sData.weightMonitoringSchedule))
                            {
                                // Same " Split Shift " format as the other vitals, using
                                // weightSplitShiftMonitoring.
                                paragraph15.AppendText(sData.weightMonitoringSchedule + " Split Shift " + sData.weightSplitShiftMonitoring);
                            }



                            //Adds row to the table
                            WTableRow row8 = table.AddRow(false, false);



                            //Sets row color
                            row8.RowFormat.BackColor = Color.White;
                            //Sets row height type
                            row8.HeightType = TableRowHeightType.AtLeast;
                            //Sets cell padding at top,left,right,bottom
                            row8.RowFormat.Paddings.Top = 2f;
                            // Last row of the vitals table.
                            row8.RowFormat.Paddings.Left = 2f;
                            row8.RowFormat.Paddings.Right = 2f;
                            row8.RowFormat.Paddings.Bottom = 2f;


                            //Creates a cell
                            WTableCell cell15 = row8.AddCell();
                            //Specifies the cell width
                            cell15.Width = 400;
                            // The label cell drops its borders, as in every row above.
                            cell15.CellFormat.Borders.BorderType = BorderStyle.None;

                            // Text is appended before the style is applied on the next line but
                            // one.
                            IWParagraph paragraph16 = cell15.AddParagraph();

                            IWTextRange cellText12 = paragraph16.AppendText("BM Date\nCircle date if more than 3 days and reported to supervisor");
                            cellText12.CharacterFormat.FontSize = 8;
                            // Styles the BM label paragraph.
                            paragraph16.ApplyStyle("SimpleSmall");

                            //Creates a cell
                            WTableCell cell16 = row8.AddCell();
                            //Specifies the cell width
                            cell16.Width = 100;

                            // The BM schedule paragraph is not given the shared style.
                            IWParagraph paragraph17 = cell16.AddParagraph();

                            // The bowel movement schedule has no split shift field.
                            if (!string.IsNullOrWhiteSpace(sData.BMMonitoringSchedule))
                            {
                                // Prints the bare schedule value at 8 points when it has visible
                                // text.
                                IWTextRange bmSchedule = paragraph17.AppendText(sData.BMMonitoringSchedule);
                                bmSchedule.CharacterFormat.FontSize = 8;
                            }

                        }

                        catch (IndexOutOfRangeException ex)

                        {
                        }

                        // Personal care block: a header row plus seven task rows. Each row pairs a
                        // fixed instruction with one string field of the record, and a blank field
                        // leaves the schedule cell empty.
                        try

                {
                    // New table added after the vitals table, with the same 10-point left indent.
                    WTable table2 = (WTable)section.AddTable();
                    //Specifies the left indent value for the row
                    table2.TableFormat.LeftIndent = 10f;
                    //Specifies the repeated header row

                    WTableRow row11 = table2.AddRow();
                    // Header row with the section title and a "Schedule" heading, the same layout
                    // as the vitals header.
                    row11.IsHeader = true;
                    //Sets row color
                    row11.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row11.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row11.RowFormat.Paddings.Top = 2f;
                    // Two-point padding on every row of this table.
                    row11.RowFormat.Paddings.Left = 2f;
                    row11.RowFormat.Paddings.Right = 2f;
                    row11.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell11 = row11.AddCell();
                    //Specifies the cell width
                    cell11.Width = 400;
                    // The label column has no borders; the schedule column keeps its own.
                    cell11.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph1 = cell11.AddParagraph();
                    paragraph1.ApplyStyle("SimpleSmall");

                    // Bold 10-point title.
                    IWTextRange cellText = paragraph1.AppendText("PERSONAL CARE (Checkmarks)");
                    cellText.CharacterFormat.Bold = true;
                    cellText.CharacterFormat.FontSize = 10f;

                    // The 100-point schedule column brings the table width to 500 points.
                    WTableCell cell12 = row11.AddCell();
                    //Specifies the cell width
                    cell12.Width = 100;

                    // The heading paragraph gets the shared style.
                    IWParagraph paragraph2 = cell12.AddParagraph();
                    paragraph2.ApplyStyle("SimpleSmall");

                    // The "Schedule" heading is bold at 10 points.
                    IWTextRange cellText1 = paragraph2.AppendText("Schedule");
                    cellText1.CharacterFormat.Bold = true;
                    cellText1.CharacterFormat.FontSize = 10f;



                    //Adds row to the table
                    WTableRow row12 = table2.AddRow(false, false);

                    //Sets row color
                    row12.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row12.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row12.RowFormat.Paddings.Top = 2f;
                    // Bathing row.
                    row12.RowFormat.Paddings.Left = 2f;
                    row12.RowFormat.Paddings.Right = 2f;
                    row12.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell13 = row12.AddCell();
                    //Specifies the cell width
                    cell13.Width = 400;
                    cell13.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph3 = cell13.AddParagraph();
                    paragraph3.ApplyStyle("SimpleSmall");


                    // AppendText returns the new text range, so its size is set in the same
                    // statement. Only this run becomes 8 points; the paragraph style stays at 10.
                    paragraph3.AppendText("Bathing - Write T-Tub, S-Shower, B-Bed bath, SP-Sponge Bath").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell14 = row12.AddCell();
                    //Specifies the cell width
                    cell14.Width = 100;

                    // The bathing schedule paragraph is styled before any text is added.
                    IWParagraph paragraph4 = cell14.AddParagraph();
                    paragraph4.ApplyStyle("SimpleSmall");
                    // Bathing is printed exactly as stored. No value mapping is applied to it.
                    if (!string.IsNullOrWhiteSpace(sData.Bathing))
                    {
                        // 8-point text, matching the label beside it.
                        paragraph4.AppendText(sData.Bathing).CharacterFormat.FontSize = 8;
                    }

                    //Adds row to the table
                    WTableRow row13 = table2.AddRow(false, false);



                    //Sets row color
                    row13.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row13.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row13.RowFormat.Paddings.Top = 2f;
                    row13.RowFormat.Paddings.Left = 2f;
                    row13.RowFormat.Paddings.Right = 2f;
                    row13.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell15 = row13.AddCell();
                    //Specifies the cell width
                    cell15.Width = 400;
                    cell15.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph5 = cell15.AddParagraph();
                    paragraph5.ApplyStyle("SimpleSmall");


                    // Dressing label at 8 points.
                    paragraph5.AppendText("Assist with Dressing - Monitor for balance and safety").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell16 = row13.AddCell();
                    //Specifies the cell width
                    cell16.Width = 100;

                    // Dressing schedule cell.
                    IWParagraph paragraph6 = cell16.AddParagraph();
                    paragraph6.ApplyStyle("SimpleSmall");
                    // Dressing is printed as stored, when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.Dressing))
                    {
                        paragraph6.AppendText(sData.Dressing).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row14 = table2.AddRow(false, false);



                    //Sets row color
                    row14.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row14.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row14.RowFormat.Paddings.Top = 2f;
                    row14.RowFormat.Paddings.Left = 2f;
                    row14.RowFormat.Paddings.Right = 2f;
                    row14.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell17 = row14.AddCell();
                    //Specifies the cell width
                    cell17.Width = 400;
                    cell17.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph7 = cell17.AddParagraph();
                    paragraph7.ApplyStyle("SimpleSmall");


                    // Toileting label at 8 points.
                    paragraph7.AppendText("Assist with Toileting - Cueing & perineal cleaning, changing diaper").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell18 = row14.AddCell();
                    //Specifies the cell width
                    cell18.Width = 100;

                    IWParagraph paragraph8 = cell18.AddParagraph();
                    paragraph8.ApplyStyle("SimpleSmall");
                    // Toileting is printed as stored, when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.Toileting))
                    {
                        paragraph8.AppendText(sData.Toileting).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row15 = table2.AddRow(false, false);



                    //Sets row color
                    row15.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row15.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row15.RowFormat.Paddings.Top = 2f;
                    row15.RowFormat.Paddings.Left = 2f;
                    row15.RowFormat.Paddings.Right = 2f;
                    row15.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell19 = row15.AddCell();
                    //Specifies the cell width
                    cell19.Width = 400;
                    cell19.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph9 = cell19.AddParagraph();
                    paragraph9.ApplyStyle("SimpleSmall");

                    // Grooming label at 8 points.
                    paragraph9.AppendText("Assist with Grooming and Shampooing Hair").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell20 = row15.AddCell();
                    //Specifies the cell width
                    cell20.Width = 100;

                    IWParagraph paragraph10 = cell20.AddParagraph();
                    paragraph10.ApplyStyle("SimpleSmall");
                    // grooming is printed as stored, when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.grooming))
                    {
                        paragraph10.AppendText(sData.grooming).CharacterFormat.FontSize = 8;
                    }



                    //Adds row to the table
                    WTableRow row16 = table2.AddRow(false, false);



                    //Sets row color
                    row16.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row16.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row16.RowFormat.Paddings.Top = 2f;
                    row16.RowFormat.Paddings.Left = 2f;
                    row16.RowFormat.Paddings.Right = 2f;
                    row16.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell21 = row16.AddCell();
                    //Specifies the cell width
                    cell21.Width = 400;
                    cell21.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph11 = cell21.AddParagraph();
                    paragraph11.ApplyStyle("SimpleSmall");


                    // Nail-care label at 8 points.
                    paragraph11.AppendText("Nail Care - Filing Fingernails Only, Never cut nails or file toenails").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell22 = row16.AddCell();
                    //Specifies the cell width
                    cell22.Width = 100;

                    // The nail-care schedule paragraph is created without a style. The style is
                    // applied to it further down, inside the next row.
                    IWParagraph paragraph12 = cell22.AddParagraph();
                    // nailCare is printed at 8 points when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.nailCare))
                    {
                        paragraph12.AppendText(sData.nailCare).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row17 = table2.AddRow(false, false);



                    //Sets row color
                    row17.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row17.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row17.RowFormat.Paddings.Top = 2f;
                    row17.RowFormat.Paddings.Left = 2f;
                    row17.RowFormat.Paddings.Right = 2f;
                    row17.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell23 = row17.AddCell();
                    //Specifies the cell width
                    cell23.Width = 400;
                    cell23.CellFormat.Borders.BorderType = BorderStyle.None;
                    // Styles the nail-care schedule paragraph from the previous row, not the oral
                    // hygiene label that comes next.
                    paragraph12.ApplyStyle("SimpleSmall");
                    // The oral hygiene label paragraph gets its text first and its style on the
                    // following line.
                    IWParagraph paragraph13 = cell23.AddParagraph();
                    paragraph13.AppendText("Assist with Oral Hygiene, Clean dentures").CharacterFormat.FontSize = 8;
                    paragraph13.ApplyStyle("SimpleSmall");

                    //Creates a cell
                    WTableCell cell24 = row17.AddCell();
                    //Specifies the cell width
                    cell24.Width = 100;
                    // The oral hygiene schedule paragraph gets no ApplyStyle call. Only its run's
                    // 8-point size is set, when there is text.
                    IWParagraph paragraph14 = cell24.AddParagraph();
                    // Printed as stored when the field has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.AssistwithOralHygienie))
                    {
                        paragraph14.AppendText(sData.AssistwithOralHygienie).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row18 = table2.AddRow(false, false);



                    //Sets row color
                    row18.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row18.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row18.RowFormat.Paddings.Top = 2f;
                    row18.RowFormat.Paddings.Left = 2f;
                    row18.RowFormat.Paddings.Right = 2f;
                    row18.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell25 = row18.AddCell();
                    //Specifies the cell width
                    cell25.Width = 400;
                    cell25.CellFormat.Borders.BorderType = BorderStyle.None;

                    // The special needs label is appended before the style is applied.
                    IWParagraph paragraph15 = cell25.AddParagraph();
                    paragraph15.AppendText("Special Needs - (Write BP for bowel program, CC for catheter care including emptying bag, PS for peg side cleaning)").CharacterFormat.FontSize = 8;
                    paragraph15.ApplyStyle("SimpleSmall");
                    //Creates a cell
                    WTableCell cell26 = row18.AddCell();
                    //Specifies the cell width
                    cell26.Width = 100;

                    // The special needs schedule paragraph gets no ApplyStyle call.
                    IWParagraph paragraph16 = cell26.AddParagraph();
                    // DoesRequiredBowelProgramForSpecialNeed is printed as stored at 8 points. It
                    // is the only value shown in the special needs row, and the try block ends
                    // after it.
                    if (!string.IsNullOrWhiteSpace(sData.DoesRequiredBowelProgramForSpecialNeed))
                    {
                        paragraph16.AppendText(sData.DoesRequiredBowelProgramForSpecialNeed).CharacterFormat.FontSize = 8;
                    }
                }

                catch (IndexOutOfRangeException ex)

                {
                }
                // Ambulation and mobility block: a header row plus seven task rows in the same
                // two-column layout, each row reading one field of the record.
                try
                {

                    // Added after the personal care table, with the same 10-point left indent.
                    WTable table3 = (WTable)section.AddTable();
                    //Specifies the left indent value for the row
                    table3.TableFormat.LeftIndent = 10f;
                    //Specifies the repeated header row

                    WTableRow row19 = table3.AddRow();
                    // Header row, repeated on each page if the table is split across pages.
                    row19.IsHeader = true;
                    //Sets row color
                    row19.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row19.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row19.RowFormat.Paddings.Top = 2f;
                    row19.RowFormat.Paddings.Left = 2f;
                    row19.RowFormat.Paddings.Right = 2f;
                    row19.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell27 = row19.AddCell();
                    //Specifies the cell width
                    cell27.Width = 400;
                    cell27.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph17 = cell27.AddParagraph();
                    paragraph17.ApplyStyle("SimpleSmall");

                    // Bold 10-point title. Size and weight are set on the same run, so their order
                    // does not matter.
                    IWTextRange cellText15 = paragraph17.AppendText("AMBULATION AND MOBILITY (Checkmarks)");
                    cellText15.CharacterFormat.FontSize = 10f;
                    cellText15.CharacterFormat.Bold = true;

                    // The 100-point schedule column completes the 500-point width.
                    WTableCell cell28 = row19.AddCell();
                    //Specifies the cell width
                    cell28.Width = 100;

                    IWParagraph paragraph18 = cell28.AddParagraph();
                    paragraph18.ApplyStyle("SimpleSmall");

                    // "Schedule" heading, formatted like the title.
                    IWTextRange cellText16 = paragraph18.AppendText("Schedule");
                    cellText16.CharacterFormat.FontSize = 10f;
                    cellText16.CharacterFormat.Bold = true;



                    //Adds row to the table
                    WTableRow row20 = table3.AddRow(false, false);



                    //Sets row color
                    row20.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row20.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row20.RowFormat.Paddings.Top = 2f;
                    row20.RowFormat.Paddings.Left = 2f;
                    row20.RowFormat.Paddings.Right = 2f;
                    row20.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell29 = row20.AddCell();
                    //Specifies the cell width
                    cell29.Width = 400;
                    cell29.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph19 = cell29.AddParagraph();
                    paragraph19.ApplyStyle("SimpleSmall");


                    // Transfer label at 8 points.
                    paragraph19.AppendText("Assist In/Out of Bed, Chair, Wheelchair").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell30 = row20.AddCell();
                    //Specifies the cell width
                    cell30.Width = 100;

                    // Transfer schedule cell, styled before any text.
                    IWParagraph paragraph20 = cell30.AddParagraph();
                    paragraph20.ApplyStyle("SimpleSmall");
                    // InOutChairBed is printed as stored when it has visible text. Otherwise the
                    // cell keeps an empty styled paragraph.
                    if (!string.IsNullOrWhiteSpace(sData.InOutChairBed))
                    {
                        paragraph20.AppendText(sData.InOutChairBed).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row21 = table3.AddRow(false, false);



                    //Sets row color
                    row21.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row21.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row21.RowFormat.Paddings.Top = 2f;
                    row21.RowFormat.Paddings.Left = 2f;
                    row21.RowFormat.Paddings.Right = 2f;
                    row21.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell31 = row21.AddCell();
                    //Specifies the cell width
                    cell31.Width = 400;
                    cell31.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph21 = cell31.AddParagraph();
                    paragraph21.ApplyStyle("SimpleSmall");


                    // Walking label at 8 points.
                    paragraph21.AppendText("Assist with Walking - Monitor for safety").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell32 = row21.AddCell();
                    //Specifies the cell width
                    cell32.Width = 100;

                    IWParagraph paragraph22 = cell32.AddParagraph();
                    paragraph22.ApplyStyle("SimpleSmall");
                    // walking is printed as stored when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.walking))
                    {
                        paragraph22.AppendText(sData.walking).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row22 = table3.AddRow(false, false);



                    //Sets row color
                    row22.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row22.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row22.RowFormat.Paddings.Top = 2f;
                    row22.RowFormat.Paddings.Left = 2f;
                    row22.RowFormat.Paddings.Right = 2f;
                    row22.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell33 = row22.AddCell();
                    //Specifies the cell width
                    cell33.Width = 400;
                    cell33.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph23 = cell33.AddParagraph();
                    paragraph23.ApplyStyle("SimpleSmall");


                    // Repositioning label at 8 points.
                    paragraph23.AppendText("Repositioning every two hours").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell34 = row22.AddCell();
                    //Specifies the cell width
                    cell34.Width = 100;

                    IWParagraph paragraph24 = cell34.AddParagraph();
                    paragraph24.ApplyStyle("SimpleSmall");
                    // Repositionevery2hours is printed as stored when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.Repositionevery2hours))
                    {
                        paragraph24.AppendText(sData.Repositionevery2hours).CharacterFormat.FontSize = 8;
                    }



                    //Adds row to the table
                    WTableRow row23 = table3.AddRow(false, false);



                    //Sets row color
                    row23.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row23.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row23.RowFormat.Paddings.Top = 2f;
                    row23.RowFormat.Paddings.Left = 2f;
                    row23.RowFormat.Paddings.Right = 2f;
                    row23.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell35 = row23.AddCell();
                    //Specifies the cell width
                    cell35.Width = 400;
                    cell35.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph25 = cell35.AddParagraph();
                    paragraph25.ApplyStyle("SimpleSmall");


                    // Physical activity label at 8 points.
                    paragraph25.AppendText("Encourage and Cue Physical activity or use of DME").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell36 = row23.AddCell();
                    //Specifies the cell width
                    cell36.Width = 100;

                    IWParagraph paragraph26 = cell36.AddParagraph();
                    paragraph26.ApplyStyle("SimpleSmall");
                    // EncouragePhysicalActivity is printed as stored when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.EncouragePhysicalActivity))
                    {
                        paragraph26.AppendText(sData.EncouragePhysicalActivity).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row24 = table3.AddRow(false, false);



                    //Sets row color
                    row24.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row24.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row24.RowFormat.Paddings.Top = 2f;
                    row24.RowFormat.Paddings.Left = 2f;
                    row24.RowFormat.Paddings.Right = 2f;
                    row24.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell37 = row24.AddCell();
                    //Specifies the cell width
                    cell37.Width = 400;
                    cell37.CellFormat.Borders.BorderType = BorderStyle.None;

                    IWParagraph paragraph27 = cell37.AddParagraph();
                    paragraph27.ApplyStyle("SimpleSmall");


                    // Range-of-motion label at 8 points.
                    paragraph27.AppendText("Encourage and Cue range of motion exercises").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell38 = row24.AddCell();
                    //Specifies the cell width
                    cell38.Width = 100;

                    // The range-of-motion schedule paragraph is created without a style. Its style
                    // is applied inside the next row.
                    IWParagraph paragraph28 = cell38.AddParagraph();
                    // EncourageRangeofMotion is printed at 8 points when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.EncourageRangeofMotion))
                    {
                        paragraph28.AppendText(sData.EncourageRangeofMotion).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row25 = table3.AddRow(false, false);



                    //Sets row color
                    row25.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row25.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row25.RowFormat.Paddings.Top = 2f;
                    row25.RowFormat.Paddings.Left = 2f;
                    row25.RowFormat.Paddings.Right = 2f;
                    row25.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell39 = row25.AddCell();
                    //Specifies the cell width
                    cell39.Width = 400;
                    cell39.CellFormat.Borders.BorderType = BorderStyle.None;
                    // Styles paragraph28 from the range-of-motion row above.
                    paragraph28.ApplyStyle("SimpleSmall");

                    // The phone label paragraph gets its 8-point text but no ApplyStyle call.
                    IWParagraph paragraph29 = cell39.AddParagraph();
                    paragraph29.AppendText("Place Phone or ERS in client's reach before leaving").CharacterFormat.FontSize = 8;

                    //Creates a cell
                    WTableCell cell40 = row25.AddCell();
                    //Specifies the cell width
                    cell40.Width = 100;

                    // The phone schedule paragraph also gets no ApplyStyle call.
                    IWParagraph paragraph30 = cell40.AddParagraph();
                    // PhoneERSByClient is printed at 8 points when it has visible text.
                    if (!string.IsNullOrWhiteSpace(sData.PhoneERSByClient))
                    {
                        paragraph30.AppendText(sData.PhoneERSByClient).CharacterFormat.FontSize = 8;
                    }


                    //Adds row to the table
                    WTableRow row26 = table3.AddRow(false, false);



                    //Sets row color
                    row26.RowFormat.BackColor = Color.White;
                    //Sets row height type
                    row26.HeightType = TableRowHeightType.AtLeast;
                    //Sets cell padding at top,left,right,bottom
                    row26.RowFormat.Paddings.Top = 2f;
                    row26.RowFormat.Paddings.Left = 2f;
                    row26.RowFormat.Paddings.Right = 2f;
                    row26.RowFormat.Paddings.Bottom = 2f;


                    //Creates a cell
                    WTableCell cell41 = row26.AddCell();
                    //Specifies the cell width
                    cell41.Width = 400;
                    cell41.CellFormat.Borders.BorderType = BorderStyle.None;

                    // The falls label paragraph gets its text first and its style on the line
                    // after.
                    IWParagraph paragraph31 = cell41.AddParagraph();
                    paragraph31.AppendText("Report any falls or injuries on or off shift, notate details on back").CharacterFormat.FontSize = 8;
                    paragraph31.ApplyStyle("SimpleSmall");
                    //Creates a cell
                    WTableCell cell42 = row26.AddCell();
                    //Specifies the cell width
                    cell42.Width = 100;

                    // The falls schedule paragraph gets no ApplyStyle call.
                    IWParagraph paragraph32 = cell42.AddParagraph();
                    // ReportingFallsIncidents is printed at 8 points when it has visible text. The
                    // try block ends after this last row.
                    if (!string.IsNullOrWhiteSpace(sData.ReportingFallsIncidents))
                    {
                        paragraph32.AppendText(sData.ReportingFallsIncidents).CharacterFormat.FontSize = 8;
                    }
                }

                catch (IndexOutOfRangeException ex)

                {
                }

                        // Client attestation paragraph, placed after the first group of tables and
                        // before the client signature line.
                        paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                // Same indents and exact 12.96-point spacing as the heading, but
                                // left-aligned.
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                // Only two points before, so the attestation sits close to the
                                // table above it.
                                paragraph.ParagraphFormat.BeforeSpacing = 2;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;

                                // One bold 10-point run. The long statement wraps within the
                                // paragraph's indents.
                                IWTextRange WorkersHandBook1 = paragraph.AppendText("Client: By signing below, I confirm that this service record form is complete and accurate to the best of my knowledge. I confirm that the employee worked the hours as listed and completed the tasks as marked.");
                                WorkersHandBook1.CharacterFormat.FontSize = 10f;
                                WorkersHandBook1.CharacterFormat.Bold = true;
                                WorkersHandBook1.CharacterFormat.FontName = "Segoe UI";

                                // Client signing reminder, with five points of space before it.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                paragraph.ParagraphFormat.BeforeSpacing = 5;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;

                                IWTextRange WorkersHandBook = paragraph.AppendText("Client must sign on the\nlast day of service for the week.");
                                WorkersHandBook.CharacterFormat.FontSize = 10f;
                                WorkersHandBook.CharacterFormat.Bold = true;
                                WorkersHandBook.CharacterFormat.FontName = "Segoe UI";

                                // Client signature label line. It adds the same 500-point right
                                // tab stop as the header lines, but the date label below is pushed
                                // right with spaces, not with a tab character.
                                paragraph = section.AddParagraph();

                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                paragraph.ParagraphFormat.BeforeSpacing = 0;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                paragraph.ParagraphFormat.SpaceBeforeAuto = true;
                                paragraph.ParagraphFormat.SpaceAfterAuto = true;
                                paragraph.ParagraphFormat.Tabs.AddTab(500.0f, TabJustification.Right, TabLeader.NoLeader);

                                // Bold 10-point label at the left.
                                IWTextRange str_ClientSign = paragraph.AppendText("Client Signature");
                                str_ClientSign.CharacterFormat.FontSize = 10f;
                                str_ClientSign.CharacterFormat.Bold = true;
                                str_ClientSign.CharacterFormat.FontName = "Segoe UI";

                                // The run of spaces sets the gap between the two labels. The gap
                                // depends on the font and size, so changing either moves the date
                                // label.
                                IWTextRange str_DateSigned = paragraph.AppendText("                                          Date Signed");
                                str_DateSigned.CharacterFormat.FontSize = 10f;
                                str_DateSigned.CharacterFormat.Bold = true;
                                str_DateSigned.CharacterFormat.FontName = "Segoe UI";

                                // Second boxed shape, 150 by 50 points, anchored to the
                                // signature-label paragraph.
                                Shape textBoxShape1 = paragraph.AppendShape(AutoShapeType.Rectangle, 150, 50);
                                // 750 points from the top of the page, once VerticalOrigin is set
                                // to Page below.
                                textBoxShape1.VerticalPosition = 750f;
                                

                                // Points paragraph at a paragraph inside the shape's text body, so
                                // the next formatting and text go into the box. The later
                                // section.AddParagraph call points it back at the section.
                                paragraph = textBoxShape1.TextBody.AddParagraph();


                                // Centres the box text horizontally inside the shape.
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                                // This box carries one fixed line of text.
                                IWTextRange shapeText = paragraph.AppendText("OFFICE USE ONLY: Date Received Stamp");
                                shapeText.CharacterFormat.TextColor = Color.Black;
                                // 7-point bold black text, so it fits inside the 50-point-high
                                // box.
                                shapeText.CharacterFormat.FontSize = 7;
                                shapeText.CharacterFormat.Bold = true;
                                // Fill, wrap, origin and dotted outline match the first box, so
                                // both appear as white dotted rectangles placed relative to the
                                // page and the right margin.
                                textBoxShape1.FillFormat.Fill = true;
                                textBoxShape1.FillFormat.Color = Color.White;
                                //Sets the text wrapping style
                                textBoxShape1.WrapFormat.TextWrappingStyle = TextWrappingStyle.InFrontOfText;
                                //Sets the text wrapping type
                                textBoxShape1.WrapFormat.TextWrappingType = TextWrappingType.Right;
                                // Horizontal placement is measured from the right margin, as with
                                // the other boxes.
                                textBoxShape1.HorizontalOrigin = HorizontalOrigin.RightMargin;
                                textBoxShape1.VerticalOrigin = VerticalOrigin.Page;
                                textBoxShape1.LineFormat.DashStyle = LineDashing.Dot;
                                textBoxShape1.LineFormat.Color = Color.DimGray;

                                // Repeats the agency heading from the top of the form before the
                                // second group of tables.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                // 50 points before the heading, against 5 for the first heading.
                                // This separates it from the signature labels and the box anchored
                                // above.
                                paragraph.ParagraphFormat.BeforeSpacing = 50;
                                paragraph.ParagraphFormat.AfterSpacing = 5;
                                paragraph.ParagraphFormat.FirstLineIndent = -00.566f;

                                // Same AgencyName lookup as the first heading, so the same rule on
                                // clientIndex applies. This lookup is also outside every inner try
                                // block.
                                IWTextRange pdfText1 = paragraph.AppendText(Date_Shifts.AgencyName[clientIndex] + " Service Record Form Example");
                                pdfText1.CharacterFormat.FontSize = 10f;
                                pdfText1.CharacterFormat.Bold = true;
                                pdfText1.CharacterFormat.FontName = "Segoe UI";

                                // Nutrition block: a header row plus six task rows. Unlike the
                                // vitals, personal care and ambulation headers, the second header
                                // cell here holds no text.
                                try
                                {
                                    // Create table
                                    // Add a table to the first section of the document              
                                    WTable table = (WTable)section.AddTable();
                                   
                                    //Specifies the left indent value for the row
                                    table.TableFormat.LeftIndent = 10f;
                                    //Specifies the repeated header row

                                    WTableRow row1 = table.AddRow();
                                    // Header row, two-point padding like the other task tables.
                                    row1.IsHeader = true;
                                    //Sets row color
                                    row1.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row1.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row1.RowFormat.Paddings.Top = 2f;
                                    row1.RowFormat.Paddings.Left = 2f;
                                    row1.RowFormat.Paddings.Right = 2f;
                                    row1.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell1 = row1.AddCell();
                                    //Specifies the cell width
                                    cell1.Width = 400;
                                    // The title column drops its borders.
                                    cell1.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph1 = cell1.AddParagraph();
                                    paragraph1.ApplyStyle("SimpleSmall");

                                    IWTextRange cellText1 = paragraph1.AppendText("NUTRITION (Checkmarks)");
                                    cellText1.CharacterFormat.Bold = true;
                                    cellText1.CharacterFormat.FontSize = 10f;

                                    // The empty schedule header cell keeps the header at two
                                    // columns, 500 points wide in total.
                                    WTableCell cell2 = row1.AddCell();
                                    //Specifies the cell width
                                    cell2.Width = 100;

                                    IWParagraph paragraph3 = cell2.AddParagraph();
                                    // Only an empty styled paragraph here. No heading is appended.
                                    paragraph3.ApplyStyle("SimpleSmall");



                                    //Adds row to the table
                                    WTableRow row2 = table.AddRow(false, false);



                                    //Sets row color
                                    row2.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row2.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row2.RowFormat.Paddings.Top = 2f;
                                    row2.RowFormat.Paddings.Left = 2f;
                                    row2.RowFormat.Paddings.Right = 2f;
                                    row2.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell3 = row2.AddCell();
                                    //Specifies the cell width
                                    cell3.Width = 400;
                                    cell3.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph4 = cell3.AddParagraph();
                                    paragraph4.ApplyStyle("SimpleSmall");

                                    // Fluids label at 8 points.
                                    paragraph4.AppendText("Keeps fluids within client's reach during shift and before leaving").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell4 = row2.AddCell();
                                    //Specifies the cell width
                                    cell4.Width = 100;

                                    IWParagraph paragraph5 = cell4.AddParagraph();
                                    paragraph5.ApplyStyle("SimpleSmall");
                                    // KeepFluidsWithinReach is printed at 8 points when it has
                                    // visible text.
                                    if (!string.IsNullOrWhiteSpace(sData.KeepFluidsWithinReach))
                                    {
                                        paragraph5.AppendText(sData.KeepFluidsWithinReach).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row3 = table.AddRow(false, false);



                                    //Sets row color
                                    row3.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row3.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row3.RowFormat.Paddings.Top = 2f;
                                    row3.RowFormat.Paddings.Left = 2f;
                                    row3.RowFormat.Paddings.Right = 2f;
                                    row3.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell5 = row3.AddCell();
                                    //Specifies the cell width
                                    cell5.Width = 400;
                                    cell5.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph6 = cell5.AddParagraph();
                                    paragraph6.ApplyStyle("SimpleSmall");


                                    paragraph6.AppendText("Prepare meals and clean dishes").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell6 = row3.AddCell();
                                    //Specifies the cell width
                                    cell6.Width = 100;

                                    IWParagraph paragraph7 = cell6.AddParagraph();
                                    paragraph7.ApplyStyle("SimpleSmall");
                                    // PrepareMealsCleanUp follows the same rule: printed at 8
                                    // points when it has visible text.
                                    if (!string.IsNullOrWhiteSpace(sData.PrepareMealsCleanUp))
                                    {
                                        paragraph7.AppendText(sData.PrepareMealsCleanUp).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row4 = table.AddRow(false, false);



                                    //Sets row color
                                    row4.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row4.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row4.RowFormat.Paddings.Top = 2f;
                                    row4.RowFormat.Paddings.Left = 2f;
                                    row4.RowFormat.Paddings.Right = 2f;
                                    row4.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell7 = row4.AddCell();
                                    //Specifies the cell width
                                    cell7.Width = 400;
                                    cell7.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph8 = cell7.AddParagraph();
                                    paragraph8.ApplyStyle("SimpleSmall");


                                    paragraph8.AppendText("Encourage and educate on balanced and diagnosis specific meals").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell8 = row4.AddCell();
                                    //Specifies the cell width
                                    cell8.Width = 100;

                                    IWParagraph paragraph9 = cell8.AddParagraph();
                                    paragraph9.ApplyStyle("SimpleSmall");
                                    // EducateonDiet follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.EducateonDiet))
                                    {
                                        paragraph9.AppendText(sData.EducateonDiet).CharacterFormat.FontSize = 8;
                                    }



                                    //Adds row to the table
                                    WTableRow row5 = table.AddRow(false, false);



                                    //Sets row color
                                    row5.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row5.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row5.RowFormat.Paddings.Top = 2f;
                                    row5.RowFormat.Paddings.Left = 2f;
                                    row5.RowFormat.Paddings.Right = 2f;
                                    row5.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell9 = row5.AddCell();
                                    //Specifies the cell width
                                    cell9.Width = 400;
                                    cell9.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph10 = cell9.AddParagraph();
                                    paragraph10.ApplyStyle("SimpleSmall");


                                    paragraph10.AppendText("Assist with eating - hand feedin. or tube feeding (never cut meds in").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell10 = row5.AddCell();
                                    //Specifies the cell width
                                    cell10.Width = 100;

                                    IWParagraph paragraph11 = cell10.AddParagraph();
                                    paragraph11.ApplyStyle("SimpleSmall");
                                    // AssistwithEating follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.AssistwithEating))
                                    {
                                        paragraph11.AppendText(sData.AssistwithEating).CharacterFormat.FontSize = 8;
                                    }

                                    //Adds row to the table
                                    WTableRow row6 = table.AddRow(false, false);



                                    //Sets row color
                                    row6.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row6.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row6.RowFormat.Paddings.Top = 2f;
                                    row6.RowFormat.Paddings.Left = 2f;
                                    row6.RowFormat.Paddings.Right = 2f;
                                    row6.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell11 = row6.AddCell();
                                    //Specifies the cell width
                                    cell11.Width = 400;
                                    cell11.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph12 = cell11.AddParagraph();
                                    paragraph12.ApplyStyle("SimpleSmall");


                                    paragraph12.AppendText("Observe/Report meal accumulation and food storage").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell12 = row6.AddCell();
                                    //Specifies the cell width
                                    cell12.Width = 100;

                                    IWParagraph paragraph13 = cell12.AddParagraph();
                                    paragraph13.ApplyStyle("SimpleSmall");
                                    // MonitorFoodStorage follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.MonitorFoodStorage))
                                    {
                                        paragraph13.AppendText(sData.MonitorFoodStorage).CharacterFormat.FontSize = 8;
                                    }

                                    //Adds row to the table
                                    WTableRow row7 = table.AddRow(false, false);



                                    //Sets row color
                                    row7.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row7.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row7.RowFormat.Paddings.Top = 2f;
                                    row7.RowFormat.Paddings.Left = 2f;
                                    row7.RowFormat.Paddings.Right = 2f;
                                    row7.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell13 = row7.AddCell();
                                    //Specifies the cell width
                                    cell13.Width = 400;
                                    cell13.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph14 = cell13.AddParagraph();
                                    paragraph14.ApplyStyle("SimpleSmall");


                                    paragraph14.AppendText("Observe/Report cooking equipment failure").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell14 = row7.AddCell();
                                    //Specifies the cell width
                                    cell14.Width = 100;

                                    IWParagraph paragraph15 = cell14.AddParagraph();
                                    paragraph15.ApplyStyle("SimpleSmall");
                                    // MonitorCookingEquipment follows the same rule. This is the
                                    // last row of the nutrition table.
                                    if (!string.IsNullOrWhiteSpace(sData.MonitorCookingEquipment))
                                    {
                                        paragraph15.AppendText(sData.MonitorCookingEquipment).CharacterFormat.FontSize = 8;
                                    }

                                }
                                catch (IndexOutOfRangeException nine)
                                {
                                }

                                // Medications and medically related tasks block: a header row plus
                                // eight task rows, each label paired with one string field of the
                                // record.
                                try
                                {
                                    // Create table
                                    // Add a table to the first section of the document              
                                    WTable table1 = (WTable)section.AddTable();
                                    //Specifies the left indent value for the row
                                    table1.TableFormat.LeftIndent = 10f;
                                    //Specifies the repeated header row

                                    WTableRow row8 = table1.AddRow();
                                    // Header row with the title and an empty schedule cell, like
                                    // the nutrition header.
                                    row8.IsHeader = true;
                                    //Sets row color
                                    row8.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row8.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row8.RowFormat.Paddings.Top = 2f;
                                    row8.RowFormat.Paddings.Left = 2f;
                                    row8.RowFormat.Paddings.Right = 2f;
                                    row8.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell11 = row8.AddCell();
                                    //Specifies the cell width
                                    cell11.Width = 400;
                                    cell11.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph16 = cell11.AddParagraph();
                                    paragraph16.ApplyStyle("SimpleSmall");

                                    // Bold 10-point title in the 400-point column.
                                    IWTextRange cellText16 = paragraph16.AppendText("MEDICATIONS/MEDICALLY RELATED TASKS (Checkmarks)");
                                    cellText16.CharacterFormat.Bold = true;
                                    cellText16.CharacterFormat.FontSize = 10f;

                                    WTableCell cell12 = row8.AddCell();
                                    //Specifies the cell width
                                    cell12.Width = 100;

                                    // Empty styled paragraph in the 100-point header cell.
                                    IWParagraph paragraph17 = cell12.AddParagraph();
                                    paragraph17.ApplyStyle("SimpleSmall");



                                    //Adds row to the table
                                    WTableRow row9 = table1.AddRow(false, false);



                                    //Sets row color
                                    row9.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row9.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row9.RowFormat.Paddings.Top = 2f;
                                    row9.RowFormat.Paddings.Left = 2f;
                                    row9.RowFormat.Paddings.Right = 2f;
                                    row9.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell13 = row9.AddCell();
                                    //Specifies the cell width
                                    cell13.Width = 400;
                                    cell13.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph18 = cell13.AddParagraph();
                                    paragraph18.ApplyStyle("SimpleSmall");


                                    paragraph18.AppendText("Remind/Assist with medications - Never choose medication or fill pill").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell14 = row9.AddCell();
                                    //Specifies the cell width
                                    cell14.Width = 100;

                                    IWParagraph paragraph19 = cell14.AddParagraph();
                                    paragraph19.ApplyStyle("SimpleSmall");
                                    // MedicationReminders is printed at 8 points when it has
                                    // visible text.
                                    if (!string.IsNullOrWhiteSpace(sData.MedicationReminders))
                                    {
                                        paragraph19.AppendText(sData.MedicationReminders).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row10 = table1.AddRow(false, false);



                                    //Sets row color
                                    row10.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row10.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row10.RowFormat.Paddings.Top = 2f;
                                    row10.RowFormat.Paddings.Left = 2f;
                                    row10.RowFormat.Paddings.Right = 2f;
                                    row10.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell15 = row10.AddCell();
                                    //Specifies the cell width
                                    cell15.Width = 400;
                                    cell15.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph20 = cell15.AddParagraph();
                                    paragraph20.ApplyStyle("SimpleSmall");


                                    paragraph20.AppendText("Pharmacy - pick up or drop. off prescristions").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell16 = row10.AddCell();
                                    //Specifies the cell width
                                    cell16.Width = 100;

                                    IWParagraph paragraph21 = cell16.AddParagraph();
                                    paragraph21.ApplyStyle("SimpleSmall");
                                    // PickUpDropOffRX follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.PickUpDropOffRX))
                                    {
                                        paragraph21.AppendText(sData.PickUpDropOffRX).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row11 = table1.AddRow(false, false);



                                    //Sets row color
                                    row11.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row11.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row11.RowFormat.Paddings.Top = 2f;
                                    row11.RowFormat.Paddings.Left = 2f;
                                    row11.RowFormat.Paddings.Right = 2f;
                                    row11.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell17 = row11.AddCell();
                                    //Specifies the cell width
                                    cell17.Width = 400;
                                    cell17.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph22 = cell17.AddParagraph();
                                    paragraph22.ApplyStyle("SimpleSmall");


                                    paragraph22.AppendText("Report medication errors, missed meds or new meds (Report to").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell18 = row11.AddCell();
                                    //Specifies the cell width
                                    cell18.Width = 100;

                                    IWParagraph paragraph23 = cell18.AddParagraph();
                                    paragraph23.ApplyStyle("SimpleSmall");
                                    // ReportMedErrors follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.ReportMedErrors))
                                    {
                                        paragraph23.AppendText(sData.ReportMedErrors).CharacterFormat.FontSize = 8;
                                    }

                                    //Adds row to the table
                                    WTableRow row12 = table1.AddRow(false, false);



                                    //Sets row color
                                    row12.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row12.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row12.RowFormat.Paddings.Top = 2f;
                                    row12.RowFormat.Paddings.Left = 2f;
                                    row12.RowFormat.Paddings.Right = 2f;
                                    row12.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell19 = row12.AddCell();
                                    //Specifies the cell width
                                    cell19.Width = 400;
                                    cell19.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph24 = cell19.AddParagraph();
                                    paragraph24.ApplyStyle("SimpleSmall");


                                    paragraph24.AppendText("Provide watchful supervision and oversight").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell20 = row12.AddCell();
                                    //Specifies the cell width
                                    cell20.Width = 100;

                                    IWParagraph paragraph25 = cell20.AddParagraph();
                                    paragraph25.ApplyStyle("SimpleSmall");
                                    // WatchfulSupervision follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.WatchfulSupervision))
                                    {
                                        paragraph25.AppendText(sData.WatchfulSupervision).CharacterFormat.FontSize = 8;
                                    }



                                    //Adds row to the table
                                    WTableRow row13 = table1.AddRow(false, false);



                                    //Sets row color
                                    row13.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row13.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row13.RowFormat.Paddings.Top = 2f;
                                    row13.RowFormat.Paddings.Left = 2f;
                                    row13.RowFormat.Paddings.Right = 2f;
                                    row13.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell21 = row13.AddCell();
                                    //Specifies the cell width
                                    cell21.Width = 400;
                                    cell21.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph26 = cell21.AddParagraph();
                                    paragraph26.ApplyStyle("SimpleSmall");


                                    paragraph26.AppendText("Applying basic first aid in case of minor injury, report to supervisor").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell22 = row13.AddCell();
                                    //Specifies the cell width
                                    cell22.Width = 100;

                                    IWParagraph paragraph27 = cell22.AddParagraph();
                                    paragraph27.ApplyStyle("SimpleSmall");
                                    // FirstAid follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.FirstAid))
                                    {
                                        paragraph27.AppendText(sData.FirstAid).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row14 = table1.AddRow(false, false);



                                    //Sets row color
                                    row14.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row14.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row14.RowFormat.Paddings.Top = 2f;
                                    row14.RowFormat.Paddings.Left = 2f;
                                    row14.RowFormat.Paddings.Right = 2f;
                                    row14.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell23 = row14.AddCell();
                                    //Specifies the cell width
                                    cell23.Width = 400;
                                    cell23.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph28 = cell23.AddParagraph();
                                    paragraph28.ApplyStyle("SimpleSmall");

                                    paragraph28.AppendText("Utilizing universal precautions").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell24 = row14.AddCell();
                                    //Specifies the cell width
                                    cell24.Width = 100;

                                    IWParagraph paragraph29 = cell24.AddParagraph();
                                    paragraph29.ApplyStyle("SimpleSmall");
                                    // UniversalPrecautions follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.UniversalPrecautions))
                                    {
                                        paragraph29.AppendText(sData.UniversalPrecautions).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row15 = table1.AddRow(false, false);



                                    //Sets row color
                                    row15.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row15.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row15.RowFormat.Paddings.Top = 2f;
                                    row15.RowFormat.Paddings.Left = 2f;
                                    row15.RowFormat.Paddings.Right = 2f;
                                    row15.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell25 = row15.AddCell();
                                    //Specifies the cell width
                                    cell25.Width = 400;
                                    cell25.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph30 = cell25.AddParagraph();
                                    paragraph30.ApplyStyle("SimpleSmall");


                                    paragraph30.AppendText("Documenting client's intake and output as requested").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell26 = row15.AddCell();
                                    //Specifies the cell width
                                    cell26.Width = 100;

                                    IWParagraph paragraph31 = cell26.AddParagraph();
                                    paragraph31.ApplyStyle("SimpleSmall");
                                    // IntakeAndOutput follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.IntakeAndOutput))
                                    {
                                        paragraph31.AppendText(sData.IntakeAndOutput).CharacterFormat.FontSize = 8;
                                    }

                                    //Adds row to the table
                                    WTableRow row16 = table1.AddRow(false, false);



                                    //Sets row color
                                    row16.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row16.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row16.RowFormat.Paddings.Top = 2f;
                                    row16.RowFormat.Paddings.Left = 2f;
                                    row16.RowFormat.Paddings.Right = 2f;
                                    row16.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell27 = row16.AddCell();
                                    //Specifies the cell width
                                    cell27.Width = 400;
                                    cell27.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph32 = cell27.AddParagraph();
                                    paragraph32.ApplyStyle("SimpleSmall");


                                    paragraph32.AppendText("Observing/Reporting changes in client's condition").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell28 = row16.AddCell();
                                    //Specifies the cell width
                                    cell28.Width = 100;

                                    IWParagraph paragraph33 = cell28.AddParagraph();
                                    paragraph33.ApplyStyle("SimpleSmall");
                                    // ReportingChangeInCondition follows the same rule. This is
                                    // the last of the eight task rows.
                                    if (!string.IsNullOrWhiteSpace(sData.ReportingChangeInCondition))
                                    {
                                        paragraph33.AppendText(sData.ReportingChangeInCondition).CharacterFormat.FontSize = 8;
                                    }
                                }
                                catch (IndexOutOfRangeException nine)
                                {
                                }

                                // Housekeeping block: a header row plus seven task rows, in the
                                // same layout as the medications table.
                                try
                                {
                                    // Create table
                                    // Add a table to the first section of the document              
                                    WTable table1 = (WTable)section.AddTable();
                                    //Specifies the left indent value for the row
                                    table1.TableFormat.LeftIndent = 10f;
                                    //Specifies the repeated header row

                                    WTableRow row8 = table1.AddRow();
                                    row8.IsHeader = true;
                                    //Sets row color
                                    row8.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row8.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row8.RowFormat.Paddings.Top = 2f;
                                    row8.RowFormat.Paddings.Left = 2f;
                                    row8.RowFormat.Paddings.Right = 2f;
                                    row8.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell11 = row8.AddCell();
                                    //Specifies the cell width
                                    cell11.Width = 400;
                                    cell11.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph16 = cell11.AddParagraph();
                                    paragraph16.ApplyStyle("SimpleSmall");

                                    // The long title wraps within the 400-point cell. The AtLeast
                                    // height rule lets the header row grow to fit all of its
                                    // lines.
                                    IWTextRange cellText16 = paragraph16.AppendText("HOUSEKEEPING (Client areas only, not extended to others in the home, client is responsible for providing all cleaning products and equipment)");
                                    cellText16.CharacterFormat.Bold = true;
                                    cellText16.CharacterFormat.FontSize = 10f;

                                    WTableCell cell12 = row8.AddCell();
                                    //Specifies the cell width
                                    cell12.Width = 100;

                                    // The header's schedule cell is left empty.
                                    IWParagraph paragraph17 = cell12.AddParagraph();
                                    paragraph17.ApplyStyle("SimpleSmall");



                                    //Adds row to the table
                                    WTableRow row9 = table1.AddRow(false, false);



                                    //Sets row color
                                    row9.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row9.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row9.RowFormat.Paddings.Top = 2f;
                                    row9.RowFormat.Paddings.Left = 2f;
                                    row9.RowFormat.Paddings.Right = 2f;
                                    row9.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell13 = row9.AddCell();
                                    //Specifies the cell width
                                    cell13.Width = 400;
                                    cell13.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph18 = cell13.AddParagraph();
                                    paragraph18.ApplyStyle("SimpleSmall");


                                    paragraph18.AppendText("Laundry - wash/dry/fold/put away").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell14 = row9.AddCell();
                                    //Specifies the cell width
                                    cell14.Width = 100;

                                    IWParagraph paragraph19 = cell14.AddParagraph();
                                    paragraph19.ApplyStyle("SimpleSmall");
                                    // LoundryTaskSchedule is printed at 8 points when it has
                                    // visible text.
                                    if (!string.IsNullOrWhiteSpace(sData.LoundryTaskSchedule))
                                    {
                                        paragraph19.AppendText(sData.LoundryTaskSchedule).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row10 = table1.AddRow(false, false);



                                    //Sets row color
                                    row10.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row10.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row10.RowFormat.Paddings.Top = 2f;
                                    row10.RowFormat.Paddings.Left = 2f;
                                    row10.RowFormat.Paddings.Right = 2f;
                                    row10.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell15 = row10.AddCell();
                                    //Specifies the cell width
                                    cell15.Width = 400;
                                    cell15.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph20 = cell15.AddParagraph();
                                    paragraph20.ApplyStyle("SimpleSmall");


                                    paragraph20.AppendText("Vacuum, sweep, mop, dust").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell16 = row10.AddCell();
                                    //Specifies the cell width
                                    cell16.Width = 100;

                                    IWParagraph paragraph21 = cell16.AddParagraph();
                                    paragraph21.ApplyStyle("SimpleSmall");
                                    // VacSweepDustMOP follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.VacSweepDustMOP))
                                    {
                                        paragraph21.AppendText(sData.VacSweepDustMOP).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row11 = table1.AddRow(false, false);



                                    //Sets row color
                                    row11.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row11.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row11.RowFormat.Paddings.Top = 2f;
                                    row11.RowFormat.Paddings.Left = 2f;
                                    row11.RowFormat.Paddings.Right = 2f;
                                    row11.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell17 = row11.AddCell();
                                    //Specifies the cell width
                                    cell17.Width = 400;
                                    cell17.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph22 = cell17.AddParagraph();
                                    paragraph22.ApplyStyle("SimpleSmall");


                                    paragraph22.AppendText("Remove trash daily").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell18 = row11.AddCell();
                                    //Specifies the cell width
                                    cell18.Width = 100;

                                    IWParagraph paragraph23 = cell18.AddParagraph();
                                    paragraph23.ApplyStyle("SimpleSmall");
                                    // TakeOutTrash follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.TakeOutTrash))
                                    {
                                        paragraph23.AppendText(sData.TakeOutTrash).CharacterFormat.FontSize = 8;
                                    }

                                    //Adds row to the table
                                    WTableRow row12 = table1.AddRow(false, false);



                                    //Sets row color
                                    row12.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row12.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row12.RowFormat.Paddings.Top = 2f;
                                    row12.RowFormat.Paddings.Left = 2f;
                                    row12.RowFormat.Paddings.Right = 2f;
                                    row12.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell19 = row12.AddCell();
                                    //Specifies the cell width
                                    cell19.Width = 400;
                                    cell19.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph24 = cell19.AddParagraph();
                                    paragraph24.ApplyStyle("SimpleSmall");


                                    paragraph24.AppendText("Clean kitchen, microwave, fridge, stove top, oven (wipe down only)").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell20 = row12.AddCell();
                                    //Specifies the cell width
                                    cell20.Width = 100;

                                    IWParagraph paragraph25 = cell20.AddParagraph();
                                    paragraph25.ApplyStyle("SimpleSmall");
                                    // CleanKitchen follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.CleanKitchen))
                                    {
                                        paragraph25.AppendText(sData.CleanKitchen).CharacterFormat.FontSize = 8;
                                    }



                                    //Adds row to the table
                                    WTableRow row13 = table1.AddRow(false, false);



                                    //Sets row color
                                    row13.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row13.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row13.RowFormat.Paddings.Top = 2f;
                                    row13.RowFormat.Paddings.Left = 2f;
                                    row13.RowFormat.Paddings.Right = 2f;
                                    row13.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell21 = row13.AddCell();
                                    //Specifies the cell width
                                    cell21.Width = 400;
                                    cell21.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph26 = cell21.AddParagraph();
                                    paragraph26.ApplyStyle("SimpleSmall");


                                    paragraph26.AppendText("Clean bathroom, sink, toilet, tub, countertop, floor").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell22 = row13.AddCell();
                                    //Specifies the cell width
                                    cell22.Width = 100;

                                    IWParagraph paragraph27 = cell22.AddParagraph();
                                    paragraph27.ApplyStyle("SimpleSmall");
                                    // CleanBathroom follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.CleanBathroom))
                                    {
                                        paragraph27.AppendText(sData.CleanBathroom).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row14 = table1.AddRow(false, false);



                                    //Sets row color
                                    row14.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row14.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row14.RowFormat.Paddings.Top = 2f;
                                    row14.RowFormat.Paddings.Left = 2f;
                                    row14.RowFormat.Paddings.Right = 2f;
                                    row14.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell23 = row14.AddCell();
                                    //Specifies the cell width
                                    cell23.Width = 400;
                                    cell23.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph28 = cell23.AddParagraph();
                                    paragraph28.ApplyStyle("SimpleSmall");

                                    paragraph28.AppendText("Change linens, make bed").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell24 = row14.AddCell();
                                    //Specifies the cell width
                                    cell24.Width = 100;

                                    IWParagraph paragraph29 = cell24.AddParagraph();
                                    paragraph29.ApplyStyle("SimpleSmall");
                                    // ChangeLinens follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.ChangeLinens))
                                    {
                                        paragraph29.AppendText(sData.ChangeLinens).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row15 = table1.AddRow(false, false);



                                    //Sets row color
                                    row15.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row15.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row15.RowFormat.Paddings.Top = 2f;
                                    row15.RowFormat.Paddings.Left = 2f;
                                    row15.RowFormat.Paddings.Right = 2f;
                                    row15.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell25 = row15.AddCell();
                                    //Specifies the cell width
                                    cell25.Width = 400;
                                    cell25.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph30 = cell25.AddParagraph();
                                    paragraph30.ApplyStyle("SimpleSmall");


                                    paragraph30.AppendText("Assist with household shopping once a week (only client allowed in vehicle)").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell26 = row15.AddCell();
                                    //Specifies the cell width
                                    cell26.Width = 100;

                                    IWParagraph paragraph31 = cell26.AddParagraph();
                                    paragraph31.ApplyStyle("SimpleSmall");
                                    // HouseholdShoppingSchedule follows the same rule. This is the
                                    // last housekeeping row.
                                    if (!string.IsNullOrWhiteSpace(sData.HouseholdShoppingSchedule))
                                    {
                                        paragraph31.AppendText(sData.HouseholdShoppingSchedule).CharacterFormat.FontSize = 8;
                                    }
                                }
                                catch (IndexOutOfRangeException nine)
                                {
                                }
                                // Cognitive stimulation and household management block: a header
                                // row plus six task rows in the two-column layout.
                                try
                                {
                                    // Create table
                                    // Add a table to the first section of the document              
                                    WTable table1 = (WTable)section.AddTable();
                                    //Specifies the left indent value for the row
                                    table1.TableFormat.LeftIndent = 10f;
                                    //Specifies the repeated header row

                                    WTableRow row8 = table1.AddRow();
                                    row8.IsHeader = true;
                                    //Sets row color
                                    row8.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row8.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row8.RowFormat.Paddings.Top = 2f;
                                    row8.RowFormat.Paddings.Left = 2f;
                                    row8.RowFormat.Paddings.Right = 2f;
                                    row8.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell11 = row8.AddCell();
                                    //Specifies the cell width
                                    cell11.Width = 400;
                                    cell11.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph16 = cell11.AddParagraph();
                                    paragraph16.ApplyStyle("SimpleSmall");

                                    // Bold 10-point title.
                                    IWTextRange cellText16 = paragraph16.AppendText("COGNITIVE STIMULATION / HOUSEHOLD MANAGEMENT (checkmarks)");
                                    cellText16.CharacterFormat.Bold = true;
                                    cellText16.CharacterFormat.FontSize = 10f;

                                    WTableCell cell12 = row8.AddCell();
                                    //Specifies the cell width
                                    cell12.Width = 100;

                                    // The header's schedule cell is left empty, like the other
                                    // tables from nutrition onward.
                                    IWParagraph paragraph17 = cell12.AddParagraph();
                                    paragraph17.ApplyStyle("SimpleSmall");



                                    //Adds row to the table
                                    WTableRow row9 = table1.AddRow(false, false);



                                    //Sets row color
                                    row9.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row9.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row9.RowFormat.Paddings.Top = 2f;
                                    row9.RowFormat.Paddings.Left = 2f;
                                    row9.RowFormat.Paddings.Right = 2f;
                                    row9.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell13 = row9.AddCell();
                                    //Specifies the cell width
                                    cell13.Width = 400;
                                    cell13.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph18 = cell13.AddParagraph();
                                    paragraph18.ApplyStyle("SimpleSmall");


                                    paragraph18.AppendText("Encourage puzzles, crafts, participation in social activities").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell14 = row9.AddCell();
                                    //Specifies the cell width
                                    cell14.Width = 100;

                                    IWParagraph paragraph19 = cell14.AddParagraph();
                                    paragraph19.ApplyStyle("SimpleSmall");
                                    // EncouragePuzzlesCialization is printed at 8 points when it
                                    // has visible text.
                                    if (!string.IsNullOrWhiteSpace(sData.EncouragePuzzlesCialization))
                                    {
                                        paragraph19.AppendText(sData.EncouragePuzzlesCialization).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row10 = table1.AddRow(false, false);



                                    //Sets row color
                                    row10.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row10.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row10.RowFormat.Paddings.Top = 2f;
                                    row10.RowFormat.Paddings.Left = 2f;
                                    row10.RowFormat.Paddings.Right = 2f;
                                    row10.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell15 = row10.AddCell();
                                    //Specifies the cell width
                                    cell15.Width = 400;
                                    cell15.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph20 = cell15.AddParagraph();
                                    paragraph20.ApplyStyle("SimpleSmall");


                                    paragraph20.AppendText("Assist with bill paying, assistance and Medicaid applications").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell16 = row10.AddCell();
                                    //Specifies the cell width
                                    cell16.Width = 100;

                                    IWParagraph paragraph21 = cell16.AddParagraph();
                                    paragraph21.ApplyStyle("SimpleSmall");
                                    // billPay follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.billPay))
                                    {
                                        paragraph21.AppendText(sData.billPay).CharacterFormat.FontSize = 8;
                                    }


                                    //Adds row to the table
                                    WTableRow row11 = table1.AddRow(false, false);



                                    //Sets row color
                                    row11.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row11.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row11.RowFormat.Paddings.Top = 2f;
                                    row11.RowFormat.Paddings.Left = 2f;
                                    row11.RowFormat.Paddings.Right = 2f;
                                    row11.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell17 = row11.AddCell();
                                    //Specifies the cell width
                                    cell17.Width = 400;
                                    cell17.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph22 = cell17.AddParagraph();
                                    paragraph22.ApplyStyle("SimpleSmall");


                                    paragraph22.AppendText("Reading, writing, and interpreting books or other documents").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell18 = row11.AddCell();
                                    //Specifies the cell width
                                    cell18.Width = 100;

                                    IWParagraph paragraph23 = cell18.AddParagraph();
                                    paragraph23.ApplyStyle("SimpleSmall");
                                    // ReadingWritingInterpreting follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.ReadingWritingInterpreting))
                                    {
                                        paragraph23.AppendText(sData.ReadingWritingInterpreting).CharacterFormat.FontSize = 8;
                                    }

                                    //Adds row to the table
                                    WTableRow row12 = table1.AddRow(false, false);



                                    //Sets row color
                                    row12.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row12.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row12.RowFormat.Paddings.Top = 2f;
                                    row12.RowFormat.Paddings.Left = 2f;
                                    row12.RowFormat.Paddings.Right = 2f;
                                    row12.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell19 = row12.AddCell();
                                    //Specifies the cell width
                                    cell19.Width = 400;
                                    cell19.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph24 = cell19.AddParagraph();
                                    paragraph24.ApplyStyle("SimpleSmall");


                                    paragraph24.AppendText("Schedule medical appointments, accompany as needed (client only)").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell20 = row12.AddCell();
                                    //Specifies the cell width
                                    cell20.Width = 100;

                                    IWParagraph paragraph25 = cell20.AddParagraph();
                                    paragraph25.ApplyStyle("SimpleSmall");
                                    // ScheduleAppointment follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.ScheduleAppointment))
                                    {
                                        paragraph25.AppendText(sData.ScheduleAppointment).CharacterFormat.FontSize = 8;
                                    }



                                    //Adds row to the table
                                    WTableRow row13 = table1.AddRow(false, false);



                                    //Sets row color
                                    row13.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row13.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row13.RowFormat.Paddings.Top = 2f;
                                    row13.RowFormat.Paddings.Left = 2f;
                                    row13.RowFormat.Paddings.Right = 2f;
                                    row13.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell21 = row13.AddCell();
                                    //Specifies the cell width
                                    cell21.Width = 400;
                                    cell21.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph26 = cell21.AddParagraph();
                                    paragraph26.ApplyStyle("SimpleSmall");


                                    paragraph26.AppendText("Providing caregiver relief, companion sitter services").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell22 = row13.AddCell();
                                    //Specifies the cell width
                                    cell22.Width = 100;

                                    IWParagraph paragraph27 = cell22.AddParagraph();
                                    paragraph27.ApplyStyle("SimpleSmall");
                                    // ProvideCGRelief follows the same rule.
                                    if (!string.IsNullOrWhiteSpace(sData.ProvideCGRelief))
                                    {
                                        paragraph27.AppendText(sData.ProvideCGRelief).CharacterFormat.FontSize = 8;
                                    }



                                    //Adds row to the table
                                    WTableRow row14 = table1.AddRow(false, false);



                                    //Sets row color
                                    row14.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row14.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row14.RowFormat.Paddings.Top = 2f;
                                    row14.RowFormat.Paddings.Left = 2f;
                                    row14.RowFormat.Paddings.Right = 2f;
                                    row14.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell23 = row14.AddCell();
                                    //Specifies the cell width
                                    cell23.Width = 400;
                                    cell23.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph28 = cell23.AddParagraph();
                                    paragraph28.ApplyStyle("SimpleSmall");

                                    paragraph28.AppendText("Encourage conversation and mental stimulation").CharacterFormat.FontSize = 8;

                                    //Creates a cell
                                    WTableCell cell24 = row14.AddCell();
                                    //Specifies the cell width
                                    cell24.Width = 100;

                                    IWParagraph paragraph29 = cell24.AddParagraph();
                                    paragraph29.ApplyStyle("SimpleSmall");
                                    // MentalStimulation follows the same rule. This is the last
                                    // row that reads a field of the record.
                                    if (!string.IsNullOrWhiteSpace(sData.MentalStimulation))
                                    {
                                        paragraph29.AppendText(sData.MentalStimulation).CharacterFormat.FontSize = 8;
                                    }



                                }
                                catch (IndexOutOfRangeException nine)
                                {
                                }

                                // Communication block: three columns of 300, 100 and 100 points
                                // (500 in total) and five question rows whose answer and detail
                                // cells stay empty. This block catches every Exception, not only
                                // IndexOutOfRangeException.
                                try
                                {
                                    // Create table
                                    // Add a table to the first section of the document              
                                    WTable table1 = (WTable)section.AddTable();
                                    //Specifies the left indent value for the row
                                    table1.TableFormat.LeftIndent = 10f;
                                    //Specifies the repeated header row

                                    WTableRow row8 = table1.AddRow();
                                    row8.IsHeader = true;
                                    //Sets row color
                                    row8.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row8.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row8.RowFormat.Paddings.Top = 2f;
                                    row8.RowFormat.Paddings.Left = 2f;
                                    row8.RowFormat.Paddings.Right = 2f;
                                    row8.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell11 = row8.AddCell();
                                    //Specifies the cell width
                                    cell11.Width = 300;
                                    // Only the question column drops its borders; both answer
                                    // columns keep theirs.
                                    cell11.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph16 = cell11.AddParagraph();
                                    paragraph16.ApplyStyle("SimpleSmall");

                                    IWTextRange cellText16 = paragraph16.AppendText("COMMUNICATION");
                                    cellText16.CharacterFormat.Bold = true;
                                    cellText16.CharacterFormat.FontSize = 10f;

                                    WTableCell cell12 = row8.AddCell();
                                    //Specifies the cell width
                                    cell12.Width = 100;

                                    IWParagraph paragraph17 = cell12.AddParagraph();
                                    paragraph17.ApplyStyle("SimpleSmall");

                                    // Second header cell, bold at 10 points.
                                    IWTextRange cellText17 = paragraph17.AppendText("YES/NO");
                                    cellText17.CharacterFormat.Bold = true;
                                    cellText17.CharacterFormat.FontSize = 10f;

                                    WTableCell cell13 = row8.AddCell();
                                    //Specifies the cell width
                                    cell13.Width = 100;

                                    IWParagraph paragraph18 = cell13.AddParagraph();
                                    paragraph18.ApplyStyle("SimpleSmall");

                                    // Third header cell, also bold at 10 points.
                                    IWTextRange cellText18 = paragraph18.AppendText("If YES, note date and give details.");
                                    cellText18.CharacterFormat.Bold = true;
                                    cellText18.CharacterFormat.FontSize = 10f;


                                    //Adds row to the table
                                    WTableRow row9 = table1.AddRow(false, false);



                                    //Sets row color
                                    row9.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row9.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row9.RowFormat.Paddings.Top = 2f;
                                    row9.RowFormat.Paddings.Left = 2f;
                                    row9.RowFormat.Paddings.Right = 2f;
                                    row9.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell14 = row9.AddCell();
                                    //Specifies the cell width
                                    cell14.Width = 300;
                                    // Question cell without borders.
                                    cell14.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph19 = cell14.AddParagraph();
                                    paragraph19.ApplyStyle("SimpleSmall");


                                    // Questions are 10 points, larger than the 8-point task labels
                                    // in the tables above.
                                    paragraph19.AppendText("Did client have or report any falls or injuries?").CharacterFormat.FontSize = 10;

                                    //Creates a cell
                                    WTableCell cell15 = row9.AddCell();
                                    //Specifies the cell width
                                    cell15.Width = 100;

                                    // Answer cells hold only empty styled paragraphs. No field of
                                    // the record is read anywhere in this table.
                                    IWParagraph paragraph20 = cell15.AddParagraph();
                                    paragraph20.ApplyStyle("SimpleSmall");


                                    //Creates a cell
                                    WTableCell cell16 = row9.AddCell();
                                    //Specifies the cell width
                                    cell16.Width = 100;

                                    // Detail cell, also left empty.
                                    IWParagraph paragraph21 = cell16.AddParagraph();
                                    paragraph21.ApplyStyle("SimpleSmall");

                                    //Adds row to the table
                                    WTableRow row10 = table1.AddRow(false, false);



                                    //Sets row color
                                    row10.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row10.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row10.RowFormat.Paddings.Top = 2f;
                                    row10.RowFormat.Paddings.Left = 2f;
                                    row10.RowFormat.Paddings.Right = 2f;
                                    row10.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell17 = row10.AddCell();
                                    //Specifies the cell width
                                    cell17.Width = 300;
                                    cell17.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph22 = cell17.AddParagraph();
                                    paragraph22.ApplyStyle("SimpleSmall");


                                    // Second question, laid out like the first.
                                    paragraph22.AppendText("Did employee note any signs of abuse or neglect?").CharacterFormat.FontSize = 10;

                                    //Creates a cell
                                    WTableCell cell18 = row10.AddCell();
                                    //Specifies the cell width
                                    cell18.Width = 100;

                                    IWParagraph paragraph23 = cell18.AddParagraph();
                                    paragraph23.ApplyStyle("SimpleSmall");


                                    //Creates a cell
                                    WTableCell cell19 = row10.AddCell();
                                    //Specifies the cell width
                                    cell19.Width = 100;

                                    IWParagraph paragraph24 = cell19.AddParagraph();
                                    paragraph24.ApplyStyle("SimpleSmall");

                                    //Adds row to the table
                                    WTableRow row11 = table1.AddRow(false, false);



                                    //Sets row color
                                    row11.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row11.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row11.RowFormat.Paddings.Top = 2f;
                                    row11.RowFormat.Paddings.Left = 2f;
                                    row11.RowFormat.Paddings.Right = 2f;
                                    row11.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell20 = row11.AddCell();
                                    //Specifies the cell width
                                    cell20.Width = 300;
                                    cell20.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph25 = cell20.AddParagraph();
                                    paragraph25.ApplyStyle("SimpleSmall");


                                    // Third question.
                                    paragraph25.AppendText("Has the condition of the client changed this week?").CharacterFormat.FontSize = 10;

                                    //Creates a cell
                                    WTableCell cell21 = row11.AddCell();
                                    //Specifies the cell width
                                    cell21.Width = 100;

                                    IWParagraph paragraph26 = cell21.AddParagraph();
                                    paragraph26.ApplyStyle("SimpleSmall");


                                    //Creates a cell
                                    WTableCell cell22 = row11.AddCell();
                                    //Specifies the cell width
                                    cell22.Width = 100;

                                    IWParagraph paragraph27 = cell22.AddParagraph();
                                    paragraph27.ApplyStyle("SimpleSmall");

                                    //Adds row to the table
                                    WTableRow row12 = table1.AddRow(false, false);



                                    //Sets row color
                                    row12.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row12.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row12.RowFormat.Paddings.Top = 2f;
                                    row12.RowFormat.Paddings.Left = 2f;
                                    row12.RowFormat.Paddings.Right = 2f;
                                    row12.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell23 = row12.AddCell();
                                    //Specifies the cell width
                                    cell23.Width = 300;
                                    cell23.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph28 = cell23.AddParagraph();
                                    paragraph28.ApplyStyle("SimpleSmall");

                                    // Fourth question.
                                    paragraph28.AppendText("Did client have any dr's appts or visit urgent care?").CharacterFormat.FontSize = 10;

                                    //Creates a cell
                                    WTableCell cell24 = row12.AddCell();
                                    //Specifies the cell width
                                    cell24.Width = 100;

                                    IWParagraph paragraph29 = cell24.AddParagraph();
                                    paragraph29.ApplyStyle("SimpleSmall");


                                    //Creates a cell
                                    WTableCell cell25 = row12.AddCell();
                                    //Specifies the cell width
                                    cell25.Width = 100;

                                    IWParagraph paragraph30 = cell25.AddParagraph();
                                    paragraph30.ApplyStyle("SimpleSmall");

                                    //Adds row to the table
                                    WTableRow row13 = table1.AddRow(false, false);



                                    //Sets row color
                                    row13.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row13.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row13.RowFormat.Paddings.Top = 2f;
                                    row13.RowFormat.Paddings.Left = 2f;
                                    row13.RowFormat.Paddings.Right = 2f;
                                    row13.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell26 = row13.AddCell();
                                    //Specifies the cell width
                                    cell26.Width = 300;
                                    cell26.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph31 = cell26.AddParagraph();
                                    paragraph31.ApplyStyle("SimpleSmall");


                                    // Fifth and last question.
                                    paragraph31.AppendText("Did the client go to the ER?").CharacterFormat.FontSize = 10;

                                    //Creates a cell
                                    WTableCell cell27 = row13.AddCell();
                                    //Specifies the cell width
                                    cell27.Width = 100;

                                    IWParagraph paragraph32 = cell27.AddParagraph();
                                    paragraph32.ApplyStyle("SimpleSmall");


                                    //Creates a cell
                                    WTableCell cell28 = row13.AddCell();
                                    //Specifies the cell width
                                    cell28.Width = 100;

                                    IWParagraph paragraph33 = cell28.AddParagraph();
                                    // Last empty detail cell. The block ends after this, and its
                                    // catch swallows any exception raised while building the
                                    // table.
                                    paragraph33.ApplyStyle("SimpleSmall");



                                }
                                catch (Exception vn)
                                {
                                }

                                // Service synopsis block: a single 500-point column holding a bold
                                // prompt and three empty rows. This block also catches every
                                // Exception.
                                try
                                {
                                    // Create table
                                    // Add a table to the first section of the document              
                                    WTable table1 = (WTable)section.AddTable();
                                    //Specifies the left indent value for the row
                                    table1.TableFormat.LeftIndent = 10f;
                                    //Specifies the repeated header row

                                    WTableRow row8 = table1.AddRow();
                                    row8.IsHeader = true;
                                    //Sets row color
                                    row8.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row8.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row8.RowFormat.Paddings.Top = 2f;
                                    row8.RowFormat.Paddings.Left = 2f;
                                    row8.RowFormat.Paddings.Right = 2f;
                                    row8.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell11 = row8.AddCell();
                                    //Specifies the cell width
                                    cell11.Width = 500;
                                    // Every cell in this table has its borders removed, the blank
                                    // rows included.
                                    cell11.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph16 = cell11.AddParagraph();
                                    paragraph16.ApplyStyle("SimpleSmall");



                                    // Bold 10-point prompt. It wraps within the 500-point cell.
                                    IWTextRange cellText16 = paragraph16.AppendText("Service Synopsis - Please write a brief summary of how services went this week and detail any incidents or changes.");
                                    cellText16.CharacterFormat.Bold = true;
                                    cellText16.CharacterFormat.FontSize = 10f;


                                    //Adds row to the table
                                    WTableRow row9 = table1.AddRow(false, false);



                                    //Sets row color
                                    row9.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row9.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row9.RowFormat.Paddings.Top = 2f;
                                    row9.RowFormat.Paddings.Left = 2f;
                                    row9.RowFormat.Paddings.Right = 2f;
                                    row9.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell14 = row9.AddCell();
                                    //Specifies the cell width
                                    cell14.Width = 500;
                                    // Empty row cell, also without borders.
                                    cell14.CellFormat.Borders.BorderType = BorderStyle.None;

                                    // Each blank row holds one empty styled paragraph, so each row
                                    // is one styled line plus two points of padding on each side.
                                    IWParagraph paragraph19 = cell14.AddParagraph();
                                    paragraph19.ApplyStyle("SimpleSmall");


                                    //Adds row to the table
                                    WTableRow row10 = table1.AddRow(false, false);



                                    //Sets row color
                                    row10.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row10.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row10.RowFormat.Paddings.Top = 2f;
                                    row10.RowFormat.Paddings.Left = 2f;
                                    row10.RowFormat.Paddings.Right = 2f;
                                    row10.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell17 = row10.AddCell();
                                    //Specifies the cell width
                                    cell17.Width = 500;
                                    cell17.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph22 = cell17.AddParagraph();
                                    paragraph22.ApplyStyle("SimpleSmall");


                                    //Adds row to the table
                                    WTableRow row11 = table1.AddRow(false, false);



                                    //Sets row color
                                    row11.RowFormat.BackColor = Color.White;
                                    //Sets row height type
                                    row11.HeightType = TableRowHeightType.AtLeast;
                                    //Sets cell padding at top,left,right,bottom
                                    row11.RowFormat.Paddings.Top = 2f;
                                    row11.RowFormat.Paddings.Left = 2f;
                                    row11.RowFormat.Paddings.Right = 2f;
                                    row11.RowFormat.Paddings.Bottom = 2f;


                                    //Creates a cell
                                    WTableCell cell20 = row11.AddCell();
                                    //Specifies the cell width
                                    cell20.Width = 500;
                                    cell20.CellFormat.Borders.BorderType = BorderStyle.None;

                                    IWParagraph paragraph25 = cell20.AddParagraph();
                                    paragraph25.ApplyStyle("SimpleSmall");
                                }
                                catch (Exception vn)
                                {
                                }


                                // Employee attestation: a bold label run followed by the statement
                                // in regular weight, both in the same paragraph.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                paragraph.ParagraphFormat.BeforeSpacing = 3;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                paragraph.ParagraphFormat.FirstLineIndent = -00.566f;

                                // Bold 10-point label.
                                IWTextRange textRange = paragraph.AppendText("Employee: ");
                                textRange.CharacterFormat.FontSize = 10;
                                textRange.CharacterFormat.Bold = true;
                                textRange.CharacterFormat.FontName = "Segoe UI";

                                // The statement is regular weight at 10 points and wraps within
                                // the indents.
                                IWTextRange textRange1 = paragraph.AppendText(" By signing below, I certify that the information contained in this service record form is accurate and subject to verification before receiving pay for these services.  I also acknowledge that I have not received any injury nor has my client received any injury in the performance of my duties.");
                                textRange1.CharacterFormat.FontSize = 10;
                                textRange1.CharacterFormat.FontName = "Segoe UI";


                                // Employee signing reminder, with five points of space before it.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                paragraph.ParagraphFormat.BeforeSpacing = 5;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;

                                // Bold 10-point reminder.
                                IWTextRange textRange2 = paragraph.AppendText("Employee must sign on the last\nday of service for the week.");
                                textRange2.CharacterFormat.FontSize = 10;
                                textRange2.CharacterFormat.Bold = true;
                                textRange2.CharacterFormat.FontName = "Segoe UI";


                                // Two underscore runs form the signature line and the date line.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                paragraph.ParagraphFormat.BeforeSpacing = 0;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                paragraph.ParagraphFormat.Tabs.AddTab(500.0f, TabJustification.Right, TabLeader.NoLeader);

                                // Signature underline, bold at 10 points.
                                IWTextRange textRange3 = paragraph.AppendText("____________________________");
                                textRange3.CharacterFormat.FontSize = 10;
                                textRange3.CharacterFormat.Bold = true;
                                textRange3.CharacterFormat.FontName = "Segoe UI";

                                // The leading spaces set the gap between the two lines, in the
                                // same way as the date labels.
                                IWTextRange textRange4 = paragraph.AppendText("           _____________________________");
                                textRange4.CharacterFormat.FontSize = 10;
                                textRange4.CharacterFormat.Bold = true;
                                textRange4.CharacterFormat.FontName = "Segoe UI";




                                // Labels under the two lines.
                                paragraph = section.AddParagraph();
                                paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
                                paragraph.ParagraphFormat.LeftIndent = 3.40F;
                                paragraph.ParagraphFormat.RightIndent = -0.85f;
                                paragraph.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                                paragraph.ParagraphFormat.LineSpacing = 12.96f;
                                paragraph.ParagraphFormat.BeforeSpacing = 0;
                                paragraph.ParagraphFormat.AfterSpacing = 0f;
                                paragraph.ParagraphFormat.SpaceBeforeAuto = true;
                                paragraph.ParagraphFormat.SpaceAfterAuto = true;
                                paragraph.ParagraphFormat.Tabs.AddTab(500.0f, TabJustification.Right, TabLeader.NoLeader);

                                // Bold label under the signature line.
                                IWTextRange textRange5 = paragraph.AppendText("Employee Signature");
                                textRange5.CharacterFormat.FontSize = 10;
                                textRange5.CharacterFormat.Bold = true;
                                textRange5.CharacterFormat.FontName = "Segoe UI";

                                // The space run lines this label up under the second underline
                                // only for this font and size.
                                IWTextRange textRange6 = paragraph.AppendText("                                          Date Signed");
                                textRange6.CharacterFormat.FontSize = 10;
                                textRange6.CharacterFormat.Bold = true;
                                textRange6.CharacterFormat.FontName = "Segoe UI";


                                // Reuses the textBoxShape variable for a third box. The first box
                                // stays where it was added in the document; only the variable now
                                // points at the new shape.
                                textBoxShape = paragraph.AppendShape(AutoShapeType.Rectangle, 150, 50);
                                // 720 points from the top of the page.
                                textBoxShape.VerticalPosition = 720f;

                                // A null agencyAddress list skips the box text entirely.
                                if (sData.agencyAddress != null)
                                {
                                    // Each entry adds its own centred paragraph inside the box, so
                                    // several addresses stack from top to bottom.
                                    foreach (GetAgencyAddressData get in sData.agencyAddress)

                                    {
                                        // Points paragraph at a paragraph inside this box. The
                                        // section gets no further paragraphs after this point.
                                        paragraph = textBoxShape.TextBody.AddParagraph();
                                        paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                                        // Joins the parts with spaces, puts a comma after City,
                                        // then adds "\n" and the contact number. CompanyName "Co",
                                        // Address "A1", AddressLine "A2", City "C", State "S", Zip
                                        // "Z" and ContactNo "P" give "Co A1 A2 C, S Z" followed by
                                        // "\n" and "P". A null AddressLine leaves two spaces
                                        // between "A1" and "C".
                                        shapeText = paragraph.AppendText(get.CompanyName + " " + get.Address + " " + get.AddressLine + " " + get.City + ", " + get.State + " " + get.Zip + "\n" + get.ContactNo);
                                       
                                    }
                                }
                                // These three settings apply only to the run that shapeText refers
                                // to at this point, which after the loop is the run of the last
                                // address entry, when the list had entries.
                                shapeText.CharacterFormat.TextColor = Color.Black;
                                shapeText.CharacterFormat.FontSize = 8;
                                shapeText.CharacterFormat.Bold = true;
                                // Same fill, wrap, origin and dotted outline as the two earlier
                                // boxes.
                                textBoxShape.FillFormat.Fill = true;
                                textBoxShape.FillFormat.Color = Color.White;
                                //Sets the text wrapping style
                                textBoxShape.WrapFormat.TextWrappingStyle = TextWrappingStyle.InFrontOfText;
                                //Sets the text wrapping type
                                textBoxShape.WrapFormat.TextWrappingType = TextWrappingType.Right;
                                // Placed relative to the right margin and the page, like the other
                                // boxes.
                                textBoxShape.HorizontalOrigin = HorizontalOrigin.RightMargin;
                                textBoxShape.VerticalOrigin = VerticalOrigin.Page;
                                textBoxShape.LineFormat.DashStyle = LineDashing.Dot;
                                textBoxShape.LineFormat.Color = Color.DimGray;


                                // Rendering: the finished Word document is converted to a
                                // PdfDocument, the Word-side objects are disposed, and the PDF is
                                // written into the memory stream.
                                DocIORenderer renderer = new DocIORenderer();
                                //Converts Word document into PDF document
                                PdfDocument pdfDocument = renderer.ConvertToPDF(document);

                                //Releases all resources used by the Word document and DocIO Renderer objects
                                renderer.Dispose();
                                // The Word document is disposed after conversion and before the
                                // PDF is saved.
                                document.Dispose();
                                // Writes the PDF into the stream created at the start of this
                                // iteration.
                                pdfDocument.Save(stream);
                                // Rewinds the stream after writing. Without this, the position
                                // would sit at the end, and a reader starting from the current
                                // position would find no bytes.
                                stream.Position = 0;
                                // The PDF is closed only after Save has written to the stream.
                                pdfDocument.Close();


                                //Saving Pdf To mobile Memory
                                await DependencyService.Get<ISave>().Save(Date_Shifts.AgencyName[clientIndex] + "_ServiceRecord_Form.pdf", "application/pdf", stream);

                                //Get PDFFile Steam
                                string filepath = await DependencyService.Get<IFileStore>().Get_PDFFileStream(Date_Shifts.AgencyName[clientIndex] + "_ServiceRecord_Form.pdf");
                                // Builds the link passed to the upload by putting a fixed base
                                // address in front of the path returned by the file store.
                                string url = "https://mediastore.example/media/" + filepath;

                                //Post PDF To DashBoard
                                PostPdfOnDashboard pdfOnDashboard = new PostPdfOnDashboard(clientIndex);
                                // The upload name adds Settings.AssessmentDate to the local name's
                                // stem. The local name depends only on the agency, so every record
                                // in the list is saved and looked up under that same local name. A
                                // new PostPdfOnDashboard is created for each record with the same
                                // clientIndex.
                                pdfOnDashboard.uploadPDFUrl(url, Date_Shifts.AgencyName[clientIndex] + "_ServiceRecord_Form_" + Settings.AssessmentDate + ".pdf", strReportId, isClientReport);

                    }

                        // Ends the method once every record has been processed. It is reached only
                        // when dataList is not null.
                        return;

                    }
                     

            }
            catch (Exception e)
            {

                // Error path: records an "Exception" event with the analytics client, keyed by the
                // user's email. It carries the message, the stack trace and a fixed label naming
                // this class and method.
                var c = Analytics.Client;
                                           string email = Settings.Email;
                                           string errorOccured = "Exception";
                                            Properties g = new Properties();

                                            // Every property value is read at the moment the
                                            // exception is handled, so Settings.Email reflects the
                                            // signed-in user at that time.
                                            g.Add("User Email" , Settings.Email);
                                            g.Add("Exception Message", e.Message);
                                            g.Add("Exception ", e.StackTrace);
                                            g.Add("Exception Class", "HCService_Records/Service_Records");

                                            // The exception is not rethrown, so the caller's await
                                            // completes normally after the event is tracked.
                                            c.Track(email, errorOccured, g);
            }
        }
    }
}
