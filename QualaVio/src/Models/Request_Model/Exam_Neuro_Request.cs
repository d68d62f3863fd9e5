/*
 * Neurological request body: the identifiers and findings all travel as strings, and each
 * limitation is an AddLimitData holding the limitation text and its isOther flag, also a string.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Neurological findings posted by the Neurological page; limitationList starts empty and the
    /// page Adds to it.
    /// </summary>
    public class Exam_Neuro_Request
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string appointmentId { get; set; }
        public string eyesOpen { get; set; }
        public string brainInjuryLevel { get; set; }
        public string spinalInjuryStatus { get; set; }
        public string pupilReaction { get; set; }
        public string spinalInjuryLocation { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// A field rather than a property, set at construction, so a new request starts with an
        /// empty list instead of null.
        /// </summary>
        public List<AddLimitData> limitationList = new List<AddLimitData>();
    }

    public class AddLimitData
    {
        public string limitation { get; set; }
        public string isOther { get; set; }
    }
}
