/*
 * Describes a response listing per-client medication profile records, with every row type nested
 * inside GetMedicationProfileReport, so outside code must name them as
 * GetMedicationProfileReport.GetMedicationList and so on. A record holds identity and pharmacy
 * text, case manager fields, and seven vital readings, each with a refused flag, a refused reason
 * and notes. It also has arrays for allergies, medications, nurse signatures, physicians and
 * agency address, and each medication row in turn nests DosageListModel entries.
 */
namespace QualaVio.Models.Response
{
    public class GetMedicationProfileReport
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetMedicationList[] list { get; set; }

        /// <summary>
        /// Nested names such as GetCaseManagerList and GetPhysicianList are distinct from the
        /// namespace-level GetCaseManagerData and GetPhysicianDetailList in
        /// ClientRefrigratorModel.cs, even where fields match.
        /// </summary>
        public class GetMedicationList
        {
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public string dOB { get; set; }
            public string ClientLocationID { get; set; }
            public string LogoImage { get; set; }
            public string MedsDistributedBy { get; set; }
            public string PharmacyName { get; set; }
            public string Phone { get; set; }
            /// <summary>
            /// Case manager details appear twice: as these flat first name, last name and phone
            /// strings, and as the CaseManager array, which holds names only.
            /// </summary>
            public string CaseManagerFName { get; set; }
            public string CaseManagerPhoneNo { get; set; }
            public string CaseManagerLName { get; set; }
            /// <summary>
            /// Each of bP, temperature, weight, pulseOX, respiration, pulse and glucose has a
            /// reading, a Refused string, a RefusedReason and Notes. The readings are named
            /// temprature, pulse, respiration, bPReadingDia with bPReadingSys, glucose, weight and
            /// PulseOxygenReading, so a loop over vitals cannot derive every name from one pattern.
            /// </summary>
            public string bPRefusedReason { get; set; }
            public string temperatureRefusedReason { get; set; }
            public string weightRefusedReason { get; set; }
            public string pulseOXRefusedReason { get; set; }
            public string respirationRefusedReason { get; set; }
            public string pulseRefusedReason { get; set; }
            public string glucoseRefusedReason { get; set; }
            public string temprature { get; set; }
            public string pulse { get; set; }
            public string respiration { get; set; }
            public string bPReadingDia { get; set; }
            public string bPReadingSys { get; set; }
            public string dateOfAppointment { get; set; }
            public string glucose { get; set; }
            public string weight { get; set; }
            public string PulseOxygenReading { get; set; }
            public string pulseOXRefused { get; set; }
            public string weightRefused { get; set; }
            public string temperatureRefused { get; set; }
            public string respirationRefused { get; set; }
            public string pulseRefused { get; set; }
            public string glucoseRefused { get; set; }
            public string bPRefused { get; set; }
            public string teachingNotes { get; set; }
            public string pulseOXNotes { get; set; }
            public string weightNotes { get; set; }
            public string temperatureNotes { get; set; }
            public string respirationNotes { get; set; }
            public string pulseNotes { get; set; }
            public string glucoseNotes { get; set; }
            public string bPNotes { get; set; }
            public string physicianCommunication { get; set; }
            public string notes { get; set; }
            public GetCaseManagerList[] CaseManager { get; set; }
            public GetAllergyInformationList[] AllergyInformation { get; set; }
            /// <summary>
            /// MedicationList holds the medication table rows, while the outer
            /// GetMedicationProfileReport.list holds the client records, so the two list properties
            /// sit at different levels.
            /// </summary>
            public GetMedicationTableList[] MedicationList { get; set; }
            public GetNurseSignatureList[] NurseSignature { get; set; }
            public GetPhysicianList[] PhysicianDetail { get; set; }
            public GetAgencyAddressData[] agencyAddress { get; set; }
        }
        public class GetPhysicianList
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string PhoneNo { get; set; }
        }

        /// <summary>
        /// Each nurse signature entry holds both the nurse's and the client's signature URL,
        /// together with the nurse name, date and designation.
        /// </summary>
        public class GetNurseSignatureList
        {
            public string NurseSignatureURL { get; set; }
            public string nurseName { get; set; }
            public string signatureDate { get; set; }
            public string ClientSignatureURL { get; set; }
            public string designation { get; set; }
        }
        public class GetMedicationTableList
        {
            public string Amount { get; set; }
            public string AmountUnit { get; set; }
            public string Dosage { get; set; }
            public string Frequency { get; set; }
            public string GivenFor { get; set; }
            public string Instructions { get; set; }
            public string NumberOfPills { get; set; }
            public string Route { get; set; }
            public string TypeOfMedication { get; set; }
            public string Status { get; set; }
            public string Notes { get; set; }
            public string MedicationChangeDate { get; set; }
            public string MissedMedicineName { get; set; }
            public string MedicinePurpose { get; set; }
            public string MissedDays { get; set; }
            public string MissedReason { get; set; }
            public string NurseNotes { get; set; }
            public string signature { get; set; }
            /// <summary>
            /// A medication row has its own Amount and Dosage plus per-time-of-day DosageList
            /// entries, each with its own Amount, Dosage, DosageUnit and TimeOfDay, so both levels
            /// can carry an amount.
            /// </summary>
            public DosageListModel[] DosageList { get; set; }
        }

        public class DosageListModel
        {
            public string Amount { get; set; }
            public string Dosage { get; set; }
            public string DosageUnit { get; set; }
            public string TimeOfDay { get; set; }
        }

        /// <summary>
        /// Each allergy kind pairs an Is flag string with a text field, for example IsFoodAllergy
        /// with FoodAllergy; allergies outside the three kinds go in otherAllergies, which holds
        /// only names.
        /// </summary>
        public class GetAllergyInformationList
        {
            public string EnvironmentalAllergy { get; set; }
            public string FoodAllergy { get; set; }
            public string IsEnvironmentalAllergy { get; set; }
            public string IsFoodAllergy { get; set; }
            public string IsMedicalAllergy { get; set; }
            public string MedicalAllergy { get; set; }
            public OtherAllergies[] otherAllergies { get; set; }
        }
        public class OtherAllergies
        {
            public string allergyName { get; set; }
        }
        public class GetCaseManagerList
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
        }

    }
}
