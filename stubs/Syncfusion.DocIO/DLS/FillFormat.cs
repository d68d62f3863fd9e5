// Stand-in for Syncfusion.DocIO.DLS.FillFormat: whether and with what colour a shape is filled.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class FillFormat
    {
        public bool Fill { internal get; set; }
        public Color Color { internal get; set; } = Color.White;
    }
}
