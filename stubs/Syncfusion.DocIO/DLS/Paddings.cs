// Stand-in for Syncfusion.DocIO.DLS.Paddings: space inside table cells (Word's default is 5.4
// points left and right, none above or below).
namespace Syncfusion.DocIO.DLS
{
    public class Paddings
    {
        public float Top { internal get; set; }
        public float Left { internal get; set; } = 5.4f;
        public float Right { internal get; set; } = 5.4f;
        public float Bottom { internal get; set; }
    }
}
