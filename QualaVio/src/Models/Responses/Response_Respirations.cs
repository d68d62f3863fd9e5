/*
 * Wraps a status code, a message and an array of respiration records. Each record holds the
 * current reading, monitoring schedule, split-shift and position strings, two alert thresholds, DX
 * strings, an abnormal type, a situation, a refusal with its reason and two alert switches.
 */
namespace QualaVio.Models.Responses
{
    public class Response_Respirations
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public VitalsRespList[] list { get; set; }
    }

    public class VitalsRespList
    {
        public string position { get; set; }
        public string nurseUuid { get; set; }
        public string careClientUuid { get; set; }
        public string notes { get; set; }
        public string splitShiftMonitoring { get; set; }
        public string respirationsMonitoringSchedule { get; set; }
        public string currentRespirationsReading { get; set; }
        public string secondCorrespondingDXForRespirations { get; set; }
        /// <summary>
        /// The less-than and greater-than thresholds are strings, so they must be parsed before
        /// comparison with currentRespirationsReading, and nothing here checks that one is below
        /// the other.
        /// </summary>
        public string createAlertWhenRespirationLessthan { get; set; }
        public string firstCorrespondingDXForRespirations { get; set; }
        public string createAlertWhenRespirationGreaterthan { get; set; }
        public string noCorrespondingDXForRespirations { get; set; }
        public string abnormalType { get; set; }
        public string situation { get; set; }
        public string bpreadingSys { get; set; }
        public string refusedForRespirationReading { get; set; }
        /// <summary>
        /// These are bools, false unless set, unlike the string members.
        /// </summary>
        public bool alertMe { get; set; }
        public bool alertFamily { get; set; }

        public string refusedReason { get; set; }
    }
}
