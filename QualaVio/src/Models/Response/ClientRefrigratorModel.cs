/*
 * Describes a response carrying a code, a message and an array of per-client records, each
 * gathering client identity, visit times and many nested contact arrays into one object. Every
 * scalar is a string, so dates such as dOB, admissionDate and appDate, and the totalHour figure,
 * arrive as text and must be parsed by callers. Each array property is null until something
 * assigns it, so code reading a record should treat a null list and an empty list alike.
 */
namespace QualaVio.Models.Response
{
    public class ClientRefrigratorModel
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetClientRefList[] list { get; set; }
    }
    /// <summary>
    /// The per-day schedule arrays reuse the weekday types declared in GetMedicaidServiceData.cs,
    /// so a change to those types changes this record too.
    /// </summary>
    public class GetClientRefList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string dOB { get; set; }
        public string ClientLocationID { get; set; }
        public string LogoImage { get; set; }
        public string admissionDate { get; set; }
        public string totalHour { get; set; }
        public string appDate { get; set; }
        public string scheduleNotes { get; set; }
        public string agencyContactNo { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
        public GetCaseManagerData[] CaseManager { get; set; }
        public GetPharmacyData[] Pharmacy { get; set; }
        public GetHospitalListData[] hospitalList { get; set; }
        public GetEmergencyContactData[] EmergencyContact { get; set; }
        /// <summary>
        /// There is one array per weekday: a client with two Monday visits and none on Sunday would
        /// carry two MondaySchedule entries and a null or empty SundaySchedule.
        /// </summary>
        public GetSundayScheduleData[] SundaySchedule { get; set; }
        public GetMondayScheduleData[] MondaySchedule { get; set; }
        public GetTuesdayScheduleData[] TuesdaySchedule { get; set; }
        public GetWednesdayScheduleData[] WednesdaySchedule { get; set; }
        public GetThursdayScheduleData[] ThursdaySchedule { get; set; }
        public GetFridayScheduleData[] FridaySchedule { get; set; }
        public GetSaturdayScheduleData[] SaturdaySchedule { get; set; }
        public GetPayerList[] payer { get; set; }
        public GetPhysicianDetailList[] PhysicianDetail { get; set; }
    }
    public class GetHospitalListData
    {
        public string HospitalName { get; set; }
        public string Phone { get; set; }
    }

    public class GetPhysicianDetailList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string PhoneNo { get; set; }
    }
    public class GetEmergencyContactData
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MobileNo { get; set; }
    }
    public class GetCaseManagerData
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MobileNo { get; set; }
        public string PhoneNo { get; set; }
    }

    public class GetPharmacyData
    {
        public string PharmacyName { get; set; }
        public string Phone { get; set; }
    }
}
