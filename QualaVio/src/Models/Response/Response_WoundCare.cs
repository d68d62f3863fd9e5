/*
 * Carries three arrays: list and woundDiseaseList both hold SkilledWoundCare rows, and
 * woundInstructionList holds SkilledWoundInstructions. Each SkilledWoundCare row has thirteen bool
 * technique and dressing flags, string fields for pressure, color, notes, body part and disease,
 * and its own nested woundDiseaseList of SkilledWoundDieses.
 */
namespace QualaVio.Models.Response
{
    public class Response_WoundCare
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public SkilledWoundCare[] list { get; set; }
        /// <summary>
        /// Shares its name with the nested member inside SkilledWoundCare but has a different
        /// element type: this one holds SkilledWoundCare rows and the nested one holds
        /// SkilledWoundDieses, so code must know which level it is reading.
        /// </summary>
        public SkilledWoundCare[] woundDiseaseList { get; set; }
        public SkilledWoundInstructions[] woundInstructionList { get; set; }

    }

    public class SkilledWoundCare
    {
        public bool asepticTech { get; set; }
        public bool sterileTech { get; set; }
        /// <summary>
        /// A bool, while the text describing what was used sits in cleansedWithNotes further down.
        /// </summary>
        public bool cleansedWith { get; set; }
        public bool gauze { get; set; }
        public bool abdPad { get; set; }
        public bool tefla { get; set; }
        public bool woundWacApplied { get; set; }
        public bool blackFoam { get; set; }
        public bool whiteFoam { get; set; }
        public bool silverFoam { get; set; }
        public bool canisterChanged { get; set; }
        public bool constantSuction { get; set; }
        public bool intermittentSuction { get; set; }
        public string cleansedWithNotes { get; set; }
        public string pressure { get; set; }
        public string draingageCanister { get; set; }
        public string color { get; set; }
        public string notes { get; set; }
        public string Id { get; set; }
        public string BodyPart { get; set; }
        public string WoundDiseaseValue { get; set; }
        public string WoundDisease { get; set; }
        public string WoundDiseaseId { get; set; }
        public SkilledWoundDieses[] woundDiseaseList {get;set;}
    }

    public class SkilledWoundDieses
    {
        public string WoundDisease { get; set; }
        public string Id { get; set; }
    }

    public class SkilledWoundInstructions
    {
        public string Instruct { get; set; }
        public string Id { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// A bool that reads false unless set, stored next to the instruction's Id, text and notes.
        /// </summary>
        public bool WoundInstructUserFlag { get; set; }
    }
}
