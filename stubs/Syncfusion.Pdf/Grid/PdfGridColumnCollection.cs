// Stand-in for Syncfusion.Pdf.Grid.PdfGridColumnCollection: the columns of a PdfGrid.
using System.Collections.Generic;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGridColumnCollection
    {
        internal readonly List<PdfGridColumn> List = new List<PdfGridColumn>();

        public void Add(int count)
        {
            for (int i = 0; i < count; i++)
                List.Add(new PdfGridColumn());
        }

        public PdfGridColumn this[int index] => List[index];
    }
}
