// Stand-in for Syncfusion.DocIO.DLS.PageSize: named page sizes in points.
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public static class PageSize
    {
        public static readonly SizeF A4 = new SizeF(595.3f, 841.9f);
    }
}
