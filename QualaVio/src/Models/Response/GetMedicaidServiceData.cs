/*
 * Describes a response listing per-client service request records, and defines the small row types
 * those records nest, including the seven per-weekday schedule types that
 * ClientRefrigratorModel.cs also uses. A record combines contact details, admission and referral
 * dates, requested service, hours and units per week, billing frequency and payer source, all as
 * strings. It adds arrays of signatures, agency addresses, referral sources, daily schedules, call
 * types, care plan types and service providers.
 */
namespace QualaVio.Models.Response
{
    public class GetMedicaidServiceData
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        /// <summary>
        /// The ssn value sits on the response wrapper, not on a list entry, so a response carries
        /// at most one such value whatever the list length.
        /// </summary>
        public string ssn { get; set; }
        public GetMedicaidServiceList[] list { get; set; }
    }
    /// <summary>
    /// totalHour and totalUnitsPerWeek are separate strings; nothing here ties one to the other, so
    /// code that shows both must compute or check any relation itself.
    /// </summary>
    public class GetMedicaidServiceList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string dOB { get; set; }
        public string ClientLocationID { get; set; }
        public string LogoImage { get; set; }
        public string ClientResponsibility { get; set; }
        public string Address { get; set; }
        public string AddressLine { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string HomePhone { get; set; }
        public string EmailId { get; set; }
        public string MobileNumber { get; set; }
        public string admissionDate { get; set; }
        public string StartOfCase { get; set; }
        public string requestedService { get; set; }
        public string serviceNotes { get; set; }
        public string totalHour { get; set; }
        public string totalUnitsPerWeek { get; set; }
        public string PayerSource { get; set; }
        public string billingFrequency { get; set; }
        public string ServiceType { get; set; }
        /// <summary>
        /// These two permission fields are text, not bool, so their true and false spellings depend
        /// on whatever fills them.
        /// </summary>
        public string DoesClientAllowAideAccessToFunds { get; set; }
        public string DoesClientAllowAideAccessToClientVehicle { get; set; }
        public string contactDate { get; set; }
        public string referralDate { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
        public GetReferralSourseData[] referralSourse { get; set; }
        public GetSundayScheduleData[] SundaySchedule { get; set; }
        public GetMondayScheduleData[] MondaySchedule { get; set; }
        public GetTuesdayScheduleData[] TuesdaySchedule { get; set; }
        public GetWednesdayScheduleData[] WednesdaySchedule { get; set; }
        public GetThursdayScheduleData[] ThursdaySchedule { get; set; }
        public GetFridayScheduleData[] FridaySchedule { get; set; }
        public GetSaturdayScheduleData[] SaturdaySchedule { get; set; }
        public GetCallTypeData[] callType { get; set; }
        public GetCarePlanTypeData[] CarePlanType { get; set; }
        public GetServiceProviders[] serviceProviderList { get; set; }
    }
    /// <summary>
    /// Services is one string per provider, not a list.
    /// </summary>
    public class GetServiceProviders
    {
        public string Id { get; set; }
        public string Services { get; set; }
    }
    /// <summary>
    /// DefaultRates is a string, so a rate such as 18.50 must be parsed before any arithmetic; the
    /// call type is identified both by CallTypeCode and by CallTypeId.
    /// </summary>
    public class GetCallTypeData
    {
        public string CallTypeCode { get; set; }
        public string CallTypeId { get; set; }
        public string DefaultRates { get; set; }
    }
    public class GetCarePlanTypeData
    {
        public string CarePlanName { get; set; }
    }
    /// <summary>
    /// The seven schedule types differ only in their last property, named after the weekday, and
    /// share no base type, so code handling all days must repeat itself per type. A day's entry
    /// holds Hours, VisitType, Times and the day value; for example, one Saturday visit appears as
    /// a single-element SaturdaySchedule array.
    /// </summary>
    public class GetSaturdayScheduleData
    {
        public string Hours { get; set; }
        public string VisitType { get; set; }
        public string Times { get; set; }
        public string Saturday { get; set; }
    }
    public class GetFridayScheduleData
    {
        public string Hours { get; set; }
        public string VisitType { get; set; }
        public string Times { get; set; }
        public string Friday { get; set; }
    }
    public class GetThursdayScheduleData
    {
        public string Hours { get; set; }
        public string VisitType { get; set; }
        public string Times { get; set; }
        public string Thursday { get; set; }
    }
    public class GetWednesdayScheduleData
    {
        public string Hours { get; set; }
        public string VisitType { get; set; }
        public string Times { get; set; }
        public string Wednesday { get; set; }
    }
    public class GetTuesdayScheduleData
    {
        public string Hours { get; set; }
        public string VisitType { get; set; }
        public string Times { get; set; }
        public string Tuesday { get; set; }
    }
    public class GetMondayScheduleData
    {
        public string Hours { get; set; }
        public string VisitType { get; set; }
        public string Times { get; set; }
        public string Monday { get; set; }
    }
    public class GetSundayScheduleData
    {
        public string Hours { get; set; }
        public string VisitType { get; set; }
        public string Times { get; set; }
        public string Sunday { get; set; }
    }
    /// <summary>
    /// Referral sources carry only first and last names.
    /// </summary>
    public class GetReferralSourseData
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }




}
