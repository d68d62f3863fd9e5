// Stand-in for Syncfusion.DocIO.DLS.WCharacterFormat: font, size, weight and colour of a text run or
// paragraph style. What a run leaves unset comes from its paragraph's style, then from the defaults
// (Times New Roman, 10 points, regular, black).
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class WCharacterFormat
    {
        float? fontSize;
        bool? bold;
        string fontName;
        Color? textColor;

        /// <summary>The style's format, read for every value this one leaves unset.</summary>
        internal WCharacterFormat Base { get; set; }

        public float FontSize { internal get => fontSize ?? Base?.FontSize ?? 10; set => fontSize = value; }
        public bool Bold { internal get => bold ?? Base?.Bold ?? false; set => bold = value; }
        public string FontName { internal get => fontName ?? Base?.FontName ?? "Times New Roman"; set => fontName = value; }
        public Color TextColor { internal get => textColor ?? Base?.TextColor ?? Color.Black; set => textColor = value; }
    }
}
