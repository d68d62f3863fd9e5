// Stand-in for Syncfusion.Drawing.Color (Syncfusion.Pdf assembly): an ARGB colour used by the PDF
// brushes and the DocIO text, row and shape formats.
namespace Syncfusion.Drawing
{
    public struct Color
    {
        internal byte A { get; }
        internal byte R { get; }
        internal byte G { get; }
        internal byte B { get; }

        Color(int a, int r, int g, int b)
        {
            A = (byte)a;
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public static Color Black => new Color(255, 0, 0, 0);
        public static Color White => new Color(255, 255, 255, 255);
        public static Color DimGray => new Color(255, 105, 105, 105);

        public static Color FromArgb(int red, int green, int blue) => new Color(255, red, green, blue);

        public static Color FromArgb(int alpha, int red, int green, int blue) => new Color(alpha, red, green, blue);
    }
}
