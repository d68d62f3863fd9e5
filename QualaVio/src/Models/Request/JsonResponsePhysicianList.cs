namespace QualaVio.Models.Request
{
    /// <summary>
    /// CarePhysician/getCarePhysician: the physician asked for by UUID.
    /// </summary>
    public class JsonResponsePhysicianList
    {
        public string ResponseCode { get; set; }
        public CarePhysicianData[] list { get; set; }
    }
}
