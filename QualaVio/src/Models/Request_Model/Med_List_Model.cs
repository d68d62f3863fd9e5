namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// The client's medication list as saved and read back by the Medication List tab: the
    /// medications, the missed doses, the nurse's notes and the signature.
    /// </summary>
    public class Med_List_Model
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string jwtToken { get; set; }
        public string signatureURL { get; set; }
        public string medicinePurpose { get; set; }
        public string missedMedicineName { get; set; }
        public string missedDays { get; set; }
        public string missedReason { get; set; }
        public string nurseNotes { get; set; }
        public Med_List[] medicationList { get; set; }
    }
}
