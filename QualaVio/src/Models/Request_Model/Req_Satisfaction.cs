/*
 * Request model for a satisfaction rating: client and nurse ids, one string per rated aide
 * quality, notes, a type, and a list of aide names. The ratings are strings, so their scale is set
 * by whoever fills them.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    public class Req_Satisfaction
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string aidePunctuality { get; set; }
        public string aideProfessionalism { get; set; }
        public string scheduleAdherence { get; set; }
        public string universalPrecations { get; set; }
        public string aideConfidentiality { get; set; }
        public string aideCommunication { get; set; }
        public string carePlanAdherence { get; set; }
        public string notes { get; set; }
        public string appointmentId { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Each entry wraps one aide name; the list stays null unless the caller sets it.
        /// </summary>
        public List<AddSatisfaction> aideNameList { get; set; }
    }

    public class AddSatisfaction
    {
        public string aideName { get; set; }
    }

}
