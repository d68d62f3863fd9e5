// Stand-in for Syncfusion.DocIO.DLS.WPageSetup: a section's page size, margins and page numbering
// (Letter with one-inch margins until set).
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class WPageSetup
    {
        public MarginsF Margins { get; } = new MarginsF();

        public SizeF PageSize { internal get; set; } = new SizeF(612, 792);

        public int PageStartingNumber { internal get; set; } = 1;

        public bool RestartPageNumbering { internal get; set; }

        /// <summary>The page number run; its format is the one the numbers are printed in.</summary>
        public PageNumbers PageNumbers { get; } = new PageNumbers();

        internal bool HasPageNumbers { get; private set; }
        internal bool PageNumbersOnTop { get; private set; }
        internal PageNumberAlignment PageNumberAlignment { get; private set; }

        public void InsertPageNumbers(bool topOfPage, PageNumberAlignment horizontalAlignment)
        {
            HasPageNumbers = true;
            PageNumbersOnTop = topOfPage;
            PageNumberAlignment = horizontalAlignment;
        }
    }
}
