/*
 * Wraps a status code and an array of care plan type entries, each with a type, an id and an
 * isUserCarePlan string. There is no message field.
 */
namespace QualaVio.Models.Responses
{
    public class Res_CarePlanType
    {
        public string responseCode { get; set; }
        public Res_TypeList_CarePlan[] servicesListBOList { get; set; }
    }

    public class Res_TypeList_CarePlan
    {
        public string carePlanType { get; set; }
        public string carePlanId { get; set; }
        public string isUserCarePlan { get; set; }
    }
}
