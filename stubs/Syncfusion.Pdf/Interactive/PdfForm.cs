// Stand-in for Syncfusion.Pdf.Interactive.PdfForm: the document's form, reached as PdfDocument.Form.
namespace Syncfusion.Pdf.Interactive
{
    public class PdfForm
    {
        public PdfFormFieldCollection Fields { get; } = new PdfFormFieldCollection();
    }
}
