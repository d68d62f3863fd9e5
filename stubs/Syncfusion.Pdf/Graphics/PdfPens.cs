// Stand-in for Syncfusion.Pdf.Graphics.PdfPens: the named pens the reports use (1 point wide).
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public static class PdfPens
    {
        public static PdfPen Black { get; } = new PdfPen(new XPen(XColors.Black, 1));
    }
}
