/*
 * Wraps a neuro exam reply: a response code and message plus NueroList entries. Each entry holds
 * eye, brain and spinal injury answers, pupil reaction, notes and an AddLimitData limitation list.
 */
using QualaVio.Models.Request_Model;

namespace QualaVio.Models.Responses
{
    public class Exam_Neuro_Resp
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public NueroList[] list { get; set; }
    }

    public class NueroList
    {
        public string eyesOpen { get; set; }
        public string brainInjuryLevel { get; set; }
        public string spinalInjuryStatus { get; set; }
        public string pupilReaction { get; set; }
        public string spinalInjuryLocation { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public string notes { get; set; }
        public AddLimitData[] limitationList { get; set; }
    }
}
