// Stand-in for Syncfusion.DocIO.DLS.WSection: page setup, headers and footers, and a body of
// paragraphs and tables; each section starts on a new page.
namespace Syncfusion.DocIO.DLS
{
    public class WSection : IWSection
    {
        internal WSection(WordDocument document)
        {
            Body = new WTextBody(document);
            HeadersFooters = new WHeadersFooters(document);
        }

        internal WTextBody Body { get; }

        public WPageSetup PageSetup { get; } = new WPageSetup();

        public WHeadersFooters HeadersFooters { get; }

        public IWParagraph AddParagraph() => Body.AddParagraph();

        public IWTable AddTable() => Body.AddTable();
    }
}
