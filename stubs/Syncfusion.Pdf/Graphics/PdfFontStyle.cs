// Stand-in for Syncfusion.Pdf.Graphics.PdfFontStyle (Regular is what the two-argument font constructor means).
namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontStyle
    {
        Regular = 0,
        Bold = 1,
    }
}
