// Stand-in for Syncfusion.DocIO.DLS.LineFormat: the outline of a shape.
using Syncfusion.DocIO;
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class LineFormat
    {
        public LineDashing DashStyle { internal get; set; }
        public Color Color { internal get; set; } = Color.Black;
    }
}
