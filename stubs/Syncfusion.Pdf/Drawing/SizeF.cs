// Stand-in for Syncfusion.Drawing.SizeF (Syncfusion.Pdf assembly): a size in PDF points, as returned
// by PdfFont.MeasureString and PdfGraphics.ClientSize.
namespace Syncfusion.Drawing
{
    public struct SizeF
    {
        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; set; }
        public float Height { get; set; }
    }
}
