namespace QualaVio.Views.Auth
{
    /// <summary>
    /// One question of a home environment group; answer is "1" or "2" for the two choices.
    /// </summary>
    public class HomeEnvironmentRecordListModel
    {
        public string queId { get; set; }
        public string questionName { get; set; }
        public string answer { get; set; }
    }
}
