// Stand-in for Syncfusion.Pdf.Interactive.PdfBorderStyle.
namespace Syncfusion.Pdf.Interactive
{
    public enum PdfBorderStyle
    {
        Beveled,
    }
}
