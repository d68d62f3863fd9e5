// Stand-in for Syncfusion.DocIO.ShapeHorizontalAlignment (where a picture sits across the line).
namespace Syncfusion.DocIO
{
    public enum ShapeHorizontalAlignment
    {
        Left,
        Center,
    }
}
