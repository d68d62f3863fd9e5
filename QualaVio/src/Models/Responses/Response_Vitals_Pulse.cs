/*
 * Wraps a status code, a message and an array of pulse records. Each record holds the current
 * reading, location, position and situation strings, a monitoring schedule, DX strings, two alert
 * thresholds, a refusal with its reason and two alert switches.
 */
namespace QualaVio.Models.Responses
{
    public class Response_Vitals_Pulse
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public VitalsPulseList[] list { get; set; }
    }

    public class VitalsPulseList
    {
        public string position { get; set; }
        public string nurseUuid { get; set; }
        public string careClientUuid { get; set; }
        public string notes { get; set; }
        public string location { get; set; }
        public string currentPulseReading { get; set; }
        /// <summary>
        /// Both thresholds are strings and must be parsed before any numeric comparison with
        /// currentPulseReading.
        /// </summary>
        public string createAlertWhenPulseSys { get; set; }
        public string secondCorrespondingDXForRespirations { get; set; }
        public string refusedForCurrentPulseReading { get; set; }
        public string createAlertWhenPulseDia { get; set; }
        public string pulseMonitoringSchedule { get; set; }
        public string noCorrespondingDxForPulse { get; set; }
        public string splitShiftMonitoring { get; set; }
        public string firstCorrespondingDxForPulse { get; set; }
        public string secondCorrespondingDxForPulse { get; set; }
        public string situation { get; set; }
        public string abnoramlType { get; set; }
        public string positions { get; set; }
        /// <summary>
        /// These are bools that default to false when a record is built without them.
        /// </summary>
        public bool alertMe { get; set; }
        public bool alertFamily { get; set; }

        public string refusedReason { get; set; }
    }
}
