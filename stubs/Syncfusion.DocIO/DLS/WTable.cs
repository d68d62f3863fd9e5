// Stand-in for Syncfusion.DocIO.DLS.WTable: the rows of a table; TableFormat.LeftIndent shifts it right.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class WTable : IWTable
    {
        readonly WordDocument document;
        internal readonly List<WTableRow> Rows = new List<WTableRow>();

        internal WTable(WordDocument document)
        {
            this.document = document;
        }

        public RowFormat TableFormat { get; } = new RowFormat();

        /// <summary>Adds a row with the last row's format and as many empty cells, as DocIO's AddRow() does.</summary>
        public WTableRow AddRow()
        {
            return AddRow(true, true);
        }

        public WTableRow AddRow(bool isCopyFormat, bool autoPopulateCells)
        {
            var row = new WTableRow(document);
            WTableRow last = Rows.Count > 0 ? Rows[Rows.Count - 1] : null;
            if (last != null && isCopyFormat)
                row.CopyFormat(last);
            if (last != null && autoPopulateCells)
            {
                foreach (WTableCell cell in last.Cells)
                {
                    WTableCell copy = row.AddCell();
                    copy.Width = cell.Width;
                    copy.AddParagraph();
                }
            }
            Rows.Add(row);
            return row;
        }
    }
}
