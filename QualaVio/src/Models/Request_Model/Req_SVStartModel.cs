/*
 * Request model for starting a visit; every field is a string, including the date and the
 * yes/no-style answers, so any formatting is left to whoever fills it.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_SVStartModel
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string typeOfVisit { get; set; }
        public string dateOfVisit { get; set; }
        public string reasonForTriggerdVisit { get; set; }
        public string nurseName { get; set; }
        public string isCareGiverPresent { get; set; }
        public string careGiverName { get; set; }
        public string hasClientInformationChange { get; set; }
        public string appointmentId { get; set; }
    }
}
