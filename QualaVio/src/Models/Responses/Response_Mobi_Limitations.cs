/*
 * Describes a mobility limitations response: a status code and a message wrap an array of
 * DataLimitations records. Each record carries identifiers, notes, range-of-motion strings, DX and
 * surgery strings, and six arrays of limitation entries. Four of the six entry types hold only a
 * limitationName. The joints entries add isOther, contractureLocation and deviceUse, and the
 * body-area entries add isOther.
 */
namespace QualaVio.Models.Responses
{
    public class Response_Mobi_Limitations
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataLimitations[] list { get; set; }
    }

    public class DataLimitations
    {
        public string notes { get; set; }
        /// <summary>
        /// Each record carries its own jwtToken string beside the nurse and client uuids.
        /// </summary>
        public string jwtToken { get; set; }
        public string nurseUuid { get; set; }
        public string firstCorrespondingDXForMobility { get; set; }
        public string secondCorrespondingDXForMobility { get; set; }
        public string rangeOfMotionRUE { get; set; }
        public string careClientUuid { get; set; }
        public string rangeOfMotionLUE { get; set; }
        public string rangeOfMotionRLE { get; set; }
        public string rangeOfMotionLLE { get; set; }
        public string rangeOfMotion { get; set; }
        /// <summary>
        /// The no, first and second DX strings are separate fields, and nothing here ties the "no"
        /// value to the other two, so readers must reconcile them; the surgery strings below follow
        /// the same pattern.
        /// </summary>
        public string noCorrespondingDXForMobility { get; set; }
        public string noCorrespondingSurgeryForMobility { get; set; }
        public string firstCorrespondingSurgeryForMobility { get; set; }
        public string secondCorrespondingSurgeryForMobility { get; set; }
        /// <summary>
        /// The six arrays stay null until assigned, so an absent category cannot be told from an
        /// empty one unless the source sends an empty array.
        /// </summary>
        public GetGeneralLimitations[] genralLimitation { get; set; }
        public GetGaitLimitations[] gaitLimitation { get; set; }
        public GetJointsLimitations[] jointsAndMusclesLimitation { get; set; }
        public GetBodyLimitations[] performedAreaOfBodyLimitation { get; set; }
        public GetParalysisLimitations[] paralysisLimitation { get; set; }
        public GetWeightLimitations[] weightBearingLimitation { get; set; }
    }

    public class GetWeightLimitations
    {
        public string limitationName { get; set; }
    }

    public class GetGeneralLimitations
    {
        public string limitationName { get; set; }
    }

    public class GetGaitLimitations
    {
        public string limitationName { get; set; }
    }

    public class GetJointsLimitations
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
        public string contractureLocation { get; set; }
        public string deviceUse { get; set; }
    }

    public class GetBodyLimitations
    {
        public string limitationName { get; set; }
        public string isOther { get; set; }
    }

    public class GetParalysisLimitations
    {
        public string limitationName { get; set; }
    }
}
