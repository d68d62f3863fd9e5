// Stand-in for Syncfusion.DocIO.DLS.CellFormat: the borders of a table cell.
namespace Syncfusion.DocIO.DLS
{
    public class CellFormat
    {
        public Borders Borders { get; } = new Borders();
    }
}
