// Stand-in for Syncfusion.DocIO.DLS.HorizontalAlignment (paragraph alignment).
namespace Syncfusion.DocIO.DLS
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
    }
}
