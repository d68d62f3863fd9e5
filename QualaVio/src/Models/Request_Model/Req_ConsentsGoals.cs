/*
 * Holds a client's goals, an HIV screening answer and the appointment id, plus photoList, a public
 * field that starts empty and names photo types.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Consents_Goals
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string goals { get; set; }
        public string doesHIVScreening { get; set; }
        public string appointmentId { get; set; }
        public List<AddGoalsList> photoList = new List<AddGoalsList>();
    }
    public class AddGoalsList
    {
        public string photoType { get; set; }
    }
}
