/*
 * Response models for the DX review call: a response code and message as strings with an array of
 * review records, whose yes/no-style answers are also strings, and a status-only response with the
 * same code and message but no data.
 */
namespace QualaVio.Models.Request_Model
{
    public class Response_DXReview
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        /// <summary>
        /// Null when the response carries no list.
        /// </summary>
        public GetDXReviewList[] dataList { get; set; }
    }

    public class GetDXReviewList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string anyNewDiagnoses { get; set; }
        public string anyChangeToMedication { get; set; }
        public string dXListUpdated { get; set; }
        public string medicationProfileUpdated { get; set; }
        public string notes { get; set; }
    }
    /// <summary>
    /// Carries only the code and message, for calls that return no data.
    /// </summary>
    public class Response_Status
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
    }

}
