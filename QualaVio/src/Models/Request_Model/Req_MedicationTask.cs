/*
 * Carries medication tasks and terms for a client. taskList entries give a task name, frequency
 * and specifics, and termsList entries give a term name.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Medication_Task
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }       
        /// <summary>
        /// Both lists start empty, not null.
        /// </summary>
        public List<AddMedicationTask> taskList = new List<AddMedicationTask>();       
        public List<AddMedicationTerms> termsList = new List<AddMedicationTerms>();       
    }
    public class AddMedicationTask
    {
            public string taskName { get; set; }
            public string taskFrequency { get; set; }
            public string taskSpecifics { get; set; }
    }
    public class AddMedicationTerms
    {
        public string termName { get; set; }
    }
}
