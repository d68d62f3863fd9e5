/*
 * Keeps each prospect's emergency contacts and legal representatives in a static in-memory
 * dictionary keyed by prospect id. It hands them out through an already-completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualaVio.Services.Prospects
{
    /// <summary>
    /// An emergency contact ("EC") or legal representative ("LR") of a prospect.
    /// </summary>
    public class EmergencyContactDetail
    {
        public string contact_cd { get; set; }
        public string contact_name { get; set; }
        public string contact_relation { get; set; }
        public string contact_phone_num { get; set; }
        public string contact_num2 { get; set; }
        public string contact_num4 { get; set; }
        public string contact_email { get; set; }
        public string contact_best_comm { get; set; }
        public string contact_best_comm_desc { get; set; }
        public string contact_knows_client { get; set; }
        public string first_visit_home { get; set; }
    }

    public static class ProspectsDataService
    {
        /// <summary>
        /// The contacts kept for each prospect, by prospect id.
        /// </summary>
        public static Dictionary<string, List<EmergencyContactDetail>> EmergencyContacts { get; } = new Dictionary<string, List<EmergencyContactDetail>>();

        public static Task<List<EmergencyContactDetail>> GetEmergencySpecificDatails(string prospectId)
        {
            List<EmergencyContactDetail> contacts;
            // The null check comes first because Dictionary.TryGetValue throws
            // ArgumentNullException on a null key. A null or unknown id yields a new empty list,
            // which is not added to the dictionary.
            if (prospectId == null || !EmergencyContacts.TryGetValue(prospectId, out contacts))
                contacts = new List<EmergencyContactDetail>();
            // A stored list is returned itself, not a copy, so changes the caller makes show up in
            // EmergencyContacts.
            return Task.FromResult(contacts);
        }
    }
}
