// Stand-in for Syncfusion.DocIO.DLS.WParagraph: a paragraph's format, style and items (text runs,
// pictures, shapes, page breaks) in order.
using System;
using System.Collections.Generic;
using System.IO;

namespace Syncfusion.DocIO.DLS
{
    public class WParagraph : IWParagraph
    {
        readonly WordDocument document;
        /// <summary>WTextRange, WPicture, Shape and BreakType items in order.</summary>
        internal readonly List<object> Items = new List<object>();

        internal WParagraph(WordDocument document)
        {
            this.document = document;
        }

        public WParagraphFormat ParagraphFormat { get; } = new WParagraphFormat();

        /// <summary>The applied style, or null.</summary>
        internal WParagraphStyle Style { get; private set; }

        public IWTextRange AppendText(string text)
        {
            var range = new WTextRange(this, text);
            Items.Add(range);
            return range;
        }

        public IWPicture AppendPicture(Stream imageStream)
        {
            var picture = new WPicture(imageStream);
            Items.Add(picture);
            return picture;
        }

        public Shape AppendShape(AutoShapeType autoShapeType, float width, float height)
        {
            var shape = new Shape(document, width, height);
            Items.Add(shape);
            return shape;
        }

        public void AppendBreak(BreakType breakType)
        {
            Items.Add(breakType);
        }

        /// <summary>Applies a style added by WordDocument.AddParagraphStyle; an unknown name throws, as in DocIO.</summary>
        public void ApplyStyle(string styleName)
        {
            if (document == null || !document.Styles.TryGetValue(styleName, out WParagraphStyle style))
                throw new ArgumentException("Style " + styleName + " does not exist in the document.");
            Style = style;
            ParagraphFormat.Base = style.ParagraphFormat;
        }
    }
}
