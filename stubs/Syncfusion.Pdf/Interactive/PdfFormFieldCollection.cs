// Stand-in for Syncfusion.Pdf.Interactive.PdfFormFieldCollection: the fields drawn on their pages
// when the document is saved.
using System.Collections.Generic;

namespace Syncfusion.Pdf.Interactive
{
    public class PdfFormFieldCollection
    {
        internal readonly List<PdfCheckBoxField> List = new List<PdfCheckBoxField>();

        public void Add(PdfCheckBoxField field)
        {
            List.Add(field);
        }
    }
}
