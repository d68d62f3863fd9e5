/*
 * Holds the fixed strings the app uses to reach its back end: two base addresses for the web
 * service, a media base, an external OCR endpoint with one fixed image address, directory graph
 * settings, and a long list of relative routes grouped by feature. A request address comes from
 * joining a base with a route, so the slash at the end of a base and the slash at the start of a
 * route together decide the separator. Every member is a const, so there is no shared run-time
 * state and no call order to respect. A few members alias others, and three hold rating labels.
 */
using System;
namespace QualaVio.Data
{
    /// <summary>
    /// All members are const fields, which C# treats as static, so callers reach them as
    /// Constants.Name and an instance of this class would expose nothing. Const strings are copied
    /// into every caller when it is compiled, so a changed value reaches another assembly only once
    /// that assembly is rebuilt as well.
    /// </summary>
    public class Constants
    {
        //Live URLs
        public const string baseUrlLogin = "https://api.notesservice.example/WebServices-0.0.1-SNAPSHOT/api";
        /// <summary>
        /// Identical to baseUrlLogin above except for the trailing slash. With that slash, a route
        /// written without a leading slash, such as LoginWs, joins by plain concatenation with
        /// exactly one slash between api and login. Joining LoginWs to baseUrlLogin the same way
        /// would run api and login together, so a route meant for that base has to carry its own
        /// leading slash.
        /// </summary>
        public const string baseUrlProduction = "https://api.notesservice.example/WebServices-0.0.1-SNAPSHOT/api/";




        //Live Blob URLs
        public const string blobImgURI = "https://media.notesservice.example/media/";
        /// <summary>
        /// The JSON media type in the bare form a Content-Type header takes; it names no charset,
        /// so one appears only if the code building the header adds it.
        /// </summary>
        public const string sContentType = "application/json";

        /// <summary>
        /// An absolute address on an external vision service rather than a route, so joining it to
        /// either base would give a broken address. It carries no query string, so any recognition
        /// options have to be appended where the request is built.
        /// </summary>
        public const string OCRBase = "https://westcentralus.api.cognitive.microsoft.com/vision/v2.0/ocr";

        /// <summary>
        /// Absolute address of one fixed public image; since it is a const, whatever reads it gets
        /// the same picture on every run.
        /// </summary>
        public const string imageToAnalyze = "https://upload.wikimedia.org/wikipedia/commons/thumb/a/af/Atomist_quote_from_Democritus.png/338px-Atomist_quote_from_Democritus.png";


        /// <summary>
        /// Sign-in base that ends in a slash, so a path appended by concatenation needs no leading
        /// slash of its own.
        /// </summary>
        public const string aadInstance = "https://login.notesservice.example/";
        /// <summary>
        /// Holds the same text as aadGraphEndpoint, the member after it, yet the two are
        /// independent constants: editing one leaves the other as it was, so both need the same
        /// edit wherever they are meant to stay equal.
        /// </summary>
        public const string aadGraphResourceId = "https://graph.windows.net/";
        public const string aadGraphEndpoint = "https://graph.windows.net/";
        public const string aadGraphSuffix = "";
        /// <summary>
        /// A query parameter in key=value form with no leading question mark or ampersand; whoever
        /// assembles the address adds the separator, a question mark when it is the first parameter
        /// and an ampersand after any other.
        /// </summary>
        public const string aadGraphVersion = "api-version=1.6";

        //Login Methods
        public const string LoginWs = "login/employeeLogin";

        /// <summary>
        /// Most routes below are relative paths of two segments, a service segment then a method
        /// segment, with no leading slash, which suits a base ending in a slash. This one and
        /// getAgencyList under Add Interactions name different methods on the same Employees
        /// segment and are not interchangeable.
        /// </summary>
        public const string getConnectedAgencyList = "Employees/getEmployeeConnectAgencyList";

        //Inbox Screen Endpoints
        public const string showInboxOutboxMsgs = "messages/assessorInboxForApp";
        public const string showMessageDetails = "messages/getMessageById";
        public const string messageStatus = "messages/messageMarkAsRead";

        public const string showInboxMessages = "messages/ClientInbox";
        public const string showSendMessages = "messages/ClientOutbox";
        public const string composeMessagesWithAttachments = "messages/sendMessageWithAttachment";
        public const string composeMessage = "messages/sendMessageByNotesApp";
        public const string specificMessageDetails = "messages/specificMessages";
        public const string deleteMessages = "messages/deleteMessage";

        //OTP Endpoints
        public const string requestOtpToLogin = "/CgMobileVerification/addCgMobileVerification";
        /// <summary>
        /// Like requestOtpToLogin just above, this route starts with a slash, unlike most routes
        /// here. Joined by plain concatenation to baseUrlLogin, which lacks a trailing slash, it
        /// gives one separator; joined to baseUrlProduction it gives two, so the base chosen for
        /// these two routes decides the resulting path.
        /// </summary>
        public const string verifyOtpToLogin = "/CgMobileVerification/verifyOTPForCg";

        public const string getPastFeedbacks = "FeedbackWS/getFeedbackForNotesApp";

        //Appointments Endpoints
        public const string getAllAppointments = "Shift/getAllAssessorShiftForApp";
        public const string getUnAvailabilityData = "Unavailability/getUnavailabilityByApp";
        public const string markCompleteShift = "Shift/addAssessorShiftComplete";

