/*
 * Holds a response code and message with an array of summary rows. Every count and hour field in a
 * row is a string, so totals or comparisons need parsing first.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponseSummary
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public SummaryList[] dataList { get; set; }

    }

    public class SummaryList
    {
        public string openShiftCount { get; set; }

        public string upcomingShiftCount { get; set; }

        public string unreadMessageCount { get; set; }
        public string newRemindersCount { get; set; }
        public string scheduleHour { get; set; }
        public string actualHour { get; set; }
        public string activeCaregiverCount { get; set; }
        public string activeClientCount { get; set; }
        public string activeProspect { get; set; }
    }
}
