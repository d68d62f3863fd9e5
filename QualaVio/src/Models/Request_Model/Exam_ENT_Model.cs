/*
 * Carries ear, nose and throat findings for a client and nurse. Ear answers nest under ear with
 * their own isCorrespondingLimitation and limitation list. The top-level isCorrespondingLimitation
 * and noseLimitationList cover the nose.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Ear, nose and throat findings (HeadSkinWS NoseThroatInformation).
    /// </summary>
    public class Exam_ENT_Model
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public EarData ear { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public NoseLimitations[] noseLimitationList { get; set; }
        public string notes { get; set; }
    }

    public class EarData
    {
        public string levelOfHearingLoss { get; set; }
        public string assstLevelForHearing { get; set; }
        /// <summary>
        /// Diagnoses and surgeries each use a flag plus two fixed slots rather than a list.
        /// </summary>
        public string isCorrespondingDXforHearing { get; set; }
        public string firstCorrespondingDiagnosis { get; set; }
        public string secondCorrespondingDiagnosis { get; set; }
        public string isCorrespondingSurgery { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public EarLimitations[] earLimitationList { get; set; }
    }

    public class EarLimitations
    {
        /// <summary>
        /// Each ear limitation records a separate answer for the right ear and the left ear.
        /// </summary>
        public string limitationName { get; set; }
        /// <summary>
        /// Spelled isother, so it serializes under that lowercase key, unlike isOther in
        /// NoseLimitations.
        /// </summary>
        public string isother { get; set; }
        public string rightEar { get; set; }
        public string leftEar { get; set; }
    }

    public class NoseLimitations
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
    }
}
