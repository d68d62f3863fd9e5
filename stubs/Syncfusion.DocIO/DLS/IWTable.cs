// Stand-in for Syncfusion.DocIO.DLS.IWTable: a table of rows of cells.
namespace Syncfusion.DocIO.DLS
{
    public interface IWTable
    {
        RowFormat TableFormat { get; }
        WTableRow AddRow();
        WTableRow AddRow(bool isCopyFormat, bool autoPopulateCells);
    }
}
