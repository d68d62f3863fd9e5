// Stand-in for Syncfusion.DocIO.DLS.WPageNumber: the page number field of a section.
namespace Syncfusion.DocIO.DLS
{
    public class WPageNumber : IWPageNumber
    {
        internal WPageNumber()
        {
        }

        /// <summary>The run the number is printed with (default character format).</summary>
        internal WTextRange Run { get; } = new WTextRange(null, "");

        public PageNumberStyle NumberStyle { get; set; }
    }
}
