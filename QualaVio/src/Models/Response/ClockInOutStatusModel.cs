/*
 * Has the same fields as ClockInOutModel plus checkInId, all strings; the classes are unrelated,
 * so neither converts to the other.
 */
namespace QualaVio.Models.Response
{
    public class ClockInOutStatusModel
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public string checkInStatus { get; set; }
        public string checkInId { get; set; }
        public string checkInTime { get; set; }
        public string checkOutTime { get; set; }

    }
}
