/*
 * Shapes a response carrying advance directive records: AdvanceDirectiveData wraps a status code,
 * a message and an array of GetAdvanceDirList entries. Each entry holds client identity strings
 * and five independent arrays, for signatures, document names, answers, representatives and agency
 * addresses, so one record fans out into five collections.
 */
namespace QualaVio.Models.Response
{
    public class AdvanceDirectiveData
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetAdvanceDirList[] list { get; set; }
    }

    public class GetAdvanceDirList
    {
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string DateOfAdmission { get; set; }
        public string dOB { get; set; }
        public string ClientLocationID { get; set; }
        public string LogoImage { get; set; }
        public string HaveADesignatedRepresentative { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetDocsList[] dacs { get; set; }
        /// <summary>
        /// The element type has a property with this same name, so a path such as
        /// record.AnswerForAdvanceDirective[0].AnswerForAdvanceDirective reaches one answer string.
        /// </summary>
        public GetAnswersList[] AnswerForAdvanceDirective { get; set; }
        public GetRepresentativeList[] clientRepresentative { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
    }

    public class GetRepresentativeList
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string EmailId { get; set; }
        public string Family { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobilePhone { get; set; }
        public string PostalCode { get; set; }
        public string State { get; set; }
        /// <summary>
        /// FinancialPOA and HealthPOA are strings, not bools, so any flag meaning is left to the
        /// code that reads them.
        /// </summary>
        public string FinancialPOA { get; set; }
        public string HealthPOA { get; set; }
    }

    public class GetDocsList
    {
        public string DocName { get; set; }
    }

    public class GetAnswersList
    {
        public string AnswerForAdvanceDirective { get; set; }
        public string LocationOfDocument { get; set; }
    }
}
