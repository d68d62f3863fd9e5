/*
 * Holds one past record of first and second arrangement preferences with their specifics, and who
 * created it and when.
 */
namespace QualaVio.Models.Response
{
    public class PastPreferencesList
    {
        public string createdOn { get; set; }
        public string createdBy { get; set; }
        public string ChoiceOfArrangementOfFirstPreference { get; set; }
        public string SpecificsOfFirstPreference { get; set; }
        public string ChoiceOfArrangementOfSecondPreference { get; set; }
        public string SpecificsOfSecondPreference { get; set; }
    }
}
