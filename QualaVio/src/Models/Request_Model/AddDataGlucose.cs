/*
 * Holds the inputs of a glucose entry for one care client. It has text fields for the reading, the
 * refusal and its reason, upper and lower alert values, the schedule and diagnoses, two bool alert
 * switches, and lists of Management and TestPerform entries. It is a plain data holder with no
 * logic. Yes/no answers are kept as strings, so their values are not checked here.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class AddDataGlucose
    {
      public string careClientUuid { get; set; }
      public string nurseUuid { get; set; }
	  public string clientDiabetic { get; set; }
      public string diabetesType { get; set; }
      public string currentGlucoseReading { get; set; }       
      public string refused { get; set; }     
      public string createAlertWhenBloodSugarSys { get; set; }    
      public string createAlertWhenBloodSugarDia { get; set; }    
      public string notes { get; set; }
      public string glucoseMonitoringSchedule  { get; set; }    
	  public string splitShift { get; set; }
      public bool  alertMe { get; set; }    
      public bool  alertFamily { get; set; }
      public string appointmentId { get; set; }
      public string refusedReason { get; set; }   
      public string isCorrespondingDiagnosis { get; set; }    
      public string firstCorrespondingDiagnosis { get; set; }
      public string secondCorrespondingDiagnosis { get; set; }
      public string normalGlucose { get; set; }

       /// <summary>
       /// These are public fields, not properties, and they start as empty lists, so entries can be
       /// added without a null check.
       /// </summary>
       public List<Management> managedBy = new List<Management>();       
       public List<TestPerform> PerformBy= new List<TestPerform>();
       

    }
    public class Management
    {
        public string managed { get; set; }
    }
    public class TestPerform
    {
        public string testingPerformBy { get; set; }       
    }
}
