/*
 * Wraps a physician address reply: a response code plus an array of CarePhysicianAddress entries.
 */
using QualaVio.ViewModels.Assessments.Recurring_Assessments.Information;

namespace QualaVio.Models.Request
{
    public class JsonPhysicianAddressResponse
    {
        public string ResponseCode { get; set; }
        public CarePhysicianAddress[] list { get; set; }
    }
}
