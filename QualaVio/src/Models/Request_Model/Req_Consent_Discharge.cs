/*
 * Holds a client's discharge planning answers: whether the client can plan and why not, whether
 * family is present with a name and relationship, two pairs of arrangement and specifics, the
 * health prognosis and notes. All values are strings with no checks.
 */
namespace QualaVio.Models.Request_Model
{
    public class Req_Consent_Discharge
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string canPlanDischarge { get; set; }
        public string whyNotClientCanPlan { get; set; }
        public string isFamilyPresent { get; set; }
        public string nameOfFamilyMember { get; set; }
        public string relationship { get; set; }
        public string firstArrangement { get; set; }
        public string firstSpecifics { get; set; }
        public string secondArrangement { get; set; }
        public string secondSpecifics { get; set; }
        public string healthPrognosis { get; set; }
        public string notes { get; set; }
    }
}
