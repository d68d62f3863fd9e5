// Stand-in for Syncfusion.DocIO.DLS.TabJustification (a right tab ends the text that follows it at the stop).
namespace Syncfusion.DocIO.DLS
{
    public enum TabJustification
    {
        Left,
        Right,
    }
}
