// Stand-in for Syncfusion.DocIO.DLS.WPicture: a PNG or JPEG picture (logo, signature) with its size
// in points (the image's own size until set).
using System.IO;
using Syncfusion.DocIO;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.DocIO.DLS
{
    public class WPicture : IWPicture
    {
        internal WPicture(Stream imageStream)
        {
            Image = new PdfBitmap(imageStream);
            Width = (float)Image.XImage.PointWidth;
            Height = (float)Image.XImage.PointHeight;
        }

        internal PdfBitmap Image { get; }

        public float Height { get; set; }
        public float Width { get; set; }
        public ShapeHorizontalAlignment HorizontalAlignment { get; set; }
        public ShapeVerticalAlignment VerticalAlignment { get; set; }
        public TextWrappingStyle TextWrappingStyle { get; set; }
        public HorizontalOrigin HorizontalOrigin { get; set; }
        public VerticalOrigin VerticalOrigin { get; set; }
        public float HorizontalPosition { get; set; }
    }
}
