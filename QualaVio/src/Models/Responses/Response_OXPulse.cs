/*
 * Wraps a status code, a message and an array of pulse oxygen records. Each record holds the
 * reading, a refusal and its reason, two alert thresholds, context strings for appendage, position
 * and situation, DX strings and two alert switches.
 */
namespace QualaVio.Models.Responses
{
    public class Response_OXPulse
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public VitalsOXPulseList[] list { get; set; }
    }

    public class VitalsOXPulseList
    {
        public string nurseUuid { get; set; }
        public string careClientUuid { get; set; }
        public string notes { get; set; }
        public string location { get; set; }
        public string pulseOxygenReading { get; set; }
        public string refusedOxygenReading { get; set; }
        /// <summary>
        /// The alert thresholds are strings, so a caller comparing them to pulseOxygenReading must
        /// parse both first.
        /// </summary>
        public string createAlertWhenPulseOxSys { get; set; }
        public string createAlertWhenPulseOxDia { get; set; }
        public string appendageType { get; set; }
        public string abnormalType { get; set; }
        public string positionType { get; set; }
        public string situationName { get; set; }
        public string refusedReason { get; set; }
        public string jwtToken { get; set; }
        public string firstCorrespondingDxForPulse { get; set; }
        public string secondCorrespondingDxForPulse { get; set; }
        public string noCorrespondingDxForPulse { get; set; }
        /// <summary>
        /// alertMe and alertFamily are real bools that default to false, unlike the string flags
        /// around them.
        /// </summary>
        public bool alertMe { get; set; }
        public bool alertFamily { get; set; }

    }
}
