/*
 * One client's home care service records entry: the client's names, arrays of signatures and
 * agency addresses, and a long set of care task and vital monitoring values. Every value is a
 * string, so each task or schedule arrives as the reply's own text, with no parsing or defaults
 * here. The arrays have no initializer and stay null until set.
 */
namespace QualaVio.Models.Response
{
    /// <summary>
    /// One client's home care service records report entry.
    /// </summary>
    public class GetServiceRecordsList
    {
        public string FirstName { get; set; }
        /// <summary>
        /// Signature entries for the report. This array has no initializer, so it is null until
        /// assigned and must be checked before indexing.
        /// </summary>
        public GetSignatureListData[] signature { get; set; }
        /// <summary>
        /// The agency's name, address and logo as GetAgencyAddressData entries, likewise null until
        /// assigned.
        /// </summary>
        public GetAgencyAddressData[] agencyAddress { get; set; }
        /// <summary>
        /// Pulse, weight, blood pressure, temperature, respiration and glucose each have a schedule
        /// and a split shift monitoring pair, while bowel movement has a schedule only.
        /// </summary>
        public string PulseMonitoringSchedule { get; set; }
        public string PulseSplitShiftMonitoring { get; set; }
        public string weightMonitoringSchedule { get; set; }
        public string weightSplitShiftMonitoring { get; set; }
        public string BMMonitoringSchedule { get; set; }
        /// <summary>
        /// The personal care tasks start here. Like the mobility, nutrition, medication, household
        /// and cognitive tasks that follow, each holds the reply's text as it is.
        /// </summary>
        public string Bathing { get; set; }
        public string Dressing { get; set; }
        public string Toileting { get; set; }
        public string grooming { get; set; }
        public string nailCare { get; set; }
        public string AssistwithOralHygienie { get; set; }
        public string DoesRequiredBowelProgramForSpecialNeed { get; set; }
        public string LastName { get; set; }
        public string InOutChairBed { get; set; }
        public string walking { get; set; }
        public string Repositionevery2hours { get; set; }
        public string EncouragePhysicalActivity { get; set; }
        public string EncourageRangeofMotion { get; set; }
        public string PhoneERSByClient { get; set; }
        public string ReportingFallsIncidents { get; set; }
        public string KeepFluidsWithinReach { get; set; }
        public string PrepareMealsCleanUp { get; set; }
        public string EducateonDiet { get; set; }
        public string AssistwithEating { get; set; }
        public string MonitorFoodStorage { get; set; }
        public string MonitorCookingEquipment { get; set; }
        public string MedicationReminders { get; set; }
        public string PickUpDropOffRX { get; set; }
        public string ReportMedErrors { get; set; }
        public string WatchfulSupervision { get; set; }
        public string FirstAid { get; set; }
        public string UniversalPrecautions { get; set; }
        public string IntakeAndOutput { get; set; }
        public string ReportingChangeInCondition { get; set; }
        public string LoundryTaskSchedule { get; set; }
        public string VacSweepDustMOP { get; set; }
        public string TakeOutTrash { get; set; }
        public string CleanKitchen { get; set; }
        public string CleanBathroom { get; set; }
        public string ChangeLinens { get; set; }
        public string HouseholdShoppingSchedule { get; set; }
        public string EncouragePuzzlesCialization { get; set; }
        public string billPay { get; set; }
        public string ReadingWritingInterpreting { get; set; }
        public string ScheduleAppointment { get; set; }
        public string ProvideCGRelief { get; set; }
        public string MentalStimulation { get; set; }
        public string BPMonitoringSchedule { get; set; }
        public string BPSplitShiftMonitoring { get; set; }
        public string TemperatureMonitoringSchedule { get; set; }
        /// <summary>
        /// The key is spelled tempSplitShifrMonitoring, and a reply that spells it another way
        /// leaves this null.
        /// </summary>
        public string tempSplitShifrMonitoring { get; set; }
        public string RespirationsMonitoringSchedule { get; set; }
        public string RespirationsSplitShiftMonitoring { get; set; }
        public string GlucoseMonitoringSchedule { get; set; }
        public string GlucoseSplitShiftMonitoring { get; set; }
    }
}
