// Stand-in for Syncfusion.Pdf.PdfPageCollection: the pages of a PdfDocument; Add appends a page with
// the document's current page settings.
using System.Collections.Generic;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf
{
    public class PdfPageCollection
    {
        readonly PdfDocument document;
        internal readonly List<PdfPage> List = new List<PdfPage>();

        internal PdfPageCollection(PdfDocument document)
        {
            this.document = document;
        }

        public PdfPage Add()
        {
            PdfPageSettings settings = document.PageSettings;
            PdfSharp.Pdf.PdfPage target = document.Inner.AddPage();
            target.Width = PdfSharp.Drawing.XUnit.FromPoint(settings.Size.Width);
            target.Height = PdfSharp.Drawing.XUnit.FromPoint(settings.Size.Height);
            PdfMargins m = settings.Margins;
            var client = new SizeF(settings.Size.Width - m.Left - m.Right, settings.Size.Height - m.Top - m.Bottom);
            var page = new PdfPage(new PdfGraphics(target, m.Left, m.Top, client));
            List.Add(page);
            return page;
        }
    }
}
