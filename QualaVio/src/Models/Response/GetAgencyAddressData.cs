namespace QualaVio.Models.Response
{
    /// <summary>
    /// The agency's name, address and logo that the report responses carry in agencyAddress
    /// (agencyDetails in the client info form).
    /// </summary>
    public class GetAgencyAddressData
    {
        public string CompanyName { get; set; }
        public string ContactNo { get; set; }
        public string Address { get; set; }
        public string AddressLine { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string LogoImage { get; set; }
    }
}
