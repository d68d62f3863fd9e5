/*
 * Records a narrative note for a client and appointment plus the people it was shared with;
 * sharedWithList stays null until set.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Communication
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string narrativeInforamtion { get; set; }
        public string appointmentId { get; set; }
        public List<AddCommunication> sharedWithList { get; set; }
    }
    public class AddCommunication
    {
        public string people { get; set; }
    }
}
