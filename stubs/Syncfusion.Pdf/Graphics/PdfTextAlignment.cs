// Stand-in for Syncfusion.Pdf.Graphics.PdfTextAlignment (Left is what a new PdfStringFormat() means).
namespace Syncfusion.Pdf.Graphics
{
    public enum PdfTextAlignment
    {
        Left,
        Center,
    }
}
