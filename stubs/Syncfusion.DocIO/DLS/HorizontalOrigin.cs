// Stand-in for Syncfusion.DocIO.DLS.HorizontalOrigin.
namespace Syncfusion.DocIO.DLS
{
    /// <summary>
    /// Only two of DocIO's horizontal origins exist here, so Page and Margin are absent.
    /// </summary>
    public enum HorizontalOrigin
    {
        Column,
        RightMargin,
    }
}
