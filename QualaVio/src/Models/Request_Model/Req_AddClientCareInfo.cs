/*
 * Describes an update to a client's health care links: the sender, the client, whether a primary
 * physician is set, and arrays of physician and hospital referral ids.
 */
namespace QualaVio.Models.Request_Model
{
    public class ReqUpdateClientHealthCareInfo
    {
        public string loginUUID { get; set; }
        public string uuid { get; set; }
        public bool primary { get; set; }
        public string primaryPhysicanUUID { get; set; }
        public ReqPhysiciansData[] physicianList { get; set; }
        public ReqHospitalsData[] hospitalList { get; set; }
    }
    public class ReqPhysiciansData
    {
        public string referralUUID { get; set; }
    }
    public class ReqHospitalsData
    {
        public string referralUUID { get; set; }
    }
}
