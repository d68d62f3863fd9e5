namespace QualaVio.Models.OtherModels
{
    /// <summary>
    /// One entry of the client's weekly schedule (dataList of Medicaid/getMedicaidScheduledByApp):
    /// the hours of each day, how many days a week, the weekly total and the service notes.
    /// </summary>
    public class Schedule_DataList
    {
        public string Sunday { get; set; }
        public string Monday { get; set; }
        public string Tuesday { get; set; }
        public string Wednesday { get; set; }
        public string Thursday { get; set; }
        public string Friday { get; set; }
        public string Saturday { get; set; }
        public string frequency { get; set; }
        public string totalHour { get; set; }
        public string ServiceNotes { get; set; }
    }
}
