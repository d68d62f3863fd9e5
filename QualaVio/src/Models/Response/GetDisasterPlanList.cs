/*
 * Describes a response listing per-client disaster plan records: identity text, disaster level,
 * hospital preference, living situation, dwelling type and household size, plus signature and
 * agency address arrays. GetDisasterPlanListData is nested inside GetDisasterPlanList, so code
 * outside the class must name it GetDisasterPlanList.GetDisasterPlanListData. TotalInHousehold is
 * a string, not a number.
 */
namespace QualaVio.Models.Response
{
    public class GetDisasterPlanList
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetDisasterPlanListData[] list { get; set; }
        public class GetDisasterPlanListData
        {
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public string dOB { get; set; }
            public string ClientLocationID { get; set; }
            public string LogoImage { get; set; }
            public string ClientsDisasterLevel { get; set; }
            public string HospitalPreference { get; set; }
            public string clientLivingSituation { get; set; }
            public string DwellingType { get; set; }
            public string TotalInHousehold { get; set; }
            public GetSignatureListData[] signature { get; set; }
            public GetAgencyAddressData[] agencyAddress { get; set; }
        }
    }
}
