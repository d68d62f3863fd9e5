// Stand-in for Syncfusion.DocIO.DLS.WTextBody: an ordered run of paragraphs and tables (section
// body, header, footer, table cell, shape text).
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class WTextBody
    {
        internal readonly WordDocument Document;
        /// <summary>WParagraph and WTable items in document order.</summary>
        internal readonly List<object> Items = new List<object>();

        internal WTextBody(WordDocument document)
        {
            Document = document;
            Paragraphs = new WParagraphCollection(this);
        }

        public WParagraphCollection Paragraphs { get; }

        public IWParagraph AddParagraph()
        {
            var paragraph = new WParagraph(Document);
            Items.Add(paragraph);
            return paragraph;
        }

        internal IWTable AddTable()
        {
            var table = new WTable(Document);
            Items.Add(table);
            return table;
        }
    }
}
