// Stand-in for Syncfusion.Pdf.PdfPage: one page of a PdfDocument, drawn on through Graphics.
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf
{
    public class PdfPage
    {
        internal PdfPage(PdfGraphics graphics)
        {
            Graphics = graphics;
        }

        public PdfGraphics Graphics { get; }
    }
}
