/*
 * Wraps a status code, a message and an array of satisfaction records. Each record rates aide
 * punctuality, professionalism, schedule, precautions, confidentiality, communication and care
 * plan adherence as strings, and adds notes and a list of aide names.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Responses
{
    public class Response_Satisfaction
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public SatisfactionList[] list { get; set; }
    }


    public class SatisfactionList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string aidePunctuality { get; set; }
        public string aideProfessionalism { get; set; }
        public string scheduleAdherence { get; set; }
        public string universalPrecations { get; set; }
        public string aideConfidentiality { get; set; }
        public string aideCommunication { get; set; }

        /// <summary>
        /// This is a public field initialized to an empty list, and each name is wrapped in a
        /// GetSatisfaction object holding one aideName string.
        /// </summary>
        public List<GetSatisfaction> aideNameList = new List<GetSatisfaction>();
        public string carePlanAdherence { get; set; }
        public string notes { get; set; }
    }
    public class GetSatisfaction
    {
        public string aideName { get; set; }
    }
}
