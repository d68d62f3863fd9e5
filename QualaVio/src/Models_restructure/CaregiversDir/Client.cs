namespace QualaVio.Models_restructure.CaregiversDir
{
    /// <summary>
    /// A client of the contacts directory.
    /// </summary>
    public class Client
    {
        public string FirstName { get; set; }
    }
}
