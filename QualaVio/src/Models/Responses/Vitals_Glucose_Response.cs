/*
 * Wraps a status code, a message and an array of glucose records. Each record holds diabetic and
 * diagnosis strings, the current reading, a normal value, a schedule, alert thresholds, a refusal
 * with its reason, two alert switches and two arrays of one-string entries.
 */
namespace QualaVio.Models.Responses
{
    public class Vitals_Glucose_Response
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GlucoseList[] list { get; set; }
    }

    public class GlucoseList
    {
        public string nurseUuid { get; set; }
        public string careClientUuid { get; set; }
        public string isCorrespondingDiagnosis { get; set; }
        public string firstCorrespondingDiagnosis { get; set; }
        public string secondCorrespondingDiagnosis { get; set; }
        public string notes { get; set; }
        public string jwtToken { get; set; }
        public string diabetesType { get; set; }
        public string refused { get; set; }

        /// <summary>
        /// This array and testingPerform are null until assigned, and their element types are the
        /// nested classes declared just below.
        /// </summary>
        public Managed[] managedBy { get; set; }


        public TestPerform[] testingPerform { get; set; }


        /// <summary>
        /// The class is nested inside GlucoseList, so code outside the class names it
        /// GlucoseList.Managed; the same holds for TestPerform.
        /// </summary>
        public class Managed
        {
            public string manage { get; set; }
        }


        public class TestPerform
        {
            public string testingPerformBy { get; set; }
        }



        /// <summary>
        /// The two thresholds are strings and must be parsed before comparison with
        /// currentGlucoseReading.
        /// </summary>
        public string createAlertWhenBloodSugarDia { get; set; }
        public string clientDiabetic { get; set; }
        public string currentGlucoseReading { get; set; }
        public string createAlertWhenBloodSugarSys { get; set; }
        public string glucoseMonitoringSchedule { get; set; }
        public string splitShift { get; set; }
        public string refusedReason { get; set; }
        public string normalGlucose { get; set; }
        public bool alertMe { get; set; }
        public bool alertFamily { get; set; }
    }
}
