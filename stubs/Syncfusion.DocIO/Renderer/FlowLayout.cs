// Part of the Syncfusion.DocIORenderer stand-in (no Syncfusion counterpart): lays a WordDocument out
// in a plain top-to-bottom flow with PDFsharp. Each section starts a page of its size and margins;
// the header (with the page number when InsertPageNumbers asked for it on top) is drawn at the top
// margin and the footer at the bottom margin of every page, and the body runs between them.
// Paragraphs wrap at spaces and honour alignment, indents, spacing, tab stops, line breaks and page
// breaks; runs keep their font, size, weight and colour; pictures sit in the line; tables are rows
// of cells with paddings, back colours and borders, and a row that does not fit starts a new page
// (repeating the header rows). Shapes are drawn where their position puts them on the page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf.Graphics;
using Color = Syncfusion.Drawing.Color;
using PdfDocument = Syncfusion.Pdf.PdfDocument;

namespace Syncfusion.DocIORenderer
{
    /// <summary>
    /// Render walks each section's body items, and NewPage sets the state every other method
    /// shares: the current XGraphics, page size, body box, page number and the flow position y.
    /// BodyParagraph and BodyTable advance y and call NewPage when a line or row would pass
    /// bodyBottom, unless y is already at the body top, so a line or row taller than the body is
    /// still drawn there and runs past it. Block lays out headers, footers, table cells and shape
    /// text without page breaks; with draw false it only measures, which is how the footer and each
    /// row get their height before being drawn. BuildLines splits runs into fragments and lines,
    /// DrawLine aligns and draws them, and fonts and brushes are cached by key.
    /// </summary>
    internal class FlowLayout
    {
        const float DefaultTab = 36;
        static readonly Regex Tokens = new Regex(@"(\r\n|\n|\r|\v|\t| )");

        readonly WordDocument document;
        readonly PdfDocument pdf = new PdfDocument();
        readonly Dictionary<string, XFont> fonts = new Dictionary<string, XFont>();
        readonly Dictionary<string, XBrush> brushes = new Dictionary<string, XBrush>();

        WSection section;
        XGraphics g;
        float pageWidth, pageHeight, bodyLeft, bodyWidth, bodyTop, bodyBottom, y;
        int pageNumber;

        internal FlowLayout(WordDocument document)
        {
            this.document = document;
        }

        internal PdfDocument Render()
        {
            pdf.PageSettings.Margins.All = 0;
            bool first = true;
            foreach (WSection s in document.Sections.List)
            {
                section = s;
                if (first || s.PageSetup.RestartPageNumbering)
                    pageNumber = s.PageSetup.PageStartingNumber - 1;
                first = false;
                NewPage();
                foreach (object item in s.Body.Items)
                {
                    if (item is WParagraph paragraph)
                        BodyParagraph(paragraph);
                    else if (item is WTable table)
                        BodyTable(table);
                }
            }
            if (pdf.PageCount == 0)
                pdf.Pages.Add();
            return pdf;
        }

        // ---- pages ----

        void NewPage()
        {
            WPageSetup setup = section.PageSetup;
            pdf.PageSettings.Size = setup.PageSize;
            g = pdf.Pages.Add().Graphics.X;
            pageNumber++;
            pageWidth = setup.PageSize.Width;
            pageHeight = setup.PageSize.Height;
            bodyLeft = setup.Margins.Left;
            bodyWidth = pageWidth - setup.Margins.Left - setup.Margins.Right;

            var header = new List<object>();
            var footer = new List<object>();
            if (setup.HasPageNumbers)
                (setup.PageNumbersOnTop ? header : footer).Add(PageNumberParagraph(setup));
            header.InsertRange(setup.HasPageNumbers && setup.PageNumbersOnTop ? 1 : 0, section.HeadersFooters.OddHeader.Items);
            footer.InsertRange(0, section.HeadersFooters.Footer.Items);

            float top = setup.Margins.Top;
            bodyTop = top + Block(header, bodyLeft, bodyWidth, top, true);
            float footerHeight = Block(footer, bodyLeft, bodyWidth, 0, false);
            float footerTop = pageHeight - setup.Margins.Bottom - footerHeight;
            Block(footer, bodyLeft, bodyWidth, footerTop, true);
            bodyBottom = Math.Max(footerTop, bodyTop + 20);
            y = bodyTop;
        }

        WParagraph PageNumberParagraph(WPageSetup setup)
        {
            var paragraph = new WParagraph(document);
            switch (setup.PageNumberAlignment)
            {
                case PageNumberAlignment.Center:
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                    break;
                case PageNumberAlignment.Left:
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Left;
                    break;
                default:
                    paragraph.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Right;
                    break;
            }
            var number = (WTextRange)paragraph.AppendText(pageNumber.ToString());
            number.CharacterFormat.Base = setup.PageNumbers.Run.CharacterFormat;
            return paragraph;
        }

