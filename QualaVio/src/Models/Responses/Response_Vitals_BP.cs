/*
 * Wraps a status code, a message and an array of blood pressure records. Each record holds
 * systolic and diastolic readings, schedule and split-shift strings, reading specifics for
 * position and arm, DX strings, a refusal with its reason, two alert switches and four alert
 * threshold strings.
 */
namespace QualaVio.Models.Responses
{
    public class Response_Vitals_BP
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public VitalsBPList[] list { get; set; }
    }

    public class VitalsBPList
    {
        public string jwtToken { get; set; }
        public string nurseUuid { get; set; }
        public string notes { get; set; }
        public string splitShiftMonitoring { get; set; }
        public string bpmonitoringSchedule { get; set; }
        public string secondCorrespondingDXForBP { get; set; }
        public string careClientUuid { get; set; }
        public string createAlertAtBPDia { get; set; }
        public string createAlertAtBPSys { get; set; }
        public string firstCorrespondingDXForBP { get; set; }
        public string readingSpecifics { get; set; }
        public string noCorrespondingDXForBP { get; set; }
        public string abnormalTye { get; set; }
        public string bpreadingDia { get; set; }
        public string bpreadingSys { get; set; }
        public string refused { get; set; }
        public string PositionReadingSpecifics { get; set; }
        public string ArmReadingSpecifics { get; set; }
         /// <summary>
         /// These are bools that default to false, while refused below stays a string.
         /// </summary>
         public bool alertMe { get; set; }
        public bool alertFamily { get; set; }


        public string refusedReason { get; set; }
        /// <summary>
        /// All four createAlertAtBP strings must be parsed before any comparison with bpreadingSys
        /// or bpreadingDia.
        /// </summary>
        public string createAlertAtBPSysLower { get; set; }
        public string createAlertAtBPDiaHigher { get; set; }
    }
}
