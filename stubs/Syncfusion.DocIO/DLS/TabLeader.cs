// Stand-in for Syncfusion.DocIO.DLS.TabLeader.
namespace Syncfusion.DocIO.DLS
{
    public enum TabLeader
    {
        NoLeader,
    }
}
