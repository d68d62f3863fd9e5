// Stand-in for Syncfusion.Pdf.Graphics.PdfFont: the base of the report fonts, backed by a PDFsharp XFont.
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    public abstract class PdfFont
    {
        static readonly object measureGate = new object();
        static XGraphics measureContext;

        internal PdfFont(string familyName, float size, bool bold)
        {
            DejaVuFontResolver.Install();
            XFont = new XFont(familyName, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular,
                new XPdfFontOptions(PdfFontEncoding.Unicode));
        }

        internal XFont XFont { get; }

        /// <summary>Height of one line of this font, in points.</summary>
        internal float LineHeight => (float)XFont.GetHeight();

        /// <summary>Width and height of the text on one line (each line break starts a new line).</summary>
        public SizeF MeasureString(string text)
        {
            string[] lines = (text ?? "").Replace("\r\n", "\n").Split('\n', '\r');
            float width = 0;
            foreach (string line in lines)
            {
                float w = MeasureWidth(XFont, line);
                if (w > width)
                    width = w;
            }
            return new SizeF(width, LineHeight * lines.Length);
        }

        internal static float MeasureWidth(XFont font, string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            lock (measureGate)
            {
                if (measureContext == null)
                    measureContext = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
                return (float)measureContext.MeasureString(text, font).Width;
            }
        }
    }
}
