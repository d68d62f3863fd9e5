/*
 * Sends the services an agency provides for one uuid, together with the caller's jwtToken and
 * loginUUID; the service id list starts empty.
 */
using System.Collections.Generic;
namespace QualaVio.Models.Request_Model
{
    public class Req_ProvidedServices
    {
        public string jwtToken { get; set; }
        public string loginUUID { get; set; }
        public string uuid { get; set; }
        public List<AddClientServices> agencyServicesProviderList = new List<AddClientServices>();
    }
    public class AddClientServices
    {
        public string serviceId { get; set; }
    }
}
