// Stand-in for Syncfusion.DocIO.LineSpacingRule (Multiple, the default, scales the single line height by LineSpacing / 12).
namespace Syncfusion.DocIO
{
    public enum LineSpacingRule
    {
        Multiple,
        AtLeast,
        Exactly,
    }
}
