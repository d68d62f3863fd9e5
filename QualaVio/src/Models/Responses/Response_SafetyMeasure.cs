/*
 * Wraps a status code, a message and an array of safety records. Each record keeps client and
 * nurse uuids, a specificOrders string and three lists of one-string wrapper objects: safety
 * measures, goals and discharge plans.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Responses
{
    public class Response_SafetyMeasure
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetMeasures[] dataList { get; set; }
    }

    public class GetMeasures
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        /// <summary>
        /// The three lists are public fields that start empty, not null, on a new record.
        /// </summary>
        public List<GetSafetyMeasures> safetyMeasuresList = new List<GetSafetyMeasures>();
        public List<GetSafetyGoals> goalsList = new List<GetSafetyGoals>();
        public List<GetPlanList> dischargePlanTypeList = new List<GetPlanList>();
        public string specificOrders { get; set; }
    }

    public  class GetSafetyMeasures
    {
        public string safetyMeasure { get; set; }
    }
    public class GetSafetyGoals
    {
        public string goal { get; set; }
    }
    public class GetPlanList
    {
        public string dischargePlan { get; set; }
    }
}
