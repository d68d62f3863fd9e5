// Stand-in for Syncfusion.Pdf.Graphics.PdfBrush: the base of the brushes text and rectangles are filled with.
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public abstract class PdfBrush
    {
        internal abstract XBrush XBrush { get; }
    }
}
