using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QualaVio.Models;

namespace QualaVio.Services
{
    /// <summary>
    /// The prospects not yet taken over as clients, kept until the prospect cache is cleared.
    /// </summary>
    public static class HttpApiService
    {
        static List<PatchedProspects> prospects = new List<PatchedProspects>();

        public static void ClearDataCacheProspects()
        {
            prospects.Clear();
        }

        public static Task<List<PatchedProspects>> GetNonCashedProspects()
        {
            return Task.FromResult(prospects.ToList());
        }

        /// <summary>
        /// True when a cached client already has this name or this email address.
        /// </summary>
        public static Task<bool> CheckIfProspectDuplicate(string firstName, string lastName, string email)
        {
            bool duplicate = StaticCache.CachedClientData.Count(m => (m.first_name == firstName && m.last_name == lastName) || (!string.IsNullOrEmpty(email) && m.email == email)) > 1;
            return Task.FromResult(duplicate);
        }
    }
}
