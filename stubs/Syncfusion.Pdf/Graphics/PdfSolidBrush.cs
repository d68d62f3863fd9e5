// Stand-in for Syncfusion.Pdf.Graphics.PdfSolidBrush: a one-colour brush.
using PdfSharp.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public class PdfSolidBrush : PdfBrush
    {
        readonly XSolidBrush brush;

        public PdfSolidBrush(Color color)
        {
            brush = new XSolidBrush(XColor.FromArgb(color.A, color.R, color.G, color.B));
        }

        internal override XBrush XBrush => brush;
    }
}
