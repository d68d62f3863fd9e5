// Stand-in for Syncfusion.Pdf.Graphics.PdfBitmap: a PNG or JPEG image (agency logos, signatures) read
// from a stream. The stream may be a network stream that cannot seek, so it is copied first.
using System.IO;
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public class PdfBitmap : PdfImage
    {
        readonly MemoryStream data = new MemoryStream();
        readonly XImage image;

        public PdfBitmap(Stream stream)
        {
            stream.CopyTo(data);
            data.Position = 0;
            image = XImage.FromStream(data);
        }

        internal override XImage XImage => image;
    }
}
