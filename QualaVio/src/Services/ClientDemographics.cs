using QualaVio.Models.Responses;

namespace QualaVio.Services
{
    /// <summary>
    /// The client's primary physician, other physicians and hospitals as the Demographics
    /// referrals section shows them.
    /// </summary>
    public class ClientDemographics
    {
        public string primaryPhysicanUUID { get; set; }
        public string physicianName { get; set; }
        public string physicianOfficePhone { get; set; }
        public string physicianAddressLine1 { get; set; }
        public JsonClientOtherPhysiciansModel[] physicianList { get; set; }
        public JsonClientHospitalModel[] hospitalList { get; set; }
    }
}
