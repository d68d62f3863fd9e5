/*
 * Carries daily-living answers for a client and nurse. Each ADL entry holds its name, whether it
 * can be done without assistance, its frequency and notes. Each Hoyer lift waiver line is wrapped
 * as an object with one text key.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Activities of daily living and Hoyer lift waiver answers (CareClientMobilityWS MobilityADLInformation).
    /// </summary>
    public class Exam_MobilityADL_Model
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public ADLMobilityList[] aDLList { get; set; }
        public HoyerLift_Mobility[] hoyerLiftWaiverList { get; set; }
    }

    public class ADLMobilityList
    {
        public string aDLName { get; set; }
        public string canCompleteThisTaskWithoutAssistance { get; set; }
        public string frequency { get; set; }
        public string notes { get; set; }
    }

    public class HoyerLift_Mobility
    {
        public string hoyerLiftWaiverText { get; set; }
    }
}
