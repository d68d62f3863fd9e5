/*
 * Holds a client's disaster plan answers, all as plain strings: disaster level, hospital
 * preference, special needs, equipment company and its phone, and notes.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_Consent_Disaster
    {
        public string careClientUUID { get; set; }
        public string nurseUUId { get; set; }
        public string clientsDisasterLevel { get; set; }
        public string hospitalPreference { get; set; }
        public string specialNeedsOfPatients { get; set; }
        public string equipmentCompany { get; set; }
        public string equipmentCompanyPhoneNo { get; set; }
        public string notes { get; set; }
    }
}
