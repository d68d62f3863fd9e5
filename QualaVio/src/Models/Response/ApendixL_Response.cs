/*
 * Wraps a status code, a message and an array of GetApendixL_List entries, which are declared
 * elsewhere.
 */
namespace QualaVio.Models.Response
{
    public class ApendixL_Response
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetApendixL_List[] list { get; set; }
    }

   
}
