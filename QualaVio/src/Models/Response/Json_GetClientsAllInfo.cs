/*
 * Nests client data three levels deep. The response holds an array of client objects, and each
 * client object holds arrays of addresses, other contacts and plans of care. Each plan of care in
 * turn holds an array of tasks. Any array left unset is null, so a walk from the response down to
 * a task needs a null check at every level.
 */
namespace QualaVio.Models.Response
{
    // this model will take whole data of client and save it. 
    public class Json_GetClientsAllInfo
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public ClientInfo_Obj[] list { get; set; }
    }


    // this class takes whole data like address, her contcats or poc lists and save it.
    public class ClientInfo_Obj
    {
        public ClientsInfo_Address[] addressArray { get; set; }

        public ClientsInfo_Contacts[] OtherContact { get; set; }

        public ClientsInfo_POC[] planOfCare { get; set; }
    }


    /// <summary>
    /// Contacts carry role fields such as Emergency, FinancialPOA, HealthPOA, Payer and Primary as
    /// strings, so checking a role means comparing text, not reading a bool.
    /// </summary>
    public class ClientsInfo_Contacts
    {
        public string Address { get; set; }

        public string CareNewContactUUID { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string EmailId { get; set; }

        public string EmergencyInstruction { get; set; }
        public string Family { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MobilePhone { get; set; }

        public string OtherPhone { get; set; }

        public string PostalCode { get; set; }

        public string RelationShip { get; set; }

        public string State { get; set; }

        public string UUID { get; set; }

        public string WorkPhone { get; set; }
        public string AvailableOnCarePlan { get; set; }

        public string Emergency { get; set; }

        public string FinancialPOA { get; set; }

        public string HealthPOA { get; set; }

        public string Invoice { get; set; }

        public string Payer { get; set; }

        public string Primary { get; set; }

        public string Physician { get; set; }
    }

    public class ClientsInfo_POC
    {
        public string Id { get; set; }

        public string CareClientUUID { get; set; }

        public string CarePlanName { get; set; }

        public ClientsInfo_POC_Taks[] task { get; set; }
    }

    /// <summary>
    /// Each task row repeats eight fields of a Json_GetCarePlan row under the same names, among
    /// them question id, answer, category and sub-category. It has no dates or active flags, so the
    /// two shapes map field by field.
    /// </summary>
    public class ClientsInfo_POC_Taks
    {
        public string queId { get; set; }

        public string answer { get; set; }

        public string PRN { get; set; }

        public string questions { get; set; }

        public string subCategory { get; set; }

        public string subCatId { get; set; }

        public string category { get; set; }

        public string type { get; set; }
    }
}
