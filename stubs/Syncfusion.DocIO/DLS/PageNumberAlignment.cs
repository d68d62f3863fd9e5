// Stand-in for Syncfusion.DocIO.DLS.PageNumberAlignment (where InsertPageNumbers puts the number;
// Right | Left gives Right).
namespace Syncfusion.DocIO.DLS
{
    public enum PageNumberAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
