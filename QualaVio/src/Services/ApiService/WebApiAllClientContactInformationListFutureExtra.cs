using System.Threading.Tasks;

namespace QualaVio.Services.ApiService
{
    /// <summary>
    /// Refreshes the contacts of the individual clients; the client cache is the app's only copy.
    /// </summary>
    public static class WebApiAllClientContactInformationListFutureExtra
    {
        public static Task GetAllClientContactsForIndividuals()
        {
            return Task.CompletedTask;
        }
    }
}
