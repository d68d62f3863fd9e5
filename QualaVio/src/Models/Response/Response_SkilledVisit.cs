/*
 * Wraps a status pair and an array of SkilledVisit summaries. Each summary has six bool flags plus
 * string fields for times, date, nurse and notes. InTime, OutTime and VisitDate are text, so any
 * duration or ordering check must parse them first.
 */
namespace QualaVio.Models.Response
{
    public class Response_SkilledVisit
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public SkilledVisit[] list { get; set; }

    }

    public class SkilledVisit
    {
        public bool CatheterCare {get;set;}
        public string Id { get; set; }
        public string InTime {get;set;}
        public bool IvTheropy {get;set;}
        public bool MedicationMgmt {get;set;}
        public string NurseCompletingVisit {get;set;}
        public bool OstomyCare {get;set;}
        public string OutTime {get;set;}
        public bool TeachingAndTraining {get;set;}
        /// <summary>
        /// A string kept apart from the TeachingAndTraining bool above; setting one does not affect
        /// the other.
        /// </summary>
        public string TeachingAndTrainingProvided {get;set;}
        public string VisitDate {get;set;}
        public bool WoundCare { get; set; }
        public string GeneralNotes { get; set; }
    }
}
