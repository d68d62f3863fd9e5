/*
 * Carries a client's advance directive answers: the document copy and its location, the hospice
 * agency, the DNR copy, notes, and docList naming document types.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Consents_AdvDirective
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string answerForAdvanceDirective { get; set; }
        public string didClientGiveCopy { get; set; }
        public string locationOfDocument { get; set; }
        public string hospiceAgency { get; set; }
        public string copyOfDNR { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// A public field that starts as an empty list rather than null.
        /// </summary>
        public List<AddAdvDirectiveList> docList = new List<AddAdvDirectiveList>();
    }
    public class AddAdvDirectiveList
    {
        public string docType { get; set; }
    }
}
