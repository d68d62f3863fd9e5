// Stand-in for Syncfusion.DocIO.DLS.AutoShapeType.
namespace Syncfusion.DocIO.DLS
{
    public enum AutoShapeType
    {
        Rectangle,
    }
}
