// Stand-in for Syncfusion.DocIO.DLS.PageNumberStyle.
namespace Syncfusion.DocIO.DLS
{
    public enum PageNumberStyle
    {
        Arabic,
    }
}
