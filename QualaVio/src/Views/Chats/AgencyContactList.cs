namespace QualaVio.Views.Chats
{
    /// <summary>
    /// One phone number of an agency: the number, the note sent with it, and the agency's name.
    /// </summary>
    public class AgencyContactList
    {
        public string contactNo { get; set; }
        public string extraString { get; set; }
        public string companyName { get; set; }
    }
}
