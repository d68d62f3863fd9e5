// Stand-in for Syncfusion.Pdf.Grid.PdfGridRow: one row of a PdfGrid; a Height of 0 means as tall as its text.
namespace Syncfusion.Pdf.Grid
{
    public class PdfGridRow
    {
        internal PdfGridRow(PdfGrid grid)
        {
            Cells = new PdfGridCellCollection(grid);
        }

        public PdfGridCellCollection Cells { get; }

        public float Height { get; set; }

        public PdfGridRowStyle Style { get; } = new PdfGridRowStyle();
    }
}
