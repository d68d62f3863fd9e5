/*
 * Posts a JSON string to a route of the service and hands back the raw response without checking
 * its status.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace QualaVio.Models_restructure.CaregiversDir
{
    /// <summary>
    /// Posts JSON to a route of the interactions service.
    /// </summary>
    public static class DataService
    {
        /// <summary>
        /// Ends with a slash, so routes are appended without a leading one.
        /// </summary>
        const string BaseUrl = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/";

        public static async Task<HttpResponseMessage> Posts(string route, string json)
        {
            using (var client = new HttpClient())
            {
                return await client.PostAsync(BaseUrl + route, new StringContent(json, Encoding.UTF8, "application/json"));
            }
        }
    }
}