        bool AtPageTop => y <= bodyTop + 0.1f;

        // ---- body flow ----

        void BodyParagraph(WParagraph paragraph)
        {
            WParagraphFormat pf = paragraph.ParagraphFormat;
            if (pf.PageBreakBefore && !AtPageTop)
                NewPage();
            y += pf.BeforeSpacing;
            List<Line> lines = BuildLines(paragraph, bodyWidth, out List<Shape> shapes);
            foreach (Line line in lines)
            {
                float h = LineHeight(line, pf);
                if (y + h > bodyBottom && !AtPageTop)
                    NewPage();
                DrawLine(line, paragraph, bodyLeft, bodyWidth, y, h);
                y += h;
                if (line.PageBreakAfter)
                    NewPage();
            }
            y += pf.AfterSpacing;
            foreach (Shape shape in shapes)
                DrawShape(shape);
        }

        void BodyTable(WTable table)
        {
            List<WTableRow> headerRows = table.Rows.TakeWhile(r => r.IsHeader).ToList();
            float left = bodyLeft + table.TableFormat.LeftIndent;
            float width = bodyWidth - table.TableFormat.LeftIndent;
            foreach (WTableRow row in table.Rows)
            {
                float h = Row(row, left, width, 0, false);
                if (y + h > bodyBottom && !AtPageTop)
                {
                    NewPage();
                    if (!row.IsHeader)
                        foreach (WTableRow header in headerRows)
                            y += Row(header, left, width, y, true);
                }
                Row(row, left, width, y, true);
                y += h;
            }
        }

        /// <summary>Lays out items in a box without page breaks; returns the height used.</summary>
        float Block(IEnumerable<object> items, float x, float width, float top, bool draw)
        {
            float at = top;
            foreach (object item in items)
            {
                if (item is WParagraph paragraph)
                {
                    WParagraphFormat pf = paragraph.ParagraphFormat;
                    at += pf.BeforeSpacing;
                    foreach (Line line in BuildLines(paragraph, width, out List<Shape> shapes))
                    {
                        float h = LineHeight(line, pf);
                        if (draw)
                            DrawLine(line, paragraph, x, width, at, h);
                        at += h;
                    }
                    at += pf.AfterSpacing;
                }
                else if (item is WTable table)
                {
                    float left = x + table.TableFormat.LeftIndent;
                    foreach (WTableRow row in table.Rows)
                        at += Row(row, left, width - table.TableFormat.LeftIndent, at, draw);
                }
            }
            return at - top;
        }

        /// <summary>Measures (and draws) one table row; returns its height.</summary>
        float Row(WTableRow row, float left, float width, float top, bool draw)
        {
            Paddings pad = row.RowFormat.Paddings;
            float set = row.Cells.Where(c => c.Width > 0).Sum(c => c.Width);
            int unset = row.Cells.Count(c => c.Width <= 0);
            float share = unset > 0 ? Math.Max((width - set) / unset, 20) : 0;
            float height = 0;
            foreach (WTableCell cell in row.Cells)
            {
                float w = cell.Width > 0 ? cell.Width : share;
                height = Math.Max(height, Block(cell.Items, 0, w - pad.Left - pad.Right, 0, false) + pad.Top + pad.Bottom);
            }
            if (!draw)
                return height;
            float x = left;
            var pen = new XPen(XColors.Black, 0.5);
            foreach (WTableCell cell in row.Cells)
            {
                float w = cell.Width > 0 ? cell.Width : share;
                if (row.RowFormat.HasBackColor)
                    g.DrawRectangle(Brush(row.RowFormat.BackColor), x, top, w, height);
                Block(cell.Items, x + pad.Left, w - pad.Left - pad.Right, top + pad.Top, true);
                // Any border type other than None draws the same 0.5-point black rectangle around
                // the cell here, unlike DocIO, which draws each border with its own style, colour
                // and width.
                if (cell.CellFormat.Borders.BorderType != BorderStyle.None)
                    g.DrawRectangle(pen, x, top, w, height);
                x += w;
            }
            return height;
        }

        void DrawShape(Shape shape)
        {
            float top = shape.VerticalOrigin == VerticalOrigin.Page ? shape.VerticalPosition : y + shape.VerticalPosition;
            float left = shape.HorizontalOrigin == HorizontalOrigin.RightMargin
                ? pageWidth - section.PageSetup.Margins.Right - shape.Width
                : bodyLeft;
            if (shape.FillFormat.Fill)
                g.DrawRectangle(Brush(shape.FillFormat.Color), left, top, shape.Width, shape.Height);
            Color c = shape.LineFormat.Color;
            // Every shape outline here is dotted and 0.75 points wide, whatever dash style the
            // shape's line format asks for, unlike DocIO, which draws the outline as the line
            // format sets it.
            var pen = new XPen(XColor.FromArgb(c.A, c.R, c.G, c.B), 0.75) { DashStyle = XDashStyle.Dot };
            g.DrawRectangle(pen, left, top, shape.Width, shape.Height);
            Block(shape.TextBody.Items, left + 4, shape.Width - 8, top + 4, true);
        }

