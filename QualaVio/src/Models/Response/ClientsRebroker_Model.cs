/*
 * Describes a response with a code, a message and an array of client rebrokering records. Each
 * record keeps three separate reason strings rather than an array, plus a rebrokering value, a
 * logo, signature entries and agency address entries, and all scalars are text.
 */
namespace QualaVio.Models.Response
{
    public class ClientsRebroker_Model
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetClientRebrokerList[] list { get; set; }

    }
    public class GetClientRebrokerList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string DOB { get; set; }
        public string reasonOne { get; set; }
        public string reasonTwo { get; set; }
        public string reasonThree { get; set; }
        public string rebrokering { get; set; }
        public string LogoImage { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }
}
