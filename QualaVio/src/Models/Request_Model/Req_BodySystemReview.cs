/*
 * Sends a body system review for a client and appointment. It includes an array of ReqBodyList
 * entries, each holding a review id, notes and wound details such as location, level, who treats
 * it and the plan.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_BodySystemReview
    {
        public string responseCode { get; set; }
       	public string responseMessage { get; set; }
        public string careClientUUID { get; set; }
        public string loginUUID { get; set; }
        public string appointmentId { get; set; }
        /// <summary>
        /// An array property, so it is null unless the sender fills it.
        /// </summary>
        public ReqBodyList[] list { get; set; }
        public string nurseUUID { get; set; }
        public string bodyReview { get; set; }
    }
    
    public class ReqBodyList
    {
        public string bodyReviewId { get; set; }
        public string isBodyReview { get; set; }
        public string reviewNotes { get; set; }
        public string doesHaveWound { get; set; }
        public string locationOfWound { get; set; }
        public string decubitisLevel { get; set; }
        public string woundTreatingBy { get; set; }
        public string treatmentPlan { get; set; }
        
    }
}
