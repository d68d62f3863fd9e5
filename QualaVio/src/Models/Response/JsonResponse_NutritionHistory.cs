/*
 * Wraps a code and message around an array of past nutrition entries, each with a client id,
 * creator, creation time and three free-text fields for feeding, supplements and needs.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_NutritionHistory
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastNutritionsList[] list { get; set; }

    }

    public class PastNutritionsList
    {

        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        public string TubeFeedingSchedule { get; set; }

        public string SupplementsTaken { get; set; }

        public string NutritionNeeds { get; set; }

    }
}
