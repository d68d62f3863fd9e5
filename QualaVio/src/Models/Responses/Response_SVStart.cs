/*
 * Wraps a status code, a message and an array of visit start records. Each record has client and
 * nurse uuids, a visit type, date and reason, nurse and caregiver details, a change string and a
 * list of diagnoses.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Responses
{
    public class Response_SVStart
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public SVStartList[] list { get; set; }
    }

    public class SVStartList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string typeOfVisit { get; set; }
        public string dateOfVisit { get; set; }
        public string reasonForTriggerdVisit { get; set; }
        public string nurseName { get; set; }
        public string isCareGiverPresent { get; set; }
        public string careGiverName { get; set; }
        public string hasClientInformationChange { get; set; }
        /// <summary>
        /// This is a public field initialized to an empty list. Each diagnosis is wrapped in an
        /// SVSDiagnoList object, so the string is read as entry.diagnosis.
        /// </summary>
        public List<SVSDiagnoList> diagnosisList = new List<SVSDiagnoList>();
    }
    public class SVSDiagnoList
    {
        public string diagnosis { get; set; }
    }
}
