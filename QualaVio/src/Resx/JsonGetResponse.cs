/*
 * Wraps a head, neck and skin reply: a response code, a message and an array of Exam_Skin_Model
 * records.
 */
using QualaVio.Models.Request_Model;

namespace QualaVio.Resx
{
    /// <summary>
    /// Reply of HeadSkinWS/getCareClientHeadNeckInformation.
    /// </summary>
    public class JsonGetResponse
    {
        public string ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
        public Exam_Skin_Model[] list { get; set; }
    }
}
