/*
 * Wraps a status pair and an array of SkilledOstomyCare rows, each holding five bool care steps
 * that read false unless set, plus a free-text Notes string.
 */
namespace QualaVio.Models.Response
{
    public class Response_SkillOstomyCare
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public SkilledOstomyCare[] list { get; set; }
    }

    public class SkilledOstomyCare
    {
        public bool ChangedBag { get; set; }
        public bool InspectedAndCleanedStomaSite { get; set; }
        public bool EducatedClient { get; set; }
        public bool RemovedAdhesive { get; set; }
        public bool AppliedSkinBarrier { get; set; }
        public string Notes { get; set; }
    }
}
