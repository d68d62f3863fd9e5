// Stand-in for Syncfusion.Pdf.Graphics.PdfImage: the base of the images PdfGraphics.DrawImage draws.
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public abstract class PdfImage
    {
        internal abstract XImage XImage { get; }
    }
}
