/*
 * Wraps a code and message around an array of past notes, each with an id, the note text, its
 * creator and its creation time.
 */
namespace QualaVio.Models.Response
{
    public class PastNotes_Model
    {
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public Res_PastNotes[] list { get; set; }
    }

    public class Res_PastNotes
    {
        public string Id { get; set; }
        public string Notes { get; set; }
        public string createdBy { get; set; }
        public string createdOn { get; set; }
    }
}
