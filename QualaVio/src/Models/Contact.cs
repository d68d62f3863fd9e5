namespace QualaVio.Models
{
    /// <summary>
    /// A contact shown on the Interactions page: name, e-mail, phone and photo.
    /// </summary>
    public class Contact
    {
        public string Name { get; set; }
        public string email { get; set; }
        public string mobilePhone { get; set; }
        public string imgUrl { get; set; }
    }
}
