// Stand-in for Syncfusion.DocIO.DLS.BreakType.
namespace Syncfusion.DocIO.DLS
{
    public enum BreakType
    {
        PageBreak,
    }
}
