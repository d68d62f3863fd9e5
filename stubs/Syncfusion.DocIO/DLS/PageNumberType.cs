// Stand-in for Syncfusion.DocIO.DLS.PageNumberType (a declared type callers give PageSetup.PageNumbers; it has no values).
namespace Syncfusion.DocIO.DLS
{
    public enum PageNumberType
    {
    }
}