        //Mandatory Questions Endpoints
        public const string getMandQAppearance = "MandatoryQuestionMappingWithAgencyWS/getMandatoryQuestionMappingWithAgencyBO";

        //Client Contact Info Details
        public const string getAllClients = "CareContactInformation/getCareContactInformationByNameForApp";
        public const string getClientInformation = "CareContactInformation/getCareClientContactInfoByUUID";

        //client other Contacts
        public const string getClientOtherContact = "CareOtherContact/getCareOtherContact";
        public const string addClientOtherContact = "CareOtherContact/addCareOtherContact";
        public const string updateClientOtherContact = "CareOtherContact/updateCareOtherContact";

        /// <summary>
        /// Same segment as getAllClients above and getClientsListByName further down, but a third
        /// method name; the three name-based routes are separate server methods, so putting one in
        /// place of another changes which method answers.
        /// </summary>
        public const string getAllClientsA = "CareContactInformation/getCareClientContactInformationByNameForReport";

        //Client Health Care Info's
        public const string getReferralSource = "Referrals/getReferralIndividual";
        public const string updatePrimaryCareAddress = "CareContactInformation/updateClientAddressByApp";

        //Shift Timings
        public const string getLstShiftDetails = "NotesShiftWS/getClientLastShiftDetailForNotes";
        public const string createShift = "NotesShiftWS/addClientShiftForNotes";
        public const string changeShiftTiming = "NotesShiftWS/updateShiftForNotes";

        //Health Care Info
        public const string getClientsReferralInfo = "Referrals/getReferralHospitals";
        public const string updateClientHealthCareInfo = "CareContactInformation/assignReferralToClientByApp";
        public const string addNewPhysician = "Referrals/addReferralByApp";
        /// <summary>
        /// Although listed with the health care routes, this one is on the CareOtherContact
        /// segment, next to the get, add and update routes of the client other contacts group;
        /// renaming that segment means editing all four strings.
        /// </summary>
        public const string deleteClientContactInfo = "CareOtherContact/deleteCareOtherContact";

        public const string getCountyList = "CaregiverContactInformation/getCountyFromZipCodeForNotes";

        //List of Clients
        public const string getClientsListByName = "CareContactInformation/getCareContactInformationByName";
        /// <summary>
        /// Holds exactly the same text as getCaregiverList under Caregiver Modifications; the two
        /// names lead to one route, but each is its own constant and must be edited separately.
        /// </summary>
        public const string getCaregiversListByName = "CaregiverContactInformation/getCaregiverContactInformationByName";

        //Add New Prospect
        public const string addProspect_FromApp = "ProspactNewContact/addProspactNewContactFromNotes";
        public const string addProspect_Documents = "ProspactNewContact/addProspectDocs";

        public const string getClientAllInformation = "CareContactInformation/getCareClientBasicInfoForNotesApp";
        public const string getClientServices = "CareContactInformation/getCareClientServiceProvider";
        public const string addClientServices = "CareContactInformation/addCareClientServiceProvider";
        /// <summary>
        /// Shares the HSARecords segment with addEnvironmentHouseHold in the environment assessment
        /// group, so the routes on that segment sit in two different groups of this class.
        /// </summary>
        public const string getHomeEnvironmentList = "HSARecords/getHSADetails";

        //Prospects Details
        public const string getAllProspects = "ProspactNewContact/getProspactNewContactListForNotes";

        //Client/Prospect Previous Interactions Information
        public const string previousClientIntractions = "CareClientInteractionWS/getCareClientInteractionByNotesApp";
        public const string previousProsPIntractions = "ProspactNewContact/getProspectInteractionFromNotesApp";
        public const string addClientsInteractions = "CareClientInteractionWS/addCareClientInteractionByNotesApp";
        /// <summary>
        /// The prospect routes use the ProspactNewContact segment exactly as written here; path
        /// segments are matched as text, so they must be copied from these strings and not retyped
        /// from the constant names.
        /// </summary>
        public const string addProspectsInteractions = "ProspactNewContact/addProspectInteractionFromNotesApp";

        //Add Interactions
        public const string getAgencyList = "Employees/getAssessorConnectingAgencyList";

        //Caregiver Interactions
        public const string getCaregiverInteractions = "CareGiverInteractionWS/getCareGiverInteractionByNotesApp";
        public const string addCaregiverInteractions = "CareGiverInteractionWS/addCareGiverInteractionByNotesApp";

        //Approve Shift and add Signature to it
        public const string getClientShiftApproveList = "ShiftForNotes/getCareClientShiftByDateForAssessor";
        public const string addApprovalSign = "AssessorsSignatureWS/addAppointmentsNurseApproval";

        //Interactions Category
        public const string getInteractionsCategory = "IncidentTypeForAgency/getIncidentTypeForAgencyForUser";

