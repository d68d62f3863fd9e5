/*
 * Wraps a speech exam reply: a response code and message plus DataSpeechList entries. Each entry
 * holds assist level, appropriateness, two diagnosis slots, notes and an AddSpeechData pattern
 * list.
 */
using QualaVio.Resources;

namespace QualaVio.Models.Responses
{
    public class Exam_Speech_Resp
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataSpeechList[] list { get; set; }
    }

    public class DataSpeechList
    {
        public string assistLevel { get; set; }
        public string isSpeechAppropriate { get; set; }
        public string isCorrespondingDiagnosis { get; set; }
        public string firstCorrespondingDiagnosis { get; set; }
        public string secondCorrespondingDiagnosis { get; set; }
        public string notes { get; set; }
        public AddSpeechData[] patternList { get; set; }
    }
}
