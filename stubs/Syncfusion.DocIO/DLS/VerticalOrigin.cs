// Stand-in for Syncfusion.DocIO.DLS.VerticalOrigin.
namespace Syncfusion.DocIO.DLS
{
    public enum VerticalOrigin
    {
        Paragraph,
        Page,
    }
}
