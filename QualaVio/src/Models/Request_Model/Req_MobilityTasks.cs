/*
 * Carries mobility tasks for a client and nurse. taskList is a public field that starts empty, and
 * each entry gives a task name, frequency and specifics.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    public class Req_Mobility_Tasks
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public List<AddMobilityTasksList> taskList = new List<AddMobilityTasksList>();
    }
    public class AddMobilityTasksList
    {
        
        public string taskFrequency { get; set; }
        
        public string taskSpecifics { get; set; }
        
        public string taskName { get; set; }
    }
}
