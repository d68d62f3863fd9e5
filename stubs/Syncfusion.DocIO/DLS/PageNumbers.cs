// Stand-in for the value of WPageSetup.PageNumbers. The reports store it as PageNumbers,
// IWPageNumber, WPageNumber, PageNumberType or WTextRange, so it is all of these (the last two
// through conversions).
namespace Syncfusion.DocIO.DLS
{
    public class PageNumbers : WPageNumber
    {
        internal PageNumbers()
        {
        }

        public static implicit operator WTextRange(PageNumbers pageNumbers) => pageNumbers.Run;

        public static implicit operator PageNumberType(PageNumbers pageNumbers) => default(PageNumberType);
    }
}
