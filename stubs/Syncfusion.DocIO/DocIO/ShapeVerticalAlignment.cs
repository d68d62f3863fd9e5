// Stand-in for Syncfusion.DocIO.ShapeVerticalAlignment.
namespace Syncfusion.DocIO
{
    public enum ShapeVerticalAlignment
    {
        Top,
    }
}
