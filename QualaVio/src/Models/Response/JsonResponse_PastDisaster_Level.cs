/*
 * Wraps a code and message around an array of past entries, each pairing a client id, creator and
 * creation time with one disaster-level string.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_PastDisaster_Level
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastDisaterList[] list { get; set; }

    }
    public class PastDisaterList
    {
        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        public string ClientsDisasterLevel { get; set; }

    }
}
