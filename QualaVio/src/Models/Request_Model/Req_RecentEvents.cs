/*
 * Holds what happened to a client since the last visit. It covers falls, hospitalizations, rehab,
 * physician appointments and changes, incidents, new treatment, upcoming procedures, PCP changes
 * and disaster level changes. Most topics pair an answer field with a details field, as with
 * fallsSinceLastVisit and fallDetails. Nothing here ties the two together, so a detail can be sent
 * without its answer.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_RecentEvents
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string fallsSinceLastVisit { get; set; }
        public string fallDetails { get; set; }
        public string hospitalizationSinceLastVisit { get; set; }
        public string hospitalizationDetail { get; set; }
        public string dXPaperReceived { get; set; }
        public string rehabDetails { get; set; }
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
        public string hasBeenRehab { get; set; }
        public string currentPCP { get; set; }
        public string hasPCPChanged { get; set; }
        public string nameOfNewPCP { get; set; }
        public string phoneOfNewPCP { get; set; }
        public string hasDiasasterLevelChanged { get; set; }
        public string currentLevel { get; set; }
        /// <summary>
        /// Like every other field here, it is a nullable string with no default.
        /// </summary>
        public string appointmentId { get; set; }
    }
}
