/*
 * Carries a code, a message and an array of services, each with an id, a name and an isSelected
 * flag that defaults to false.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponseClientServices
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public ServicesOffered_Model[] list { get; set; }

    }

    public class ServicesOffered_Model
    {
        public string Id { get; set; }
        public string Services { get; set; }
        public bool isSelected { get; set; }
    }
}
