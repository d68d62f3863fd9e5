/*
 * Reports a clock-in state as strings for the check-in id, the in and out times and a
 * caregiver-sign flag, plus an array of service task rows.
 */
namespace QualaVio.Models.Response
{
    public class ResponseGetClockInOutStatus
    {
        /// <summary>
        /// ResponseCode and ResponseMessage start with capitals, unlike the other responses here,
        /// which matters to any case-sensitive, name-based binding.
        /// </summary>
        public string ResponseCode { get; set; }

        public string ResponseMessage { get; set; }

        public string checkOutTime { get; set; }

        public string checkInTime { get; set; }

        public string checkInId { get; set; }

        public string isCaregiverSign { get; set; }

        public ClockInTaskModel[] servicesListBOList { get; set; }
    }

    public class ClockInTaskModel
    {
        public string questions { get; set; }

        public string queId { get; set; }

        public string type { get; set; }

        public string createdOn { get; set; }

        public string subCatId { get; set; }

        public string subCategory { get; set; }

        public string activityName { get; set; }

        public string activityStatus { get; set; }

        public string PRN { get; set; }

    }
}
