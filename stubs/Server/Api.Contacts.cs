// Stand-in for the app's backend: the contacts area (clients, caregivers, prospects). A client's card
// (its addresses, other contacts and plans of care), the interaction categories of an agency, the
// interactions logged with clients, caregivers and prospects as the records pages show them (who logged
// them, when, with whom, the category's name), the prospects list under the names its rows bind (EmailId,
// HomePhone), and the counties near a ZIP code.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        void AddContactsRules()
        {
            rules["CareContactInformation/getCareClientBasicInfoForNotesApp"] = req => ListReply("list", ClientByUuid(Store.Get(req, "uuid")).Select(ClientCard));
            rules["IncidentTypeForAgency/getIncidentTypeForAgencyForUser"] = req => ListReply("dataList", store.Records("incidentTypes").OfType<JObject>()
                .Where(t => Store.Get(req, "clientLocationId") == "" || Store.Eq(Store.Get(t, "clientLocationId"), Store.Get(req, "clientLocationId")))
                .Where(t => new[] { "isClient", "isCaregiver", "isProspect" }.Any(f => Store.Eq(Store.Get(req, f), "true") && Store.Eq(Store.Get(t, f), "true"))));
            foreach (var route in new[] { "CareClientInteractionWS/addCareClientInteractionByNotesApp", "CareGiverInteractionWS/addCareGiverInteractionByNotesApp", "ProspactNewContact/addProspectInteractionFromNotesApp" })
            {
                var parts = route.Split('/');
                rules[route] = req => AddInteraction(parts[0], parts[1], req);
            }
            rules["CareClientInteractionWS/getCareClientInteractionByNotesApp"] = req => Interactions("CareClientInteractionWS", "getCareClientInteractionByNotesApp", req, "clients", "careClientUUID", "Client");
            rules["CareGiverInteractionWS/getCareGiverInteractionByNotesApp"] = req => Interactions("CareGiverInteractionWS", "getCareGiverInteractionByNotesApp", req, "caregivers", "careGiverUUID", "Caregiver");
            rules["ProspactNewContact/getProspectInteractionFromNotesApp"] = req => Interactions("ProspactNewContact", "getProspectInteractionFromNotesApp", req, "prospects", "uuid", "Prospect");
            rules["CaregiverContactInformation/getCountyFromZipCodeForNotes"] = Counties;
            var prospects = rules["ProspactNewContact/getProspactNewContactListForNotes"];
            rules["ProspactNewContact/getProspactNewContactListForNotes"] = req =>
            {
                var r = prospects(req);
                foreach (var p in (r.Body["list"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    p["EmailId"] = Store.Get(p, "email");
                    p["HomePhone"] = Store.Get(p, "homePhone");
                }
                return r;
            };
        }

        /// <summary>The client card: the client's address and phone, its other contacts (Api.ReportData.cs) and its plans of care.</summary>
        JObject ClientCard(JObject c)
        {
            var address = new JObject
            {
                ["EmailId"] = Store.Get(c, "email"),
                ["HomePhone"] = Store.Get(c, "homePhone"),
                ["Address"] = Store.Get(c, "address"),
                ["AddressLine"] = Store.Get(c, "addressLine") != "" ? Store.Get(c, "addressLine") : Store.Get(c, "addressLine1"),
                ["City"] = Store.Get(c, "city"),
                ["State"] = Store.Get(c, "state"),
                ["Country"] = Store.Get(c, "country"),
            };
            return new JObject
            {
                ["addressArray"] = new JArray(address),
                ["OtherContact"] = new JArray(OtherContacts(c).Select(o =>
                {
                    // the card reads two of the roles under its own names
                    var card = (JObject)o.DeepClone();
                    card["AvailableOnCarePlan"] = Store.Get(o, "carePlan");
                    card["Invoice"] = Store.Get(o, "emailInvoice");
                    return card;
                })),
                ["planOfCare"] = (c["planOfCare"] as JArray ?? new JArray()).DeepClone(),
            };
        }

        /// <summary>Stores a logged interaction with the day and time it was logged.</summary>
        Reply AddInteraction(string controller, string action, JObject req)
        {
            var reply = Generic(controller, action, req);
            var spec = Table[controller + "/" + action];
            var saved = store.Records(spec.Collection ?? GenericCollection(controller, action)).OfType<JObject>()
                .LastOrDefault(r => Store.Eq(Store.Get(r, "Id"), Store.Get(reply.Body, "Id")));
            if (saved != null)
            {
                var now = DateTime.Now;
                saved["interactionId"] = Store.Get(saved, "Id");
                saved["interactionDate"] = Dates.Format(now);
                saved["interactionTime"] = now.ToString("HH:mm");
                saved["DateOfLastCall"] = Dates.Format(now);
            }
            return reply;
        }

        /// <summary>
        /// The interactions logged with a person, newest first, as the records pages read them: who logged
        /// each (the employee's name), the person it was with, and the name of its category.
        /// </summary>
        Reply Interactions(string controller, string action, JObject req, string people, string personField, string kind)
        {
            var reply = Generic(controller, action, req);
            var spec = Table[controller + "/" + action];
            var list = reply.Body[spec.Array] as JArray ?? new JArray();
            foreach (var i in list.OfType<JObject>())
            {
                var creator = EmployeeByUuid(Store.Get(i, "createdBy"));
                if (creator != null)
                    i["createdBy"] = (Store.Get(creator, "firstName") + " " + Store.Get(creator, "lastName")).Trim();
                var person = store.Records(people).OfType<JObject>().FirstOrDefault(p => Store.Eq(Store.Get(p, "uuid"), Store.Get(i, personField)));
                if (person != null)
                    i["interactionUuidList"] = new JArray(new JObject
                    {
                        ["InteractionUUID"] = Store.Get(person, "uuid"),
                        ["InteractionPersonName"] = (Store.Get(person, "firstName") + " " + Store.Get(person, "lastName")).Trim(),
                        ["InteractionWith"] = kind,
                    });
                var type = store.Records("incidentTypes").OfType<JObject>().FirstOrDefault(t => Store.Eq(Store.Get(t, "id"), Store.Get(i, "incidentTypeId")));
                if (type != null)
                    i["incidentType"] = Store.Get(type, "incidentType");
            }
            reply.Body[spec.Array] = new JArray(list.OfType<JObject>().Reverse());
            return reply;
        }

        /// <summary>The counties of the known ZIP codes within the distance (miles) of the given one; "104" when the ZIP code is unknown.</summary>
        Reply Counties(JObject req)
        {
            var zips = store.Records("zipCodes").OfType<JObject>().ToList();
            var at = zips.FirstOrDefault(z => Store.Eq(Store.Get(z, "zipCode"), Store.Get(req, "zipCode").Trim()));
            if (at == null)
                return Code("104", "No county found");
            double.TryParse(Store.Get(req, "distance"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double miles);
            var counties = zips.Where(z => Miles(at, z) <= miles || Store.Eq(Store.Get(z, "zipCode"), Store.Get(at, "zipCode")))
                .OrderBy(z => Miles(at, z)).Select(z => Store.Get(z, "county")).Where(n => n != "")
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var reply = Ok();
            reply.Body["countyList"] = new JArray(counties);
            return reply;
        }

        static double Miles(JObject a, JObject b)
        {
            double Rad(JObject o, string f) => double.Parse(Store.Get(o, f), System.Globalization.CultureInfo.InvariantCulture) * Math.PI / 180;
            double lat1 = Rad(a, "latitude"), lat2 = Rad(b, "latitude"), dLat = lat2 - lat1, dLng = Rad(b, "longitude") - Rad(a, "longitude");
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * 3958.8 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }
    }
}
