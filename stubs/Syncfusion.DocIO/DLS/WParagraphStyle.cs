// Stand-in for Syncfusion.DocIO.DLS.WParagraphStyle: the character and paragraph formats a paragraph
// takes by ApplyStyle, under its own direct formatting.
namespace Syncfusion.DocIO.DLS
{
    public class WParagraphStyle : IWParagraphStyle
    {
        internal WParagraphStyle()
        {
        }

        public WCharacterFormat CharacterFormat { get; } = new WCharacterFormat();

        public WParagraphFormat ParagraphFormat { get; } = new WParagraphFormat();
    }
}
