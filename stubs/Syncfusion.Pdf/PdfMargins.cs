// Stand-in for Syncfusion.Pdf.Graphics.PdfMargins, reached only as PdfDocument.PageSettings.Margins
// (Syncfusion's default is 40 points on every side).
namespace Syncfusion.Pdf
{
    public class PdfMargins
    {
        internal float Left { get; set; } = 40;
        internal float Top { get; set; } = 40;
        internal float Right { get; set; } = 40;
        internal float Bottom { get; set; } = 40;

        public float All
        {
            set
            {
                Left = value;
                Top = value;
                Right = value;
                Bottom = value;
            }
        }
    }
}
