/*
 * Wraps a code and message around an array of past wound entries, each with a client id, creator,
 * creation time, wound location, decubitis level, who treats it and the treatment plan.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_WoundHistory
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastWoundList[] list { get; set; }
    }

    public class PastWoundList
    {
        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        public string LocationOfWound { get; set; }

        public string DecubitisLevel { get; set; }

        public string WoundTreatingBy { get; set; }

        public string TreatmentPlan { get; set; }
    }
}
