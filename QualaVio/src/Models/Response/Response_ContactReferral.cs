/*
 * Carries a code, a message and an array of ClientAboutReferrals, which is null if never set.
 */
namespace QualaVio.Models.Response
{
    public class Response_ContactReferral
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public ClientAboutReferrals[] referralList { get; set; }
    }
}
