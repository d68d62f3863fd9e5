/*
 * Describes a response listing per-client discharge plan records. Each record holds identity text,
 * an admitionDate, a complaints address, and a transportation name and number. It also has arrays
 * of discharge planning, signature, payer and agency address entries. Here the wrapper is
 * GetDischargePlanData and the record is GetDischargePlanList, the reverse of the naming in
 * GetDisasterPlanList.cs.
 */
namespace QualaVio.Models.Response
{
    public class GetDischargePlanData
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetDischargePlanList[] list { get; set; }

    }
    public class GetDischargePlanList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string dOB { get; set; }
        public string ClientLocationID { get; set; }
        public string LogoImage { get; set; }
        public string admitionDate { get; set; }
        public string AddressForDepartmentOfCommunityHealthForComplaints { get; set; }
        public string TransportationContactNo { get; set; }
        public string TransportationName { get; set; }
        public GetDischargePlanningList[] DischargePlanning { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetPayerList[] payer { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }
}
