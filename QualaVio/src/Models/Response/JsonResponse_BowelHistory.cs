/*
 * Wraps a code and message around an array of past bowel-program entries, each tagged with a
 * client id, a creator and a creation time, all stored as text.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_BowelHistory
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastBowelMonitoringList[] list { get; set; }
    }

    public class PastBowelMonitoringList
    {
        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }
        public string DoesRequiredBowelProgram { get; set; }
        public string BowelProgramPerformBy { get; set; }
    }
}
