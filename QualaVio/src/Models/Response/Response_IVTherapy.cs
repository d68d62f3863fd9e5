/*
 * Wraps a status pair and an array of SkilledIVTherapyList rows. Each row mixes free-text fields,
 * including amounts such as Dose, NSmls and DurationInMinute held as strings with no numeric
 * check, with five bool flags that read false when not set.
 */
namespace QualaVio.Models.Response
{
    public class Response_IVTherapy
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public SkilledIVTherapyList[] list { get; set; }
    }

    public class SkilledIVTherapyList
    {
        public string DrugName { get; set; }
        public string Dose { get; set; }
        public string Via { get; set; }
        public string DurationInMinute { get; set; }
        public string NSmls { get; set; }
        /// <summary>
        /// A string separate from the UsedHeparin bool below; nothing ties the amount to the flag.
        /// </summary>
        public string UsedHeparinmls { get; set; }
        public string Site { get; set; }
        public string UsingCatheter { get; set; }
        public string Notes { get; set; }
        public bool NS { get; set; }
        public string Ucc { get; set; }
        public bool before { get; set; }
        public bool AfterMedsAndbloodDraw { get; set; }
        public bool UsedHeparin { get; set; }
        public bool PeripheralIVInserted { get; set; }
    }
}
