/*
 * Carries a status pair, one top-level notes string and an array of NutritionsList rows; each row
 * pairs text fields with one bool flag that reads false unless set.
 */
namespace QualaVio.Models.Response
{
    public class Res_NutritionAssessment
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public string notes { get; set; }
        public NutritionsList[] list { get; set; }
    }

    public class NutritionsList
    {
        public string id { get; set; }
        public string planFollowUpBy { get; set; }
        public string nutritionalAssessment { get; set; }
        public bool nutritionalAssessmentFlag { get; set; }
    }
}
