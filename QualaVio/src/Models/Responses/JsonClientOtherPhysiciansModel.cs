/*
 * Plain data holders for client, physician, hospital, emergency-contact, message and
 * assessment-section payloads, with no methods, constructors, validation or conversion, so every
 * value stays exactly as it is assigned. Most assessment types come in pairs: a wrapper with
 * responseCode, responseMessage and a collection named either list or dataList, and a record type
 * whose own child collections hold limitations, tasks, rules or documents. Collections declared as
 * array or List properties start as null, while those declared as public fields with an
 * initializer start as empty lists. No type inherits from another, so records of similar shape
 * can't stand in for one another and moving data between them means copying each member.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Responses
{
   /// <summary>
   /// Holds every member of JsonClientPrimaryPhysiciansModel under the same names, plus Phone. The
   /// two types share no base, so converting one to the other copies property by property, and
   /// Phone has nowhere to go in the primary model.
   /// </summary>
   public class JsonClientOtherPhysiciansModel
    {
        public string PhysicianName { get; set; }
        public string PhysicianUUID { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Zip { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Phone and PhoneNo are independent strings. Nothing keeps them in step, so either one can
        /// be null while the other is set, and a reader that checks only one can miss a number held
        /// in the other.
        /// </summary>
        public string Phone { get; set; }
        public string PhoneNo { get; set; }
    }

    /// <summary>
    /// Same address shape as the other-physician model but with PhoneNo as its only number field.
    /// </summary>
    public class JsonClientPrimaryPhysiciansModel
    {
        public string PhysicianName { get; set; }
        public string PhysicianUUID { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Zip { get; set; }
        public string State { get; set; }
        public string PhoneNo { get; set; }

    }

    /// <summary>
    /// Carries two parallel naming sets, HospitalName/HospitalUUID and CompanyName/UUID, and two
    /// numbers, Phone and ContactNumber. Each is a separate property, so a reader has to know which
    /// member of each pair a given payload fills. DisasterHospitalPref reuses the UUID and
    /// CompanyName names.
    /// </summary>
    public class JsonClientHospitalModel
    {
        public string HospitalName { get; set; }
        public string HospitalUUID { get; set; }
        public string UUID { get; set; }
        public string CompanyName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string ContactNumber { get; set; }

    }

    /// <summary>
    /// One row of a client listing. All members are strings, including dob, so no date or
    /// identifier format is checked here.
    /// </summary>
    public class JsonClientList
    {
        public string lastName { get; set; }
        public string firstName { get; set; }
        public string clientIdentifier { get; set; }
        public string uuid { get; set; }
        /// <summary>
        /// Kept as text, so age or date math needs parsing first. Ordinal string order matches date
        /// order only when the text puts the year first: "2001-03-04" sorts after "1999-12-31", but
        /// "03/04/2001" sorts before "12/31/1999".
        /// </summary>
        public string dob { get; set; }
        public string imgUrl { get; set; }

        public string carePlanType { get; set; }
    }

    /// <summary>
    /// One flat record that mixes address and phone details, role markers (primary, emergency,
    /// financialPOA, healthPOA, payer, emailInvoice), link identifiers (carePlanId, careClientUUID,
    /// caregiverUUID) and a jwtToken. The role markers are strings rather than bools, so a test for
    /// a role compares whatever text the payload holds.
    /// </summary>
    public class JsonEmergencyContacts
    {
        public string lastName { get; set; }
        public string firstName { get; set; }
        public string relationship { get; set; }
        public string address { get; set; }
        public string family { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string postalCode { get; set; }
        public string workPhone { get; set; }
        public string otherPhone { get; set; }
        public string email { get; set; }
        public string mobilePhone { get; set; }
        public string emergencyInstruction { get; set; }
        public string carePlan { get; set; }
        public string primary { get; set; }
        public string emergency { get; set; }
        public string financialPOA { get; set; }
        public string healthPOA { get; set; }
        public string payer { get; set; }
        public string emailInvoice { get; set; }
        public string carePlanId { get; set; }
        public string careClientUUID { get; set; }
        public string caregiverUUID { get; set; }
        public string jwtToken { get; set; }
        /// <summary>
        /// uuid here and UUID two lines below are distinct C# properties that differ only in case.
        /// Each keeps its own value, and which one a JSON key fills depends on how the serializer
        /// matches names.
        /// </summary>
        public string uuid { get; set; }
        public string identifier { get; set; }
        public string UUID { get; set; }
        public string physician { get; set; }
        public string faxNumber { get; set; }
        public string addressLine2 { get; set; }
    }

    /// <summary>
    /// Mostly string fields with two bools, weightRefused and correspondigDiagnosis. The bools
    /// default to false, while the strings default to null.
    /// </summary>
    public class JsonGetClientsAppearance
    {
        public string firstCorrespondingDiagnosis { get; set; }
        public string weightMonitoringSchedule { get; set; }
        public string weightMonitorShift { get; set; }
        public string clientGeneralAppearance { get; set; }
        public string secondCorrespondigDiagnosis { get; set; }
        public string isOnOxygen { get; set; }
        /// <summary>
        /// Height, weight and liters are text with no unit attached, so any arithmetic on them has
        /// to parse the text and assume a unit.
        /// </summary>
        public string height { get; set; }
        public string weight { get; set; }
        public string liters { get; set; }
        public string clientAdequate { get; set; }
        public string clientAppropriateDecisions { get; set; }
        public string clientReceiveNursingCare { get; set; }
        /// <summary>
        /// As a bool, an absent value reads as false and can't be told apart from an explicit
        /// false. weightRefusedReason is a separate string, and no rule ties it to this flag.
        /// </summary>
        public bool weightRefused { get; set; }
        public string providerAssessmentCompletedByRn { get; set; }
        public string planOfCareDiscussesWithClient { get; set; }
        public string scheduleDisscuseWithClient { get; set; }
        public string followUp62Days { get; set; }
        public string clientContactNumberForProvider { get; set; }
        public string clientConsentFormSigned { get; set; }
        public string clientPicture { get; set; }
        public string clientPictureUrl { get; set; }
        public string weightRefusedReason { get; set; }
        public string understaningFrequencyServices { get; set; }
        public string isProfile { get; set; }
        /// <summary>
        /// A bool flag alongside the string diagnosis fields firstCorrespondingDiagnosis and
        /// secondCorrespondigDiagnosis. Nothing here clears or requires those strings according to
        /// this value.
        /// </summary>
        public bool correspondigDiagnosis { get; set; }
    }


    /// <summary>
    /// Social history laid out as fixed groups: an is-flag followed by amount, year and last-use
    /// strings, repeated for smoking, drinking and drugs. The groups are separate members rather
    /// than a collection, so adding a category means adding members here.
    /// </summary>
    public class JsonGetClientSocialActivity
    {
        public string culturalHistory { get; set; }
        public string religion { get; set; }
        public string religionAffectTeaching { get; set; }
        public string specifies { get; set; }
        public string nativeLanguage { get; set; }
        public string primaryLanguage { get; set; }
        public string isEnglish { get; set; }
        public string educationLevel { get; set; }
        /// <summary>
        /// First of three parallel groups (smok-, drink-, drug-). Each is-flag is a string, so the
        /// group's other fields aren't cleared or checked against it.
        /// </summary>
        public string isSmoker { get; set; }
        public string smokAmount { get; set; }
        public string smokYear { get; set; }
        public string smokLastUse { get; set; }
        public string isDrinker { get; set; }
        public string drinkAmount { get; set; }
        public string drinkYear { get; set; }
        public string drinkLastUse { get; set; }
        public string isDrugAdict { get; set; }
        public string drugAmount { get; set; }
        public string drugYear { get; set; }
        public string drugLastUse { get; set; }
        public string assessmentDate { get; set; }
        public string reasonForAssessment { get; set; }
        /// <summary>
        /// An array with no initializer, so it is null until assigned, and iteration needs a null
        /// check first. Each entry holds a question name, its id and an answer.
        /// </summary>
        public PetsInfo[] petList { get; set; }
    }

    /// <summary>
    /// Uses PascalCase member names, unlike the camelCase of JsonGetClientSocialActivity that holds
    /// it.
    /// </summary>
    public class PetsInfo
    {
        public string QuestionName { get; set; }
        public string QueId { get; set; }
        public string Answer { get; set; }
    }

    /// <summary>
    /// Each assessment field is a string. careClientUUID and nurseUUID tie the record to one client
    /// and one nurse.
    /// </summary>
    public class JsonGetEmpCognitive
    {
        public string readingAndInterpreting { get; set; }
        public string mentalStimulation { get; set; }
        public string caregiverRelief { get; set; }
        public string billPaying { get; set; }
        public string puzzlesSocialization { get; set; }
        public string notes { get; set; }
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
    }

    /// <summary>
    /// Unlike JsonGetEmpCognitive, this record has no client or nurse identifier, so whatever holds
    /// it has to supply that context.
    /// </summary>
    public class JsonGetPct
    {
        public string dressing { get; set; }
        public string bathing { get; set; }
        public string toileting { get; set; }
        public string oralHygiene { get; set; }
        public string specialNeeds { get; set; }
        public string notes { get; set; }
    }


    /// <summary>
    /// Ties one agencyLocationId to an array of questions. The array is null until assigned.
    /// </summary>
    public class JsonGetQuestionsMand
    {
        public string agencyLocationId { get; set; }
        public QuestionList[] questionList { get; set; }
    }

    public class QuestionList
    {
        public string question { get; set; }
        public string questionId { get; set; }
        /// <summary>
        /// A string, not a bool, so a mandatory check compares text rather than testing a flag.
        /// </summary>
        public string isManditory { get; set; }
    }

    /// <summary>
    /// Every reading is a string, and nothing here splits, converts or range-checks it.
    /// </summary>
    public class JsonGetVitals
    {
        public string bloodPressure { get; set; }
        public string temperature { get; set; }
        public string respirations { get; set; }
        public string pulse { get; set; }
        public string weight { get; set; }
        public string notes { get; set; }
    }

    /// <summary>
    /// One flat row per question: category (catId), subcategory (subCatId, subCategory) and
    /// question (queId, questions), plus id and type. Nothing nests rows, so grouping by category
    /// or subcategory is left to the reader of the collection.
    /// </summary>
    public class JsonResponseADLs
    {
        public string catId { get; set; }
        public string subCategory { get; set; }
        public string queId { get; set; }
        public string questions { get; set; }
        public string id { get; set; }
        public string type { get; set; }
        public string subCatId { get; set; }
    }

    /// <summary>
    /// A full message, including sender and client identifiers and a messageAttachment array that
    /// is null until assigned.
    /// </summary>
    public class JsonResponseMsgSendDetails
    {
        public string patientId { get; set; }
        public string messageFrom { get; set; }
        public string messageTitle { get; set; }
        public string message { get; set; }
        public string photoUrl { get; set; }
        public string messageId { get; set; }
        public string createdOn { get; set; }
        /// <summary>
        /// Delivery state is text, not a bool, so checks compare the exact string supplied.
        /// </summary>
        public string isDelivered { get; set; }
        public string createdBy { get; set; }
        public string fromIdentifier { get; set; }
        public string boxType { get; set; }
        public string clientIdentfier { get; set; }
        public JsonAttachment[] messageAttachment { get; set; }
    }

    /// <summary>
    /// A message-list row. It shares patientId, fromIdentifier, messageTitle, message, messageId,
    /// createdOn and messageFrom with JsonResponseMsgSendDetails, and adds display fields
    /// (senderName, logoImage, bgColor, companyName) and recipient data (toIdentifier, userType,
    /// assessorUUID) but no attachments.
    /// </summary>
    public class JsonResponseSendMsgList
    {
        public string patientId { get; set; }
        public string clientLocationId { get; set; }
        public string fromIdentifier { get; set; }
        public string messageTitle { get; set; }
        public string message { get; set; }
        public string messageId { get; set; }
        public string createdOn { get; set; }
        public string senderName { get; set; }
        public string contactNo { get; set; }
        public string messageFrom { get; set; }
        /// <summary>
        /// time and createdOn are separate strings, and neither is derived from the other here.
        /// </summary>
        public string time { get; set; }
        public string logoImage { get; set; }
        public string isView { get; set; }
        public string companyName { get; set; }
        public string bgColor { get; set; }
        public string patientIdentifier { get; set; }
        public string userType { get; set; }
        public string assessorUUID { get; set; }
        public string toIdentifier { get; set; }

    }

    /// <summary>
    /// Wrapper whose list array of MentalList records is null until assigned.
    /// </summary>
    public class Mental_Info_Response
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public MentalList[] list { get; set; }
    }

    /// <summary>
    /// Mental-status record whose seven child arrays are declared with no initializer, so each is
    /// null until assigned and needs a null check before iteration. The child types are nested, so
    /// outside code names them as MentalList.MentalTaskList and so on.
    /// </summary>
    public class MentalList
    {
        public string nurseUuid { get; set; }
        public string careClientUuid { get; set; }
        public string isCorrespondingDiagnosis { get; set; }
        public string firstCorrespondingDiagnosis { get; set; }
        public string secondCorrespondingDiagnosis { get; set; }
        public string notes { get; set; }
        public string assistLevel { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public string handlingMoney { get; set; }
        public MentalTaskList[] taskList { get; set; }
        public GrifList[] griefList { get; set; }
        public MentalBehaviour[] negativeBehavioursList { get; set; }
        public MemoryLoss[] memoryLossTypeList { get; set; }
        public OrientationList[] orientationList { get; set; }
        public LimitationsList[] limitationList { get; set; }
        public PersonalityList[] personalityList { get; set; }
        /// <summary>
        /// Has the same three members as GetHouseKeeping, GetLoundary and GetMedicationTask, but it
        /// is a separate type with no shared base, so values are copied rather than passed across.
        /// </summary>
        public class MentalTaskList
        {
            public string taskFrequency { get; set; }
            public string taskName { get; set; }
            public string taskSpecifics { get; set; }
        }
        public class GrifList
        {
            public string grief { get; set; }
        }
        public class MentalBehaviour
        {
            public string behaviourName { get; set; }
        }
        public class MemoryLoss
        {
            public string memoryLossType { get; set; }
        }
        public class OrientationList
        {
            public string orientationName { get; set; }
        }
        /// <summary>
        /// A nested type distinct from the top-level LimitationList. It has only a name and an
        /// isOther marker, without the uppers and lowers members.
        /// </summary>
        public class LimitationsList
        {
            public string limitationName { get; set; }
            public string isOther { get; set; }
        }
        public class PersonalityList
        {
            public string personalityType { get; set; }
        }
    }

    /// <summary>
    /// Mouth-section record with nearly the same members as DataMouthList, except that
    /// limitationList here is a List field and there an array property, the per-day member is cased
    /// cCsPerDay here and ccsPerDay there, and DataMouthList also has a jwtToken. Copying by name
    /// between the two needs these differences handled.
    /// </summary>
    public class Model_DigestionMouth
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string isClientOnFluidRestriction { get; set; }
        public string cCsPerDay { get; set; }
        public string noCorrespondinDXForHearing { get; set; }
        public string firstCorrespondinDXForHearing { get; set; }
        public string noCorrespondingSurgery { get; set; }
        public string secondCorrespondinDXForHearing { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string notes { get; set; }
        public string isCorrespondingLimitation { get; set; }
        /// <summary>
        /// A public field, not a property, initialized to an empty list, so a new instance never
        /// has a null list. Whether it is read or written during serialization depends on whether
        /// the serializer binds public fields.
        /// </summary>
        public List<AddMouthLimitations> limitationList = new List<AddMouthLimitations>();
    }

    /// <summary>
    /// Same four members as LimitationList, but a separate type, so items move between the two only
    /// by copying.
    /// </summary>
    public class AddMouthLimitations
    {
        public string isOther { get; set; }
        public string limitationName { get; set; }
        public string uppers { get; set; }
        public string lowers { get; set; }
    }


    /// <summary>
    /// Wrapper whose list array of temperature records is null until assigned.
    /// </summary>
    public class ResponseVitals_Temperature
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public VitalsTempList[] list { get; set; }

    }

    /// <summary>
    /// Temperature monitoring record. Its readings, thresholds and schedule are strings, and its
    /// two alert choices are bools that default to false.
    /// </summary>
    public class VitalsTempList
    {
        public string jwtToken { get; set; }
        public string nurseUuid { get; set; }
        public string careClientUuid { get; set; }
        public string notes { get; set; }
        public string splitShifrMonitoring { get; set; }
        public string temperatureMonitoringSchedule { get; set; }
        public string bodyTemperatureWays { get; set; }
        public string currentTemperatureReading { get; set; }
        public string secondCurrespondingDXForTemperature { get; set; }
        /// <summary>
        /// Thresholds are text, so comparing them as strings goes character by character: "100"
        /// sorts before "99" because '1' &lt; '9'. A numeric test has to parse both values first.
        /// </summary>
        public string createAlertWhenTemperatureLessThan { get; set; }
        public string firstCurrespondingDXForTemperature { get; set; }
        public string createAlertWhenTemperatureGreaterThan { get; set; }
        public string noCurrespondingDXForTemperature { get; set; }
        public string abnormalTye { get; set; }
        public string situation { get; set; }
        public string bpreadingSys { get; set; }
        public string refusedCurrentTemperatureReading { get; set; }
        /// <summary>
        /// alertMe and alertFamily default to false, so a missing value can't be told apart from an
        /// explicit opt-out.
        /// </summary>
        public bool alertMe { get; set; }
        public bool alertFamily { get; set; }
        public string refusedReason { get; set; }
    }


    /// <summary>
    /// Wrapper whose records sit under dataList rather than list.
    /// </summary>
    public class Response_Ambulations
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public AmbulationList[] dataList { get; set; }
    }

    public class AmbulationList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string transfers { get; set; }
        public string walking { get; set; }
        public string repositioning { get; set; }
        public string cueActivityAndRom { get; set; }
        public string placeERSOrPhone { get; set; }
        public string notes { get; set; }
    }
    /// <summary>
    /// Uses a List rather than an array for dataList, so callers can add entries directly. It is
    /// still null until assigned.
    /// </summary>
    public class Response_Communication
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public List<GetCommunications> dataList { get; set; }
    }

    public class GetCommunications
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string narrativeInforamtion { get; set; }
        /// <summary>
        /// A property with no initializer, unlike the initialized list fields elsewhere, so it is
        /// null until assigned. Each entry carries a single people string.
        /// </summary>
        public List<GetCommunicationsList> sharedWithList { get; set; }
    }

    public class GetCommunicationsList
    {
        public string people { get; set; }

    }

    /// <summary>
    /// Wrapper whose list array of advance-directive records is null until assigned.
    /// </summary>
    public class Response_Consent_AdvDirective
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetConsentAdvDirective[] list { get; set; }
    }

    public class GetConsentAdvDirective
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string answerForAdvanceDirective { get; set; }
        public string didClientGiveCopy { get; set; }
        public string locationOfDocument { get; set; }
        public string notes { get; set; }
        public string hospiceAgency { get; set; }
        public string copyOfDNR { get; set; }
        /// <summary>
        /// A field initialized to an empty list, so an instance starts with no documents rather
        /// than null. Each entry holds one docType string.
        /// </summary>
        public List<GetAdvDirective> docList = new List<GetAdvDirective>();
    }

    public class GetAdvDirective
    {
        public string docType { get; set; }
    }

    /// <summary>
    /// Wrapper whose list array of disaster-plan records is null until assigned.
    /// </summary>
    public class Response_Consent_Disaster
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataConsentDisaster[] list { get; set; }
    }

    public class DataConsentDisaster
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string clientsDisasterLevel { get; set; }
        public string hospitalPreference { get; set; }
        public string specialNeedsOfPatients { get; set; }
        public string equipmentCompany { get; set; }
        public string equipmentCompanyPhoneNo { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// An array property, null until assigned. Each entry pairs a UUID with a CompanyName, the
        /// same member names JsonClientHospitalModel uses.
        /// </summary>
        public DisasterHospitalPref[] referralHospitals { get; set; }
    }

    public class DisasterHospitalPref
    {
        public string UUID { get; set; }
        public string CompanyName { get; set; }
    }

    public class Response_Consent_Discharge
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataConsentDischarge[] list { get; set; }
    }

    /// <summary>
    /// Discharge-plan record with two fixed arrangement/specifics slots, first and second. They are
    /// separate members rather than a collection, so a third arrangement has no place here.
    /// </summary>
    public class DataConsentDischarge
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string canPlanDischarge { get; set; }
        public string whyNotClientCanPlan { get; set; }
        public string isFamilyPresent { get; set; }
        public string nameOfFamilyMember { get; set; }
        public string relationship { get; set; }
        public string firstArrangement { get; set; }
        public string firstSpecifics { get; set; }
        public string secondArrangement { get; set; }
        public string secondSpecifics { get; set; }
        public string healthPrognosis { get; set; }
        public string notes { get; set; }
    }

    /// <summary>
    /// Wrapper whose list array of goal records is null until assigned.
    /// </summary>
    public class Response_Consent_Goals
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public GetConsentGoals[] list { get; set; }
    }

    public class GetConsentGoals
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string goals { get; set; }
        public string doesHIVScreening { get; set; }
        /// <summary>
        /// A field initialized to an empty list. Each entry holds only a photoType string.
        /// </summary>
        public List<GetGoalsList> photoList = new List<GetGoalsList>();
    }
    public class GetGoalsList
    {
        public string photoType { get; set; }

    }
    /// <summary>
    /// Wrapper whose list array of policy records is null until assigned.
    /// </summary>
    public class Response_Consent_Policies
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataConsentPolicies[] list { get; set; }
    }

    public class DataConsentPolicies
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        /// <summary>
        /// A field initialized to an empty list, so a new record has zero policies rather than
        /// null. Each entry carries one policiesName.
        /// </summary>
        public List<GetPoliciesList> policieList = new List<GetPoliciesList>();
    }
    public class GetPoliciesList
    {
        public string policiesName { get; set; }

    }

    /// <summary>
    /// Wrapper whose list array of DataMouthList records is null until assigned.
    /// </summary>
    public class Response_DigMouth
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataMouthList[] list { get; set; }
    }

    public class DataMouthList
    {
        public string nurseUuid { get; set; }
        public string careClientUuid { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string firstCorrespondinDXForHearing { get; set; }
        public string notes { get; set; }
        public string isClientOnFluidRestriction { get; set; }
        public string noCorrespondinDXForHearing { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string noCorrespondingSurgery { get; set; }
        public string secondCorrespondinDXForHearing { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public string ccsPerDay { get; set; }
        public string jwtToken { get; set; }
        /// <summary>
        /// An array property, null until assigned, unlike the initialized List field of the same
        /// name in Model_DigestionMouth.
        /// </summary>
        public LimitationList[] limitationList { get; set; }
    }

    public class LimitationList
    {
        public string limitationName { get; set; }
        public string lowers { get; set; }
        public string uppers { get; set; }
        public string isOther { get; set; }
    }

    /// <summary>
    /// Wrapper whose records sit under dataList rather than list.
    /// </summary>
    public class Response_EmpNutrition
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public EmpNutriList[] dataList { get; set; }
    }

    public class EmpNutriList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string fluidsWithinReach { get; set; }
        public string prepareMealsOrCleanUp { get; set; }
        public string observeExpirations { get; set; }
        public string observeEquipment { get; set; }
        public string assistWithEating { get; set; }
        public string notes { get; set; }
    }

    /// <summary>
    /// Wrapper whose records sit under dataList rather than list.
    /// </summary>
    public class Response_Envirnment_Mobility
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataEnvironmentList[] dataList { get; set; }
    }

    public class DataEnvironmentList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string canClientAnswerThePhonWithoutAssistance { get; set; }
        public string canClientDialThePhoneWithoutAssistance { get; set; }
        public string isClientAbleToCommunicateInEnglish { get; set; }
        public string willClientNeedTranslationWhenUsingTheTelephone { get; set; }
        public string telephoneUseAssistLevel { get; set; }
        public string transportationAssistLevel { get; set; }
        public string whoseVehiclewillBeUsedForTransportation { get; set; }
        public string canClientRideInAPassengerVehicle { get; set; }
        public string canClientDriveSafely { get; set; }
        public string householdShoppingSchedule { get; set; }
        public string doesClientAllowAideAccessToFunds { get; set; }
        public string doesClientAllowAideAccessToClientVehicle { get; set; }

        /// <summary>
        /// Two rule lists with identical shapes but different element types, GetEnvirnTransport and
        /// GetEnvirnPayRules. Both start empty, and a rule moves from one to the other only by
        /// copying its text.
        /// </summary>
        public List<GetEnvirnTransport> medicaidTransportationRulesList= new List<GetEnvirnTransport>();
        public List<GetEnvirnPayRules> privatePayTransportationRulesList = new List<GetEnvirnPayRules>();
    }


    public class GetEnvirnTransport
    {
        public string rule { get; set; }

    }
    public class GetEnvirnPayRules
    {
        public string rule { get; set; }

    }

    /// <summary>
    /// Wrapper whose list array of task records is null until assigned.
    /// </summary>
    public class Response_Envirn_Task
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataEnvirnTaskList[] list { get; set; }
    }

    public class DataEnvirnTaskList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string houseKeepingAssistLevel { get; set; }
        public string loundryAssistLevel { get; set; }
        public string loundryTaskSchedule { get; set; }
        public string isThereLaundryEquipmentInTheHome { get; set; }
        /// <summary>
        /// Housekeeping and laundry tasks use different element types with the same three members.
        /// Both lists start empty.
        /// </summary>
        public List<GetHouseKeeping> houseKeepingTaskList = new List<GetHouseKeeping>();
        public List<GetLoundary> loundaryTaskList = new List<GetLoundary>();
    }

    public class GetHouseKeeping
    {
        public string taskName { get; set; }
        public string taskFrequency { get; set; }
        public string taskSpecifics { get; set; }
    }

    public class GetLoundary
    {
        public string taskName { get; set; }
        public string taskFrequency { get; set; }
        public string taskSpecifics { get; set; }
    }
    /// <summary>
    /// Wrapper whose list array of DataGenoList records is null until assigned.
    /// </summary>
    public class Response_Genitory
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataGenoList[] list { get; set; }
    }

    public class DataGenoList
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string isRequireCatheter { get; set; }
        public string catheterType { get; set; }
        public string careSchedule { get; set; }
        public string assistLevelForToileting { get; set; }
        public string toileting { get; set; }
        public string noCorrespondingSurgery { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string isCorrespondingLimitation { get; set; }
        public string notes { get; set; }
        /// <summary>
        /// Array of limitations that is null until assigned. Its entries add total and occassional
        /// members to the common name and isOther pair.
        /// </summary>
        public LimitationListGen[] limitationList { get; set; }
    }

    public class LimitationListGen
    {
        public string isOther { get; set; }
        public string limitationName { get; set; }
        public string total { get; set; }
        public string occassional { get; set; }
    }

    /// <summary>
    /// Wrapper whose list array of DataList records is null until assigned.
    /// </summary>
    public class Response_Gestro
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataList[] list { get; set; }
    }

    public class DataList
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        public string doesRequiredBowelProgram { get; set; }
        public string bowelProgramPerformBy { get; set; }
        public string bowelProgramSchedule { get; set; }
        public string dateOfLastBM { get; set; }
        public string bMMonitoringSchedule { get; set; }
        public string noCorrespondingSurgery { get; set; }
        public string firstCorrespondingSurgery { get; set; }
        public string secondCorrespondingSurgery { get; set; }
        public string notes { get; set; }
        public string isCorrespondingLimitation { get; set; }
        /// <summary>
        /// Array of limitations that is null until assigned. Its entries add three
        /// bowel-incontinence members to the common name and isOther pair.
        /// </summary>
        public LimitationListGastro[] limitationList { get; set; }
    }

    public class LimitationListGastro
    {
        public string isOther { get; set; }
        public string limitationName { get; set; }
        public string totalBowelIncontinence { get; set; }
        public string occassionalBowelIncontinence { get; set; }
        public string bowelIncontinenceValue { get; set; }
    }
    /// <summary>
    /// Wrapper whose list array of medical contacts is null until assigned.
    /// </summary>
    public class Response_Medical_Contacts
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public MedicalContactsList[] list { get; set; }
    }

    /// <summary>
    /// Contact record whose member names differ from the physician models (phySicianName, zipCode,
    /// officePhone, physicianFax), so copying between them needs an explicit member-by-member
    /// mapping.
    /// </summary>
    public class MedicalContactsList
    {
        public string phySicianName { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string zipCode { get; set; }
        public string officePhone { get; set; }
        public string physicianFax { get; set; }
        public string state { get; set; }
        public string contactId { get; set; }
    }
    /// <summary>
    /// Wrapper whose list array of medication records is null until assigned.
    /// </summary>
    public class Response_Medi_Task
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public DataMedicationList[] list { get; set; }
    }

    public class DataMedicationList
    {
        public string careClientUuid { get; set; }
        public string nurseUuid { get; set; }
        /// <summary>
        /// taskList and termsList are fields initialized to empty lists, so a new record has zero
        /// entries in each rather than null.
        /// </summary>
        public List<GetMedicationTask> taskList = new List<GetMedicationTask>();
        public List<GetMedicationTerms> termsList = new List<GetMedicationTerms>();
    }
    /// <summary>
    /// Same three members as the housekeeping, laundry and mental task types, kept as a separate
    /// type.
    /// </summary>
    public class GetMedicationTask
    {
        public string taskName { get; set; }
        public string taskFrequency { get; set; }
        public string taskSpecifics { get; set; }
    }
}
