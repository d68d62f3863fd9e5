/*
 * Holds a client's mobility assessment for an appointment. It has an overall range of motion field
 * and four more range of motion fields, diagnosis and surgery answers with first and second
 * entries each, notes, and six limitation lists split by kind. Each limitation entry names the
 * limitation. Body area and joint entries also carry an isOther marker, and joint entries add a
 * contracture location and device use.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Mobility_Limitations
    {
        public string careClientUuid { get; set; }
        public string rangeOfMotionLLE { get; set; }
        public string rangeOfMotion { get; set; }
    
        public string rangeOfMotionRUE { get; set; }
        public string rangeOfMotionLUE { get; set; }
        public string rangeOfMotionRLE { get; set; }
        public string noCorrespondingDXForMobility { get; set; }
        public string firstCorrespondingDXForMobility { get; set; }
        public string secondCorrespondingDXForMobility { get; set; }
        public string noCorrespondingSurgeryForMobility { get; set; }
        public string firstCorrespondingSurgeryForMobility  { get; set; }
        public string secondCorrespondingSurgeryForMobility { get; set; }
        public string nurseUuid { get; set; }
        public string notes { get; set; }
        public string appointmentId { get; set; }
        /// <summary>
        /// All six lists are properties with no initializer, so each is null, not empty, until the
        /// sender sets it. Code that reads them must check for null before looping.
        /// </summary>
        public List<AddGeneralLimitations> genralLimitation { get; set; }
        public List<AddGaitLimitations> gaitLimitation { get; set; }
        public List<AddJointsLimitations> jointsAndMusclesLimitation { get; set; }
        public List<AddParalysisLimitations> paralysisLimitation { get; set; }
        public List<AddWeightLimitations> weightBearingLimitation { get; set; }
        public List<AddBodyLimitations> performedAreaOfBodyLimitation { get; set; }
    }
    public class AddBodyLimitations
    {  
        public string limitationName { get; set; }
         public string isOther { get; set; }
    }
   /// <summary>
   /// AddWeightLimitations, AddGeneralLimitations, AddGaitLimitations and AddParalysisLimitations
   /// each have the same single field but remain separate types.
   /// </summary>
   public class AddWeightLimitations
    {
        
        public string limitationName { get; set; }
    }
    public class AddGeneralLimitations
    {

        public string limitationName { get; set; }
    }
    public class AddGaitLimitations
    {
        public string limitationName { get; set; }
    }
    public class AddJointsLimitations
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
        public string contractureLocation { get; set; }
        public string deviceUse { get; set; }
    }
    public class AddParalysisLimitations
    {
        public string limitationName { get; set; }
    }
}