        //Caregiver Modifications
        public const string getClientShifts = "ShiftForNotes/getShiftForClientByDates";
        /// <summary>
        /// Caregiver modification routes mostly use the ShiftForNotes segment, while cancelShift
        /// below uses Shift, as do getAllAppointments and markCompleteShift, and the shift timing
        /// routes use NotesShiftWS. These are three distinct segments, so a route cannot move
        /// between them by editing only its method part.
        /// </summary>
        public const string getCaregiverShifts = "ShiftForNotes/getShiftForCaregiverByDates";
        /// <summary>
        /// Same text as getCaregiversListByName under List of Clients; either name gives that
        /// route, and changing one does not change the other.
        /// </summary>
        public const string getCaregiverList = "CaregiverContactInformation/getCaregiverContactInformationByName";
        public const string changeCaregiver = "ShiftForNotes/updateCaregiverOfShiftByNotesApp";

        public const string getAllCaregivers = "CaregiverContactInformation/getAvailableCaregiverList";

        public const string cancelShift = "Shift/cancelAppointment";

        public const string broadCastShift = "ShiftForNotes/broadcastOpenShift";

        //Get Caregivers LIst
        public const string getContactsCaregiversList = "CaregiverContactInformation/getCaregiverContactInformationForApp";
        public const string getSummarryProfile = "CaregiverSummaryWS/getAssessorSummary";

        //Clock In/Out Methods
        public const string getClockStatus = "EmployeeCheckInWS/getEmployeeCheckInStatus";
        /// <summary>
        /// wsClockInOut and getClockStatus share EmployeeCheckInWS with addClockInOut near the end
        /// of the class; the PatientCheckIn routes under Check checkin checkout use a different
        /// segment, so the two clock families are not interchangeable.
        /// </summary>
        public const string wsClockInOut = "EmployeeCheckInWS/addEmployeeCheckIn";

        //DME Endpoints
        public const string getDMEDevices = "ServicesList/getServiceListDetails";
        public const string getDMEDeviceCategory = "DevicesCategoryWS/getDevicesCategoryByName";


        //Clients Appearance Details
        public const string addClientsAppearance = "CareClientAppearanceWS/addCareClientAppearance";
        public const string getClientsAppearance = "CareClientAppearanceWS/getCareClientAppearance";

        //Client DME Details
        public const string getUsedDME = "ReportWS/getAllUsedDeviceForCareClientForReport";
        /// <summary>
        /// The two client device routes go through different segments, getUsedDME on ReportWS and
        /// this one on DeviceCategoryMappingWithNurseWS, so the pair shares no path prefix.
        /// </summary>
        public const string saveDMEData = "DeviceCategoryMappingWithNurseWS/addDeviceCategoryMappingWithNurse";

        //Client Schedule Details
        public const string addClientsSchedule = "Medicaid/addMedicaidScheduledByApp";
        public const string getClientsSchedule = "Medicaid/getMedicaidScheduledByApp";

        //Client Social Info
        public const string addClientsSocial = "ClientSocialActivityWS/addClientSocialActivity";
        public const string getClientsSocial = "ClientSocialActivityWS/getClientSocialActivity";

        //Client Past Medical History
        public const string addClientsMedicalHistory = "CareClientMedicalHistoryWS/addCareClientMedicalHistory";
        public const string addClientsMedicalSurgeries = "CareClientMedicalHistoryWS/addCareClientMedicalSurgeries";
        public const string getClientsMedicalHistory = "CareClientMedicalHistoryWS/getCareClientMedicalHistory";
        public const string getClientsMedicalSurgeries = "CareClientMedicalHistoryWS/getCareClientMedicalSurgeries";

        //Client Event History
        public const string addClientsEventHistory = "CareClientEventsInformationWS/addCareClientEventsInformationBO";
        public const string getClientsEventHistory = "CareClientEventsInformationWS/getCareClientEventsInformationBO";

        //Client Wellness
        public const string addWellnessMedications = "CareClientMedicationListInformationWS/addClientMedications";
        /// <summary>
        /// addWellnessMedications and this route use CareClientMedicationListInformationWS, the
        /// same segment as addClientMedicList and updateClientMedicList under Client Pharmacies,
        /// but with shorter method names; they are separate server methods, not aliases.
        /// </summary>
        public const string updateWellnessMedications = "CareClientMedicationListInformationWS/updateClientMedications";
        /// <summary>
        /// Placed under Client Wellness, yet on CareClientMedicalHistoryWS beside the medical
        /// history and surgeries routes above, which is the segment to check when those routes
        /// change.
        /// </summary>
        public const string deleteSurgeries = "CareClientMedicalHistoryWS/deleteCareClientMedicalSurgeriesById";

        //Client Dx Info
        public const string addClientsDx = "CareClientDiagnosisWS/addCareClientDiagnosis";
        public const string getClientsDx = "CareClientDiagnosisWS/getCareClientDiagnosis";

        //Client Treatments
        public const string addClientsTreatments = "CareClientTreatmentWS/addCareClientTreatment";
        public const string getClientsTreatments = "CareClientTreatmentWS/getCareClientTreatment";

        //Client Allerges
        public const string addAllergies = "CareClientAllergyInformationWS/addCareClientAllergyInformation";
        public const string getAllergies = "CareClientAllergyInformationWS/getCareClientAllergyInformation";

