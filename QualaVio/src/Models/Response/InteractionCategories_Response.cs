/*
 * Pairs a response code and message with an array of categories. Each category holds two ids, an
 * incident type and three independent bool flags, and each flag reads false when it is never set.
 */
namespace QualaVio.Models.Response
{
     public class InteractionCategories_Response
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public IteractionCategoryModel[] dataList { get; set; }
    }

    public class IteractionCategoryModel
    {
        public string clientLocationId { get; set; }
        public string id { get; set; }

        public string incidentType { get; set; }

        public bool isCaregiver { get; set; }

        public bool isClient { get; set; }

        public bool isProspect { get; set; }

    }


}
