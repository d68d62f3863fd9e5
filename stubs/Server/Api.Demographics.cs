// Stand-in for the app's backend: a client's physicians and hospitals on the Demographics page. A referral
// added for a client (Referrals/addReferralByApp) is kept with the agency's referrals and linked to the
// client's record under the names the page reads from the client's contact information: the primary
// physician (primaryPhysicanUUID, physicianName, physicianOfficePhone, physicianAddressLine1), the other
// physicians (physicianList) and the hospitals (hospitalList).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddDemographicsRules()
        {
            rules["Referrals/addReferralByApp"] = req =>
            {
                var reply = Generic("Referrals", "addReferralByApp", req);
                var client = ClientByUuid(Store.Get(req, "careClientUUID")).FirstOrDefault();
                if (client == null)
                    return reply;
                string uuid = Store.Get(store.Records("referrals").OfType<JObject>().Last(), "uuid");
                string name = (Store.Get(req, "firstName") + " " + Store.Get(req, "LastName")).Trim();
                var link = new JObject
                {
                    ["AddressLine1"] = Store.Get(req, "addressLine1"),
                    ["AddressLine2"] = Store.Get(req, "addressLine2"),
                    ["City"] = Store.Get(req, "city"),
                    ["State"] = Store.Get(req, "state"),
                    ["Country"] = Store.Get(req, "country"),
                    ["Zip"] = Store.Get(req, "zip"),
                };
                if (Store.Eq(Store.Get(req, "type"), "hospitals"))
                {
                    link["HospitalUUID"] = uuid;
                    link["HospitalName"] = Store.Get(req, "companyName");
                    link["Phone"] = Store.Get(req, "phoneNo");
                    Linked(client, "hospitalList").Add(link);
                }
                else if (Store.Eq(Store.Get(req, "primary"), "true"))
                {
                    client["primaryPhysicanUUID"] = uuid;
                    client["physicianName"] = name;
                    client["physicianOfficePhone"] = Store.Get(req, "phoneNo");
                    client["physicianAddressLine1"] = Store.Get(req, "addressLine1");
                }
                else
                {
                    link["PhysicianUUID"] = uuid;
                    link["PhysicianName"] = name;
                    link["PhoneNo"] = Store.Get(req, "phoneNo");
                    Linked(client, "physicianList").Add(link);
                }
                return reply;
            };
        }

        /// <summary>The client's list of linked referrals of that name, made when it has none.</summary>
        static JArray Linked(JObject client, string list)
        {
            if (!(client[list] is JArray linked))
                client[list] = linked = new JArray();
            return linked;
        }
    }
}
