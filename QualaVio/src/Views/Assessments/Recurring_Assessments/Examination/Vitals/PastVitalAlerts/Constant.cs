namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals.PastVitalAlerts
{
    /// <summary>
    /// Base address of the web services. A path starting with "/" joined onto it gives the
    /// "api//Controller/action" form that the other past-alert pages post to.
    /// </summary>
    public class Constant
    {
        public static class Ipaddress
        {
            public static string url = "https://api.example/WebServices-0.0.1-SNAPSHOT/api/";
        }
    }
}
