/*
 * Holds a referring or referred physician, with the name both combined and split, plus company,
 * phone and a full postal address.
 */
namespace QualaVio.Models.Response
{
    /// <summary>
    /// A physician the client was referred by or to (referralList, aboutReferrals).
    /// </summary>
    public class ClientAboutReferrals
    {
        public string UUID { get; set; }
        /// <summary>
        /// Newtonsoft matches keys to names case-insensitively when reading, so the mixed Pascal
        /// and camel casing still binds either form.
        /// </summary>
        public string PhysicianUUID { get; set; }
        public string physicianName { get; set; }
        public string physicianFirstName { get; set; }
        public string physicianLastName { get; set; }
        public string CompanyName { get; set; }
        public string PhoneNo { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Zip { get; set; }
    }
}
