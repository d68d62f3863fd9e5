// Stand-in for Syncfusion.Pdf.PdfPageSettings: size and margins given to the pages added after them
// (A4 portrait unless the DocIO renderer sets another size).
using Syncfusion.Drawing;

namespace Syncfusion.Pdf
{
    public class PdfPageSettings
    {
        public PdfMargins Margins { get; } = new PdfMargins();

        internal SizeF Size { get; set; } = new SizeF(595, 842);
    }
}
