/*
 * Holds a visit's needs review for a client. Paired answer and detail fields cover hygiene,
 * residence, weight, nutrition, social and psychological needs and the care plan. These are
 * followed by answers on teaching, understanding, participation and overall needs. Each answer is
 * a string, so its allowed values are not checked here.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Needs
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string doesAppearInGoodHygiene { get; set; }
        public string hygieneDetails { get; set; }
        public string isResidenceCleanPestFreeSareForAmbulation { get; set; }
        public string ambulationDetails { get; set; }
        public string weightRemainedStable { get; set; }
        public string weightDetail { get; set; }
        public string nutritionalNeedBeingMet { get; set; }
        public string nutritionDetail { get; set; }
        public string socialAndPsychologicalNeedBeingMet { get; set; }
        public string socialAndPsychologicalDetails { get; set; }
        public string currentCarePlanMeetTheNeed { get; set; }
        public string carePlanDetail { get; set; }
        /// <summary>
        /// A property with no initializer, so it is null until set; each AddNeeds entry holds one
        /// effect text.
        /// </summary>
        public List<AddNeeds> carePlanEffectList { get; set; }
        public string conditionOrDisease { get; set; }
        public string goals { get; set; }
        public string teachingProvided  { get; set; }
        public string verbalizedUnderstanding { get; set; }
        public string isClientParticipatesInCarePlan { get; set; }
        public string overallNeedsAreBeingMet { get; set; }
        public string appointmentId { get; set; }
    }
    public class AddNeeds
    {
        public string effect { get; set; }
    }
}
