/*
 * Request models for recorded vitals and allergies: an allergy record with a list of question ids,
 * a blood-pressure reading, and pulse-oximetry and pulse readings. Readings, alert thresholds,
 * refusals and yes/no answers are strings; only the alertMe and alertFamily choices are bools,
 * which default to false when unset. The two pulse requests wrap their readings in a DataList, so
 * one request can carry several readings. No class holds logic.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    public class Req_Treat_Allergies
    {
        public string medicalAllergy { get; set; }
        public string foodAllergy { get; set; }
        public string environmentalAllergy { get; set; }
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        /// <summary>
        /// Yes/no answers for each allergy kind are strings, set beside the free-text allergy
        /// fields above.
        /// </summary>
        public string isMedicalAllergy { get; set; }
        public string isFoodAllergy { get; set; }
        public string isEnvironmentalAllergy { get; set; }
        /// <summary>
        /// Array of wrappers, each carrying one question id; it stays null unless the caller sets
        /// it.
        /// </summary>
        public Req_AllergyDefined[] allergyList { get; set; }
    }
    public class Req_AllergyDefined
    {
        public string queId { get; set; }
    }
    public class Req_Vitals_BP
    {
        /// <summary>
        /// bPReadingSys and bPReadingDia are distinct from bpreadingSys and bpreadingDia further
        /// down, since the names differ only in letter case; each is set on its own, and a
        /// serializer keeping names as written emits both keys.
        /// </summary>
        public string bPReadingSys { get; set; }
        public string nurseUuid { get; set; }
        public string notes { get; set; }
        public string bPReadingDia { get; set; }
        public string splitShiftMonitoring { get; set; }
        public string secondCorrespondingDXForBP { get; set; }
        public string careClientUuid { get; set; }
        public string createAlertAtBPDia { get; set; }
        public string createAlertAtBPSys { get; set; }
        public string firstCorrespondingDXForBP { get; set; }
        /// <summary>
        /// The refusal fields are strings like the readings, so a refused reading is recorded in
        /// refused and refusedReason rather than by leaving the reading empty.
        /// </summary>
        public string refusedReason { get; set; }
        public string readingSpecifics { get; set; }
        public string noCorrespondingDXForBP { get; set; }
        public string bPMonitoringSchedule { get; set; }
        public string bpreadingDia { get; set; }
        public string bpreadingSys { get; set; }
        public string refused { get; set; }
        public string abnormalTye { get; set; }
        public string PositionReadingSpecifics { get; set; }
        public string ArmReadingSpecifics { get; set; }
        /// <summary>
        /// Both alert flags default to false when the caller leaves them unset.
        /// </summary>
        public bool alertMe { get; set; }
        public bool alertFamily { get; set; }
        public string createAlertAtBPSysLower { get; set; }
        public string createAlertAtBPDiaHigher { get; set; }
        public string appointmentId { get; set; }
    }
    public class Req_Vitals_OXPulse
    {
        /// <summary>
        /// A public field rather than a property, started as an empty list so callers can add
        /// readings without a null check.
        /// </summary>
        public List<AddDataOXPulse> DataList = new List<AddDataOXPulse>();


    }
    public class AddDataOXPulse
    {
        public string NurseUuid { get; set; }
        public string CareClientUuid { get; set; }
        public string Notes { get; set; }
        public string LocationForReadingSpecifics { get; set; }
        public string PulseOxygenReading { get; set; }
        public string RefusedOxygenReading { get; set; }
        public string refusedReason { get; set; }
        public string CreateAlertWhenPulseOxSys { get; set; }
        public string CreateAlertWhenPulseOxDia { get; set; }
        public string AppendageTypeForReadingSpecifics { get; set; }
        public string AbnormalType { get; set; }
        public string PositionTypeForReadingSpecifics { get; set; }
        public string MindSituationNameForReadingSpecifics { get; set; }
        public string appointmentId { get; set; }
        public string firstCorrespondingDxForPulse { get; set; }
        public string secondCorrespondingDxForPulse { get; set; }
        public string noCorrespondingDxForPulse { get; set; }
        /// <summary>
        /// Alert choices are the only bools in a reading and default to false.
        /// </summary>
        public bool alertMe { get; set; }
        public bool alertFamily { get; set; }

    }
    public class Req_Vitals_Pulse
    {
        /// <summary>
        /// Public field, started empty like the one in Req_Vitals_OXPulse, so readings can be added
        /// straight away.
        /// </summary>
        public List<AddDataPulse> DataList = new List<AddDataPulse>();


    }
    public class AddDataPulse
    {
        public string CareClientUuid { get; set; }
        public string NurseUuid { get; set; }
        public string CurrentPulseReading { get; set; }
        public string RefusedForCurrentPulseReading { get; set; }
        public string CreateAlertWhenPulseSys { get; set; }
        public string CreateAlertWhenPulseDia { get; set; }
        public string PulseMonitoringSchedule { get; set; }
        public string SplitShiftMonitoring { get; set; }
        public string NoCorrespondingDxForPulse { get; set; }
        public string FirstCorrespondingDxForPulse { get; set; }
        public string SecondCorrespondingDxForPulse { get; set; }
        public string Notes { get; set; }
        public string Location { get; set; }
        public string Situation { get; set; }
        public string AbnoramlType { get; set; }
        public string Positions { get; set; }
        public bool alertMe { get; set; }
        public bool alertFamily { get; set; }
        public string appointmentId { get; set; }
        public string refusedReason { get; set; }

    }


}
