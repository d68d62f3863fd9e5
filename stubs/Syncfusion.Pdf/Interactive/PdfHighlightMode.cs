// Stand-in for Syncfusion.Pdf.Interactive.PdfHighlightMode.
namespace Syncfusion.Pdf.Interactive
{
    public enum PdfHighlightMode
    {
        Push,
    }
}
