using QualaVio.Models.Responses;
namespace QualaVio.Models.Request_Model
{
    /// <summary>
    /// Pharmacy and medication responsibility details.
    /// </summary>
    public class Req_Medication_Pharmacy
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string pharmacyName { get; set; }
        public string phone { get; set; }
        public string fax { get; set; }
        public string responsibleForMedicationPurchaseStorageAndAdministration { get; set; }
        public string medicalAssistLevel { get; set; }
        public string anyMedicationChanges { get; set; }
        public string pharmacyUUID { get; set; }
        /// <summary>
        /// This array uses PharmacyNamesList from QualaVio.Models.Responses, so the shape of that
        /// type also decides this request's JSON. It defaults to null.
        /// </summary>
        public PharmacyNamesList[] pharmacyList { get; set; }
        public string otherResponsibleForMedicationValue { get; set; }
    }
}
