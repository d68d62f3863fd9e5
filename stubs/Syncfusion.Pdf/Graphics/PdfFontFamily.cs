// Stand-in for Syncfusion.Pdf.Graphics.PdfFontFamily: the standard font families the reports ask for.
namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontFamily
    {
        Helvetica,
        TimesRoman,
    }
}
