using System.Collections.Generic;

namespace QualaVio.Services
{
    /// <summary>
    /// The agency's clients kept in memory while the app runs.
    /// </summary>
    public static class StaticCache
    {
        public static List<QualaVio.Models.Prospects> CachedClientData { get; set; } = new List<QualaVio.Models.Prospects>();
    }
}
