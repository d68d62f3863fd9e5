/*
 * Holds a diagnosis and medication review for a client visit: whether diagnoses or medications
 * changed, whether the lists were updated, and notes.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_DXMedReview
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string anyNewDiagnoses { get; set; }
        public string anyChangeToMedication { get; set; }
        public string dXListUpdated { get; set; }
        public string medicationProfileUpdated { get; set; }
        public string notes { get; set; }
        public string appointmentId { get; set; }
    }
}
