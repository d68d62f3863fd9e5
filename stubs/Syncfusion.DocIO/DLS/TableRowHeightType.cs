// Stand-in for Syncfusion.DocIO.DLS.TableRowHeightType.
namespace Syncfusion.DocIO.DLS
{
    public enum TableRowHeightType
    {
        AtLeast,
    }
}
