// Stand-in for Syncfusion.DocIO.DLS.IWSection: a section of a Word document.
namespace Syncfusion.DocIO.DLS
{
    public interface IWSection
    {
        WPageSetup PageSetup { get; }
        WHeadersFooters HeadersFooters { get; }
        IWParagraph AddParagraph();
        IWTable AddTable();
    }
}
