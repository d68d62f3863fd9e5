/*
 * Wraps a status code, a message and an array of allergy records. Each record has medical, food
 * and environmental allergy strings with a matching is-prefixed string for each, the client and
 * nurse uuids, and an array of question entries with an id, text and answer.
 */
namespace QualaVio.Models.Responses
{
    public class Response_Treat_Allergies
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public TreatAllergiesList[] list { get; set; }
    }

    public class TreatAllergiesList
    {
        public string medicalAllergy { get; set; }

        public string foodAllergy { get; set; }


        public string environmentalAllergy { get; set; }

        public string careClientUUID { get; set; }

        public string nurseUUID { get; set; }

        public string isMedicalAllergy { get; set; }

        public string isFoodAllergy { get; set; }

        public string isEnvironmentalAllergy { get; set; }
        /// <summary>
        /// This array is null until assigned, so readers should check it before iterating.
        /// </summary>
        public Allergies_Defined[] allergyList { get; set; }
    }

    public class Allergies_Defined
    {
        public string queId { get; set; }
        public string questions { get; set; }
        public string answer { get; set; }
    }
}
