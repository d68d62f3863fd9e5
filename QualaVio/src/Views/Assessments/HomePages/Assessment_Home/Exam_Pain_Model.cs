/*
 * Plain data classes for the pain assessment with no logic of their own: Exam_Pain_Model holds one
 * client's answers, with string flags next to arrays of Pain_GeneralPain and Pain_SpecificPain
 * entries, and PainModelListData wraps such records in an array.
 */
using System.Collections.Generic;

namespace QualaVio.Views.Assessments.HomePages.Assessment_Home
{
    /// <summary>
    /// Shape posted to PainModuleWS/addCareClientPainInformation: the page's one record in DataList.
    /// </summary>
    public class PainModelListData
    {
        public Exam_Pain_Model[] DataList { get; set; }
    }

    public class Exam_Pain_Model
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        /// <summary>
        /// The yes/no answers are strings, not bools, and nothing here checks their text or ties a
        /// flag to whether its matching array is filled or null.
        /// </summary>
        public string isGeneralPain { get; set; }
        public Pain_GeneralPain[] generalPainInformation { get; set; }
        public string isSpecificPain { get; set; }
        public Pain_SpecificPain[] specificPainInformation { get; set; }
        public string isClientAttendingAPainClinic { get; set; }
        public string clinicName { get; set; }
        public string visitFrequency { get; set; }
    }

    public class Pain_GeneralPain
    {
        public string intensityLevel { get; set; }
        public string frequency { get; set; }
        public string doesGenralPainAffectSleep { get; set; }
        public string whatBringReliefFromGeneralPain { get; set; }
    }

    public class Pain_SpecificPain
    {
        public string locationOfSpecificPain { get; set; }
        public string intensityLevel { get; set; }
        public string frequency { get; set; }
        public string doesSpecificPainAffectSleep { get; set; }
        public string whatBringReliefFromSpecificPain { get; set; }
    }
}
