/*
 * Carries one appointment's cardiovascular findings, keyed by client, nurse and appointment ids.
 * Diagnoses and surgeries each get a no-flag plus two fixed slots. Each list element wraps a
 * single string, so it serializes as an object such as [{"activity": value}].
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Cardiovascular findings for one appointment: sent by addCareClientCardiovascularInformation and read
    /// back from getCareClientCardiovascularInformation.
    /// </summary>
    public class Exam_Cardio_Model
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string appointmentId { get; set; }
        public string noCorrespondingDXForCardio { get; set; }
        public string firstCorrespondingDXForCardio { get; set; }
        public string secondCorrespondingDXForCardio { get; set; }
        public string noCorrespondingSurgery { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string doesHaveAnyLimitation { get; set; }
        public LimitationListCardio[] limitationList { get; set; }
        /// <summary>
        /// Both breathlessness lists share CardioSOB, so an entry has the same shape with or
        /// without activity.
        /// </summary>
        public CardioSOB[] shortnessOfBreathWithActivityList { get; set; }
        public CardioSOB[] shortnessOfBreathWithoutActivity { get; set; }
        public HeartSound[] heartSoundList { get; set; }
        public string capillaryRefill { get; set; }
        public string notes { get; set; }
    }

    public class CardioSOB
    {
        public string activity { get; set; }
    }

    public class LimitationListCardio
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
    }

    /// <summary>
    /// Wraps one heart sound, so heartSoundList serializes as objects with a heartSound key.
    /// </summary>
    public class HeartSound
    {
        public string heartSound { get; set; }
    }
}
