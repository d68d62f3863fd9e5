// Stand-in for Syncfusion.Pdf.Interactive.PdfCheckBoxField: a check box on a page, drawn when the
// document is saved as a box (bevelled with a grey inner edge) holding a tick when Checked.
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    public class PdfCheckBoxField
    {
        readonly PdfPage page;

        public PdfCheckBoxField(PdfPage page, string name)
        {
            this.page = page;
        }

        public RectangleF Bounds { get; set; }
        public PdfHighlightMode HighlightMode { get; set; }
        public PdfBorderStyle BorderStyle { get; set; }
        public PdfCheckBoxStyle Style { get; set; }
        public bool Checked { get; set; }

        internal void Draw()
        {
            XGraphics g = page.Graphics.X;
            RectangleF b = Bounds;
            g.DrawRectangle(new XPen(XColors.Black, 1), XBrushes.White, b.X, b.Y, b.Width, b.Height);
            if (BorderStyle == PdfBorderStyle.Beveled)
                g.DrawRectangle(new XPen(XColors.Gray, 0.75), b.X + 1.5, b.Y + 1.5, b.Width - 3, b.Height - 3);
            if (Checked)
            {
                var tick = new XPen(XColors.Black, b.Height / 8) { LineCap = XLineCap.Round, LineJoin = XLineJoin.Round };
                g.DrawLines(tick, new[]
                {
                    new XPoint(b.X + b.Width * 0.22, b.Y + b.Height * 0.52),
                    new XPoint(b.X + b.Width * 0.42, b.Y + b.Height * 0.75),
                    new XPoint(b.X + b.Width * 0.80, b.Y + b.Height * 0.25),
                });
            }
        }
    }
}
