// Stand-in for Syncfusion.DocIO.DLS.WParagraphFormat: alignment, indents, spacing and tab stops of a
// paragraph or paragraph style. What a paragraph leaves unset comes from its style, then from the
// defaults (left aligned, single spacing, no indents or spacing).
using Syncfusion.DocIO;

namespace Syncfusion.DocIO.DLS
{
    public class WParagraphFormat
    {
        HorizontalAlignment? horizontalAlignment;
        float? afterSpacing, beforeSpacing, leftIndent, rightIndent, firstLineIndent, lineSpacing;
        LineSpacingRule? lineSpacingRule;

        /// <summary>The style's format, read for every value this one leaves unset.</summary>
        internal WParagraphFormat Base { get; set; }

        public HorizontalAlignment HorizontalAlignment
        {
            internal get => horizontalAlignment ?? Base?.HorizontalAlignment ?? HorizontalAlignment.Left;
            set => horizontalAlignment = value;
        }

        public float AfterSpacing { internal get => afterSpacing ?? Base?.AfterSpacing ?? 0; set => afterSpacing = value; }
        public float BeforeSpacing { internal get => beforeSpacing ?? Base?.BeforeSpacing ?? 0; set => beforeSpacing = value; }
        public float LeftIndent { internal get => leftIndent ?? Base?.LeftIndent ?? 0; set => leftIndent = value; }
        public float RightIndent { internal get => rightIndent ?? Base?.RightIndent ?? 0; set => rightIndent = value; }
        public float FirstLineIndent { internal get => firstLineIndent ?? Base?.FirstLineIndent ?? 0; set => firstLineIndent = value; }
        public float LineSpacing { internal get => lineSpacing ?? Base?.LineSpacing ?? 12; set => lineSpacing = value; }

        public LineSpacingRule LineSpacingRule
        {
            internal get => lineSpacingRule ?? Base?.LineSpacingRule ?? LineSpacingRule.Multiple;
            set => lineSpacingRule = value;
        }

        public OutlineLevel OutlineLevel { internal get; set; }

        /// <summary>Automatic spacing is kept in the model; the renderer uses the point values.</summary>
        public bool SpaceAfterAuto { internal get; set; }
        public bool SpaceBeforeAuto { internal get; set; }

        public bool PageBreakBefore { internal get; set; }

        public TabCollection Tabs { get; } = new TabCollection();
    }
}
