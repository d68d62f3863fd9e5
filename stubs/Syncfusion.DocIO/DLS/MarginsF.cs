// Stand-in for Syncfusion.DocIO.DLS.MarginsF: page margins in points (DocIO's default is 72).
namespace Syncfusion.DocIO.DLS
{
    public class MarginsF
    {
        /// <summary>
        /// Internal here, while DocIO's MarginsF sides are public.
        /// </summary>
        internal float Left { get; set; } = 72;
        internal float Top { get; set; } = 72;
        internal float Right { get; set; } = 72;
        internal float Bottom { get; set; } = 72;

        public float All
        {
            set
            {
                Left = value;
                Top = value;
                Right = value;
                Bottom = value;
            }
        }
    }
}
