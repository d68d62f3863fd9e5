/*
 * Holds four string fields; isConnectedWithAnyAgency is text, not bool, so compare it as a string.
 */
namespace QualaVio.Models.Response
{
    public class JsonAddEmailAddress_Res
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public string oldMobileNo { get; set; }
        public string isConnectedWithAnyAgency { get; set; }
    }
}
