/*
 * Holds one emergency contact's name, phones, email and postal details.
 */
namespace QualaVio.Models.Response
{
    public class GetEmergencyContactList
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// The family field and both power-of-attorney fields are strings, not bools, so their
        /// values pass through exactly as the service sends them.
        /// </summary>
        public string Family { get; set; }
        public string FinancialPOA { get; set; }
        public string HealthPOA { get; set; }
        public string MobilePhone { get; set; }
        public string OtherPhone { get; set; }
        public string EmailId { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
    }
}
