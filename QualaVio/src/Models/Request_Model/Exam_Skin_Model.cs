/*
 * Combines head and neck limitations with a nested SkinData record for a client and nurse; both
 * element types come from QualaVio.Resx.
 */
using QualaVio.Resx;

namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Head/neck and skin findings (HeadSkinWS HeadNeckInformation).
    /// </summary>
    public class Exam_Skin_Model
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public HeadLimitation[] headNeckLimitationList { get; set; }
        public SkinData skin { get; set; }
    }
}
