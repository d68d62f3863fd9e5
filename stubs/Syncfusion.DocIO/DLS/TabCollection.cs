// Stand-in for Syncfusion.DocIO.DLS.TabCollection: a paragraph's tab stops, in points from its left indent.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class TabCollection
    {
        internal readonly List<KeyValuePair<float, TabJustification>> Stops = new List<KeyValuePair<float, TabJustification>>();

        public void AddTab(float position, TabJustification justification)
        {
            Stops.Add(new KeyValuePair<float, TabJustification>(position, justification));
            Stops.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        public void AddTab(float position, TabJustification justification, TabLeader leader)
        {
            // The leader is ignored here, whereas DocIO keeps it on the tab stop.
            AddTab(position, justification);
        }
    }
}
