/*
 * Wraps respiration entries for a batch. Req_Respitation_Vitals carries a DataList of
 * AddRespirationData records, each with the client and nurse ids, the reading or refusal and
 * reason, upper and lower alert values, the schedule, diagnoses, situation, positions and notes.
 * Readings and limits are strings, so no numeric range is checked here.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Respitation_Vitals
    {
        /// <summary>
        /// A public field that starts empty, not null.
        /// </summary>
        public List<AddRespirationData> DataList = new List<AddRespirationData>();
    }
    public class AddRespirationData
    {
        public string CareClientUuid { get; set; }
        public string NurseUuid { get; set; }
        public string CurrentRespirationsReading { get; set; }       
        public string RefusedForRespirationReading { get; set; }
        public string CreateAlertWhenRespirationGreaterthan { get; set; }    
        public string CreateAlertWhenRespirationLessthan { get; set; }    
      	public string RespirationsMonitoringSchedule { get; set; }    
	  	public string SplitShiftMonitoring { get; set; }
        public string NoCorrespondingDXForRespirations { get; set; }    
      	public string FirstCorrespondingDXForRespirations { get; set; }
        public string SecondCorrespondingDXForRespirations { get; set; }    
        public string Notes { get; set; }
        public string Situation { get; set; }
        public string AbnormalType { get; set; }
        public string Positions { get; set; }
        /// <summary>
        /// The alert switches are bool and default to false.
        /// </summary>
        public bool  alertMe{ get; set; }    
        public bool  alertFamily{ get; set; }
        public string appointmentId { get; set; }
        public string refusedReason { get; set; }    
    }
}
