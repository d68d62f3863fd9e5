namespace QualaVio.Utils.Models
{
    /// <summary>
    /// One referrer (client, caregiver or referral individual) offered on the Add Prospect page.
    /// </summary>
    public class JsonResponseGet_RfrSources
    {
        public string uuid { get; set; }
        public string referralUUID { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
    }
}
