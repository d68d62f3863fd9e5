// Stand-in for Syncfusion.Pdf.Graphics.PdfBrushes: the named brushes the reports use.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public static class PdfBrushes
    {
        public static PdfBrush Black { get; } = new PdfSolidBrush(Color.Black);
        public static PdfBrush White { get; } = new PdfSolidBrush(Color.White);
    }
}
