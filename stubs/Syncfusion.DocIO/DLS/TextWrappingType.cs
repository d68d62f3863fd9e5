// Stand-in for Syncfusion.DocIO.DLS.TextWrappingType.
namespace Syncfusion.DocIO.DLS
{
    public enum TextWrappingType
    {
        Right,
    }
}
