using QualaVio.Data;

namespace QualaVio.Utils
{
    /// <summary>
    /// Service addresses for the clock-in page and the client hospital list. url is the base
    /// (with its trailing slash) that ClientHospitalUrl is joined onto; checkIn and
    /// getEmployeeCheckInStatus are whole addresses.
    /// </summary>
    public static class WebService
    {
        public const string url = Constants.baseUrlProduction;

        public const string ClientHospitalUrl = Constants.getClientsReferralInfo;

        public const string checkIn = Constants.baseUrlProduction + Constants.wsClockInOut;

        public const string getEmployeeCheckInStatus = Constants.baseUrlProduction + Constants.getClockStatus;
    }
}
