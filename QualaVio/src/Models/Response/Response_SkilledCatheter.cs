/*
 * Wraps an array of SkilledCatheterList rows together with the status pair. Each row mixes five
 * bool steps that read false unless set with string fields such as Return, UrineAppearance and
 * Notes.
 */
namespace QualaVio.Models.Response
{
    public class Response_SkilledCatheter
    {
        public SkilledCatheterList[] list { get; set; }
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
    }

    public class SkilledCatheterList
    {
        public bool InsertedFoley { get; set; }
        public bool RemovedFoley { get; set; }
        public string FR { get; set; }
        public string CC { get; set; }
        public bool IntructionsGivenRegarding { get; set; }
        public string Return { get; set; }
        public bool CleanedInsertionSite { get; set; }
        public bool InspectedTubingForKinks { get; set; }
        public string UrineAppearance { get; set; }
        public string Notes { get; set; }
    }
}
