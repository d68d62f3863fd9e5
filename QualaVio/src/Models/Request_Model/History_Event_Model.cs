/*
 * Groups recent-event answers as yes/no strings, each followed by its detail fields: falls,
 * hospitalizations, new or changed medications, then the last physician appointment.
 */
namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// A client's recent events (falls, hospitalizations, medication changes, physician
    /// appointments), sent to and read back from CareClientEventsInformationWS. Every answer is a
    /// string; dates are MM-dd-yyyy.
    /// </summary>
    public class History_Event_Model
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string appointmentId { get; set; }
        public string hasClientFallenRecently { get; set; }
        /// <summary>
        /// The fall details sit beside the yes/no answer, and nothing here ties them together, so
        /// they can be filled whatever that answer is.
        /// </summary>
        public string fallenDate { get; set; }
        public string reasonForFall { get; set; }
        public string doesClientHaveHistoryOfFalls { get; set; }
        public string fallRisk { get; set; }
        public string hasClientHadAnyRecentHospitalizations { get; set; }
        /// <summary>
        /// Length of stay is free text, not a number, so no range is enforced.
        /// </summary>
        public string hospitalizationDate { get; set; }
        public string lengthOfStayOfHospitalization { get; set; }
        public string reasonForHospitalization { get; set; }
        public string anyNewMedicationsOrDiagnosesNotReflectedOnLists { get; set; }
        public string newMedicationDetails { get; set; }
        public string hasClientHadAnyRecentMedicationChanges { get; set; }
        public string dateOfMedicationChanges { get; set; }
        /// <summary>
        /// The physician appointment fields close the record; describeTheChange pairs with
        /// anyChangesInLastAppointment.
        /// </summary>
        public string physicianName { get; set; }
        public string speciality { get; set; }
        public string dateOfAppointment { get; set; }
        public string reasonForAppointment { get; set; }
        public string anyChangesInLastAppointment { get; set; }
        public string describeTheChange { get; set; }
    }
}
