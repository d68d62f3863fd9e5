// Stand-in for Syncfusion.Pdf.Grid.PdfGridCell: a grid cell's value, alignment and column span.
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGridCell
    {
        public object Value { get; set; }
        public PdfStringFormat StringFormat { get; set; }
        public int ColumnSpan { get; set; } = 1;
    }
}
