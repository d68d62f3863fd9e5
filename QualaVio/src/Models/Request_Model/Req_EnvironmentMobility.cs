/*
 * Holds answers about a client's phone use, transportation and household access. These cover phone
 * and translation questions, assist levels, vehicle and driving answers, the shopping schedule,
 * and whether the aide may use the client's funds or vehicle. Two lists carry Medicaid and private
 * pay transportation rules as single-string entries.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_Environment_Mobility
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string canClientAnswerThePhonWithoutAssistance { get; set; }
        public string canClientDialThePhoneWithoutAssistance { get; set; }
        public string isClientAbleToCommunicateInEnglish { get; set; }
        public string willClientNeedTranslationWhenUsingTheTelephone { get; set; }
        public string telephoneUseAssistLevel { get; set; }
        public string transportationAssistLevel { get; set; }
        public string whoseVehiclewillBeUsedForTransportation { get; set; }
        public string canClientRideInAPassengerVehicle { get; set; }
        public string canClientDriveSafely { get; set; }
        /// <summary>
        /// Both rule lists are public fields that start empty, so rules can be added without a null
        /// check.
        /// </summary>
        public List<AddTransportRules> medicaidTransportationRulesList = new List<AddTransportRules>();
        public List<AddPayRules> privatePayTransportationRulesList = new List<AddPayRules>();
        public string householdShoppingSchedule { get; set; }
        public string doesClientAllowAideAccessToFunds { get; set; }
        public string doesClientAllowAideAccessToClientVehicle { get; set; }


    }
    public class AddTransportRules
    {
        public string medicaidTransportationRules { get; set; }
    }
    public class AddPayRules
    {
        public string privatePayTransportationRule { get; set; }
    }
}
