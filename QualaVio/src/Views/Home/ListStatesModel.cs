namespace QualaVio.Views.Home
{
    /// <summary>
    /// A US state for the state pickers: the name shown and the two-letter code sent to the
    /// service.
    /// </summary>
    public class ListStatesModel
    {
        public string StateName { get; set; }
        public string StateCode { get; set; }
    }
}
