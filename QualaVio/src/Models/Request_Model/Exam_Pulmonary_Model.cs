/*
 * Carries one appointment's pulmonary findings, keyed by client, nurse and appointment ids. The
 * limitation and lung sound element types live in QualaVio.Services and are named with full
 * namespaces. The breathlessness lists use the local PulmonarySOB wrapper.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Pulmonary findings for one appointment: sent by addCareClientPulmonaryInformationBO and read back
    /// from getCareClientPulmonaryInformationBO.
    /// </summary>
    public class Exam_Pulmonary_Model
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string appointmentId { get; set; }
        public string noCorrespondingDXForPulmonary { get; set; }
        public string firstCorrespondingDXForPulmonary { get; set; }
        public string secondCorrespondingDXForPulmonary { get; set; }
        public string noCorrespondingSurgery { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string doesClientHaveLimitation { get; set; }
        public QualaVio.Services.LimitationListPulmonary[] limitationList { get; set; }
        public string assistLevelForBreathing { get; set; }
        public string isOnOxygen { get; set; }
        /// <summary>
        /// Oxygen use and liters are both strings, so no numeric check happens here.
        /// </summary>
        public string liters { get; set; }
        public PulmonarySOB[] shortnessOfBreathWithActivity { get; set; }
        public PulmonarySOB[] shortnessOfBreathWithoutActivity { get; set; }
        /// <summary>
        /// Left lung, right lung and airway each take their own LungSound array, so one sound type
        /// can appear under several locations.
        /// </summary>
        public QualaVio.Services.LungSound[] soundsLeftLung { get; set; }
        public QualaVio.Services.LungSound[] soundsRightLung { get; set; }
        public QualaVio.Services.LungSound[] soundsAirway { get; set; }
        public string notes { get; set; }
    }

    public class PulmonarySOB
    {
        public string activity { get; set; }
    }
}
