/*
 * Serializes a Prospects object to JSON, posts it to the prospects service and reads the response
 * code from the reply. The call throws if the status is not a success or the reply is not a JSON
 * object.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EffectAlerts.Routing
{
    /// <summary>
    /// Sends a prospect to the prospects service.
    /// </summary>
    public class Routes
    {
        /// <summary>
        /// True when the service stored the prospect (response code "102").
        /// </summary>
        public async Task<bool> SubmitProspect(Prospects prospect)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(prospect), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync("https://api.prospects.example/WebServices-0.0.1-SNAPSHOT/api/ProspactNewContact/addProspactNewContactFromNotes", content);
                // A non-2xx status throws HttpRequestException instead of returning false.
                response.EnsureSuccessStatusCode();
                var result = JObject.Parse(await response.Content.ReadAsStringAsync());
                // JObject lookups are case-sensitive, so both casings of the key are tried. If
                // neither key exists, the cast yields null and the result is false.
                return string.Equals((string)(result["responseCode"] ?? result["ResponseCode"]), "102", StringComparison.Ordinal);
            }
        }
    }
}
