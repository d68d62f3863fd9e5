// Stand-in for Syncfusion.Pdf.Grid.PdfGridRowStyle: the font of one grid row.
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Grid
{
    public class PdfGridRowStyle
    {
        public PdfFont Font { get; set; }
    }
}
