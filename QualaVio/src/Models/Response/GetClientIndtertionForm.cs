/*
 * Describes a response whose list holds full client intake records, with GetClientInfoFOrm as the
 * wrapper and CareClientInfoForm as the record. Each record flattens demographics, contact
 * numbers, referral and admission dates, case management office details, and medicaid and billing
 * fields into strings. It also nests payer, advance directive, agency and contact arrays, each
 * null unless assigned.
 */
using QualaVio.Models.UserCredentials;

namespace QualaVio.Models.Response
{
    public class GetClientInfoFOrm
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public CareClientInfoForm[] list { get; set; }

    }

    /// <summary>
    /// Every date here (dOB, dateOfReferral, dateOfAdmission, dateOfDischarge, fromDate, toDate)
    /// and every numeric value, such as age or costShareAmount, is a string, so format checks and
    /// parsing belong to the code that reads it.
    /// </summary>
    public class CareClientInfoForm
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string dOB { get; set; }
        public string gender { get; set; }
        public string logoImage { get; set; }
        public string maritalStatus { get; set; }
        public string address { get; set; }
        public string addressline1 { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string postalCode { get; set; }
        public string homePhone { get; set; }
        public string mobileNumber { get; set; }
        public string uuid { get; set; }
        /// <summary>
        /// Despite its name, payerIdList holds PayerSources entries that carry only a PayerName and
        /// no id.
        /// </summary>
        public PayerSources[] payerIdList { get; set; }
        public string privateInsurance { get; set; }
        public string transportationProvider { get; set; }
        public string clientSSN { get; set; }
        public string externalCaseManagerName { get; set; }
        public string loginUUID { get; set; }
        public string homePhoneType { get; set; }
        public string agencyProspect { get; set; }
        public string agencyProvided { get; set; }
        public string dateOfReferral { get; set; }
        public string dateOfInitialContact { get; set; }
        public string dateOfAdmission { get; set; }
        public string dateOfDischarge { get; set; }
        public string age { get; set; }
        public string race { get; set; }
        public string medicallyFrail { get; set; }
        public string caseManagementOffice { get; set; }
        public string externalCaseManagerFaxNo { get; set; }
        public string externalCaseManagerPhoneNo { get; set; }
        public string caseManagementCompanyAddressLine1 { get; set; }
        public string caseManagementCompanyAddressLine2 { get; set; }
        public string caseManagementCompanyCity { get; set; }
        public string caseManagementCompanyState { get; set; }
        public string caseManagementCompanyZip { get; set; }
        public string caseManagementCompanyCountry { get; set; }
        public string medicaidNumber { get; set; }
        public string medicaidProgram { get; set; }
        public string costShareAmount { get; set; }
        public string billingPriorAuth { get; set; }
        public string fromDate { get; set; }
        public string toDate { get; set; }
        /// <summary>
        /// Each advance directive entry holds only a document name, in DocName.
        /// </summary>
        public AdvDirectiveForClientInfo[] advanceDirective { get; set; }
        public GetAgencyAddressData[] agencyDetails { get; set; }
        /// <summary>
        /// This inner list is separate from the outer GetClientInfoFOrm.list: it belongs to one
        /// client record and holds GetAgencyOtherContacts entries.
        /// </summary>
        public GetAgencyOtherContacts[] list { get; set; }
    }

    public class AdvDirectiveForClientInfo
    {
        public string DocName { get; set; }
    }

    public class PayerSources
    {
        public string PayerName { get; set; }
    }

    public class GetClientResponsibility
    {

    }
}
