// Stand-in for Syncfusion.DocIO.DLS.RowFormat: back colour and cell paddings of a row, or the left
// indent of a table (WTable.TableFormat).
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class RowFormat
    {
        Color? backColor;

        public Color BackColor { internal get => backColor ?? Color.White; set => backColor = value; }

        internal bool HasBackColor => backColor.HasValue;

        public Paddings Paddings { get; } = new Paddings();

        public float LeftIndent { internal get; set; }

        internal void CopyFrom(RowFormat other)
        {
            backColor = other.backColor;
            Paddings.Top = other.Paddings.Top;
            Paddings.Left = other.Paddings.Left;
            Paddings.Right = other.Paddings.Right;
            Paddings.Bottom = other.Paddings.Bottom;
        }
    }
}
