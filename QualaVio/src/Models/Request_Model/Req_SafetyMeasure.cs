/*
 * Carries a client's goals, discharge plan types, specific orders and safety measures, together
 * with the caller's jwtToken. The three lists are public fields that start empty, and each entry
 * holds one string.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_SafetyMeasure
    {
        public string jwtToken { get; set; }
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public List<AddGoals> goalsList = new List<AddGoals>();
        public List<AddDisPlan> dischargePlanTypeList = new List<AddDisPlan>();
        public string specificOrders { get; set; }
        public List<AddSafety> safetyMeasuresList = new List<AddSafety>();
    }
    public class AddSafety
    {
        public string safetyMeasure { get; set; }
    }
    public class AddGoals
    {
        public string goal { get; set; }
    }
    public class AddDisPlan
    {
        public string dischargePlan { get; set; }
    }
}
