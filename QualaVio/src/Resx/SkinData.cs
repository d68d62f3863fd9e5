/*
 * Holds skin limitations and wound answers, and defines the limitation element types used by both
 * the skin list and the head and neck list.
 */
using System.Collections.Generic;

namespace QualaVio.Resx
{
    /// <summary>
    /// Skin and wound part of the head/neck and skin record.
    /// </summary>
    public class SkinData
    {
        public string isCorrespondingLimitation { get; set; }
        public SkinLimitationList[] skinLimitationList { get; set; }
        /// <summary>
        /// Wound location, decubitis level, treating party and plan follow the wound answer as
        /// independent strings.
        /// </summary>
        public string doesHaveWound { get; set; }
        public string locationOfWound { get; set; }
        public string decubitisLevel { get; set; }
        public string woundTreatingBy { get; set; }
        public string treatmentPlan { get; set; }
        public string notes { get; set; }
    }

    public class SkinLimitationList
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
    }

    /// <summary>
    /// Same shape as SkinLimitationList, kept as a separate type for the head and neck list.
    /// </summary>
    public class HeadLimitation
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
    }
}
