// Stand-in for Syncfusion.Drawing.PointF (Syncfusion.Pdf assembly): a point in PDF points.
namespace Syncfusion.Drawing
{
    public struct PointF
    {
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }
}
