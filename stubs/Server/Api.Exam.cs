// Stand-in for the app's backend: the examination by body system and the vitals (issue 11). Each vital
// page posts its reading in a DataList (or flat): every save is kept, the page reads back the latest.
// The past alerts of a vital are the saved readings outside the limits saved with them; past notes
// are the saved notes of a module, newest first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public partial class Api
    {
        /// <summary>A vital: its past-alerts module name, its add route, and (reading, upper limit, lower limit) triples.</summary>
        class Vital
        {
            public string Module, Route, PastNotes;
            public string[][] Checks;
        }

        static readonly Vital[] Vitals =
        {
            new Vital { Module = "bp", Route = "VitalWS/addCareClientBloodPressureInformation", PastNotes = "VitalWS/getCareClientBloodPressurePastNotes",
                        Checks = new[] { new[] { "bPReadingSys", "createAlertAtBPSys", "createAlertAtBPSysLower" }, new[] { "bPReadingDia", "createAlertAtBPDiaHigher", "createAlertAtBPDia" } } },
            new Vital { Module = "glucose", Route = "VitalWS/addCareClientGlucoseInformation", PastNotes = "PreviousNotesWS/getCareClientGlucosePastNotes",
                        Checks = new[] { new[] { "currentGlucoseReading", "createAlertWhenBloodSugarSys", "createAlertWhenBloodSugarDia" } } },
            new Vital { Module = "temperature", Route = "VitalWS/addCareClientTemperatureInformation", PastNotes = "PreviousNotesWS/getCareClientTemperaturePastNotes",
                        Checks = new[] { new[] { "CurrentTemperatureReading", "CreateAlertWhenTemperatureGreaterThan", "CreateAlertWhenTemperatureLessThan" } } },
            new Vital { Module = "respirations", Route = "VitalWS/addCareClientRespirationsInformation", PastNotes = "PreviousNotesWS/getCareClientRespirationsPastNotes",
                        Checks = new[] { new[] { "CurrentRespirationsReading", "CreateAlertWhenRespirationGreaterthan", "CreateAlertWhenRespirationLessthan" } } },
            new Vital { Module = "pulse", Route = "VitalWS/addcareClientPulseInformation", PastNotes = "PreviousNotesWS/getCareClientPulsePastNotes",
                        Checks = new[] { new[] { "CurrentPulseReading", "CreateAlertWhenPulseSys", "CreateAlertWhenPulseDia" } } },
            new Vital { Module = "pulseox", Route = "VitalWS/addCareClientPulseOxygenInformation", PastNotes = "PreviousNotesWS/getCareClientPulseOxPastNotes",
                        Checks = new[] { new[] { "PulseOxygenReading", "CreateAlertWhenPulseOxSys", "CreateAlertWhenPulseOxDia" } } },
            new Vital { Module = "weight", Route = "CareClientWeightWS/addCareClientWeightInformation", PastNotes = "PreviousNotesWS/getCareClientWeightPastNotes",
                        Checks = new[] { new[] { "weightReading", "createAlertAtWeightGreaterThan", "createAlertAtWeightLessThan" } } },
        };

        /// <summary>The module names the body-system pages ask getCareClientNurseAppPastNotes for, where the name is not in its route.</summary>
        static readonly Dictionary<string, string> NotesModules = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["cardio"] = "cardiovascular",
            ["skin"] = "headneck",
            ["eye"] = "eyes",
        };

        void AddExamRules()
        {
            foreach (var v in Vitals)
            {
                var vital = v;
                string controller = vital.Route.Split('/')[0], action = vital.Route.Split('/')[1];
                rules[vital.Route] = req => SaveVital(GenericCollection(controller, action), req);
                rules[vital.PastNotes] = req => NotesReply(store.Records(GenericCollection(controller, action)).OfType<JObject>()
                    .Where(r => Store.Matches(r, req, "client")));
            }
            rules["PreviousNotesWS/getVitalsPreviousAlertValue"] = req =>
            {
                var vital = Vitals.FirstOrDefault(x => Store.Eq(x.Module, Store.Get(req, "moduleName")));
                if (vital == null)
                    return new Reply { Status = 404, Body = Code("104", "No record found").Body };
                string controller = vital.Route.Split('/')[0], action = vital.Route.Split('/')[1];
                var alerts = store.Records(GenericCollection(controller, action)).OfType<JObject>()
                    .Where(r => Store.Matches(r, req, "client") && vital.Checks.Any(c => OutOfRange(r, c)))
                    .Reverse()
                    .Select(r =>
                    {
                        var a = (JObject)r.DeepClone();
                        a["CareClientUUID"] = Store.Get(r, "careClientUuid") != "" ? Store.Get(r, "careClientUuid") : Store.Get(r, "careClientUUID");
                        a["createdBy"] = NurseName(r);
                        return a;
                    }).ToList();
                var reply = ListReply("list", alerts);
                if (alerts.Count == 0)
                    reply.Status = 404;
                return reply;
            };
            rules["PreviousNotesWS/getCareClientNurseAppPastNotes"] = req =>
            {
                string module = Store.Get(req, "moduleName");
                string key = (NotesModules.TryGetValue(module, out var k) ? k : module).Replace("_", "").ToLowerInvariant();
                string name = store.CollectionNames
                    .Where(n => n.Contains('/') && n.Substring(n.IndexOf('/') + 1).Contains(key))
                    .OrderBy(n => n.Length).FirstOrDefault();
                var records = name == null ? Enumerable.Empty<JObject>() : store.Records(name).OfType<JObject>().Where(r => Store.Matches(r, req, "client"));
                return NotesReply(records);
            };
        }

        /// <summary>Keeps every reading posted (each DataList entry, or the flat body) as a record of its own.</summary>
        Reply SaveVital(string collection, JObject req)
        {
            var records = store.Records(collection);
            var list = req.Properties().FirstOrDefault(p => p.Name.Equals("DataList", StringComparison.OrdinalIgnoreCase))?.Value as JArray;
            var posted = list == null ? new List<JObject> { req } : list.OfType<JObject>().ToList();
            foreach (var p in posted)
            {
                var record = (JObject)p.DeepClone();
                if (list != null)
                    foreach (var top in req.Properties().Where(t => t.Value is JValue && record.Property(t.Name, StringComparison.OrdinalIgnoreCase) == null))
                        record[top.Name] = top.Value.DeepClone();
                Write(records, record, true, false);
            }
            return Ok("Data added successfully");
        }

        /// <summary>A reading outside the upper or lower limit saved with it (blank or non-numeric values raise nothing).</summary>
        static bool OutOfRange(JObject r, string[] check)
        {
            if (!Number(Store.Get(r, check[0]), out var reading))
                return false;
            return (Number(Store.Get(r, check[1]), out var high) && reading > high)
                || (Number(Store.Get(r, check[2]), out var low) && reading < low);
        }

        static bool Number(string s, out double d) =>
            double.TryParse((s ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);

        string NurseName(JObject r)
        {
            string uuid = new[] { "nurseUuid", "nurseUUID", "loginUUID" }.Select(f => Store.Get(r, f)).FirstOrDefault(v => v != "") ?? "";
            var e = store.Records("employees").OfType<JObject>().FirstOrDefault(x => Store.Eq(Store.Get(x, "uuid"), uuid));
            return e == null ? uuid : (Store.Get(e, "firstName") + " " + Store.Get(e, "lastName")).Trim();
        }

        /// <summary>The notes of the records, newest first, as PastNotes_Model reads them (HTTP 404 when there are none).</summary>
        Reply NotesReply(IEnumerable<JObject> records)
        {
            var notes = records
                .Where(r => Store.Get(r, "notes").Trim() != "")
                .Select((r, i) => new { r, i, on = Store.Get(r, "updatedOn") != "" ? Store.Get(r, "updatedOn") : Store.Get(r, "createdOn") })
                .OrderByDescending(x => x.on, StringComparer.Ordinal).ThenByDescending(x => x.i)
                .Select(x => new JObject
                {
                    ["Id"] = Store.Get(x.r, "Id"),
                    ["Notes"] = Store.Get(x.r, "notes"),
                    ["createdBy"] = NurseName(x.r),
                    ["createdOn"] = x.on,
                }).ToList();
            var reply = ListReply("list", notes);
            if (notes.Count == 0)
                reply.Status = 404;
            return reply;
        }
    }
}
