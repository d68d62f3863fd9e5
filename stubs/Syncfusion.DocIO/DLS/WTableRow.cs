// Stand-in for Syncfusion.DocIO.DLS.WTableRow: one table row, as tall as its tallest cell.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class WTableRow
    {
        readonly WordDocument document;
        internal readonly List<WTableCell> Cells = new List<WTableCell>();

        internal WTableRow(WordDocument document)
        {
            this.document = document;
        }

        /// <summary>A header row is repeated at the top of each page the table runs onto.</summary>
        public bool IsHeader { internal get; set; }

        public TableRowHeightType HeightType { internal get; set; }

        public RowFormat RowFormat { get; } = new RowFormat();

        public WTableCell AddCell()
        {
            var cell = new WTableCell(document);
            Cells.Add(cell);
            return cell;
        }

        internal void CopyFormat(WTableRow other)
        {
            HeightType = other.HeightType;
            RowFormat.CopyFrom(other.RowFormat);
        }
    }
}