        //Client Mental Info
        public const string addMentalInfo = "CareClientMentalInformationWS/addcareClientMentalInformation";
        /// <summary>
        /// Both mental info routes, and the neurology pair below, write care with a lower-case c in
        /// the method segment, while getMentalPastNotes uses an upper-case C on the same segment.
        /// URL paths are case-sensitive by standard, so these strings keep their exact casing.
        /// </summary>
        public const string getMentalInfo = "CareClientMentalInformationWS/getcareClientMentalInformation";

        //Client Speech Info
        public const string addSpeechInfo = "CareClientSpeechInformationWS/addCareClientSpeechInformation";
        public const string getSpeechInfo = "CareClientSpeechInformationWS/getCareClientSpeechInformation";

        //Client Neuro Evaluation
        public const string addNeurology = "CareClientNeurologyWS/addcareClientNeurology";
        public const string getNeurology = "CareClientNeurologyWS/getcareClientNeurology";

        //Client Vitals Endpoints
        public const string addVitalsBP = "VitalWS/addCareClientBloodPressureInformation";
        /// <summary>
        /// Every vital pair below sits on VitalWS except weight, which has its own
        /// CareClientWeightWS segment, so the vitals do not all share one prefix.
        /// </summary>
        public const string getVitalsBP = "VitalWS/getCareClientBloodPressureInformation";

        public const string addVitalsTemperature = "VitalWS/addCareClientTemperatureInformation";
        public const string getVitalsTemperature = "VitalWS/getCareClientTemperatureInformation";

        public const string addVitalsRespiration = "VitalWS/addCareClientRespirationsInformation";
        public const string getVitalsRespiration = "VitalWS/getCareClientRespirationsInformation";

        /// <summary>
        /// Both pulse routes use lower-case care in the method segment, unlike their VitalWS
        /// neighbours; that casing has to be kept as written.
        /// </summary>
        public const string addVitalPulse = "VitalWS/addcareClientPulseInformation";
        public const string getVitalsPulse = "VitalWS/getcareClientPulseInformation";

        public const string addVitalsOXPulse = "VitalWS/addCareClientPulseOxygenInformation";
        public const string getVitalsOXPulse = "VitalWS/getCareClientPulseOxygenInformation";

        public const string addVitalsGlucose = "VitalWS/addCareClientGlucoseInformation";
        public const string getVitalsGlucose = "VitalWS/getCareClientGlucoseInformation";

        public const string addVitalsWeight = "CareClientWeightWS/addCareClientWeightInformation";
        public const string getVitalsWeight = "CareClientWeightWS/getCareClientWeightInformation";


        //Client Digestion Mouth
        public const string addDigsMouth = "DigestionWS/addCareClientDigestionMouthInformation";
        public const string getDigsMouth = "DigestionWS/getCareClientDigestionMouthInformation";

        //Client Digestion Genitourinary
        public const string addDigsGenitour = "DigestionWS/addCareClientDigestionGenitourinaryInformation";
        /// <summary>
        /// Mouth, genitourinary and gastrointestinal each have an add and a get route on the shared
        /// DigestionWS segment, and within each pair only the add or get prefix differs.
        /// </summary>
        public const string getDigsGenitour = "DigestionWS/getCareClientDigestionGenitourinaryInformation";

        //Client Digestion Gastrointestinal
        public const string addDigsGastro = "DigestionWS/addCareClientDigestionGastrointestinalInformation";
        public const string getDigsGastro = "DigestionWS/getCareClientDigestionGastrointestinalInformation";

        //Client Nutrition Information
        public const string addNutrition = "NutritionWS/addCareClientNutritionInformation";
        public const string getNutrition = "NutritionWS/getCareClientNutritionInformation";

        //Client Nutrition Assessments Information
        public const string getNutritionAssessments = "CareClientNutritionalAssessmentWS/getCareClientNutritionalAssessment";
        public const string addNutritionAssessments = "CareClientNutritionalAssessmentWS/addCareClientNutritionalAssessment";

        //Client Eyes Information
        public const string addClientsEyesInfo = "HeadSkinWS/addCareClientEyesInformaion";
        /// <summary>
        /// The eye routes sit on HeadSkinWS together with the head, neck and ENT routes, so all
        /// three pairs share one segment, and the method text in both eye routes must be kept
        /// exactly as written.
        /// </summary>
        public const string getClientsEyesInfo = "HeadSkinWS/getCareClientEyesInformaion";

        //Client Head Skin Information
        public const string addClientsHSkin = "HeadSkinWS/addCareClientHeadNeckInformation";
        public const string getClientsHSkin = "HeadSkinWS/getCareClientHeadNeckInformation";

        //Client ENT Information
        public const string addClientsENT = "HeadSkinWS/addCareClientNoseThroatInformation";
        public const string getClientsENT = "HeadSkinWS/getCareClientNoseThroatInformation";

        //Reports - Vitals
        public const string getReportsVitalsData = "ReportWS/getVitalInformationForReport";

        public const string getReportsLimitationsData = "ReportWS/getAllLimitationForCareClientForReport";

        /// <summary>
        /// These two reports use ReportWS, which also serves getUsedDME, while the long run of
        /// report routes that follows uses NotesReportsWS; report routes therefore span two
        /// segments.
        /// </summary>
        public const string getReportsClientInfoEvents = "ReportWS/getCarePlanInfoForReport";

        //Client Signatures
        public const string getSignatureData = "ClientSignatureWS/getClientSignature";

