// Stand-in for Syncfusion.DocIO.DLS.WTableCell: a table cell holding paragraphs; a cell without a
// width shares the room the others leave.
namespace Syncfusion.DocIO.DLS
{
    public class WTableCell : WTextBody
    {
        internal WTableCell(WordDocument document)
            : base(document)
        {
        }

        public float Width { internal get; set; }

        public CellFormat CellFormat { get; } = new CellFormat();
    }
}
