namespace QualaVio.Models.Notifications
{
    /// <summary>
    /// Reply of the caregiver unavailability lookup.
    /// </summary>
    public class JsonResponseGetUnavailable
    {
        public string ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
    }
}
