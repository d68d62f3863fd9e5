/*
 * Holds the usual status pair and a list array of GetServiceRecordsList items, null until
 * assigned.
 */
namespace QualaVio.Models.Response
{
    public class ServiceRecords_Response
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetServiceRecordsList[] list { get; set; }
    }
}
