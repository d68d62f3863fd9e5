/*
 * Wraps a status code, a message and an array of recent event records, each tied to a client uuid
 * and a nurse uuid. Each record covers falls, hospitalizations, physician appointments, incidents,
 * treatments, procedures, rehab, the PCP and a disaster level, mostly as a question string paired
 * with a details string.
 */
namespace QualaVio.Models.Responses
{
    public class Response_RecentEvents
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetRecentEventsList[] dataList { get; set; }
    }

    public class GetRecentEventsList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        /// <summary>
        /// Each question field comes before its detail field, as with fallsSinceLastVisit and
        /// fallDetails. The detail string is independent and may be set or null whatever the
        /// question holds.
        /// </summary>
        public string fallsSinceLastVisit { get; set; }
        public string fallDetails { get; set; }
        public string hospitalizationSinceLastVisit { get; set; }
        public string hospitalizationDetail { get; set; }
        public string dXPaperReceived { get; set; }
        public string physicianAppointment { get; set; }
        public string reasonForAppt { get; set; }
        public string physicianName { get; set; }
        public string anyChanges { get; set; }
        public string speciality { get; set; }
        public string changesDetails { get; set; }
        public string incidentsSinceLastVisits { get; set; }
        public string incidentDetail { get; set; }
        public string anyNewMedicalTreatment { get; set; }
        public string anyUpcomingProcedure { get; set; }
        public string procedureDetails { get; set; }
        public string rehabDetails { get; set; }
        public string hasBeenRehab { get; set; }
        public string currentPCP { get; set; }
        /// <summary>
        /// hasPCPChanged, nameOfNewPCP and phoneOfNewPCP are three unlinked strings, and no rule
        /// here ties one to another.
        /// </summary>
        public string hasPCPChanged { get; set; }
        public string nameOfNewPCP { get; set; }
        public string phoneOfNewPCP { get; set; }
        public string hasDiasasterLevelChanged { get; set; }
        /// <summary>
        /// currentLevel and currentDisasterLevel are two separate strings with no link between them
        /// in this class.
        /// </summary>
        public string currentLevel { get; set; }
        public string currentDisasterLevel { get; set; }
    }
}
