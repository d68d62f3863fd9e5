/*
 * Holds a client's name, birth date and logo image string, together with arrays of signatures and
 * agency addresses.
 */
namespace QualaVio.Models.Response
{
    /// <summary>
    /// One client's Appendix L report entry.
    /// </summary>
    public class GetApendixL_List
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DOB { get; set; }
        public string LogoImage { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }
}
