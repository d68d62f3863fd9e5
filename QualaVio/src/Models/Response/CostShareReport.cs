/*
 * Describes a response whose list holds per-client cost share records. Each record pairs client
 * identity and medicaidNo with a ClientResponsibility string, and carries signature, payer and
 * agency address arrays; amounts stay text, so any arithmetic needs parsing first.
 */
namespace QualaVio.Models.Response
{
    public class CostShareReport
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }
        public GetCostShareList[] list { get; set; }
    }

    public class GetCostShareList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string dOB { get; set; }
        public string ClientLocationID { get; set; }
        public string LogoImage { get; set; }
        public string medicaidNo { get; set; }
        public string ClientResponsibility { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetPayerList[] payer { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }


}
