/*
 * Holds one certificate record as five strings: certification, status, url, expiry date and id.
 */
namespace QualaVio.Models.Response
{
    public class CG_GetCertificates
    {
        public string certification { get; set; }
        public string status { get; set; }
        public string url { get; set; }
        public string expiredDate { get; set; }
        public string id { get; set; }
    }
}
