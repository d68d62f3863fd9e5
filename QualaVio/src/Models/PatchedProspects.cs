namespace QualaVio.Models
{
    /// <summary>
    /// A prospect that came from another service and still waits to be taken over as a client.
    /// </summary>
    public class PatchedProspects : Prospects
    {
    }
}
