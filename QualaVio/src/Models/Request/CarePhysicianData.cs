/*
 * Carries a care physician's identifier and first and last name.
 */
namespace QualaVio.Models.Request
{
    public class CarePhysicianData
    {
        public string UUID { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
    }
}
