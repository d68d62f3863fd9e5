/*
 * Carries a code, a message and an array of PastDrVisitsList entries, which is null if never set.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_PastDrVisits
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastDrVisitsList[] list { get; set; }

    }
}
