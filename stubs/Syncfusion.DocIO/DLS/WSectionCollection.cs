// Stand-in for Syncfusion.DocIO.DLS.WSectionCollection: the sections of a WordDocument in order.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class WSectionCollection
    {
        internal readonly List<WSection> List = new List<WSection>();

        public WSection this[int index] => List[index];

        public void Remove(WSection section)
        {
            List.Remove(section);
        }
    }
}
