/*
 * Describes one medication: its id and status with a discontinue reason, route and frequency,
 * precautions and instructions, missed-dose details, purpose and nurse notes, plus a timeofDayList
 * of TimeOfDay entries.
 */
namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// One medication of the list with its doses by time of day.
    /// </summary>
    public class Med_List
    {
        public string medicationId { get; set; }
        public string medicationName { get; set; }
        public string status { get; set; }
        /// <summary>
        /// Stored independently of status; nothing here clears it when the status changes.
        /// </summary>
        public string discontinuedReason { get; set; }
        public string frequency { get; set; }
        public string route { get; set; }
        public string medicationChangeDate { get; set; }
        public string precautions { get; set; }
        public string instructions { get; set; }
        public string missedMedicineName { get; set; }
        public string missedDays { get; set; }
        public string missedReason { get; set; }
        public string medicinePurpose { get; set; }
        public string nurseNotes { get; set; }
        public string amountUnit { get; set; }
        public TimeOfDay[] timeofDayList { get; set; }
    }
}
