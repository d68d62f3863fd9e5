// Stand-in for Syncfusion.DocIO.DLS.WordDocument: a write-only Word document model (sections,
// paragraph styles) that DocIORenderer.ConvertToPDF lays out into a PDF.
using System;
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument : IDisposable
    {
        internal readonly Dictionary<string, WParagraphStyle> Styles = new Dictionary<string, WParagraphStyle>();

        public WSectionCollection Sections { get; } = new WSectionCollection();

        public WSection LastSection => Sections.List.Count == 0 ? null : Sections.List[Sections.List.Count - 1];

        /// <summary>Makes sure the document has a section holding a paragraph.</summary>
        public void EnsureMinimal()
        {
            if (Sections.List.Count == 0)
                AddSection();
            if (LastSection.Body.Items.Count == 0)
                LastSection.AddParagraph();
        }

        public IWSection AddSection()
        {
            var section = new WSection(this);
            Sections.List.Add(section);
            return section;
        }

        public IWParagraphStyle AddParagraphStyle(string name)
        {
            var style = new WParagraphStyle();
            Styles[name] = style;
            return style;
        }

        public void Dispose()
        {
        }
    }
}
