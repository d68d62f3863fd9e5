// Stand-in for Syncfusion.Drawing.RectangleF (Syncfusion.Pdf assembly): a rectangle in PDF points.
namespace Syncfusion.Drawing
{
    /// <summary>
    /// Four settable floats, set directly or from point and size.
    /// </summary>
    public struct RectangleF
    {
        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public RectangleF(PointF location, SizeF size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
}
