/*
 * Carries the outcome of a clock action as text: response code, message, check-in status and both
 * times.
 */
namespace QualaVio.Models.Response
{
    public class ClockInOutModel
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public string checkInStatus { get; set; }
        public string checkInTime { get; set; }
        public string checkOutTime { get; set; }
    }
}
