// Stand-in for Syncfusion.Pdf.Parsing.PdfLoadedDocument: the reports only create one with no
// arguments and never use it, so it holds nothing.
namespace Syncfusion.Pdf.Parsing
{
    public class PdfLoadedDocument
    {
    }
}
