/*
 * Holds discharge planning answers as strings: whether client and family take part, prognosis, two
 * ranked arrangement choices with specifics, the reason for non-participation and a family
 * member's name.
 */
namespace QualaVio.Models.Response
{
    public class GetDischargePlanningList
    {
        public string CanClientParticipateInTheDischargePlanningProcess { get; set; }
        public string IsFamilyPresentAndParticipatingInThePlanningProcess { get; set; }
        public string ClientHealthPrognosis { get; set; }
        public string ChoiceOfArrangementOfFirstPreference { get; set; }
        public string SpecificsOfFirstPreference { get; set; }
        public string ChoiceOfArrangementOfSecondPreference { get; set; }
        public string SpecificsOfSecondPreference { get; set; }
        public string WhyNotClientCanParticipateInDischargePlan { get; set; }
        public string NameOfFamilyMember { get; set; }
    }
}
