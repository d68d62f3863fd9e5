// Stand-in for Syncfusion.DocIO.DLS.WParagraphCollection: the paragraphs of a text body, by index.
using System.Linq;

namespace Syncfusion.DocIO.DLS
{
    public class WParagraphCollection
    {
        readonly WTextBody body;

        internal WParagraphCollection(WTextBody body)
        {
            this.body = body;
        }

        public IWParagraph this[int index] => body.Items.OfType<WParagraph>().ElementAt(index);
    }
}
