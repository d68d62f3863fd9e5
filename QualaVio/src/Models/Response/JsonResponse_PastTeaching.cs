/*
 * Wraps a code and message around past teaching entries. Each entry keeps a client id, creator and
 * creation time plus separate Notes and TeachingList text fields.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_PastTeaching
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastTeachingList[] list { get; set; }

    }

    public class PastTeachingList
    {

        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        public string Notes { get; set; }
        public string TeachingList { get; set; }

    }
}
