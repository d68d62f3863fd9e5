namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// One dose of a medication: when it is taken, the dosage and its unit, and the amount.
    /// </summary>
    public class TimeOfDay
    {
        public string timeofDay { get; set; }
        public string dosage { get; set; }
        public string dosageUnit { get; set; }
        public string amount { get; set; }
    }
}
