/*
 * Describes a response listing per-client consent records: identity text, a policy string and a
 * ConsentToHIV string, plus payer, signature and agency address arrays. The consent value is text,
 * not bool, so reading it as yes or no needs a string comparison.
 */
namespace QualaVio.Models.Response
{
    public class GetPersonalConsentsData
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetPersonalList[] list { get; set; }
    }
    public class GetPersonalList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string dOB { get; set; }
        public string ClientLocationID { get; set; }
        public string LogoImage { get; set; }
        public string policy { get; set; }
        public string ConsentToHIV { get; set; }
        public GetPayerList[] payer { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }
}
