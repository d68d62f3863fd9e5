// Stand-in for Syncfusion.DocIO.DLS.WHeadersFooters: a section's header and footer (Header and
// OddHeader are the same header, as in DocIO).
namespace Syncfusion.DocIO.DLS
{
    public class WHeadersFooters
    {
        internal WHeadersFooters(WordDocument document)
        {
            OddHeader = new HeaderFooter(document);
            Footer = new HeaderFooter(document);
        }

        public HeaderFooter Header => OddHeader;

        public HeaderFooter OddHeader { get; }

        public HeaderFooter Footer { get; }
    }
}
