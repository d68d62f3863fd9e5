namespace QualaVio.ViewModels.Assessments.Recurring_Assessments.Information
{
    /// <summary>
    /// One address of a physician (CarePhysicianAddress/getCarePhysicianAddress). The adress
    /// spelling is the service's.
    /// </summary>
    public class CarePhysicianAddress
    {
        public string phone { get; set; }
        public string adress1 { get; set; }
        public string adress2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string fax { get; set; }
    }
}
