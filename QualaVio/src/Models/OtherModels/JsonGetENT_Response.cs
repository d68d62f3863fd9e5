using QualaVio.Models.Request_Model;

namespace QualaVio.Models.OtherModels
{
    /// <summary>
    /// HeadSkinWS/getCareClientNoseThroatInformation: the client's ear, nose and throat records.
    /// </summary>
    public class JsonGetENT_Response
    {
        public string ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
        public Exam_ENT_Model[] list { get; set; }
    }
}
