/*
 * Wraps a status pair and an array of SkilledMedicationList rows. Each row has seven bool
 * checklist flags that read false unless set, plus three strings; FilledPillBoxWeek is text and is
 * independent of the FilledPillBox flag.
 */
namespace QualaVio.Models.Response
{
    public class Response_SkillMedication
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public SkilledMedicationList[] list { get; set; }
    }

    public class SkilledMedicationList
    {
        public bool MedicationChanges { get; set; }
        public bool NewMedication { get; set; }
        public bool DiscontinueMedications { get; set; }
        public bool MedicationProfileUpdate { get; set; }
        public bool FilledPillBox { get; set; }
        public bool CountedNarcotics { get; set; }
        public bool CompletedNarcotics { get; set; }
        public string FilledPillBoxWeek { get; set; }
        public string PhysicianCommunication { get; set; }
        public string Notes { get; set; }
    }
}
