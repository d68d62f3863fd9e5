/*
 * Holds a client's email, home phone and address lines with city, state and country, all as
 * strings.
 */
namespace QualaVio.Models.Response
{
    public class ClientsInfo_Address
    {
        public string EmailId { get; set; }
        public string HomePhone { get; set; }
        public string Address { get; set; }
        public string AddressLine { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
    }
}
