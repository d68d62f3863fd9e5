/*
 * Models a pharmacy response. Besides the status code, the message and an array of PharmacyList
 * records, the wrapper carries two arrays of PharmacyNamesList entries, one for referrals and one
 * for pharmacies. The same PharmacyNamesList type also appears nested inside each PharmacyList
 * record, so pharmacy entries can arrive at the top level, per record, or both.
 */
namespace QualaVio.Models.Responses
{
    public class Response_Pharmacy
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public PharmacyList[] list { get; set; }
        public PharmacyNamesList[] referralList { get; set; }
        public PharmacyNamesList[] pharmacyList { get; set; }
    }
    public class PharmacyNamesList
    {
        public string UUID { get; set; }
        public string CompanyName { get; set; }
        public string pharmacyUUID { get; set; }
        /// <summary>
        /// This is the only bool in this set of classes, and it defaults to false when not set.
        /// </summary>
        public bool isChecked { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
    }

    public class PharmacyList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string pharmacyName { get; set; }
        public string phone { get; set; }
        public string fax { get; set; }
        public string responsibleForMedicationPurchaseStorageAndAdministration { get; set; }
        public string medicalAssistLevel { get; set; }
        public string anyMedicationChanges { get; set; }

        public string otherResponsibleForMedicationValue { get; set; }
        public string pharmacyUUID { get; set; }
        /// <summary>
        /// Each record's array is null until assigned, independently of the wrapper-level
        /// pharmacyList of the same element type.
        /// </summary>
        public PharmacyNamesList[] pharmacyList { get; set; }
    }
}
