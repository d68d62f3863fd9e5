/*
 * Holds a client's housekeeping and laundry needs: an assist level and a task list for each, a
 * laundry schedule, and whether laundry equipment is in the home.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Envirn_Task
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string houseKeepingAssistLevel { get; set; }
        /// <summary>
        /// Both task lists are public fields that start empty rather than null.
        /// </summary>
        public List<AddHouseKeeping> houseKeepingTaskList = new List<AddHouseKeeping>();
        public string loundryAssistLevel { get; set; }
        public List<AddLoundary> loundaryTaskList = new List<AddLoundary>();
        public string loundryTaskSchedule { get; set; }
        public string isThereLaundryEquipmentInTheHome { get; set; }
    }
    /// <summary>
    /// AddHouseKeeping and AddLoundary have identical name, frequency and specifics fields but are
    /// separate types.
    /// </summary>
    public class AddHouseKeeping
    {
        public string taskName { get; set; }
        public string taskFrequency  { get; set; }
        public string taskSpecifics { get; set; }
    }
    public class AddLoundary
    {
        public string taskName { get; set; }
        public string taskFrequency { get; set; }
        public string taskSpecifics { get; set; }
    }
}
