/*
 * Holds the data for one visit entry as a flat set of settable properties with no behavior of its
 * own. Dates, times, coordinates, task counts and most yes/no flags are kept as strings, so
 * callers must parse them before comparing or computing with them. isMedicaid and
 * assessorShiftComplete are the only bool properties. Task and care plan details are carried as
 * arrays of Json_GetCarePlan and Json_GetCarePlanType.
 */
using QualaVio.Models.Response;
namespace QualaVio.Models.OtherModels
{
    public class HomeStatusListModel
    {
        public string clientLocation { get; set; }
        public string clientRate { get; set; }
        public string recurrence { get; set; }
        public string status { get; set; }
        public string cancelBy { get; set; }
        public string careClientName { get; set; }
        public string clientDOB { get; set; }
        public bool isMedicaid { get; set; }
        public string appointmentId { get; set; }
        public string clientIdentifier { get; set; }
        public string imgUrl { get; set; }
        public string careClientHomePhone { get; set; }
        public string careClientMobilePhone { get; set; }
        public string notifyStatus { get; set; }
        /// <summary>
        /// This flag is held as a string rather than a bool, so any check against it depends on the
        /// exact text stored.
        /// </summary>
        public string isInvoiceCreate { get; set; }
        public string bookId { get; set; }
        public string fromDate { get; set; }
        public string toDate { get; set; }
        public string startTime { get; set; }
        public string endTime { get; set; }
        public string uuid { get; set; }
        public string shiftId { get; set; }
        public string address { get; set; }
        public string clientName { get; set; }
        public string agencyContactNo { get; set; }
        public string loginUUID { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string caregiverUUID { get; set; }
        public string cgAckTime { get; set; }
        public string caregiverImageUrl { get; set; }
        public string caregiverName { get; set; }
        /// <summary>
        /// Both counts are strings, so a progress figure such as 3 of 5 needs both values parsed to
        /// numbers first.
        /// </summary>
        public string totalTask { get; set; }
        public string completeTask { get; set; }
        public string isFacility { get; set; }
        public string facilityShiftId { get; set; }
        public string facilityUUID { get; set; }
        public string patientDeviceToken { get; set; }
        public string patientDeviceType { get; set; }
        public string userType { get; set; }
        public string clockInOutStatus { get; set; }
        public string carePlanNotes { get; set; }
        public string checkInTime { get; set; }
        public string checkOutTime { get; set; }
        public string visitType { get; set; }
        public bool assessorShiftComplete { get; set; }
       /// <summary>
       /// The element type comes from the QualaVio.Models.Response namespace imported at the top;
       /// the array stays null until something assigns it.
       /// </summary>
       public Json_GetCarePlan[] taskList { get; set; }
        public string isEmployee { get; set; }
        public string employeeUUID { get; set; }
        public string employeeName { get; set; }
        public string employeeImageUrl { get; set; }
        public string notes { get; set; }
        public Json_GetCarePlanType[] carePlanList { get; set;}

        
    }
    /// <summary>
    /// Minimal type carrying only a care plan's name, used as the element type of carePlanList.
    /// </summary>
    public class Json_GetCarePlanType
    {
        public string CarePlanName { get; set; }
    }
}
