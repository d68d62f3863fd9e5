/*
 * A flat response with no nested arrays: a status pair followed by profile, address and session
 * fields. emailStatus, isMailVerified and isConnectedWithAnyAgency are strings, while
 * profileAccess is a bool that reads false when not set.
 */
namespace QualaVio.Models.Response
{
    public class Response_MobileOTP
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }

        public string imgURL { get; set; }
        public string emailStatus { get; set; }
        public string email { get; set; }
        public string uuid { get; set; }
        /// <summary>
        /// Holds the token as a plain string; nothing in this type parses, checks or expires it.
        /// </summary>
        public string jwtToken { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string isMailVerified { get; set; }
        public string isConnectedWithAnyAgency { get; set; }
        public string address { get; set; }
        public string addressLine { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string postalCode { get; set; }
        public bool profileAccess { get; set; }
        public string EmployeeUniqueId { get; set; }
    }
}
