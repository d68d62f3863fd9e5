/*
 * Lists policy names for a client and nurse; policieList is a public field that starts as an empty
 * list.
 */
using System.Collections.Generic;

namespace QualaVio.Models.Request_Model
{
    public class Req_Consents_Policies
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public List<PoliciesList> policieList = new List<PoliciesList>();
    }
    public class PoliciesList
    {
        public string policiesName { get; set; }
    }

}
