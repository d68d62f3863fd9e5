// Stand-in for Syncfusion.DocIO.DLS.IWParagraphStyle: a named paragraph style.
namespace Syncfusion.DocIO.DLS
{
    public interface IWParagraphStyle
    {
        WCharacterFormat CharacterFormat { get; }
        WParagraphFormat ParagraphFormat { get; }
    }
}
