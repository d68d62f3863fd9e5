namespace QualaVio.Models.Response
{
    /// <summary>
    /// Reply holding nurse notes history. list stays null when the key is absent.
    /// </summary>
    public class JsonResponse_NurseNotesHistory
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public NotesHistoryList[] list { get; set; }
    }

    // this class is used to take and save all Notes History
    public class NotesHistoryList
    {
        /// <summary>
        /// This has the same fields as Res_PastNotes, but the two types are kept apart.
        /// </summary>
        public string Id { get; set; }

        public string Notes { get; set; }

        public string createdOn { get; set; }

        public string createdBy { get; set; }
    }

}
