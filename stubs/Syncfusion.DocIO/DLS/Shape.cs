// Stand-in for Syncfusion.DocIO.DLS.Shape: a rectangle with text placed on the page at a fixed
// position in front of the text (HCService_Records' "office use" boxes).
namespace Syncfusion.DocIO.DLS
{
    public class Shape
    {
        internal Shape(WordDocument document, float width, float height)
        {
            Width = width;
            Height = height;
            TextBody = new WTextBody(document);
        }

        internal float Width { get; }
        internal float Height { get; }

        /// <summary>Distance from the top of the page, in points.</summary>
        public float VerticalPosition { internal get; set; }
        public HorizontalOrigin HorizontalOrigin { internal get; set; }
        public VerticalOrigin VerticalOrigin { internal get; set; }
        public FillFormat FillFormat { get; } = new FillFormat();
        public LineFormat LineFormat { get; } = new LineFormat();
        public WrapFormat WrapFormat { get; } = new WrapFormat();
        public WTextBody TextBody { get; }
    }
}
