/*
 * Describes a client's toileting and catheter needs, with surgery and limitation answers. It also
 * carries a limitationList of AddGenitour entries, each naming a limitation, an isOther marker,
 * and total and occasional values.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    public class Req_DigestionGen
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string isRequireCatheter { get; set; }
        /// <summary>
        /// A property with no initializer, so it is null, not empty, unless the sender sets it.
        /// </summary>
        public List<AddGenitour> limitationList { get; set; }
        public string catheterType { get; set; }
        public string careSchedule { get; set; }
        public string assistLevelForToileting { get; set; }
        public string toileting { get; set; }
        public string noCorrespondingSurgery { get; set; }
        public string firstCorrespondingSurgery  { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string notes { get; set; }
        public string isCorrespondingLimitation { get; set; }

    }
    public class AddGenitour
    {
        public string isOther { get; set; }
        public string limitationName { get; set; }
        public string total { get; set; }
        public string occassional { get; set; }
    }
}
