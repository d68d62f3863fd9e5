// Stand-in for Syncfusion.DocIO.DLS.TextWrappingStyle (the renderer draws every picture in the line flow).
namespace Syncfusion.DocIO.DLS
{
    public enum TextWrappingStyle
    {
        Inline,
        Square,
        InFrontOfText,
        Behind,
        TopAndBottom,
    }
}
