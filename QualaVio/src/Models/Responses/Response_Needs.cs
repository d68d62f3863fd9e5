/*
 * Models a needs assessment response: a status code and a message wrap an array of NeedsList
 * records, each tagged with a client uuid and a nurse uuid. Most members come in pairs, a question
 * string followed by a details string, such as weightRemainedStable and weightDetail. A list of
 * effect entries and several free-text goal and teaching strings complete each record.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Responses
{
    public class Response_Needs
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public NeedsList[] dataList { get; set; }
    }

    public class NeedsList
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
        /// Unlike the string members, this is a public field initialized to an empty list, so it is
        /// non-null on a new record even when no effects are set.
        /// </summary>
        public List<GetNeeds> carePlanEffectList = new List<GetNeeds>();
      
        public string conditionOrDisease { get; set; }

        public string goals { get; set; }

        public string teachingProvided { get; set; }

        public string verbalizedUnderstanding { get; set; }

        public string isClientParticipatesInCarePlan { get; set; }

        public string overallNeedsAreBeingMet { get; set; }

        public string currentGoals { get; set; }
    }

    public class GetNeeds
    {
        public string effect { get; set; }
    }
}
