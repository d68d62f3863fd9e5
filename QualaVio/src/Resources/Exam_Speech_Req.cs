using System.Collections.Generic;

namespace QualaVio.Resources
{
    /// <summary>
    /// Speech findings posted by the Speech page; patternList starts empty and the page Adds one
    /// entry per checked speech pattern.
    /// </summary>
    public class Exam_Speech_Req
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string isSpeechAppropriate { get; set; }
        public string assistLevel { get; set; }
        public string isCorrespondingDiagnosis { get; set; }
        public string firstCorrespondingDiagnosis { get; set; }
        public string secondCorrespondingDiagnosis { get; set; }
        public string notes { get; set; }
        public List<AddSpeechData> patternList = new List<AddSpeechData>();
    }

    public class AddSpeechData
    {
        public string speechPattern { get; set; }
    }
}
