/*
 * Carries a code, a message and an array of categories, each with a topic name, an id and an image
 * link string.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_GetVideoCategories
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public JsonResponse_CategoryList[] list { get; set; }
    }

    public class JsonResponse_CategoryList
    {
        public string topicName { get; set; }
        public string id { get; set; }
        public string imgLink { get; set; }
    }
}
