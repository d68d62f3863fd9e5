// Stand-in for the app's backend: a client's physicians and hospitals on the Demographics page. A referral
// added for a client (Referrals/addReferralByApp) is kept with the referrals of the client's agency and linked to the
// client's record under the names the page reads from the client's contact information: the primary
// physician (primaryPhysicanUUID, physicianName, physicianOfficePhone, physicianAddressLine1), the other
// physicians (physicianList) and the hospitals (hospitalList); a pharmacy is kept with the referrals only.
// The pickers ask for their agency's referrals of one type (getReferralHospitals: "physician", "hospital", "pharmacies";
// getReferralIndividual: the referral sources, "Individual"), and Disaster Level for the client's hospitals.
using System.Collections.Generic;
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
                var referral = store.Records("referrals").OfType<JObject>().Last();
                string uuid = Store.Get(referral, "uuid");
                referral["agencyUUID"] = Store.Get(client, "agencyUUID");
                referral["clientLocationId"] = Store.Get(client, "clientLocationId");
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
                else if (Store.Eq(Store.Get(req, "type"), "physician"))
                {
                    link["PhysicianUUID"] = uuid;
                    link["PhysicianName"] = name;
                    link["PhoneNo"] = Store.Get(req, "phoneNo");
                    Linked(client, "physicianList").Add(link);
                }
                return reply;
            };
            // a physician is offered under its name (the pickers' physicianName)
            rules["Referrals/getReferralHospitals"] = req => ListReply("referralList", Referrals(Store.Get(req, "type"), req).Select(r =>
            {
                var o = (JObject)r.DeepClone();
                o["physicianName"] = (Store.Get(r, "firstName") + " " + Store.Get(r, "LastName")).Trim();
                return o;
            }));
            rules["Referrals/getReferralIndividual"] = req => ListReply("dataList", Referrals("Individual", req));

            // the disaster plan saved for the client, each with the client's hospitals to prefer (one row of them alone when none is saved)
            rules["ConsentsWS/getDisasterInformation"] = req =>
            {
                var hospitals = new JArray(ClientByUuid(Store.Get(req, "careClientUUID")).SelectMany(c => (c["hospitalList"] as JArray ?? new JArray()).OfType<JObject>())
                    .Select(h => new JObject { ["UUID"] = Store.Get(h, "HospitalUUID"), ["CompanyName"] = Store.Get(h, "HospitalName") }));
                var saved = ((JArray)Generic("ConsentsWS", "getDisasterInformation", req).Body["list"]).OfType<JObject>().ToList();
                var rows = saved.Count > 0 || hospitals.Count == 0 ? saved : new List<JObject> { new JObject() };
                foreach (var r in rows)
                    r["referralHospitals"] = hospitals.DeepClone();
                return ListReply("list", rows);
            };
        }

        /// <summary>The referrals of a type ("hospital" is the "hospitals" added) of the agency asked for (its clientLocationId or agencyUUID).</summary>
        IEnumerable<JObject> Referrals(string type, JObject req) =>
            store.Records("referrals").OfType<JObject>().Where(r => Store.Eq(Store.Get(r, "type").TrimEnd('s'), type.TrimEnd('s'))
                && new[] { "clientLocationId", "agencyUUID" }.All(f => Store.Get(req, f) == "" || Store.Eq(Store.Get(r, f), Store.Get(req, f))));

        /// <summary>The client's list of linked referrals of that name, made when it has none.</summary>
        static JArray Linked(JObject client, string list)
        {
            if (!(client[list] is JArray linked))
                client[list] = linked = new JArray();
            return linked;
        }
    }
}
