/*
 * Models one aggregated visit record: Res_SVReportData wraps a status pair and an array of
 * GetSVDataList, and each GetSVDataList mixes 17 scalar strings about the client and visit with 24
 * arrays, one per section. Most section types are flat string holders; GetLimitationsListData,
 * GetVitalSignData, GetCommunicationData, GetSatisfactionListData and GetVitalsListData nest one
 * more level of arrays. No member has an initializer, so every array and string is null until
 * assigned. Dates, readings and yes/no answers all travel as strings; the types in this file
 * declare no bool or numeric member.
 */
namespace QualaVio.Models.Response
{
    public class Res_SVReportData
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        /// <summary>
        /// Null until assigned and possibly empty, so indexing it needs both a null and a length
        /// check.
        /// </summary>
        public GetSVDataList[] list { get; set; }
    }

    public class GetSVDataList
    {
        /// <summary>
        /// The first 17 members are single-valued strings; dates such as dOB and DateOfAdmission
        /// keep whatever text was assigned, and nothing here validates their format.
        /// </summary>
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string dOB { get; set; }
        public string ClientLocationID { get; set; }
        public string LogoImage { get; set; }
        public string nurseName { get; set; }
        public string primaryDx { get; set; }
        public string GoalsAtAdmission { get; set; }
        public string GoalStatusAtTheTimeOfVisit { get; set; }
        public string consentGoal { get; set; }
        public string DateOfAdmission { get; set; }
        public string HospitalPreference { get; set; }
        public string clientLivingSituation { get; set; }
        public string DwellingType { get; set; }
        public string TotalInHousehold { get; set; }
        public string ClientsDisasterLevel { get; set; }
        /// <summary>
        /// Scalar text kept beside the SvBodyReview and SvBodyReviewQuestion arrays at the end of
        /// this class; these are separate members, and nothing here keeps them in step.
        /// </summary>
        public string bodyReview { get; set; }

        /// <summary>
        /// From here on each section is an array rather than a single object, so even a single
        /// entry is reached at index 0, and an unassigned section is null.
        /// </summary>
        public GetSVStartData[] sVStartData { get; set; }
        public GetRecentEventData[] recentEventData { get; set; }
        public GetSatisfactionListData[] SatisfactionInformation { get; set; }
        /// <summary>
        /// GetVitalsListData holds the reading, refusal and note fields, while vitalSignData below
        /// uses GetVitalSignData for the monitoring-schedule and corresponding-DX fields.
        /// </summary>
        public GetVitalsListData[] vitalsData { get; set; }
        public GetLimitationsListData[] limitationData { get; set; }
        public GetDMEListData[] dMEUsed { get; set; }
        public GetCatherListData[] catherProgram { get; set; }
        public GetBowelListData[] bowelProgram { get; set; }
        /// <summary>
        /// DxOrMedReview and daignosis share the element type GetDXMedListData, so both sections
        /// expose the same eight string fields.
        /// </summary>
        public GetDXMedListData[] DxOrMedReview { get; set; }
        public GetDXMedListData[] daignosis { get; set; }
        public GetGoalsTeachListData[] goalsAndTeaching { get; set; }
        public GetNeedsProgressListData[] ClientNeedsOrProgressInformation { get; set; }
        public GetSignatureListData[] signature { get; set; }
        public GetVitalSignData[] vitalSignData { get; set; }
        public GetPhotoListData[] photoList { get; set; }
        public GetDischargePlanningData[] DischargePlanning { get; set; }
        public GetPayerList[] payer { get; set; }
        public GetWoundCareEList[] wound { get; set; }
        public GetSVTreatmentList[] Treatment { get; set; }
        public GetAgencyAddressData[] agencyAddress { get; set; }
        public GetCommunicationData[] communicationData { get; set; }
        public GetEffectList[] carePlanEffectList { get; set; }
        /// <summary>
        /// SvBodyReview and SvBodyReviewQuestion use two distinct classes with identical members,
        /// so values cannot be assigned between them without copying field by field.
        /// </summary>
        public GetBodyReviews[] SvBodyReview { get; set; }
        public GetBodyReviewQuestions[] SvBodyReviewQuestion { get; set; }
    }

    /// <summary>
    /// Has the same four string members as GetBodyReviews below; IsBodyReview is text rather than a
    /// bool.
    /// </summary>
    public class GetBodyReviewQuestions
    {
        public string Id { get; set; }
        public string BodyReview { get; set; }
        public string IsBodyReview { get; set; }
        public string ReviewNotes { get; set; }
    }
    public class GetBodyReviews
    {
        public string Id { get; set; }
        public string BodyReview { get; set; }
        public string IsBodyReview { get; set; }
        public string ReviewNotes { get; set; }
    }

    /// <summary>
    /// A class with one string property, so carePlanEffectList is an array of objects rather than
    /// of strings; the same pattern recurs for payers, devices, photo types, people and aide names.
    /// </summary>
    public class GetEffectList
    {
        public string CurrentCarePlanEffect { get; set; }
    }

    /// <summary>
    /// One communication entry: a narrative string plus its own array of people, so each entry
    /// carries its own people list.
    /// </summary>
    public class GetCommunicationData
    {
        public GetCommunicationPeople[] sharedWithList { get; set; }
        public string NarrativeInforamtion { get; set; }
    }

    public class GetCommunicationPeople
    {
        public string People { get; set; }
    }

    /// <summary>
    /// Groups twelve limitation categories, each in its own array. Ten element types carry a
    /// LimitationName string, while GriefManagementMental entries carry Grief and
    /// MemoryLossTypeMental entries carry MemoryLossType, so a loop that reads only LimitationName
    /// misses those two.
    /// </summary>
    public class GetLimitationsListData
    {
        public GetSkinLimitations[] skinLimitation { get; set; }
        public GetGenitourinaryLimitations[] genitourinaryLimitation { get; set; }
        public GetPulmonaryLimitations[] LimitationForPulmonary { get; set; }
        public GetMobilityLimitations[] mobilityGaitLimitation { get; set; }
        public GetMobilityJointsLimitations[] MobilityJointsAndMusclesLimitation { get; set; }
        public GetMobilityParalysisLimitations[] MobilityParalysisLimitation { get; set; }
        public GetMobilityWBearingLimitations[] MobilityWeightBearingLimitation { get; set; }
        public GetGriefManagementMentalLimitations[] GriefManagementMental { get; set; }
        public GetMemoryLossTypeMentalLimitations[] MemoryLossTypeMental { get; set; }
        public GetMemoryGastrointesLimitations[] gastrointestLimitation { get; set; }
        public GetMemoryNeurologyLimitation[] neurologyLimitation { get; set; }
        public GetLimitationForCardiovascular[] limitationForCardiovascular { get; set; }
    }

    public class GetLimitationForCardiovascular
    {
        public string LimitationName { get; set; }
    }

    public class GetMemoryNeurologyLimitation
    {
        public string LimitationName { get; set; }
    }

    public class GetMemoryGastrointesLimitations
    {
        public string LimitationName { get; set; }
    }

    public class GetMemoryLossTypeMentalLimitations
    {
        public string MemoryLossType { get; set; }
    }

    public class GetGriefManagementMentalLimitations
    {
        public string Grief { get; set; }
    }

    public class GetMobilityWBearingLimitations
    {
        public string LimitationName { get; set; }
    }

    public class GetMobilityParalysisLimitations
    {
        public string LimitationName { get; set; }
    }

    public class GetMobilityJointsLimitations
    {
        public string LimitationName { get; set; }
    }

    public class GetMobilityLimitations
    {
        public string LimitationName { get; set; }
    }

    public class GetPulmonaryLimitations
    {
        public string LimitationName { get; set; }
    }

    public class GetSkinLimitations
    {
        public string LimitationName { get; set; }
    }

    public class GetGenitourinaryLimitations
    {
        public string LimitationName { get; set; }
    }
    /// <summary>
    /// Each treatment row keeps provider, type and frequency as free text; Frequency is not parsed
    /// into a number or interval here.
    /// </summary>
    public class GetSVTreatmentList
    {
        public string CompanyName { get; set; }
        public string TreatmentType { get; set; }
        public string Frequency { get; set; }
    }

    /// <summary>
    /// DoesHaveWound is text rather than a bool, and the location, level and treatment fields
    /// beside it are independent members.
    /// </summary>
    public class GetWoundCareEList
    {
        public string DoesHaveWound { get; set; }
        public string DecubitisLevel { get; set; }
        public string LocationOfWound { get; set; }
        public string TreatmentPlan { get; set; }
        public string WoundTreatingBy { get; set; }
    }

    public class GetPayerList
    {
        public string PayerName { get; set; }
    }

    /// <summary>
    /// Pairs first- and second-preference arrangement fields; the why-not text is a member separate
    /// from the participation answer, and nothing here links the two.
    /// </summary>
    public class GetDischargePlanningData
    {
        public string CanClientParticipateInTheDischargePlanningProcess { get; set; }
        public string ClientHealthPrognosis { get; set; }
        public string WhyNotClientCanParticipateInDischargePlan { get; set; }
        public string IsFamilyPresentAndParticipatingInThePlanningProcess { get; set; }
        public string NameOfFamilyMember { get; set; }
        public string ChoiceOfArrangementOfFirstPreference { get; set; }
        public string ChoiceOfArrangementOfSecondPreference { get; set; }
        public string SpecificsOfFirstPreference { get; set; }
        public string SpecificsOfSecondPreference { get; set; }
    }

    public class GetPhotoListData
    {
        public string PhatoType { get; set; }
    }

    /// <summary>
    /// Six arrays, one per monitored vital. Their element types are similar but not
    /// interchangeable, because their member sets and names differ, so each must be read through
    /// its own property names.
    /// </summary>
    public class GetVitalSignData
    {
        public GetBloodPressureList[] BloodPressure {get;set;}
        public GetPulseReadingList[] PulseReading {get;set;}
        public GetRespirationsReadingList[] RespirationsReading { get; set; }
        public GetTemperatureReadingList[] TemperatureReading {get;set;}
        public GetGlucoseInformationList[] GlucoseInformation {get;set;}
        public GetWeightInformationList[] WeightInformation {get;set;}
    }

    /// <summary>
    /// The split-shift member is named splitShift here, SplitShift in the glucose type,
    /// SplitShifrMonitoring in the temperature type and SplitShiftMonitoring in the others, so code
    /// reading them cannot share one property name.
    /// </summary>
    public class GetWeightInformationList
    {
        public string WeightMonitoringSchedule { get; set; }
        public string splitShift { get; set; }
        public string FirstCurrespondingDXForWeight { get; set; }
        public string NoCurrespondingDXForWeight { get; set; }
        public string SecondCurrespondingDXForWeight { get; set; }
    }

    /// <summary>
    /// Has seven members, two more than the other reading types: FirstCorrespondingDiagnosis and
    /// SecondCorrespondingDiagnosis sit beside the DX-for-glucose fields as independent members.
    /// </summary>
    public class GetGlucoseInformationList
    {
        public string GlucoseMonitoringSchedule { get; set; }
        public string SplitShift { get; set; }
        public string FirstCurrespondingDXForGlucose { get; set; }
        public string NoCurrespondingDXForGlucose { get; set; }
        public string SecondCurrespondingDXForGlucose { get; set; }
        public string FirstCorrespondingDiagnosis { get; set; }
        public string SecondCorrespondingDiagnosis { get; set; }
    }

    public class GetTemperatureReadingList
    {
        public string SplitShifrMonitoring { get; set; }
        public string FirstCurrespondingDXForTemperature { get; set; }
        public string NoCurrespondingDXForTemperature { get; set; }
        public string SecondCurrespondingDXForTemperature { get; set; }
        public string TemperatureMonitoringSchedule { get; set; }
    }

    public class GetRespirationsReadingList
    {
        public string SplitShiftMonitoring { get; set; }
        public string FirstCorrespondingDXForRespirations { get; set; }
        public string NoCorrespondingDXForRespirations { get; set; }
        public string SecondCorrespondingDXForRespirations { get; set; }
        public string RespirationsMonitoringSchedule { get; set; }
    }

    public class GetPulseReadingList
    {
        public string PulseMonitoringSchedule { get; set; }
        public string FirstCorrespondingDxForPulse { get; set; }
        public string NoCorrespondingDxForPulse {get;set;}
        public string SecondCorrespondingDxForPulse { get; set; }
        public string SplitShiftMonitoring { get; set; }
    }

    public class GetBloodPressureList
    {
        public string BPMonitoringSchedule { get; set; }
        public string FirstCorrespondingDXForBP {get;set;}
        public string NoCorrespondingDXForBP { get; set; }
        public string SecondCorrespondingDXForBP { get; set; }
        public string SplitShiftMonitoring { get; set; }
    }

    /// <summary>
    /// Signatures are referenced through URL strings rather than embedded data, and signDate is
    /// text; one entry holds both the client and the nurse values.
    /// </summary>
    public class GetSignatureListData
    {
        public string ClientSignatureURL { get; set; }
        public string NurseSignatureURL { get; set; }
        public string signDate { get; set; }
        public string NurseUUID { get; set; }
        public string nurseName { get; set; }
        public string designation { get; set; }
    }

    /// <summary>
    /// Each question field is a string paired with a details string, for example
    /// WeightRemainedStable with WeightDetail; each pair is two separate members, and nothing here
    /// links them.
    /// </summary>
    public class GetNeedsProgressListData
    {
        public string DoesAppearInGoodHygiene { get; set; }
        public string HygieneDetails { get; set; }
        public string IsResidenceCleanPestFreeSareForAmbulation { get; set; }
        public string AmbulationDetails { get; set; }
        public string WeightRemainedStable { get; set; }
        public string WeightDetail { get; set; }
        public string NutritionalNeedBeingMet { get; set; }
        public string NutritionDetail { get; set; }
        public string SocialAndPsychologicalDetails { get; set; }
        public string SocialAndPsychologicalNeedBeingMet { get; set; }
        public string CurrentCarePlanMeetTheNeed { get; set; }
        public string CarePlanDetail { get; set; }
        public string ConditionOrDisease { get; set; }
    }

    public class GetGoalsTeachListData
    {
        public string Goals { get; set; }
        public string TeachingProvided { get; set; }
        public string VerbalizedUnderstanding { get; set; }
        public string IsClientParticipatesInCarePlan { get; set; }
        public string OverallNeedsAreBeingMet { get; set; }
    }

    public class GetDXMedListData
    {
        public string AnyChangeToMedication { get; set; }
        public string Notes { get; set; }
        public string AnyNewDiagnoses { get; set; }
        public string DXListUpdated { get; set; }
        public string Diagnosis { get; set; }
        public string DxSource { get; set; }
        public string ICD10 { get; set; }
        public string MedicationProfileUpdated { get; set; }
    }

    public class GetCatherListData
    {
        public string AssistLevelForToileting { get; set; }
        public string CareSchedule {get;set;}
        public string CatheterType { get; set; }
        public string IsRequireCatheter { get; set; }
        public string Toileting {get;set;}
    }

    public class GetBowelListData
    {
        public string BMMonitoringSchedule { get; set; }
        public string BowelProgramSchedule { get; set; }
    }

    /// <summary>
    /// Both visit dates are strings, so any ordering or interval check between DateOfVisit and
    /// dateOfPreviousVisit would have to parse them first.
    /// </summary>
    public class GetSVStartData
    {
        public string DateOfVisit { get; set; }
        public string dateOfPreviousVisit { get; set; }
        public string ReasonForTriggerdVisit { get; set; }
        public string IsCareGiverPresent { get; set; }
        public string CareGiverName { get; set; }
    }

    /// <summary>
    /// Mostly pairs an answer field with a detail field, such as FallsSinceLastVisit with
    /// FallDetails and HospitalizationSinceLastVisit with HospitalizationDetail; every member is a
    /// string, and each pair is two independent members.
    /// </summary>
    public class GetRecentEventData
    {
        public string CurrentPCP { get; set; }
        public string HasPCPChanged { get; set; }
        public string AnyNewMedicalTreatment { get; set; }
        public string PhysicianAppointment { get; set; }
        public string PhysicianName { get; set; }
        public string Speciality { get; set; }
        public string ReasonForAppt { get; set; }
        public string AnyChanges { get; set; }
        public string ChangesDetails { get; set; }
        public string NameOfNewPCP { get; set; }
        public string AnyUpcomingProcedure { get; set; }
        public string CurrentLevel { get; set; }
        public string DXPaperReceived { get; set; }
        public string FallDetails { get; set; }
        public string FallsSinceLastVisit { get; set; }
        public string HasBeenRehab { get; set; }
        /// <summary>
        /// Has a setter, so Newtonsoft.Json fills it when the key is sent.
        /// </summary>
        public string RehabDetails { get; set; }
        public string HasDiasasterLevelChanged { get; set; }
        public string HospitalizationDetail { get; set; }
        public string HospitalizationSinceLastVisit { get; set; }
        public string IncidentDetail { get; set; }
        public string IncidentsSinceLastVisits { get; set; }
        public string PhoneOfNewPCP { get; set; }
        public string ProcedureDetails { get; set; }
    }

    /// <summary>
    /// The seven rating fields, Notes and Id are strings; aide names sit in a nested array, so one
    /// satisfaction entry can cover several aides.
    /// </summary>
    public class GetSatisfactionListData
    {
        public string AidePunctuality { get; set; }
        public string AideProfessionalism { get; set; }
        public string ScheduleAdherence { get; set; }
        public string UniversalPrecations { get; set; }
        public string AideCommunication { get; set; }
        public string AideConfidentiality { get; set; }
        public string CarePlanAdherence { get; set; }
        public string Notes { get; set; }
        public string Id { get; set; }
        public GetSatisfactionAideList[] AideNameList { get; set; }
    }
    public class GetSatisfactionAideList
    {
        public string AideName { get; set; }
    }
    /// <summary>
    /// Readings are strings, so a weight or temperature is kept as text with no unit or range
    /// check. Most vitals have matching Refused, RefusedReason and Notes members, and the refused
    /// flags are strings too.
    /// </summary>
    public class GetVitalsListData
    {
        public string WeightReading { get; set; }
        public string CurrentPulseReading { get; set; }
        public string PulseOxygenReading { get; set; }
        public string CurrentRespirationsReading { get; set; }
        public string CurrentTemperatureReading { get; set; }
        public string CurrentGlucoseReading { get; set; }
        /// <summary>
        /// glucose and CurrentGlucoseReading are separate members, and nothing here keeps them
        /// equal.
        /// </summary>
        public string glucose { get; set; }
        public string DateOfLastBM { get; set; }
        public string OxygenUse { get; set; }
        public string glucoseRefusedReason { get; set; }
        public string glucoseRefused { get; set; }
        public string pulseRefusedReason { get; set; }
        public string pulseRefused { get; set; }
        public string temperatureRefusedReason { get; set; }
        public string temperatureRefused { get; set; }
        public string weightRefusedReason { get; set; }
        public string weightRefused { get; set; }
        public string respirationRefusedReason { get; set; }
        public string respirationRefused { get; set; }
        public string bPRefusedReason { get; set; }
        public string bPRefused { get; set; }
        public string bPNotes { get; set; }
        public string weightNotes { get; set; }
        public string respirationNotes { get; set; }
        public string temperatureNotes { get; set; }
        public string pulseNotes { get; set; }
        public string glucoseNotes { get; set; }

        /// <summary>
        /// The pulse-oxygen triple is named refusedOxygenReading, refusedPulseOxygenReason and
        /// pulseOxygenNotes, unlike the naming pattern of the refusal fields above.
        /// </summary>
        public string refusedOxygenReading { get; set; }
        public string pulseOxygenNotes { get; set; }
        public string refusedPulseOxygenReason { get; set; }

        /// <summary>
        /// Blood pressure is the only vital in this class held as a nested array of reading pairs,
        /// so one record can carry several readings, and none is combined into a single value.
        /// </summary>
        public GetVitalsBPData[] BloodPressureInformation { get; set; }
    }

    /// <summary>
    /// Keeps the two numbers as separate strings; for example, a reading written 120/80 would be
    /// BPReadingSys "120" and BPReadingDia "80", with no numeric check.
    /// </summary>
    public class GetVitalsBPData
    {
        public string BPReadingDia { get; set; }
        public string BPReadingSys { get; set; }
    }

    public class GetDMEListData
    {
        public string DeviceName { get; set; }
    }
}
