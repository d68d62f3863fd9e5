// Stand-in for the app's backend: the agency's clients, caregivers and prospects (paged, searchable
// lists, a client's contact record, its address update, new prospects).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        const int PageSize = 10;

        void AddPeopleRules()
        {
            rules["CareContactInformation/getCareContactInformationByNameForApp"] = req => Paged("clients", req, Store.Get(req, "clientLocation"));
            rules["CaregiverContactInformation/getCaregiverContactInformationForApp"] = req => Paged("caregivers", req, Store.Get(req, "clientLocation"));
            rules["ProspactNewContact/getProspactNewContactListForNotes"] = req => Paged("prospects", req, Store.Get(req, "clientLocationId"), true);
            rules["CareContactInformation/getCareContactInformationByName"] = req => ListReply("list", People("clients", Store.Get(req, "clientLocation"), ""));
            rules["CaregiverContactInformation/getCaregiverContactInformationByName"] = req => ListReply("list", People("caregivers", Store.Get(req, "clientLocation"), ""));
            rules["CaregiverContactInformation/getAvailableCaregiverList"] = AvailableCaregivers;
            // Demographics asks for the client's physicians by its aboutReferrals (a list) before its contacts
            rules["CareContactInformation/getCareClientContactInfoByUUID"] = req => ListReply("list", ClientByUuid(Store.Get(req, "uuid")).Select(c =>
            {
                var x = (JObject)c.DeepClone();
                Linked(x, "aboutReferrals");
                return x;
            }));
            // a client's other contacts: an add names the client in UUID, an edit names the contact in UUID and the client in careClientUUID
            // (both beside a null "uuid"); each record keeps its own uuid and the client's careClientUUID, which getCareOtherContact reads by
            // (the seed's contacts sit in the same collection, careothercontact/careothercontact)
            rules["CareOtherContact/addCareOtherContact"] = req =>
            {
                var c = (JObject)req.DeepClone();
                c.Remove("jwtToken");
                c["careClientUUID"] = Store.Str(req["UUID"]);
                c.Remove("UUID");
                c["uuid"] = Guid.NewGuid().ToString();
                c["createdOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                store.Records(GenericCollection("CareOtherContact", "addCareOtherContact")).Add(c);
                return Ok("Data added successfully");
            };
            rules["CareOtherContact/updateCareOtherContact"] = req =>
            {
                var c = store.Records(GenericCollection("CareOtherContact", "addCareOtherContact")).OfType<JObject>()
                    .FirstOrDefault(x => Store.Eq(Store.Get(x, "uuid"), Store.Str(req["UUID"])));
                if (c == null)
                    return Code("104", "Contact not found");
                foreach (var p in req.Properties().Where(p => p.Name != "jwtToken" && !Store.Eq(p.Name, "uuid")))
                    c[p.Name] = p.Value.DeepClone();
                return Ok("Data updated successfully");
            };
            rules["CareContactInformation/getCareClientBasicInfoForNotesApp"] = req => ListReply("list", ClientByUuid(Store.Get(req, "uuid")));
            rules["CareContactInformation/getClientInformationFormReport"] = req => ListReply("list", ClientByUuid(Store.Get(req, "uuid")).Select(c =>
            {
                // the form reads the agency's address and name under agencyDetails
                var form = (JObject)c.DeepClone();
                form["agencyDetails"] = new JArray(AgencyAddress(Agency(Store.Get(c, "agencyUUID"))));
                return form;
            }));
            rules["CareContactInformation/updateClientAddressByApp"] = req =>
            {
                var c = ClientByUuid(Store.Get(req, "uuid")).FirstOrDefault();
                if (c == null)
                    return Code("104", "Client not found");
                foreach (var p in req.Properties().Where(p => p.Name != "jwtToken" && p.Name != "uuid"))
                    c[p.Name] = p.Value.DeepClone();
                if (Store.Get(req, "addressline1") != "")
                    c["addressLine"] = Store.Get(req, "addressline1");
                return Ok("Address updated");
            };
            rules["ProspactNewContact/addProspactNewContactFromNotes"] = req =>
            {
                var p = (JObject)req.DeepClone();
                p.Remove("jwtToken");
                if (Store.Get(p, "uuid") == "")
                    p["uuid"] = Guid.NewGuid().ToString();
                p["Name"] = (Store.Get(p, "firstName") + " " + Store.Get(p, "lastName")).Trim();
                if (Store.Get(p, "clientLocationId") == "" && Store.Get(p, "clientLocation") != "")
                    p["clientLocationId"] = Store.Get(p, "clientLocation");
                p["createdOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                store.Records("prospects").Add(p);
                var r = Ok("Prospect saved");
                r.Body["uuid"] = p["uuid"];
                return r;
            };
        }

        IEnumerable<JObject> ClientByUuid(string uuid) =>
            store.Records("clients").OfType<JObject>().Where(c => Store.Eq(Store.Get(c, "uuid"), uuid));

        /// <summary>The people of an agency location whose name, email or phone holds the search text, by last name.</summary>
        IEnumerable<JObject> People(string collection, string location, string search) =>
            store.Records(collection).OfType<JObject>()
                .Where(r => location == "" || Store.Eq(Store.Get(r, "clientLocationId"), location))
                .Where(r => string.IsNullOrWhiteSpace(search) || new[] { "Name", "firstName", "lastName", "email", "homePhone", "mobilePhone" }
                    .Any(f => Store.Get(r, f).IndexOf(search.Trim(), StringComparison.OrdinalIgnoreCase) >= 0))
                .OrderBy(r => Store.Get(r, "lastName"), StringComparer.OrdinalIgnoreCase).ThenBy(r => Store.Get(r, "firstName"));

        /// <summary>One page of a list: pageNumber is the 1-based position of the first record (the app sends the count it has + 1),
        /// or with byPage the 1-based page (Prospects_Home sends the pages it has + 1).</summary>
        Reply Paged(string collection, JObject req, string location, bool byPage = false)
        {
            var all = People(collection, location, Store.Get(req, "search")).ToList();
            int.TryParse(Store.Get(req, "pageNumber"), out int start);
            if (byPage)
                start = (Math.Max(start, 1) - 1) * PageSize + 1;
            var reply = ListReply("list", all.Skip(Math.Max(start, 1) - 1).Take(PageSize));
            reply.Body["totalRecord"] = all.Count;
            return reply;
        }

        /// <summary>The agency's caregivers with no other shift in [startDateTime, endDateTime].</summary>
        Reply AvailableCaregivers(JObject req)
        {
            var from = Dates.Parse(Store.Get(req, "startDateTime"));
            var to = Dates.Parse(Store.Get(req, "endDateTime"));
            var free = People("caregivers", Store.Get(req, "clientLocation"), "")
                .Where(g => from == null || to == null || !Busy(Store.Get(g, "uuid"), from.Value, to.Value, null));
            return ListReply("list", free);
        }
    }
}
