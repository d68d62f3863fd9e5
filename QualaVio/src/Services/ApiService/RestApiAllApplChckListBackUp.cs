using System.Threading.Tasks;

namespace QualaVio.Services.ApiService
{
    /// <summary>
    /// Refreshes the application check lists; this app keeps none.
    /// </summary>
    public static class RestApiAllApplChckListBackUp
    {
        public static Task GetAllApplCheckListData()
        {
            return Task.CompletedTask;
        }
    }
}
