// Stand-in for Syncfusion.Pdf.Grid.PdfGridHeaderCollection: the header rows drawn above a PdfGrid's body.
using System.Collections.Generic;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGridHeaderCollection
    {
        readonly PdfGrid grid;
        internal readonly List<PdfGridRow> List = new List<PdfGridRow>();

        internal PdfGridHeaderCollection(PdfGrid grid)
        {
            this.grid = grid;
        }

        public void Add(int count)
        {
            for (int i = 0; i < count; i++)
                List.Add(new PdfGridRow(grid));
        }

        public PdfGridRow this[int index] => List[index];
    }
}
