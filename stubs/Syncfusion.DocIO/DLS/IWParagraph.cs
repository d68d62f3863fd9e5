// Stand-in for Syncfusion.DocIO.DLS.IWParagraph: a paragraph of text runs, pictures and shapes.
using System.IO;

namespace Syncfusion.DocIO.DLS
{
    public interface IWParagraph
    {
        WParagraphFormat ParagraphFormat { get; }
        IWTextRange AppendText(string text);
        IWPicture AppendPicture(Stream imageStream);
        Shape AppendShape(AutoShapeType autoShapeType, float width, float height);
        void AppendBreak(BreakType breakType);
        void ApplyStyle(string styleName);
    }
}
