// Stand-in for the Syncfusion.Pdf assembly: lets the Syncfusion.DocIO stand-in (DocIORenderer) draw
// straight onto the PDFsharp pages behind Syncfusion.Pdf.PdfDocument.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Syncfusion.DocIO")]
