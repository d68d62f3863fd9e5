
/*
 * Holds one pulmonary limitation name and its isOther string.
 */
namespace QualaVio.Services
{
    public class LimitationListPulmonary
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
    }
}
