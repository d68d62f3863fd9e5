// Stand-in for Syncfusion.DocIO.DLS.IWPicture: a picture in a paragraph.
using Syncfusion.DocIO;

namespace Syncfusion.DocIO.DLS
{
    /// <summary>
    /// Only a subset of DocIO's IWPicture members, so VerticalPosition is absent.
    /// </summary>
    public interface IWPicture
    {
        float Height { get; set; }
        float Width { get; set; }
        ShapeHorizontalAlignment HorizontalAlignment { get; set; }
        ShapeVerticalAlignment VerticalAlignment { get; set; }
        TextWrappingStyle TextWrappingStyle { get; set; }
        HorizontalOrigin HorizontalOrigin { get; set; }
        VerticalOrigin VerticalOrigin { get; set; }
        float HorizontalPosition { get; set; }
    }
}
