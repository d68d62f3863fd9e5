/*
 * Describes a response listing clients with their emergency contacts. Each entry holds identity
 * text, a PrimaryPhysicianUUID string, and arrays for agency address, signature, primary physician
 * and emergency contacts. Its EmergencyContact array uses GetEmergencyContactList, a different
 * type from GetEmergencyContactData in ClientRefrigratorModel.cs.
 */
namespace QualaVio.Models.Response
{
    public class EmergencyContact_Model
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetEmergencyContactsList[] list { get; set; }
    }

    public class GetEmergencyContactsList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string DOB { get; set; }
        public string PrimaryPhysicianUUID { get; set; }
        public string LogoImage { get; set; }
        public string MobilePhone { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetPrimaryPhysicianList[] primaryPhysician { get; set; }
        public GetEmergencyContactList[] EmergencyContact { get; set; }

    }
}
