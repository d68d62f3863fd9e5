using System;

namespace QualaVio.Models_restructure.IntractionModel
{
    /// <summary>
    /// One interaction with a client, prospect or caregiver: who logged it, with whom, and what
    /// kind it was.
    /// </summary>
    public class Intraction
    {
        public DateTime Date { get; set; }
        public string TimeCreated { get; set; }
        public string author { get; set; }
        public string contactedGroup { get; set; }
        public string clientId { get; set; }
        public string prospectId { get; set; }
        public string caregiverId { get; set; }
        public string type { get; set; }
        public string subType { get; set; }
        public string Type { get; set; }
    }
}
