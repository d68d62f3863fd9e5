// Stand-in for Syncfusion.Pdf.Grid.PdfGridColumn: a grid column; a column left without a width
// shares the room the set widths leave.
namespace Syncfusion.Pdf.Grid
{
    public class PdfGridColumn
    {
        public float Width { get; set; }
    }
}
