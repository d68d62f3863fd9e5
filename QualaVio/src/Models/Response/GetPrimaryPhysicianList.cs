/*
 * Holds a primary physician's name, phone and two-line address with city, state and zip.
 */
namespace QualaVio.Models.Response
{
    public class GetPrimaryPhysicianList
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNo { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
