// Stand-in for the app's backend: the REST API. Routes on "Controller/action"; a few routes have real
// rules (Api.*.cs), the rest go through a table-driven generic store: writes store what was posted,
// reads return the stored records that match the request's id fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public class Reply
    {
        public int Status = 200;
        public JObject Body;
    }

    public partial class Api
    {
        readonly Store store;
        readonly Dictionary<string, Func<JObject, Reply>> rules = new Dictionary<string, Func<JObject, Reply>>(StringComparer.OrdinalIgnoreCase);

        public Api(Store store)
        {
            this.store = store;
            AddAccountRules();
            AddPeopleRules();
            AddContactsRules();
            AddScheduleRules();
            AddDayRules();
            AddShellRules();
            AddMessagesRules();
            AddReportsRules();
            AddReportDataRules();
            AddExamRules();
            AddVisitsRules();
            AddHubRules();
            AddAssessmentRules();
            AddDemographicsRules();
        }

        /// <summary>Where a route keeps its records and how its reply carries them.</summary>
        class RouteSpec
        {
            public string Collection;       // null: the generic collection of the route
            public string Array = "list";   // the array field the caller's response model reads
            public bool Append;             // writes add a record (a list) instead of replacing the one of the same client/visit
            public bool Flat;               // the model reads the record's fields at the top level
            public bool ByUuid;             // the request's "uuid" names the record's "uuid" (the client or prospect it belongs to)
        }

        static RouteSpec R(string array = "list", string collection = null, bool append = false, bool flat = false, bool byUuid = false) =>
            new RouteSpec { Array = array, Collection = collection, Append = append, Flat = flat, ByUuid = byUuid };

        /// <summary>
        /// Routes whose records sit under another array than "list", in another collection than the
        /// generic one, or are lists rather than one record per client/visit.
        /// </summary>
        static readonly Dictionary<string, RouteSpec> Table = new Dictionary<string, RouteSpec>(StringComparer.OrdinalIgnoreCase)
        {
            ["CareClientInteractionWS/addCareClientInteractionByNotesApp"] = R("dataList", append: true),
            ["CareClientInteractionWS/getCareClientInteractionByNotesApp"] = R("dataList"),
            ["CareGiverInteractionWS/addCareGiverInteractionByNotesApp"] = R("dataList", append: true),
            ["CareGiverInteractionWS/getCareGiverInteractionByNotesApp"] = R("dataList"),
            ["ProspactNewContact/addProspectInteractionFromNotesApp"] = R("dataList", append: true),
            ["ProspactNewContact/getProspectInteractionFromNotesApp"] = R(byUuid: true),
            ["CareContactInformation/getCareClientServiceProvider"] = R(byUuid: true),
            ["CareClientMobilityInformationWS/getCareClientMobilityInformation"] = R("dataList"),
            ["ClientSafetyMeasuresWS/getSafetyMeasuresInformation"] = R("dataList"),
            ["ClientServiceInformation/getServiceInformation"] = R("dataList"),
            ["CommunicationInfoemationForSVWS/getCommunication"] = R("dataList"),
            ["DxOrMedReviewWS/getDxOrMedReview"] = R("dataList"),
            ["IncidentTypeForAgency/getIncidentTypeForAgencyForUser"] = R("dataList"),
            ["Medicaid/getMedicaidScheduledByApp"] = R("dataList"),
            ["NeedsOrProgressForSVWS/getNeedsOrProgress"] = R("dataList"),
            ["NotesReportsCategoryWS/addReportsTagsUrls"] = R("dataList", append: true),
            ["NotesReportsCategoryWS/getReportsTagsUrls"] = R("dataList"),
            ["NotesReportsCategoryWS/getNotesReportsCategory"] = R("dataList"),
            ["RecentEventsWS/getRecentEvents"] = R("dataList"),
            ["SkillsObservationWS/getAmbulation"] = R("dataList"),
            ["SkillsObservationWS/getCognitive"] = R("dataList"),
            ["SkillsObservationWS/getConditionOfHome"] = R("dataList"),
            ["SkillsObservationWS/getHousekeeping"] = R("dataList"),
            ["SkillsObservationWS/getNutrition"] = R("dataList"),
            ["ServicesList/getServiceCarePlan"] = R("servicesListBOList"),
            ["ServicesList/getServicePlanForCareClient"] = R("servicesListBOList"),
            ["CareClientMedicalContactsWS/addCareClientMedicalContacts"] = R(append: true),
            ["FeedbackWS/addFeedbackAppForNotes"] = R(append: true),
            ["ProspactNewContact/addProspectDocs"] = R(append: true),
            ["CareClientMedicationListInformationWS/addClientMedications"] = R(collection: "medications", append: true),
            ["CareClientMedicationListInformationWS/updateClientMedications"] = R(collection: "medications"),
            ["CareClientMedicationListInformationWS/getCareClientMedicationListInformation"] = R(collection: "medications"),
            ["Referrals/addReferralByApp"] = R(collection: "referrals", append: true),
            ["TrainingEmployeeEvalutionWS/getTrainingInformation"] = R(flat: true),
        };

        static readonly Regex Verb = new Regex("^(getAll|get|is|check|add|update|save|insert|delete|remove|send|cancel|assign|broadcast)(.*)$");
        static readonly Regex Suffix = new Regex("(ByAppointmentId|ByNotesApp|FromNotesApp|ForNotesApp|AppForNotes|ByApp|ForApp|FromNotes|ForNotes)$");
        static readonly string[] WriteVerbs = { "add", "update", "save", "insert", "delete", "remove", "send", "cancel", "assign", "broadcast" };

        static bool IsWrite(string action)
        {
            var m = Verb.Match(action);
            return m.Success && WriteVerbs.Contains(m.Groups[1].Value);
        }

        /// <summary>The generic collection of a route: the controller and the action less its verb and suffix.</summary>
        static string GenericCollection(string controller, string action)
        {
            var m = Verb.Match(action);
            string noun = m.Success ? m.Groups[2].Value : action;
            noun = Suffix.Replace(noun, "");
            return (controller + "/" + noun).ToLowerInvariant();
        }

        public Reply Handle(string controller, string action, JToken body)
        {
            var req = body as JObject ?? new JObject();
            lock (store.Sync)
            {
                Reply reply;
                if (rules.TryGetValue(controller + "/" + action, out var rule))
                    reply = rule(req);
                else if (Regex.IsMatch(action, "^get.+PastNotes$"))
                    reply = PastNotes(controller, action, req);
                else
                    reply = Generic(controller, action, body);
                if (IsWrite(action) || rule != null)
                    store.Save();
                return reply;
            }
        }

        // ---- envelopes ----

        static Reply Ok(string message = "Success") => new Reply { Body = new JObject { ["responseCode"] = "102", ["responseMessage"] = message } };

        static Reply Code(string code, string message) => new Reply { Body = new JObject { ["responseCode"] = code, ["responseMessage"] = message } };

        /// <summary>"102" with the records, or "104" with an empty array.</summary>
        static Reply ListReply(string array, IEnumerable<JToken> records)
        {
            var arr = new JArray(records.Select(r => r.DeepClone()));
            var reply = arr.Count > 0 ? Ok() : Code("104", "No record found");
            reply.Body[array] = arr;
            return reply;
        }

        // ---- the generic store ----

        /// <summary>The route answers from the generic store, and fix mends its reply's body.</summary>
        void Mended(string route, Action<JObject> fix)
        {
            string controller = route.Split('/')[0], action = route.Split('/')[1];
            rules[route] = req =>
            {
                var reply = Generic(controller, action, req);
                fix(reply.Body);
                return reply;
            };
        }

        Reply Generic(string controller, string action, JToken body)
        {
            string route = controller + "/" + action;
            Table.TryGetValue(route, out var spec);
            spec = spec ?? new RouteSpec();
            var records = store.Records(spec.Collection ?? GenericCollection(controller, action));
            var verb = Verb.Match(action).Groups[1].Value;
            if (!IsWrite(action))
                return Read(records, body as JObject ?? new JObject(), spec);
            if (verb == "delete" || verb == "remove")
                return Delete(records, body as JObject ?? new JObject());

            var posted = body is JArray arr
                ? arr.Select(t => t as JObject ?? new JObject { ["value"] = t }).ToList()
                : new List<JObject> { body as JObject ?? new JObject() };
            var saved = posted.Select(p => Write(records, (JObject)p.DeepClone(), spec.Append, verb == "update")).ToList();
            var reply = Ok("Saved successfully");
            if (saved.Count == 1)
                reply.Body["Id"] = saved[0]["Id"];
            return reply;
        }

        Reply Read(JArray records, JObject req, RouteSpec spec)
        {
            var found = records.OfType<JObject>()
                .Where(r => Store.Matches(r, req) && (!spec.ByUuid || Store.Eq(Store.Get(r, "uuid"), Store.Get(req, "uuid")))).ToList();
            var reply = ListReply(spec.Array, found);
            if (spec.Flat && found.Count > 0)
                foreach (var p in found[found.Count - 1].Properties())
                    if (reply.Body[p.Name] == null)
                        reply.Body[p.Name] = p.Value.DeepClone();
            return reply;
        }

        /// <summary>
        /// Stores a posted record: an update of a record with the same id merges into it; a form
        /// (not a list) replaces the record of the same client/visit; else it is added with an Id.
        /// </summary>
        JObject Write(JArray records, JObject record, bool append, bool update)
        {
            JObject existing = null;
            string id = Store.Get(record, "Id");
            if (update && id != "")
                existing = records.OfType<JObject>().FirstOrDefault(r => Store.Eq(Store.Get(r, "Id"), id));
            if (existing == null && !append)
            {
                var scope = Store.Scope(record);
                if (scope.Count > 0)
                    existing = records.OfType<JObject>().FirstOrDefault(r => Store.Scope(r).OrderBy(k => k.Key).SequenceEqual(scope.OrderBy(k => k.Key)));
            }
            if (existing != null)
            {
                existing.Merge(record, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                existing["updatedOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                return existing;
            }
            if (id == "")
                record["Id"] = store.NextId();
            if (record.Property("uuid", StringComparison.OrdinalIgnoreCase) == null)
                record["uuid"] = Guid.NewGuid().ToString();
            if (record.Property("createdOn", StringComparison.OrdinalIgnoreCase) == null)
                record["createdOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            records.Add(record);
            return record;
        }

        /// <summary>Removes the records whose Id or uuid is one of the posted id values.</summary>
        static Reply Delete(JArray records, JObject req)
        {
            var ids = req.Properties()
                .Where(p => p.Name.EndsWith("id", StringComparison.OrdinalIgnoreCase) || p.Name.EndsWith("idlist", StringComparison.OrdinalIgnoreCase))
                .SelectMany(p => p.Value is JArray a ? a.Select(Store.Str) : new[] { Store.Str(p.Value) })
                .Where(v => v != "").ToList();
            var gone = records.OfType<JObject>()
                .Where(r => ids.Any(v => Store.Eq(Store.Get(r, "Id"), v) || Store.Eq(Store.Get(r, "uuid"), v))).ToList();
            foreach (var r in gone)
                r.Remove();
            return gone.Count > 0 ? Ok("Deleted successfully") : Code("104", "No record found");
        }

        /// <summary>
        /// get&lt;X&gt;PastNotes: the notes of the records saved by the add&lt;X&gt;... route of any
        /// controller (the shortest such collection; HTTP 404 when there are none).
        /// </summary>
        Reply PastNotes(string controller, string action, JObject req)
        {
            string x = action.Substring(3, action.Length - 3 - "PastNotes".Length).ToLowerInvariant();
            string name = store.CollectionNames
                .Where(n => n.Contains('/') && n.Substring(n.IndexOf('/') + 1).StartsWith(x))
                .OrderBy(n => n.Length).FirstOrDefault();
            var notes = name == null ? new List<JObject>() : store.Records(name).OfType<JObject>()
                .Where(r => Store.Matches(r, req) && Store.Get(r, "notes").Trim() != "")
                .Select(r => new JObject
                {
                    ["Id"] = Store.Get(r, "Id"),
                    ["Notes"] = Store.Get(r, "notes"),
                    ["createdBy"] = Store.Get(r, "nurseUuid") != "" ? Store.Get(r, "nurseUuid") : Store.Get(r, "loginUUID"),
                    ["createdOn"] = Store.Get(r, "createdOn"),
                }).ToList();
            var reply = ListReply("list", notes);
            if (notes.Count == 0)
                reply.Status = 404;
            return reply;
        }
    }
}
