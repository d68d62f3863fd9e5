// Stand-in for Syncfusion.DocIO.LineDashing (dash style of a shape's outline).
namespace Syncfusion.DocIO
{
    public enum LineDashing
    {
        Dot,
    }
}
