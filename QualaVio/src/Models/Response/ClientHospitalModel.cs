/*
 * Wraps a response code and message around an array of JsonClientHospitalModel entries from
 * QualaVio.Models.Responses.
 */
using QualaVio.Models.Responses;

namespace QualaVio.Models.Response
{
    public class ClientHospitalModel
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public JsonClientHospitalModel[] referralList { get; set; }
    }
}
