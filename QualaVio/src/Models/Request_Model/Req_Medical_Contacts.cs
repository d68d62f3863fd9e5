/*
 * Holds one physician contact for a client: name, two address lines, city, state, country, zip
 * code, office phone and fax, the nurse id and a contactId.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_Medical_Contacts
    {
        public string phySicianName { get; set; }
        public string careClientUUID { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string zipCode { get; set; }
        public string officePhone { get; set; }
        public string physicianFax { get; set; }
        public string state { get; set; }
        public string nurseUUID { get; set; }

        public string contactId { get; set; }

    }
}
