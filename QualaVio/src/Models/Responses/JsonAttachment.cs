/*
 * Holds the url string of one attachment.
 */
namespace QualaVio.Models.Responses
{
    public class JsonAttachment
    {
        public string url { get; set; }
    }
}
