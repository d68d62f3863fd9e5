// Stand-in for Syncfusion.DocIO.DLS.BorderStyle (Single is the default cell border; None leaves it out).
namespace Syncfusion.DocIO.DLS
{
    public enum BorderStyle
    {
        Single,
        None,
    }
}