        //Supervisory Visit
        public const string getSupervisoryVisitData = "SVVisitReportWS/getSVVisitReportData";

        //Medication List Report
        public const string getMedicationProfileReport = "NotesReportsWS/getMedicationProfileForReport";

        //Vitals Consents and Care Plan Report
        public const string getVitalsConsentsReport = "NotesReportsWS/getVitalsWaiverConsentPlanForReport";

        //Discharge Plan
        public const string getDischargePlanReport = "NotesReportsWS/getDischargePlanForReport";

        //Disaster Planning
        public const string getDisasterPlanning = "NotesReportsWS/getDisasterPlanForReport";

        //3A – Client’s RightsandResponsibilities
        public const string getClientsResponsibility = "NotesReportsWS/getClientsResponsibilities";


        //ART008 - Required Supervision of Personal Care and Support Services for Children on Rosters Dual
        public const string getSupervisionServices = "NotesReportsWS/getRequiredSupervisionOfServices";

        //ART010  - ConsenttoReceivePersonalCareandSupportServicesPlan
        public const string getConsentPersonalServices = "NotesReportsWS/getConsentSupportServicesPlan";

        //AppendixO -InvestigationofComplaints(aboutMedicaidandotherpublicbenefitprograms)
        public const string getInvestigationComplaints = "NotesReportsWS/getInvestigationOfComplaints";


        //ART016 -MedicaidTransportationPolicy
        public const string getTransportationPolicy = "NotesReportsWS/getMedicaidTransportationPolicy";


        //ART009- CostSharePolicyandPrescriptionDrugCollection
        public const string getCostSharePolicy = "NotesReportsWS/getCostShareCollectionPolicy";

        //ART005- ClientRepresentative/AdvanceDirectives
        public const string getAdvanceDirectiveReport = "NotesReportsWS/getClientRepresentativeAdvanceDirectives";


        //6B - MedicaidServiceAgreement
        public const string getMedicaidServiceReport = "NotesReportsWS/getMedicaidServiceAgreement";


        //3F-AgencyAddress
        public const string getAgencyAddressForReport = "NotesReportsWS/getAgencyAddress";

        //6D - HCSR(HomeCareServiceRecord)
        public const string getServiceRecordsForReport = "NotesReportsWS/getHomeCareServiceRecord";

        //6E - PlaceonRefrigerator
        public const string getClientsRefrigratorReport = "NotesReportsWS/getPlaceOnClientRefrigerator";

        //6F -AppendixL
        public const string getApendixLReport = "NotesReportsWS/getAppendixLData";

        //6G -ClientsChoicetoRebroker
        public const string getClientRebrokerReport = "NotesReportsWS/getClientsChoiceToRebroker";

        //6H -ServiceWaivers
        public const string getServiceWaiversReport = "NotesReportsWS/getServiceWaiversData";

        //EmergencyContactsAuthorization
        public const string getEmergencyContactsReport = "NotesReportsWS/getEmergencyContactsAuthorization";

        // SupervisoryVisitBodyReview
        public const string GetBodyReview = "SupervisoryVisitBodyReviewWS/getSupervisoryVisitBodyReviewByAppointmentId";
        public const string AddBodyReview = "SupervisoryVisitBodyReviewWS/addSupervisoryVisitBodyReview";


        // Client Information Form Data 
        public const string getCareClientInfoForm = "CareContactInformation/getClientInformationFormReport";
        /// <summary>
        /// Listed beside getCareClientInfoForm, yet on NotesReportsWS with the other report routes,
        /// while that neighbour is on CareContactInformation.
        /// </summary>
        public const string getCareClientAdmissionForm = "NotesReportsWS/getAdmissionToSerivces";

        //Client Cardio and Pulmonary
        public const string addClientsCardio = "CardioWS/addCareClientCardiovascularInformation";
        public const string getClientsCardio = "CardioWS/getCareClientCardiovascularInformation";

        /// <summary>
        /// Both pulmonary routes end in BO, unlike the cardiovascular pair above; the method
        /// segment has to be copied with that ending intact.
        /// </summary>
        public const string addClientsPulmonary = "CardioWS/addCareClientPulmonaryInformationBO";
        public const string getClientsPulmonary = "CardioWS/getCareClientPulmonaryInformationBO";


        // Pain Module
        public const string addClientsPain = "PainModuleWS/addCareClientPainInformation";
        public const string getClientsPain = "PainModuleWS/getCareClientPainInformation";

        //Client Mobility
        public const string addMobilityLimitations = "CareClientMobilityWS/addCareClientMobilityInformation";
        /// <summary>
        /// CareClientMobilityWS serves the limitation, task and ADL pairs here, whereas
        /// addEnvironmentMobility and getEnvironmentMobility use the different
        /// CareClientMobilityInformationWS segment; despite the similar names the two segments are
        /// separate routes.
        /// </summary>
        public const string getMobilityLimitations = "CareClientMobilityWS/getCareClientMobilityInformation";

        public const string addMobilityTasks = "CareClientMobilityWS/addCareClientMobilityTaskScheduleInformation";
        public const string getMobilityTasks = "CareClientMobilityWS/getCareClientMobilityTaskScheduleInformation";

