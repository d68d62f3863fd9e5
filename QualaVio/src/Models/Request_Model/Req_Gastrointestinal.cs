/*
 * Holds a client's bowel care data for an appointment. It covers the need for a bowel program, who
 * performs it and its schedule, the last BM date, the monitoring schedule, surgery and limitation
 * answers and notes. A list of AddGastro limitations carries total, occasional and value fields
 * for bowel incontinence.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    public class Req_Gastro
    {
        public string careClientUuid { get; set; }
        public string appointmentId { get; set; }
        public string nurseUuid { get; set; }
        public string doesRequiredBowelProgram { get; set; }
        public string bowelProgramPerformBy { get; set; }
        public string bowelProgramSchedule { get; set; }
        /// <summary>
        /// Held as text, so no date format is checked here.
        /// </summary>
        public string dateOfLastBM { get; set; }
        public string bMMonitoringSchedule { get; set; }
        public string noCorrespondingSurgery { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// A property without an initializer, so it is null unless set.
        /// </summary>
        public List<AddGastro> limitationList { get; set; }
    }
    public class AddGastro
    {
        public string isOther { get; set; }
        public string limitationName { get; set; }
        public string totalBowelIncontinence { get; set; }
        public string occassionalBowelIncontinence { get; set; }
        public string bowelIncontinenceValue { get; set; }
    }
}
