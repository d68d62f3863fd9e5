/*
 * Wraps a code and message around approved-shift records. Each record holds shift and employee
 * ids, appointment dates, check-in and check-out dates and times, contact details, a care plan
 * name and a signature URL. It also holds an array of tasks for that shift.
 */
namespace QualaVio.Models.Response
{
    public class ResponseClient_ShiftApproved
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public ResponseDataList[] list { get; set; }

    }

    public class ResponseDataList
    {
        public string ShiftId { get; set; }
        public string Id { get; set; }

        public string EmployeeId { get; set; }

        public string StartAppointmentDate { get; set; }


        public string EndAppointmentDate { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MobileNumber { get; set; }

        public string HomePhone { get; set; }

        /// <summary>
        /// Check-in and check-out times and dates arrive as four separate strings, so the caller
        /// must combine each date with its time to get a moment, and so a duration.
        /// </summary>
        public string CheckInTime { get; set; }

        public string CheckOutTime { get; set; }

        public string CheckInDate { get; set; }

        public string CheckOutDate { get; set; }

        public string CallTypeId { get; set; }

        public string CarePlanName { get; set; }
        public string nurseSignatureUrl { get; set; }

        public ResponseTaskList[] taskList { get; set; }

    }

    public class ResponseTaskList
    {
        public string ActivityName { get; set; }

        public string AppointmentId { get; set; }

        public string CreatedOn { get; set; }

        public string ActivityReason { get; set; }

        public string ActivityStatus { get; set; }

        public string ServiceActivityId { get; set; }

        public string SubCategoryQuestion { get; set; }
    }
}
