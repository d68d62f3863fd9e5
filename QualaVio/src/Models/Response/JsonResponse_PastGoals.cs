/*
 * Wraps a code and message around an array of past goal entries, each holding a client id,
 * creator, creation time and one goals string.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_PastGoals
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastGoalsList[] list { get; set; }

    }

    public class PastGoalsList
    {

        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        public string Goals { get; set; }

    }
}
