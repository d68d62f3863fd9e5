// Stand-in for Syncfusion.DocIORenderer.DocIORenderer: converts a WordDocument into a Syncfusion.Pdf
// PdfDocument by laying it out top to bottom (see FlowLayout).
using System;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace Syncfusion.DocIORenderer
{
    public class DocIORenderer : IDisposable
    {
        public PdfDocument ConvertToPDF(WordDocument document)
        {
            return new FlowLayout(document).Render();
        }

        public void Dispose()
        {
        }
    }
}
