/*
 * Carries a code, a message and an array of PastPreferencesList entries, which is null if never
 * set.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_PastPreferences
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastPreferencesList[] list { get; set; }

    }

}