        public const string addClientsMobility_ADL = "CareClientMobilityWS/addCareClientMobilityADLInformation";
        public const string getClientsMobility_ADL = "CareClientMobilityWS/getCareClientMobilityADLInformation";

        //Client Medical Contacts
        public const string addMedicalContacts = "CareClientMedicalContactsWS/addCareClientMedicalContacts";
        public const string getMedicalContacts = "CareClientMedicalContactsWS/getCareClientMedicalContacts";
        public const string updateMedicalContacts = "CareClientMedicalContactsWS/updateCareClientMedicalContacts";

        //Client Pharmacies
        public const string addPharmacy = "CareClientMedicationPharmacyInformationWS/addCareClientMedicationPharmacyInformation";
        public const string getPharmacy = "CareClientMedicationPharmacyInformationWS/getCareClientMedicationPharmacyInformation";

        public const string addMedicationTask = "CareClientMadicationTaskInformationWS/addCareClientMadicationTaskInformation";
        public const string getmedicationTask = "CareClientMadicationTaskInformationWS/getCareClientMadicationTaskInformation";

        public const string addClientMedicList = "CareClientMedicationListInformationWS/addCareClientMedicationListInformation";
        public const string getClientMedicList = "CareClientMedicationListInformationWS/getCareClientMedicationListInformation";
        public const string updateClientMedicList = "CareClientMedicationListInformationWS/updateCareClientMedicationListInformation";

        /// <summary>
        /// Same text as getClientsReferralInfo under Health Care Info, so getPharmacyNames and that
        /// constant resolve to one route, and editing either leaves the other unchanged.
        /// </summary>
        public const string getPharmacyNames = "Referrals/getReferralHospitals";

        //CareFlow - Client Environment Assessment
        public const string addEnvironmentHouseHold = "HSARecords/addHSAUserAnswer";
        public const string addEnvironmentMobility = "CareClientMobilityInformationWS/addCareClientMobilityInformation";
        public const string getEnvironmentMobility = "CareClientMobilityInformationWS/getCareClientMobilityInformation";
        public const string getEnvironmentTask = "CareClientTaskInformationForEnvironmentWS/getTaskInformation";
        public const string addEnvironmentTask = "CareClientTaskInformationForEnvironmentWS/addTaskInformation";

        //CareFlow - Supervision
        public const string addDischarge = "ConsentsWS/addDischargeInformation";
        /// <summary>
        /// ConsentsWS carries six add and get pairs here, and within each pair only the add or get
        /// prefix on the method stem differs.
        /// </summary>
        public const string getDischarge = "ConsentsWS/getDischargeInformation";
        public const string addDisaster = "ConsentsWS/addDisasterInformation";
        public const string getDisaster = "ConsentsWS/getDisasterInformation";
        public const string addPolicies = "ConsentsWS/addPoliciesInformation";
        public const string getPolicies = "ConsentsWS/getPoliciesInformation";
        public const string addGoals = "ConsentsWS/addGoalsInformation";
        public const string getGoals = "ConsentsWS/getGoalsInformation";
        public const string addTeaching = "ConsentsWS/addTeachingInformation";
        public const string getTeaching = "ConsentsWS/getTeachingInformation";
        public const string addAdvanceDirective = "ConsentsWS/addAdvanceDirectiveInformation";
        public const string getAdvanceDirective = "ConsentsWS/getAdvanceDirectiveInformation";


        // Previous Notes
        public const string getNuerologyPastNotes = "CareClientNeurologyWS/getCareClientNeurologyPastNotes";
        public const string getSpeechPastNotes = "CareClientSpeechInformationWS/getCareClientSpeechPastNotes";
        public const string getMentalPastNotes = "CareClientMentalInformationWS/getCareClientMentalPastNotes";
        /// <summary>
        /// Unlike its neighbours, this path starts with a slash, so its separator from the base
        /// depends on whether that base ends in one. The past-note routes spread over six segments:
        /// neurology, speech, mental and mobility on their own record segments, blood pressure on
        /// VitalWS, and the remaining vitals on PreviousNotesWS.
        /// </summary>
        public const string getMobilityPastNotes = "/CareClientMobilityWS/getCareClientMobilityPastNotes";
        public const string getBP_PastNotes = "VitalWS/getCareClientBloodPressurePastNotes";
        public const string getTemp_PastNotes = "PreviousNotesWS/getCareClientTemperaturePastNotes";
        public const string getResp_PastNotes = "PreviousNotesWS/getCareClientRespirationsPastNotes";
        public const string getWeightPastNotes = "PreviousNotesWS/getCareClientWeightPastNotes";
        public const string getPulsePastNotes = "PreviousNotesWS/getCareClientPulsePastNotes";
        public const string getGlucosePastNotes = "PreviousNotesWS/getCareClientGlucosePastNotes";
        public const string getPulseOXPastNotes = "PreviousNotesWS/getCareClientPulseOxPastNotes";



        //Add Client Signature
        public const string addSignature = "ClientSignatureWS/addClientSignature";

        //Supervisory Visit Questions
        public const string addSVStart = "SVStartSupervisoryVisit/addSVStartSupervisoryVisit";
        public const string getSVStart = "SVStartSupervisoryVisit/getSVStartSupervisoryVisit";

