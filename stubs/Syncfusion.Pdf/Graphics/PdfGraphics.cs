// Stand-in for Syncfusion.Pdf.Graphics.PdfGraphics: draws on one page through a PDFsharp XGraphics.
// Coordinates are in points from the top-left corner of the page's client area (inside the margins
// the document had when the page was added), as in Syncfusion.
using System.Collections.Generic;
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public class PdfGraphics
    {
        readonly PdfSharp.Pdf.PdfPage target;
        readonly float left;
        readonly float top;
        XGraphics graphics;

        internal PdfGraphics(PdfSharp.Pdf.PdfPage target, float left, float top, SizeF clientSize)
        {
            this.target = target;
            this.left = left;
            this.top = top;
            ClientSize = clientSize;
        }

        /// <summary>Page size minus margins.</summary>
        public SizeF ClientSize { get; }

        /// <summary>The PDFsharp graphics of the page, opened on first use, origin at the client area.</summary>
        internal XGraphics X
        {
            get
            {
                if (graphics == null)
                {
                    graphics = XGraphics.FromPdfPage(target);
                    graphics.TranslateTransform(left, top);
                }
                return graphics;
            }
        }

        /// <summary>Writes the page content; called when the document is saved.</summary>
        internal void Close()
        {
            graphics?.Dispose();
            graphics = null;
        }

        /// <summary>Draws the text with its top-left corner at the point; each line break starts a new line.</summary>
        public void DrawString(string s, PdfFont font, PdfBrush brush, PointF point)
        {
            float y = point.Y;
            foreach (string line in SplitLines(s))
            {
                DrawLineOfText(line, font.XFont, brush.XBrush, point.X, y);
                y += font.LineHeight;
            }
        }

        /// <summary>Draws the text wrapped to the rectangle's width, left aligned.</summary>
        public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle)
        {
            DrawString(s, font, brush, layoutRectangle, null);
        }

        /// <summary>Draws the text wrapped to the rectangle's width with the format's alignment. Lines
        /// below the rectangle are left out (a zero height means no limit).</summary>
        public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle, PdfStringFormat format)
        {
            DrawText(X, s, font.XFont, brush.XBrush, layoutRectangle.X, layoutRectangle.Y, layoutRectangle.Width,
                layoutRectangle.Height, format?.Alignment ?? PdfTextAlignment.Left);
        }

        public void DrawImage(PdfImage image, float x, float y, float width, float height)
        {
            X.DrawImage(image.XImage, x, y, width, height);
        }

        public void DrawRectangle(PdfBrush brush, RectangleF rectangle)
        {
            X.DrawRectangle(brush.XBrush, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public void DrawRectangle(PdfPen pen, float x, float y, float width, float height)
        {
            X.DrawRectangle(pen.XPen, x, y, width, height);
        }

        public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2)
        {
            X.DrawLine(pen.XPen, x1, y1, x2, y2);
        }

        void DrawLineOfText(string line, XFont font, XBrush brush, float x, float y)
        {
            if (!string.IsNullOrEmpty(line))
                X.DrawString(line, font, brush, x, y, XStringFormats.TopLeft);
        }

        /// <summary>Wraps and draws text in a box; returns the height used. Shared with the grid cells.</summary>
        internal static float DrawText(XGraphics g, string s, XFont font, XBrush brush, float x, float y, float width,
            float height, PdfTextAlignment alignment)
        {
            float lineHeight = (float)font.GetHeight();
            List<string> lines = WrapLines(s, font, width);
            float used = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                if (i > 0 && height > 0 && used + lineHeight > height + 0.5f)
                    break;
                string line = lines[i];
                float lx = x;
                if (alignment == PdfTextAlignment.Center && width > 0)
                    lx = x + (width - PdfFont.MeasureWidth(font, line)) / 2;
                if (line.Length > 0)
                    g.DrawString(line, font, brush, lx, y + used, XStringFormats.TopLeft);
                used += lineHeight;
            }
            return used;
        }

        /// <summary>Height the text takes when wrapped to the width.</summary>
        internal static float MeasureText(string s, XFont font, float width)
        {
            return WrapLines(s, font, width).Count * (float)font.GetHeight();
        }

        static string[] SplitLines(string s)
        {
            return (s ?? "").Replace("\r\n", "\n").Split('\n', '\r');
        }

        /// <summary>Splits the text at line breaks and then at spaces so each line fits the width
        /// (a zero width means no wrapping). A word wider than the line is cut between characters.</summary>
        internal static List<string> WrapLines(string s, XFont font, float width)
        {
            var result = new List<string>();
            foreach (string paragraph in SplitLines(s))
            {
                if (width <= 0 || PdfFont.MeasureWidth(font, paragraph) <= width)
                {
                    result.Add(paragraph);
                    continue;
                }
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (PdfFont.MeasureWidth(font, candidate) <= width)
                    {
                        line = candidate;
                        continue;
                    }
                    if (line.Length > 0)
                        result.Add(line);
                    line = word;
                    while (line.Length > 1 && PdfFont.MeasureWidth(font, line) > width)
                    {
                        int n = line.Length - 1;
                        while (n > 1 && PdfFont.MeasureWidth(font, line.Substring(0, n)) > width)
                            n--;
                        result.Add(line.Substring(0, n));
                        line = line.Substring(n);
                    }
                }
                result.Add(line);
            }
            return result;
        }
    }
}
