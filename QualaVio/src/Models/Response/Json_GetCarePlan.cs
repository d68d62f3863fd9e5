/*
 * A flat care-plan row keyed by category, sub-category and question id; flags such as isActive and
 * PRN are strings, so tests on them compare text rather than bools.
 */
namespace QualaVio.Models.Response
{
    public class Json_GetCarePlan
    {
        public string category { get; set; }
        public string subCategory { get; set; }
        public string queId { get; set; }
        public string answer { get; set; }
        public string createdOn { get; set; }
        public string isActive { get; set; }
        public string isActiveIn { get; set; }
        public string subCatId { get; set; }
        public string type { get; set; }
        public string questions { get; set; }
        public string notes { get; set; }
        public string PRN { get; set; }

       
    }
}