        public const string addSatisfaction = "SatisfactionInformation/addSatisfactionInformation";
        public const string getSatisfaction = "SatisfactionInformation/getSatisfactionInformation";

        public const string addRecentEvents = "RecentEventsWS/addRecentEvents";
        public const string getRecentEvents = "RecentEventsWS/getRecentEvents";

        public const string addCommunication = "CommunicationInfoemationForSVWS/addCommunication";
        public const string getCommunication = "CommunicationInfoemationForSVWS/getCommunication";

        public const string addDXReview = "DxOrMedReviewWS/addDxOrMedReview";
        public const string getDXReview = "DxOrMedReviewWS/getDxOrMedReview";

        public const string addNeedsProgress = "NeedsOrProgressForSVWS/addNeedsOrProgress";
        public const string getNeedsProgress = "NeedsOrProgressForSVWS/getNeedsOrProgress";

        //Caregiver Competency Evaluation
        public const string getEvaluationCaregivers = "CaregiverContactInformation/getCaregiverListOfCareClientShifts";
        /// <summary>
        /// The caregiver evaluation pair splits across segments: the get route is on
        /// CaregiverContactInformation and the add route on TrainingEmployeeEvalutionWS, the
        /// segment the training routes further down also use.
        /// </summary>
        public const string addEvaluationCaregivers = "TrainingEmployeeEvalutionWS/addCaregiverForEvalution";

        /// <summary>
        /// sendPDFUrl and getUploadedFiles share NotesReportsCategoryWS with getReportCategory
        /// further down.
        /// </summary>
        public const string sendPDFUrl = "NotesReportsCategoryWS/addReportsTagsUrls";
        public const string getUploadedFiles = "NotesReportsCategoryWS/getReportsTagsUrls";

        /// <summary>
        /// addVitals and getVitals are on SkillsObservationWS, not VitalWS, so they are distinct
        /// from addVitalsBP and the other client vital routes despite the similar names.
        /// </summary>
        public const string addVitals = "SkillsObservationWS/addVitalsEmployeeEvalution";
        public const string getVitals = "SkillsObservationWS/getVitalsEmployeeEvalution";

        public const string addPct = "SkillsObservationWS/addPersonalCareTask";
        public const string getPct = "SkillsObservationWS/getPersonalCareTask";

        public const string addAmbulations = "SkillsObservationWS/addAmbulation";
        public const string getAmbulations = "SkillsObservationWS/getAmbulation";

        /// <summary>
        /// Not the same as addNutrition and getNutrition on NutritionWS; these two are
        /// SkillsObservationWS methods.
        /// </summary>
        public const string addEmpNutrition = "SkillsObservationWS/addNutrition";
        public const string getEmpNutrition = "SkillsObservationWS/getNutrition";

        public const string addHouseKeeping = "SkillsObservationWS/addHousekeeping";
        public const string getHouseKeeping = "SkillsObservationWS/getHousekeeping";
        /// <summary>
        /// The names the housekeeping evaluation page reads: baseUrl joined with one of the two
        /// routes above, and the three ratings it offers for each task.
        /// </summary>
        public const string baseUrl = baseUrlProduction;
        /// <summary>
        /// A const may be defined from another const, so housekeepingAdd and housekeepingGet always
        /// carry whatever text addHouseKeeping and getHouseKeeping hold at compile time; editing
        /// the originals updates these aliases too.
        /// </summary>
        public const string housekeepingAdd = addHouseKeeping;
        public const string housekeepingGet = getHouseKeeping;
        /// <summary>
        /// Rating labels stored as literal display text, spaces and capitals included; a string
        /// comparison against them is equal only for exactly this text, for example Improvement
        /// Needed with both words capitalised.
        /// </summary>
        public const string satisfactory = "Satisfactory";
        public const string improvementNeeded = "Improvement Needed";
        public const string notObserved = "Not Observed";

        public const string addEmpCognitive = "SkillsObservationWS/addCognitive";
        public const string getEmpCognitive = "SkillsObservationWS/getCognitive";

        public const string addHomeConditions = "SkillsObservationWS/addConditionOfHome";
        public const string getHomeConditions = "SkillsObservationWS/getConditionOfHome";

        public const string addEmpTraining = "TrainingEmployeeEvalutionWS/addTrainingInformation";
        public const string getEmpTraining = "TrainingEmployeeEvalutionWS/getTrainingInformation";

        public const string addNurseSign = "NurseSignatureWS/addNurseSignatureForEmployeeEvaluation";
        public const string getNurseSign = "NurseSignatureWS/getNurseSignatureForEmployeeEvaluation";

        public const string getReviewData = "ClientReviewDataWS/getClientReviewData";

        //CareFlow - Safety Measures
        public const string addSafetyMeasure = "ClientSafetyMeasuresWS/addSafetyMeasuresInformation";
        public const string getSafetyMeasure = "ClientSafetyMeasuresWS/getSafetyMeasuresInformation";

        public const string getSkilledNursingServices = "ClientServiceInformation/getServiceInformation";
        public const string addSkilledNursingServices = "ClientServiceInformation/addServiceInformation";
        /// <summary>
        /// Sits among the skilled nursing routes but uses CarePlanQuestionListWS, not
        /// CareClientDiagnosisWS where the client Dx routes live.
        /// </summary>
        public const string getDefinedDxList = "CarePlanQuestionListWS/getCarePlanQuestionList";
        public const string addSkilledVisit = "SkilledNursingVisitWS/addSkilledNursingVisit";