        // ---- lines ----

        class Fragment
        {
            public string Text;
            public XFont Font;
            public XBrush Brush;
            public WPicture Picture;
            public float X, Width, Height, Ascent;
            public bool IsSpace;
        }

        class Line
        {
            public readonly List<Fragment> Fragments = new List<Fragment>();
            public float Start;
            public float Natural, Ascent;
            public bool PageBreakAfter;
        }

        /// <summary>Breaks a paragraph into lines that fit the width (positions are from the left indent).</summary>
        List<Line> BuildLines(WParagraph paragraph, float width, out List<Shape> shapes)
        {
            WParagraphFormat pf = paragraph.ParagraphFormat;
            float avail = width - pf.LeftIndent - pf.RightIndent;
            var lines = new List<Line>();
            shapes = new List<Shape>();
            WCharacterFormat styleFormat = paragraph.Style?.CharacterFormat;
            XFont lastFont = Font(styleFormat ?? new WCharacterFormat());
            var line = new Line { Start = pf.FirstLineIndent };
            float x = line.Start;

            void Finish(bool pageBreak)
            {
                while (line.Fragments.Count > 0 && line.Fragments[line.Fragments.Count - 1].IsSpace)
                    line.Fragments.RemoveAt(line.Fragments.Count - 1);
                float natural = (float)lastFont.GetHeight();
                float ascent = Ascent(lastFont);
                if (line.Fragments.Count > 0)
                {
                    natural = line.Fragments.Max(f => f.Height);
                    ascent = line.Fragments.Max(f => f.Ascent);
                    natural = Math.Max(natural, ascent + line.Fragments.Max(f => f.Height - f.Ascent));
                }
                line.Natural = natural;
                line.Ascent = ascent;
                line.PageBreakAfter = pageBreak;
                lines.Add(line);
                line = new Line();
                x = 0;
            }

            bool HasContent() => line.Fragments.Any(f => !f.IsSpace);

            var tokens = new List<Fragment>();
            foreach (object item in paragraph.Items)
            {
                if (item is WTextRange range)
                {
                    range.CharacterFormat.Base = styleFormat;
                    XFont font = Font(range.CharacterFormat);
                    XBrush brush = Brush(range.CharacterFormat.TextColor);
                    foreach (string part in Tokens.Split(range.Text))
                    {
                        if (part.Length == 0)
                            continue;
                        tokens.Add(new Fragment
                        {
                            Text = part, Font = font, Brush = brush, IsSpace = part == " ",
                            Width = part == "\t" || part[0] == '\r' || part[0] == '\n' || part[0] == '\v' ? 0 : PdfFont.MeasureWidth(font, part),
                            Height = (float)font.GetHeight(), Ascent = Ascent(font),
                        });
                    }
                }
                else if (item is WPicture picture)
                {
                    tokens.Add(new Fragment { Picture = picture, Width = picture.Width, Height = picture.Height, Ascent = picture.Height });
                }
                else if (item is Shape shape)
                {
                    shapes.Add(shape);
                }
                else if (item is BreakType)
                {
                    tokens.Add(new Fragment { Text = "\f" });
                }
            }

            for (int i = 0; i < tokens.Count; i++)
            {
                Fragment t = tokens[i];
                if (t.Font != null)
                    lastFont = t.Font;
                if (t.Text == "\f")
                {
                    Finish(true);
                    continue;
                }
                if (t.Text != null && (t.Text[0] == '\r' || t.Text[0] == '\n' || t.Text[0] == '\v'))
                {
                    Finish(false);
                    continue;
                }
                if (t.Text == "\t")
                {
                    float next = NextTab(pf, x, tokens, i);
                    if (next > avail && HasContent())
                    {
                        Finish(false);
                        continue;
                    }
                    x = Math.Max(x, next);
                    continue;
                }
                if (t.IsSpace)
                {
                    if (!HasContent() && lines.Count > 0 && line.Fragments.Count == 0 && x == 0)
                        continue;
                    t = Clone(t, x);
                    line.Fragments.Add(t);
                    x += t.Width;
                    continue;
                }
                if (x + t.Width > avail && HasContent())
                    Finish(false);
                line.Fragments.Add(Clone(t, x));
                x += t.Width;
            }
            Finish(false);
            if (lines.Count > 1 && lines[lines.Count - 1].Fragments.Count == 0 && lines[lines.Count - 2].PageBreakAfter)
                lines.RemoveAt(lines.Count - 1);
            return lines;
        }

