/*
 * Posts care plan answers for a patient and client in one category. Each Req_QuestionList entry
 * gives a question id, its answer, a text value for each weekday and a prn value.
 * Req_CategoryNotes entries attach notes per subcategory.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_CarePlanRequest
    {
        public string patientId { get; set; }
        public string clientId { get; set; }
        public string carePlanType { get; set; }
        public string Notes { get; set; }
        public string catId { get; set; }
        /// <summary>
        /// Both arrays default to null when absent.
        /// </summary>
        public Req_QuestionList[] questionList { get; set; }
        public Req_CategoryNotes[] categoryNotes { get; set; }
    }
    public class Req_QuestionList
    {
        public string questionId { get; set; }
        public string answer { get; set; }      
		public string sunday { get; set; }
		public string monday { get; set; }
		public string tuesday { get; set; }
		public string wednesday { get; set; }
		public string thursday { get; set; }
		public string friday { get; set; }
		public string saturday { get; set; }
		public string prn { get; set; }
    }
    public class Req_CategoryNotes
    {
        public string SubCatId { get; set; }
        public string Notes { get; set; }
    }
}
