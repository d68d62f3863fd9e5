/*
 * A flat reminder record with strings for text, status and dates, plus IsEnable, the only bool,
 * which reads false whenever it is not set.
 */
namespace QualaVio.Models.Response
{
    public class JsonTaskReminder
    {
        public string Reminders { get; set; }
        public string Status { get; set; }
        public string userType { get; set; }
        public string CreatedOn { get; set; }
        public string Id { get; set; }
        public string TaskStatus { get; set; }
        public string ButtonText { get; set; }
        public string name { get; set; }
        public bool IsEnable { get; set; }
        public string RemindDate { get; set; }
    }
}
