// Stand-in for Syncfusion.DocIO.DLS.HeaderFooter: the text repeated at the top or bottom of every
// page of a section.
namespace Syncfusion.DocIO.DLS
{
    public class HeaderFooter : WTextBody
    {
        internal HeaderFooter(WordDocument document)
            : base(document)
        {
        }
    }
}
