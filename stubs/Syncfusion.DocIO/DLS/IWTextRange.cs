// Stand-in for Syncfusion.DocIO.DLS.IWTextRange: a run of text in a paragraph.
namespace Syncfusion.DocIO.DLS
{
    public interface IWTextRange
    {
        WCharacterFormat CharacterFormat { get; }
    }
}
