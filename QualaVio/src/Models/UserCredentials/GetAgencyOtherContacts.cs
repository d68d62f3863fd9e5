/*
 * Holds an agency contact's first and last name, relationship and mobile phone.
 */
namespace QualaVio.Models.UserCredentials
{
    public class GetAgencyOtherContacts
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string RelationShip { get; set; }
        public string MobilePhone { get; set; }
    }
}
