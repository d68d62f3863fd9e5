/*
 * Wraps a status code, a message and an array of task groups keyed by client and nurse uuids. Each
 * group holds its tasks, each with a name, specifics, a frequency and two id strings.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Responses
{
    public class Response_Mob_Tasks
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataMobTaskList[] list { get; set; }
    }

    public class DataMobTaskList
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }

        /// <summary>
        /// This is a public field, not a property, initialized to an empty list so a new group is
        /// never null here.
        /// </summary>
        public List<GetMobTaskList> taskList = new List<GetMobTaskList>();
    }

    public class GetMobTaskList
    {
        public string taskName { get; set; }
        public string taskSpecifics { get; set; }
        public string taskFrequency { get; set; }
        public string mobilityTaskScheduleId { get; set; }
        public string careClientMobilityTaskInformationId { get; set; }
    }
}
