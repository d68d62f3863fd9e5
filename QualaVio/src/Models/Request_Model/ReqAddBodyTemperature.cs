/*
 * Wraps temperature entries for a batch. Req_Add_Vital_Temperature carries a DataList of AddData
 * records, each with the client and nurse ids, the reading or refusal, upper and lower alert
 * values, the schedule, diagnoses and notes. Readings and limits are strings, so no numeric range
 * is checked here.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Add_Vital_Temperature
    {
        /// <summary>
        /// A public field that starts empty, not null, so records can be added at once.
        /// </summary>
        public List<AddData> DataList = new List<AddData>();
               
    }
    public class AddData
    {
        public string CareClientUuid { get; set; }
        public string NurseUuid { get; set; }
        public string CurrentTemperatureReading { get; set; }       
        public string RefusedCurrentTemperatureReading { get; set; }       
        public string CreateAlertWhenTemperatureGreaterThan { get; set; }    
      	public string TemperatureMonitoringSchedule { get; set; }    
	  	public string SplitShifrMonitoring { get; set; }
        public string NoCurrespondingDXForTemperature { get; set; }    
      	public string FirstCurrespondingDXForTemperature { get; set; }
        public string SecondCurrespondingDXForTemperature { get; set; }    
        public string Notes { get; set; }
        public string Situation { get; set; }
        public string AbnormalType { get; set; }
        public string CreateAlertWhenTemperatureLessThan { get; set; }       
        public string BodyTemperatureWays { get; set; }       

        /// <summary>
        /// The two alert switches are bool and default to false when left unset.
        /// </summary>
        public bool  alertMe{ get; set; }    
        public bool  alertFamily{ get; set; }
        public string appointmentId { get; set; }
        public string refusedReason { get; set; }
    }
}
