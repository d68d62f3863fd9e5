// Stand-in for Syncfusion.DocIO.DLS.WTextRange: a run of text with its character format.
namespace Syncfusion.DocIO.DLS
{
    public class WTextRange : IWTextRange
    {
        internal WTextRange(WParagraph owner, string text)
        {
            Owner = owner;
            Text = text ?? "";
        }

        internal WParagraph Owner { get; }

        internal string Text { get; }

        public WCharacterFormat CharacterFormat { get; } = new WCharacterFormat();
    }
}
