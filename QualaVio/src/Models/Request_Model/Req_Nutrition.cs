/*
 * Holds a client's nutrition assessment. It has five lists of tasks, diets, terms, and prescribed
 * and suggested diets. Text answers cover appetite, weight change, feeding, tube schedule,
 * supplements, choking risk and assist levels. Diet entries pair a dietName with an isOther
 * marker, and tasks carry a name, specifics and frequency.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    public class Req_Nutrition
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        /// <summary>
        /// These five lists are public fields that start empty, so entries can be added without a
        /// null check.
        /// </summary>
        public List<AddNutriTaskList> taskList = new List<AddNutriTaskList>();
        public List<AddDiet> dietList = new List<AddDiet>();
        public List<AddTurmList> turmList = new List<AddTurmList>();
        public List<AddPrescribedList> prescribedDietList = new List<AddPrescribedList>();
        public List<AddSuggestedList> suggestedDietList = new List<AddSuggestedList>();
        public string additionalSuggestedDiet { get; set; }
        public string appetiteIs { get; set; }
        public string hasClientHadSignificantWeightChange  { get; set; }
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
        public string loginUUID { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// Uses a type from QualaVio.Models.Response, so any change to that type changes this
        /// request's JSON.
        /// </summary>
        public  List<QualaVio.Models.Response.NutritionsList> list = new List<QualaVio.Models.Response.NutritionsList>();
        /// <summary>
        /// This is separate from careClientUuid above and differs only in letter case; setting one
        /// leaves the other null.
        /// </summary>
        public string careClientUUID { get; set; }
        public string appointmentId { get; set; }
    }
    /// <summary>
    /// AddPrescribedList, AddSuggestedList and AddDiet have the same two fields but remain separate
    /// types.
    /// </summary>
    public class AddPrescribedList
    {
        public string dietName { get; set; }
        public string isOther { get; set; }
    }
    public class AddSuggestedList
    {
        public string dietName { get; set; }
        public string isOther { get; set; }
    }
    public class AddNutriTaskList
    {
        public string taskName { get; set; }
        public string specifics { get; set; }
        public string frequency { get; set; }
    }
    public class AddDiet
    {
        public string dietName { get; set; }
        public string isOther { get; set; }
    }
    public class AddTurmList
    {
        public string turm { get; set; }
    }
}
