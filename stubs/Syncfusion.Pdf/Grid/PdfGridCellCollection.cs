// Stand-in for Syncfusion.Pdf.Grid.PdfGridCellCollection: the cells of a grid row, one per column.
using System.Collections.Generic;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGridCellCollection
    {
        readonly PdfGrid grid;
        readonly List<PdfGridCell> list = new List<PdfGridCell>();

        internal PdfGridCellCollection(PdfGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>The cell of a column (cells are made as the grid's columns are added).</summary>
        public PdfGridCell this[int index]
        {
            get
            {
                if (index < 0 || index >= grid.Columns.List.Count)
                    throw new System.ArgumentOutOfRangeException(nameof(index));
                while (list.Count <= index)
                    list.Add(new PdfGridCell());
                return list[index];
            }
        }

        internal PdfGridCell Get(int index)
        {
            return index < list.Count ? list[index] : null;
        }
    }
}
