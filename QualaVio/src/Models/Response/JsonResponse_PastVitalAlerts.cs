/*
 * Wraps a code and message around an array of past vital-alert entries. Each entry holds threshold
 * values for blood pressure, temperature, respiration, pulse, weight, blood sugar and pulse-ox.
 * Every threshold is a string, so comparing a reading against one means parsing both, and an empty
 * or null threshold fails to parse.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_PastVitalAlerts
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public PastVitalAlertsList[] list { get; set; }

    }

    public class PastVitalAlertsList
    {

        public string CareClientUUID { get; set; }

        public string createdBy { get; set; }

        public string createdOn { get; set; }

        /// <summary>
        /// Blood pressure has four threshold fields, and each other vital has two, named Dia/Sys or
        /// GreaterThan/LessThan.
        /// </summary>
        public string CreateAlertAtBPDia { get; set; }

        public string CreateAlertAtBPDiaHigher { get; set; }

        public string CreateAlertAtBPSys { get; set; }

        public string CreateAlertAtBPSysLower { get; set; }

        public string CreateAlertWhenTemperatureGreaterThan { get; set; }

        public string CreateAlertWhenTemperatureLessThan { get; set; }

        public string CreateAlertWhenRespirationGreaterthan { get; set; }

        public string CreateAlertWhenRespirationLessthan { get; set; }

        public string CreateAlertWhenPulseDia { get; set; }

        public string CreateAlertWhenPulseSys { get; set; }

        public string CreateAlertAtWeightGreaterThan { get; set; }

        public string CreateAlertAtWeightLessThan { get; set; }

        public string CreateAlertWhenBloodSugarDia { get; set; }


        public string CreateAlertWhenBloodSugarSys { get; set; }

        public string CreateAlertWhenPulseOxDia { get; set; }

        public string CreateAlertWhenPulseOxSys { get; set; }

    }
}
