/*
 * Carries one ambulation evaluation for a client and appointment: the nurse and caregiver
 * evaluation ids, plus text answers for transfers, walking, repositioning, cueing and ROM, ERS or
 * phone placement, and notes.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_Ambulation
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string appointmentId { get; set; }
        public string caregiverEvaluationId { get; set; }
        public string transfers { get; set; }
        public string walking { get; set; }
        public string repositioning { get; set; }
        public string cueActivityAndRom { get; set; }
        public string placeERSOrPhone { get; set; }
        public string notes { get; set; }
    }
}
