/*
 * Shapes a response made of a status code, a message and an array of admission form records.
 * AdmissionForm_Model wraps the records. Each AdmissionForm carries the client's name, dates, two
 * image strings and a run of text answers, plus nested arrays of signatures and agency addresses.
 * Every scalar is a string, so dates and answers arrive unparsed.
 */
namespace QualaVio.Models.Response
{
    public class AdmissionForm_Model
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        /// <summary>
        /// This array is null until assigned, so a reader must check it before iterating.
        /// </summary>
        public AdmissionForm[] list { get; set; }
    }

    public class AdmissionForm
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DOB { get; set; }
        public string DateOfAdmission { get; set; }
        public string LogoImage { get; set; }
        /// <summary>
        /// The element type is declared elsewhere, and the array stays null when nothing sets it.
        /// </summary>
        public GetSignatureListData[] signature { get; set; }
        public string ClientGeneralAppearance { get; set; }
        public string StartOfCase { get; set; }
        public string ClientAdequate { get; set; }
        public string ServiceType { get; set; }
        public string GeneralAppearance { get; set; }
        public string ClientAppropriateDecisions { get; set; }
        public string ClientReceiveNursingCare { get; set; }
        public string ProviderAssessmentCompletedByRn { get; set; }
        public string PlanOfCareDiscussesWithClient { get; set; }
        public string ScheduleDisscuseWithClient { get; set; }
        public string FollowUp62Days { get; set; }
        public string ClientContactNumberForProvider { get; set; }
        public string ClientUnderstaningFrequencyServices { get; set; }
        public string ClientConsentFormSigned { get; set; }
        public string ClientPicture { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }
}
