// Stand-in for Syncfusion.Pdf.Interactive.PdfCheckBoxStyle.
namespace Syncfusion.Pdf.Interactive
{
    public enum PdfCheckBoxStyle
    {
        Check,
    }
}
