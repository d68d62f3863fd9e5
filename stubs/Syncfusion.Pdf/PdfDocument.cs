// Stand-in for Syncfusion.Pdf.PdfDocument: a PDF being drawn, kept as a PDFsharp document and
// written out by Save.
using System.IO;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        internal readonly PdfSharp.Pdf.PdfDocument Inner = new PdfSharp.Pdf.PdfDocument();

        public PdfDocument()
        {
            DejaVuFontResolver.Install();
            Pages = new PdfPageCollection(this);
        }

        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();

        public PdfPageCollection Pages { get; }

        public int PageCount => Pages.List.Count;

        public PdfForm Form { get; } = new PdfForm();

        /// <summary>Draws the form fields, finishes every page and writes the PDF into the stream,
        /// which stays open.</summary>
        public void Save(Stream stream)
        {
            foreach (PdfCheckBoxField field in Form.Fields.List)
                field.Draw();
            foreach (PdfPage page in Pages.List)
                page.Graphics.Close();
            Inner.Save(stream, false);
        }

        public void Close()
        {
            Close(false);
        }

        public void Close(bool completely)
        {
            foreach (PdfPage page in Pages.List)
                page.Graphics.Close();
            Inner.Dispose();
        }
    }
}
