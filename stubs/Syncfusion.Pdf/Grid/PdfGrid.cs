// Stand-in for Syncfusion.Pdf.Grid.PdfGrid: a table drawn at a point, header rows first, each cell
// with a thin black border and its value wrapped to the cell width (default font Helvetica 8).
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGrid
    {
        const float Padding = 2;
        static PdfFont defaultFont;

        public PdfGrid()
        {
            Columns = new PdfGridColumnCollection();
            Rows = new PdfGridRowCollection(this);
            Headers = new PdfGridHeaderCollection(this);
        }

        public PdfGridColumnCollection Columns { get; }
        public PdfGridRowCollection Rows { get; }
        public PdfGridHeaderCollection Headers { get; }

        /// <summary>
        /// Unlike Syncfusion's PdfGrid, whose Draw returns a layout result and carries rows onto
        /// new pages, this stub returns nothing and keeps drawing down the same graphics however
        /// many rows there are.
        /// </summary>
        public void Draw(PdfPage page, PointF location)
        {
            Draw(page.Graphics, location);
        }

        public void Draw(PdfGraphics graphics, PointF location)
        {
            if (defaultFont == null)
                defaultFont = new PdfStandardFont(PdfFontFamily.Helvetica, 8);
            XGraphics g = graphics.X;
            float[] widths = ColumnWidths(graphics.ClientSize.Width - location.X);
            var pen = new XPen(XColors.Black, 0.5);
            float y = location.Y;
            var rows = new List<PdfGridRow>(Headers.List);
            rows.AddRange(Rows.List);
            foreach (PdfGridRow row in rows)
            {
                XFont font = (row.Style.Font ?? defaultFont).XFont;
                // First pass: row height from the tallest cell.
                float height = row.Height;
                ForEachCell(row, widths, location.X, (cell, x, w) =>
                {
                    float h = PdfGraphics.MeasureText(Text(cell), font, w - 2 * Padding) + 2 * Padding;
                    height = Math.Max(height, h);
                });
                ForEachCell(row, widths, location.X, (cell, x, w) =>
                {
                    g.DrawRectangle(pen, x, y, w, height);
                    string text = Text(cell);
                    if (text.Length > 0)
                        PdfGraphics.DrawText(g, text, font, XBrushes.Black, x + Padding, y + Padding, w - 2 * Padding, 0,
                            cell?.StringFormat?.Alignment ?? PdfTextAlignment.Left);
                });
                y += height;
            }
        }

        static string Text(PdfGridCell cell)
        {
            return cell?.Value?.ToString() ?? "";
        }

        float[] ColumnWidths(float available)
        {
            int count = Columns.List.Count;
            var widths = new float[count];
            float set = 0;
            int unset = 0;
            for (int i = 0; i < count; i++)
            {
                widths[i] = Columns.List[i].Width;
                if (widths[i] > 0)
                    set += widths[i];
                else
                    unset++;
            }
            if (unset > 0)
            {
                float share = Math.Max(available - set, 0) / unset;
                for (int i = 0; i < count; i++)
                    if (widths[i] <= 0)
                        widths[i] = share;
            }
            return widths;
        }

        /// <summary>Visits the cells of a row with their x and width; a spanning cell takes the
        /// width of the columns it covers, which are skipped.</summary>
        static void ForEachCell(PdfGridRow row, float[] widths, float left, Action<PdfGridCell, float, float> visit)
        {
            float x = left;
            for (int i = 0; i < widths.Length;)
            {
                PdfGridCell cell = row.Cells.Get(i);
                int span = Math.Max(1, Math.Min(cell?.ColumnSpan ?? 1, widths.Length - i));
                float w = 0;
                for (int k = 0; k < span; k++)
                    w += widths[i + k];
                visit(cell, x, w);
                x += w;
                i += span;
            }
        }
    }
}
