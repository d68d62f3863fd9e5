namespace QualaVio.Models.Response
{
    /// <summary>
    /// Reply of FeedbackWS/getFeedbackForNotesApp: the user's past feedback.
    /// </summary>
    public class Res_GetPastFeedback
    {
        public string responseCode { get; set; }
        public Res_PastFeedback[] dataList { get; set; }
    }
}
