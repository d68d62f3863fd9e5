/*
 * Holds an employeeList array of SkilledVisitNurseName entries, each with first-name, last-name
 * and UUID strings; the array is null until assigned.
 */
namespace QualaVio.Models.Response
{
    public class Response_NurseNames
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public SkilledVisitNurseName[] employeeList { get; set; }
    }

    public class SkilledVisitNurseName
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UUID { get; set; }
    }
}
