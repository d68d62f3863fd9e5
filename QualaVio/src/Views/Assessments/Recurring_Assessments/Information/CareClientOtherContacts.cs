namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    /// <summary>
    /// An other contact of the client (payor, family, agency) with the address picked for it;
    /// kept in DBHelper's CareClientAddresses while the Demographics form is open.
    /// </summary>
    public class CareClientOtherContacts
    {
        public string ContactType { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string PhoneCode { get; set; }
        public string Phone { get; set; }
        public string FaxCode { get; set; }
        public string Fax { get; set; }
        public string Emailid { get; set; }
        public string IsPayor { get; set; }
        public string AddressType { get; set; }
        public string CareType { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
