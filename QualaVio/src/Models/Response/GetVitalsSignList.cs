/*
 * Groups vital-sign records into one container holding one array per kind of reading, next to
 * several record types whose properties are all strings. Nothing here checks or converts data, so
 * a consumer reads each array and its text fields as they were set. Any array never assigned stays
 * null, so iterate only after a null check.
 */
namespace QualaVio.Models.Response
{
    public class GetVitalsSignList
    {

        /* this class is used to contain list of vital signs i.
           it take whole vitals list as its parameters*/

        public GetBPList[] BloodPressure { get; set; }
        public GetPulseList[] PulseReading { get; set; }
        public GetRespirationsReadingList[] RespirationsReading { get; set; }
        public GetTemperatureReadingList[] TemperatureReading { get; set; }
        public GetGlucoseInformationList[] GlucoseInformation { get; set; }
        public GetWeightInfoList[] WeightInformation { get; set; }
        public GetPulseOXInformationList[] PulseOxInformation { get; set; }

    }

    /// <summary>
    /// Each pulse-ox record keeps its reading, a refusal field and three diagnosis fields as text,
    /// so any numeric check needs parsing first.
    /// </summary>
    public class GetPulseOXInformationList
    {
        public string PulseOxygenReading {get; set;}

        public string RefusedOxygenReading{ get; set; }

        public string FirstCorrespondingDxForPulse { get; set; }

        public string SecondCorrespondingDxForPulse { get; set; }

        public string NoCorrespondingDxForPulse { get; set; }


    }


    public class  GetWeightInfoList
    {
        public string WeightMonitoringSchedule{ get; set; }

        public string SplitShift { get; set; }

        public string FirstCorrespondingDiagnosis{ get; set; }

        public string SecondCorrespondingDiagnosis{ get; set; }

        public string NoCurrespondingDXFoWeight{ get; set; }
    }

    /// <summary>
    /// GetBPList and GetPulseList share the same five-field shape: a schedule, two diagnosis
    /// fields, a no-diagnosis field and a split-shift field.
    /// </summary>
    public class GetBPList
    {
        public string BPMonitoringSchedule { get; set; }

        public string FirstCorrespondingDXForBP { get; set; }

        public string NoCorrespondingDXForBP { get; set; }

        public string SecondCorrespondingDXForBP { get; set; }

        public string SplitShiftMonitoring { get; set; }

    }

    public class GetPulseList
    {
        public string PulseMonitoringSchedule { get; set; }

        public string FirstCorrespondingDxForPulse { get; set; }

        public string NoCorrespondingDxForPulse { get; set; }

        public string SecondCorrespondingDxForPulse { get; set; }

        public string SplitShiftMonitoring { get; set; }


    }
}
