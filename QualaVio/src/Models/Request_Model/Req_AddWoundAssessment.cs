/*
 * Groups a client's wound assessment for one appointment. It holds an array of wound entries, each
 * pairing an assessment id with a disease id and value, and an array of wound instructions with
 * notes. Both arrays are null until set.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_AddWoundAssessment
    {
        
        public WoundModelList[] list { get; set; }
        public WoundInstructionsModel[] woundInstructionList { get; set; }
        public string loginUUID { get; set; }
        public string careClientUUID { get; set; }
        public string appointmentId { get; set; }
        
}
public class WoundModelList
{
        public string woundAssessmentId { get; set; }
        public string woundDiseaseValue { get; set; }
        public string woundDiseaseId { get; set; }
    }
    public class WoundInstructionsModel
    {
        public string woundInstructionId { get; set; }
        public string notes { get; set; }
    }
}