        public const string getSkilledVisit = "SkilledNursingVisitWS/getSkilledNursingVisit";

        public const string addSkilledCatheter = "SkilledNursingVisitWS/addSkilledNursingCatheterCare";
        public const string getSkilledCatheter = "SkilledNursingVisitWS/getSkilledNursingCatheterCare";

        public const string getNurseNames = "Employees/getAssessorList";

        public const string addIVTherapy = "SkilledNursingVisitWS/addSkilledNursingIVTherapy";
        public const string getIVTherapy = "SkilledNursingVisitWS/getSkilledNursingIVTherapy";

        public const string addWoundCare = "SkilledNursingVisitWS/addSkilledNursingWoundCare";
        public const string getWoundCare = "SkilledNursingVisitWS/getSkilledNursingWoundCare";

        public const string getSkilledMedication = "SkilledNursingVisitWS/getSkilledNursingMedication";
        public const string addSkilledMedication = "SkilledNursingVisitWS/addSkilledNursingMedication";

        public const string addOstomyCare = "SkilledNursingVisitWS/addSkilledNursingOstomyCare";
        public const string getOstomyCare = "SkilledNursingVisitWS/getSkilledNursingOstomyCare";
        public const string sendSkilledSignature = "SkilledNursingVisitWS/addSkilledNursingSignatures";

        public const string addWoundAssessment = "CareClientWoundAssessmentWS/addCareClientWoundAssessment";
        public const string getWoundAssessment = "CareClientWoundAssessmentWS/getCareClientWoundAssessment";

        /// <summary>
        /// ServicesList also serves getDMEDevices under DME Endpoints, so the care plan routes and
        /// that device list share one segment.
        /// </summary>
        public const string getDefinedCarePlanTypes = "ServicesList/getServicePlanForCareClient";
        public const string getCarePlan = "ServicesList/getServiceCarePlan";
        public const string addCarePlan = "ServicesList/addServiceCarePlanUserAnswer";

        //Get Task For App
        public const string getRemindersTask = "Task/getAssessorRemiderForApp";
        /// <summary>
        /// Despite its add prefix, the path names an update method on the Task segment, as
        /// updateAppReminders below also does.
        /// </summary>
        public const string addRemindersTask = "Task/updateAssessorReminderStatus";

        //Get Past and Future Reminders
        public const string getAppPastReminders = "Task/getPastReminderByEmployeeUUID";
        public const string getAppFutureReminders = "Task/getFutureReminderByEmployeeUUID";

        //Update Tasks For App
        public const string updateAppReminders = "Task/updateCareClientAndCaregiverReminderStatus";

        //Notes Feedback
        public const string sendNotesFeedback = "FeedbackWS/addFeedbackAppForNotes";

        //Caregiver Endpoints
        public const string getCallAgencyList = "CaregiverContactInformation/getConnectedAgencyContactNo";


        /// <summary>
        /// One version route per platform, both on the AppVersion segment, which also carries
        /// acceptAllTerms.
        /// </summary>
        public const string getiOSAppVersion = "AppVersion/getIOSAppVersionForNotesApp";
        public const string getAndroidAppVersion = "AppVersion/getAndroidAppVersionForNotesApp";
        public const string acceptAllTerms = "AppVersion/acceptTermAndConditionForCareLeader";

        public const string updateDeviceToken = "Employees/updateEmployeeDeviceRegistrationIdByEmail";

        //Check checkin checkout
        public const string checkCheckedInOut = "PatientCheckIn/isCheckedIn";
        //Checkin Completed
        public const string checkInCompleted = "PatientCheckIn/checkIn";
        //Final Clock Out
        public const string finalClockOut = "PatientCheckIn/checkOut";

        public const string getReportCategory = "NotesReportsCategoryWS/getNotesReportsCategory";

        public const string GetVideoCategories = "VideoLinkWS/getVideoLinkTopics";
        public const string addClockInOut = "EmployeeCheckInWS/addEmployeesAppointmentClockIn";

        //Verify Caregiver Email
        public const string addCgEmailAddress = "/CaregiverContactInformation/addCgEmailIdFromApp";
        /// <summary>
        /// Both email routes start with a slash on the CaregiverContactInformation segment, which
        /// elsewhere in this class appears without one.
        /// </summary>
        public const string checkEmailVerify = "/CaregiverContactInformation/checkIsCgEmailVerified";

        //Update Profile
        public const string updateProfile = "Employees/updateAssessorProfileByApp";

        /// <summary>
        /// These three history routes start with a slash on PreviousNotesWS, while
        /// getTemp_PastNotes and the other vital past-note routes on the same segment do not, so
        /// the two sets join a base differently.
        /// </summary>
        public const string getNurseNotesHistory = "/PreviousNotesWS/getCareClientNurseAppPastNotes";
        public const string getPastNotesHistory = "/PreviousNotesWS/getAssessorModuleRevisionHistory";
        public const string getPastVitalAlerts = "/PreviousNotesWS/getVitalsPreviousAlertValue";
    }
}
