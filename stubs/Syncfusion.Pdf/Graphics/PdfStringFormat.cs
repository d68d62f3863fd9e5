// Stand-in for Syncfusion.Pdf.Graphics.PdfStringFormat: the horizontal alignment of text in its layout box.
namespace Syncfusion.Pdf.Graphics
{
    public class PdfStringFormat
    {
        public PdfStringFormat()
        {
        }

        public PdfStringFormat(PdfTextAlignment alignment)
        {
            Alignment = alignment;
        }

        internal PdfTextAlignment Alignment { get; }
    }
}
