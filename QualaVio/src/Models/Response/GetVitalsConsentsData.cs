/*
 * Describes a response listing per-client vitals consent records. Each record holds identity text
 * and a logo, plus arrays of vital sign data, photos, signatures and agency address; as in the
 * other response wrappers, any of these arrays stays null when never assigned.
 */
namespace QualaVio.Models.Response
{
    public class GetVitalsConsentsData
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetVitalsConsentsList[] list { get; set; }
    }
    public class GetVitalsConsentsList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string dOB { get; set; }
        public string ClientLocationID { get; set; }
        public string LogoImage { get; set; }
        public GetVitalsSignList[] vitalSignData { get; set; }
        public GetPhotoListData[] photoList { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }
}
