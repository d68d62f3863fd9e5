/*
 * Carries a response code and message plus an array of flat shift records. Each record holds ids,
 * rates, appointment dates, a person's name and phones, cancellation fields, call-type and
 * care-plan fields and a care-delivery address, all as strings.
 */
namespace QualaVio.Models.Response
{
    // this model will take whole shift information and save it.
    public class JsonResponseClientShifts
    {

        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public Clients_ShiftsList[] list { get; set; }

    }

    //this model will take shift lists information and save it.
    public class Clients_ShiftsList
    {

        /// <summary>
        /// Rates are kept as strings, so arithmetic on them needs parsing first, and parsing fails
        /// for null or empty text.
        /// </summary>
        public string ClientRate { get; set; }
        public string Status { get; set; }

        public string ShiftId { get; set; }


        public string Id { get; set; }

        public string EmployeeId { get; set; }

        public string BillRate { get; set; }

        public string PayRate { get; set; }

        public string MgmtRatesId { get; set; }

        public string MgmtPayrollId { get; set; }
        /// <summary>
        /// Start and end dates are plain strings with no format enforced here, so ordering them as
        /// text only works if every value uses a sortable layout.
        /// </summary>
        public string StartAppointmentDate { get; set; }


        public string EndAppointmentDate { get; set; }


        public string FirstName { get; set; }


        public string LastName { get; set; }


        public string MobileNumber { get; set; }


        public string HomePhone { get; set; }

        public string Reason { get; set; }

        public string CancelBy { get; set; }


        public string CallTypeId { get; set; }

        public string CallTypeCode { get; set; }

        public string CallTypeDescription { get; set; }

        public string ShiftType { get; set; }

        public string CallType { get; set; }

        public string CarePlanId { get; set; }

        public string CareNotesForFacilityShift { get; set; }

        public string CarePlanName { get; set; }

        public string ImgUrl { get; set; }

        public string CareDeliveryAddress { get; set; }

        public string CareDeliveryState { get; set; }

        public string CareDeliveryZipCode { get; set; }

        public string CareDeliveryCity { get; set; }

        public string CareDeliveryCountry { get; set; }


        public string ClientLocationId { get; set; }

    }

}
