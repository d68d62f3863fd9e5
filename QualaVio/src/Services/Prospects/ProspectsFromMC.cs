using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaVio.Services.Prospects
{
    /// <summary>
    /// One requested intervention of a prospect: who asked for it and how to reach them.
    /// </summary>
    public class RequestedIntervention
    {
        public string created_time { get; set; }
        public string member_role_cd { get; set; }
        public string member_role_desc { get; set; }
        public string member_phone_num { get; set; }
        public string member_email { get; set; }
        public string member_comm_desc { get; set; }
    }

    /// <summary>
    /// Prospects handed over by member connection. This app has no member-connection link, so
    /// nothing is handed over.
    /// </summary>
    public static class ProspectsFromMC
    {
        public static Task<List<RequestedIntervention>> GetRequestedIntervenionType(string prospectId)
        {
            return Task.FromResult(new List<RequestedIntervention>());
        }

        public static Task GetClientAuthorizationInfoPA()
        {
            return Task.CompletedTask;
        }
    }
}
