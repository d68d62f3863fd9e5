namespace QualaVio.Views.Auth
{
    /// <summary>
    /// One home environment assessment group of hsaRecordList: its question and its answered
    /// records.
    /// </summary>
    public class AllEnvironmentListModel
    {
        public string assessId { get; set; }
        public string questionName { get; set; }
        public HomeEnvironmentRecordListModel[] recordList { get; set; }
    }
}
