/*
 * Models a care plan response as a three-level tree. The wrapper holds sub-category entries, each
 * sub-category holds its questions, and each question holds its answers and category levels. A
 * free-text notes string sits at the top beside the code and message. Every leaf is a string,
 * including the per-weekday values on each answer.
 */
using System;

namespace QualaVio.Models.Responses
{
    public class Res_CarePlanResponse
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public Res_CarePlan_Nurse[] servicesListBOList { get; set; }
        public string notes { get; set; }

        
    }
    public class Res_CarePlan_Nurse
    {
        public string SubCategoryId { get; set; }
        public string SubCategory { get; set; }
        public string CategoryNotes { get; set; }
        /// <summary>
        /// This array is null until assigned, like the answer and level arrays below it, so each
        /// level of the tree needs its own null check.
        /// </summary>
        public Task_QuestionList[] QuestionList { get; set; }
    }

    public  class Task_QuestionList
    {
        public string QuestionId { get; set; }
        public string Question { get; set; }
        public string Type { get; set; }
        public Task_Answers[] UserAnwser { get; set; }
        public Task_CategoryLevel[] CategoryLevel { get; set; }
        
    }
    public class Task_Answers
    {
        public string Answer { get; set; }
        /// <summary>
        /// Each weekday and PRN is a separate string, so a schedule is read by checking eight
        /// fields rather than one collection.
        /// </summary>
        public string Monday { get; set; }
        public string Tuesday { get; set; }
        public string Wednesday { get; set; }
        public string Thursday { get; set; }
        public string Friday { get; set; }
        public string Saturday { get; set; }
        public string Sunday { get; set; }
        public string PRN { get; set; }
    }

    public class Task_CategoryLevel
    {
        public string NumberOfSubCategory { get; set; }
        public string LevelFirst { get; set; }
        public string LevelSecond { get; set; }
    }
}
