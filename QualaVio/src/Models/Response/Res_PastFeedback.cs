namespace QualaVio.Models.Response
{
    /// <summary>
    /// One past feedback: what was reported or suggested, its status, and the agency's reply.
    /// </summary>
    public class Res_PastFeedback
    {
        public string AgencyName { get; set; }
        public string FeedbackStatus { get; set; }
        public string CreatedOn { get; set; }
        public string Issue { get; set; }
        public string Suggest { get; set; }
        public string FeedbackResponse { get; set; }
        public string RepliedOn { get; set; }
        public string attachments { get; set; }
    }
}
