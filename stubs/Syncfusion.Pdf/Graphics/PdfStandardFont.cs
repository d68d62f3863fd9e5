// Stand-in for Syncfusion.Pdf.Graphics.PdfStandardFont: Times Roman is drawn with DejaVu Serif and
// Helvetica with DejaVu Sans (see DejaVuFontResolver).
namespace Syncfusion.Pdf.Graphics
{
    public class PdfStandardFont : PdfFont
    {
        public PdfStandardFont(PdfFontFamily fontFamily, float size)
            : this(fontFamily, size, PdfFontStyle.Regular)
        {
        }

        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
            : base(fontFamily == PdfFontFamily.TimesRoman ? "Times Roman" : "Helvetica", size, (style & PdfFontStyle.Bold) != 0)
        {
        }
    }
}
