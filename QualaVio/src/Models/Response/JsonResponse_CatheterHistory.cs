/*
 * Wraps a code and message around an array of past catheter entries; IsRequireCatheter is text
 * rather than bool, so compare its string value.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_CatheterHistory
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastCatheterCareList[] list { get; set; }

    }

    public class PastCatheterCareList
    {
        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        public string IsRequireCatheter { get; set; }

        public string CatheterType { get; set; }

    }
}
