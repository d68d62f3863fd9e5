/*
 * Models a nutrition response: a status code and a message wrap an array of DataGastroList
 * records. Each record combines scalar strings about appetite, weight change, feeding and
 * assistance with five list fields: tasks, diets, terms, prescribed diets and suggested diets. The
 * three diet entry types are separate classes with the same dietName and isOther strings, so
 * entries cannot move between those lists without being copied into the other type.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Responses
{
    public class Response_Nutrition
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataGastroList[] list { get; set; }
    }

    public class DataGastroList
    {

        /// <summary>
        /// All five list members are public fields initialized to empty lists, so they exist on
        /// every new instance, while the scalar strings start null.
        /// </summary>
        public List<GetNutriTaskList> taskList = new List<GetNutriTaskList>();
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string additionalSuggestedDiet { get; set; }
        public string appetiteIs { get; set; }
        public string hasClientHadSignificantWeightChange { get; set; }
        /// <summary>
        /// typeOfChange and reasonForChange sit beside hasClientHadSignificantWeightChange, and
        /// nothing here forces them to be empty when the change string says otherwise.
        /// </summary>
        public string typeOfChange { get; set; }
        public string reasonForChange { get; set; }
        public string nourishmentIsConsumedBy { get; set; }

        public string responsibleForFeeding { get; set; }
        public string tubeFeedingSchedule { get; set; }

        public string supplementsTaken { get; set; }
        public string nutritionNeeds { get; set; }
        public string isClientAtRiskForChokings { get; set; }
        public string assistLevelForEatingChewingSwallowings { get; set; }
        public string assistLevelForMealPreparations { get; set; }
        public List<GetDiet> dietList = new List<GetDiet>();
        public List<GetTurmList> turmList = new List<GetTurmList>();
        public List<GetPrescribedList> prescribedDietList = new List<GetPrescribedList>();
        public List<GetSuggestedList> suggestedDietList = new List<GetSuggestedList>();
    }

    public class GetNutriTaskList
    {
        public string taskName { get; set; }
        public string specifics { get; set; }
        public string frequency { get; set; }
    }
    public class GetPrescribedList
    {
        public string dietName { get; set; }
        /// <summary>
        /// isOther is a string, not a bool, so its values are whatever text the source supplies.
        /// </summary>
        public string isOther { get; set; }
    }
    public class GetSuggestedList
    {
        public string dietName { get; set; }
        public string isOther { get; set; }
    }
    public class GetDiet
    {
        public string dietName { get; set; }
        public string isOther { get; set; }
    }
    public class GetTurmList
    {
        public string turm { get; set; }
    }
}
