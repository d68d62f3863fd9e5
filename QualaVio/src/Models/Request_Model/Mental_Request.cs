/*
 * Carries one appointment's mental findings. Scalar answers are string properties. Seven lists of
 * single-purpose wrapper objects cover orientation, behaviours, personality, grief, memory loss,
 * limitations and tasks.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Mental findings posted by the Mental page. The lists start empty, since the page only
    /// Adds to them, so an empty choice goes out as [].
    /// </summary>
    public class Mental_Request
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string appointmentId { get; set; }
        public string isCorrespondingDiagnosis { get; set; }
        public string firstCorrespondingDiagnosis { get; set; }
        public string secondCorrespondingDiagnosis { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public string assistLevel { get; set; }
        public string handlingMoney { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// The lists are public fields, not properties. Newtonsoft serializes public fields by
        /// default, so they still appear in the JSON, and their initializers keep them non-null
        /// unless a caller sets null.
        /// </summary>
        public List<AddOrientations> orientationList = new List<AddOrientations>();
        public List<AddNegativeBList> negativeBehavioursList = new List<AddNegativeBList>();
        public List<AddPersonality> personalityList = new List<AddPersonality>();
        public List<AddGrif> griefList = new List<AddGrif>();
        /// <summary>
        /// Each element here carries one key, so a choice goes out as an object such as
        /// {"memoryLossType": value}.
        /// </summary>
        public List<AddMemory> memoryLossTypeList = new List<AddMemory>();
        public List<AddLimitations> limitationList = new List<AddLimitations>();
        public List<AddTaskList> taskList = new List<AddTaskList>();
    }

    public class AddOrientations
    {
        public string orientationName { get; set; }
    }

    public class AddNegativeBList
    {
        public string behaviourName { get; set; }
    }

    public class AddPersonality
    {
        public string personalityType { get; set; }
    }

    public class AddGrif
    {
        public string grief { get; set; }
    }

    public class AddMemory
    {
        public string memoryLossType { get; set; }
    }

    public class AddLimitations
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
    }

    public class AddTaskList
    {
        /// <summary>
        /// Unlike the other wrappers, a task carries three values: its name, how often it occurs,
        /// and its specifics.
        /// </summary>
        public string taskName { get; set; }
        public string taskFrequency { get; set; }
        public string taskSpecifics { get; set; }
    }
}
