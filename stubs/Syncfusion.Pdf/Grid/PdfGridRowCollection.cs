// Stand-in for Syncfusion.Pdf.Grid.PdfGridRowCollection: the body rows of a PdfGrid.
using System.Collections.Generic;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGridRowCollection
    {
        readonly PdfGrid grid;
        internal readonly List<PdfGridRow> List = new List<PdfGridRow>();

        internal PdfGridRowCollection(PdfGrid grid)
        {
            this.grid = grid;
        }

        public PdfGridRow Add()
        {
            var row = new PdfGridRow(grid);
            List.Add(row);
            return row;
        }

        public PdfGridRow this[int index] => List[index];
    }
}
