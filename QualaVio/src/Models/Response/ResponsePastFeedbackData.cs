/*
 * Has no data members; its public constructor takes no arguments and does nothing.
 */
namespace QualaVio.Models.Response
{
    public class ResponsePastFeedbackData
    {
        public ResponsePastFeedbackData()
        {
        }
    }
}
