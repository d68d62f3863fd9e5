/*
 * Holds the eye records reply: a text code and message, and an Exam_Eyes_Model list that starts
 * null.
 */
using QualaVio.Models.Request_Model;

namespace QualaVio.Models.OtherModels
{
    /// <summary>
    /// HeadSkinWS/getCareClientEyesInformaion: the client's eye records.
    /// </summary>
    public class JsonGetEye_Response
    {
        public string ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
        public Exam_Eyes_Model[] list { get; set; }
    }
}
