// Stand-in for Syncfusion.DocIO.DLS.IWPageNumber: a declared type callers give PageSetup.PageNumbers.
namespace Syncfusion.DocIO.DLS
{
    public interface IWPageNumber
    {
    }
}
