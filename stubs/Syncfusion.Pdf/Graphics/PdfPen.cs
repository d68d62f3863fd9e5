// Stand-in for Syncfusion.Pdf.Graphics.PdfPen: the pen lines and rectangle outlines are drawn with.
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public class PdfPen
    {
        internal PdfPen(XPen pen)
        {
            XPen = pen;
        }

        internal XPen XPen { get; }
    }
}
