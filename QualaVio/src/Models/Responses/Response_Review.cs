/*
 * Wraps a status code, a message and an array of review entries. Each entry names a screen,
 * carries level strings and holds a list of questions, each with an id, text, a column name, a
 * screen id and an isFill string.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Responses
{
    public class Response_Review
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataReviewList[] dataList { get; set; }
    }

    public class DataReviewList
    {
        /// <summary>
        /// This is a public field initialized to an empty list, so a new entry always has a list to
        /// add questions to.
        /// </summary>
        public List<MandatoryDME> mandatoryQuesList = new List<MandatoryDME>();
        public string screenName { get; set; }
        public string level1 { get; set; }
        public string level2 { get; set; }
        public string numberOfLevel { get; set; }
    }
    public class MandatoryDME
    {
        public string quesId { get; set; }
        public string ques { get; set; }
        public string coulmnName { get; set; }
        public string screenId { get; set; }
        public string isFill { get; set; }
    }
}