        static Fragment Clone(Fragment t, float x)
        {
            return new Fragment
            {
                Text = t.Text, Font = t.Font, Brush = t.Brush, Picture = t.Picture, X = x,
                Width = t.Width, Height = t.Height, Ascent = t.Ascent, IsSpace = t.IsSpace,
            };
        }

        /// <summary>Where a tab at x moves to: the next stop of the paragraph (a right stop ends the text
        /// up to the next tab or line end there), or the next default stop every 36 points.</summary>
        static float NextTab(WParagraphFormat pf, float x, List<Fragment> tokens, int index)
        {
            foreach (KeyValuePair<float, TabJustification> stop in pf.Tabs.Stops)
            {
                float position = stop.Key - pf.LeftIndent;
                if (position <= x + 0.01f)
                    continue;
                // Only right stops get special handling; any other justification acts as a left
                // stop here, unlike DocIO, which, as Word does, also honours centred and decimal
                // stops.
                if (stop.Value == TabJustification.Right)
                {
                    float segment = 0;
                    for (int k = index + 1; k < tokens.Count; k++)
                    {
                        string text = tokens[k].Text;
                        if (text == "\t" || text == "\f" || (text != null && (text[0] == '\r' || text[0] == '\n' || text[0] == '\v')))
                            break;
                        segment += tokens[k].Width;
                    }
                    return Math.Max(x, position - segment);
                }
                return position;
            }
            return ((float)Math.Floor(x / DefaultTab) + 1) * DefaultTab;
        }

        static float LineHeight(Line line, WParagraphFormat pf)
        {
            float pictures = line.Fragments.Where(f => f.Picture != null).Select(f => f.Height).DefaultIfEmpty(0).Max();
            switch (pf.LineSpacingRule)
            {
                case LineSpacingRule.Exactly:
                    return Math.Max(pf.LineSpacing, pictures);
                case LineSpacingRule.AtLeast:
                    return Math.Max(pf.LineSpacing, line.Natural);
                default:
                    return line.Natural * (pf.LineSpacing > 0 ? pf.LineSpacing : 12) / 12;
            }
        }

        void DrawLine(Line line, WParagraph paragraph, float left, float width, float top, float height)
        {
            WParagraphFormat pf = paragraph.ParagraphFormat;
            float avail = width - pf.LeftIndent - pf.RightIndent;
            float end = line.Fragments.Count == 0 ? 0 : line.Fragments.Max(f => f.X + f.Width);
            HorizontalAlignment alignment = pf.HorizontalAlignment;
            WPicture only = line.Fragments.Count > 0 && line.Fragments.All(f => f.Picture != null) ? line.Fragments[0].Picture : null;
            float shift = 0;
            if (only != null && only.TextWrappingStyle != TextWrappingStyle.Inline)
                shift = only.HorizontalAlignment == ShapeHorizontalAlignment.Center ? (avail - end) / 2 : 0;
            else if (alignment == HorizontalAlignment.Center)
                shift = (avail - end + line.Start) / 2;
            else if (alignment == HorizontalAlignment.Right)
                shift = avail - end;
            float scale = line.Natural > height ? height / line.Natural : 1;
            float baseline = top + line.Ascent * scale;
            foreach (Fragment f in line.Fragments)
            {
                float px = left + pf.LeftIndent + shift + f.X;
                if (f.Picture != null)
                    g.DrawImage(f.Picture.Image.XImage, px, baseline - f.Height, f.Width, f.Height);
                else if (!f.IsSpace)
                    g.DrawString(f.Text, f.Font, f.Brush, px, baseline, XStringFormats.BaseLineLeft);
            }
        }

        // ---- fonts and brushes ----

        XFont Font(WCharacterFormat format)
        {
            float size = format.FontSize > 0 ? format.FontSize : 10;
            string key = format.FontName + "|" + size + "|" + format.Bold;
            if (!fonts.TryGetValue(key, out XFont font))
            {
                font = new XFont(format.FontName, size, format.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular,
                    new XPdfFontOptions(PdfFontEncoding.Unicode));
                fonts[key] = font;
            }
            return font;
        }

        static float Ascent(XFont font)
        {
            return (float)(font.CellAscent * font.Size / font.Metrics.UnitsPerEm);
        }

        XBrush Brush(Color color)
        {
            string key = color.A + "," + color.R + "," + color.G + "," + color.B;
            if (!brushes.TryGetValue(key, out XBrush brush))
            {
                brush = new XSolidBrush(XColor.FromArgb(color.A, color.R, color.G, color.B));
                brushes[key] = brush;
            }
            return brush;
        }
    }
}
