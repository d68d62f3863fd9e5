// Stand-in for Syncfusion.DocIO.DLS.WrapFormat: how text wraps around a shape (kept in the model;
// shapes are drawn in front of the text).
namespace Syncfusion.DocIO.DLS
{
    public class WrapFormat
    {
        public TextWrappingStyle TextWrappingStyle { internal get; set; }
        public TextWrappingType TextWrappingType { internal get; set; }
    }
}
