/*
 * Carries eye findings for a client and nurse: level of vision loss and assist level, a flag plus
 * two fixed slots each for diagnoses and surgeries, and a limitation list.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Eye findings (HeadSkinWS EyesInformaion).
    /// </summary>
    public class Exam_Eyes_Model
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public Limitations[] limitationList { get; set; }
        public string levelOfVisionLoss { get; set; }
        public string assistLevelForVision { get; set; }
        public string isCorrespondingDXForVision { get; set; }
        public string firstCorrespondingDXForVision { get; set; }
        public string secondCorrespondingDXForVision { get; set; }
        public string isCorrespondingSurgery { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string notes { get; set; }
    }

    public class Limitations
    {
        public string limitationName { get; set; }
        /// <summary>
        /// Lowercase isother, so that exact key is the one serialized.
        /// </summary>
        public string isother { get; set; }
    }
}
