namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// One shift picked on the time sheet for approval.
    /// </summary>
    public class AddApprovedSign
    {
        public string appointmentId { get; set; }
    }
}
