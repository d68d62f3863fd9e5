namespace QualaVio.Models_restructure
{
    /// <summary>
    /// The signed-in user as the interactions service knows them.
    /// </summary>
    public class AuthModel
    {
        public AuthResult result { get; set; }
    }

    public class AuthResult
    {
        public string id { get; set; }
    }
}
