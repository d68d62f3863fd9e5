namespace QualaVio.Models.Response
{
    /// <summary>
    /// One client's service waivers. The waiver answers come as strings; vehiclwWaiver is spelled
    /// as the report reads it.
    /// </summary>
    public class GetServiceWaiversList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string DOB { get; set; }
        public string LogoImage { get; set; }
        public string fundsWaiver { get; set; }
        public string vehiclwWaiver { get; set; }
        public string mileageWaiver { get; set; }
        public string hoyerLiftWaiver { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }
}
