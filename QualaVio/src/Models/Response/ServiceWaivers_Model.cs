namespace QualaVio.Models.Response
{
    /// <summary>
    /// Reply of NotesReportsWS/getServiceWaiversData: the usual list envelope.
    /// </summary>
    public class ServiceWaivers_Model
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetServiceWaiversList[] list { get; set; }
    }
}
