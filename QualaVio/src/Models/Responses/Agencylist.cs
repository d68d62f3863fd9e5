namespace QualaVio.Models.Responses
{
    /// <summary>
    /// One agency the employee is connected to, from Employees/getEmployeeConnectAgencyList
    /// (employeeList) and CaregiverContactInformation/getConnectedAgencyContactNo (list).
    /// </summary>
    public class Agencylist
    {
        public string companyName { get; set; }
        public string imageUrl { get; set; }
        public string clientId { get; set; }
        public string employeeUid { get; set; }
        public string clientIdentifier { get; set; }
        public string employeeIdentifier { get; set; }
        public QualaVio.Views.Chats.AgencyContactList[] contactList { get; set; }
    }
}
