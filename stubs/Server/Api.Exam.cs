// Stand-in for the app's backend: the examination by body system and the vitals. Each vital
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

        /// <summary>(posted name, name read back) of the Glucose and PulseOx pages' answers.</summary>
        static readonly string[][] ReadNames =
        {
            new[] { "PerformBy", "testingPerform" }, new[] { "MindSituationNameForReadingSpecifics", "situationName" },
            new[] { "LocationForReadingSpecifics", "location" }, new[] { "AppendageTypeForReadingSpecifics", "appendageType" },
            new[] { "PositionTypeForReadingSpecifics", "positionType" },
        };

        /// <summary>The module names the body-system pages ask getCareClientNurseAppPastNotes for, where the name is not in its route.</summary>
        static readonly Dictionary<string, string> NotesModules = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["cardio"] = "cardiovascular",
            ["skin"] = "headneck",
            ["eye"] = "eyes",
            // the ADL page asks by the ADL's name; each ADL is an entry of the record's aDLList
            ["mobility"] = "mobilityadl", ["grooming"] = "mobilityadl", ["dressing"] = "mobilityadl", ["bathing"] = "mobilityadl",
        };

        void AddExamRules()
        {
            foreach (var v in Vitals)
            {
                var vital = v;
                string controller = vital.Route.Split('/')[0], action = vital.Route.Split('/')[1];
                rules[vital.Route] = req => SaveVital(GenericCollection(controller, action), req, true);
                rules[vital.PastNotes] = req => NotesReply(store.Records(GenericCollection(controller, action)).OfType<JObject>()
                    .Where(r => Store.Matches(r, req, "client")));
            }
            // these pages take any isOther they read back as an "Other" row: the backend sends it for those rows only
            foreach (var route in new[] { "CardioWS/getCareClientCardiovascularInformation", "CardioWS/getCareClientPulmonaryInformationBO", "HeadSkinWS/getCareClientNoseThroatInformation",
                                          "HeadSkinWS/getCareClientEyesInformaion" })
                Mended(route, body =>
                {
                    foreach (var p in body.Descendants().OfType<JProperty>().Where(p => Store.Eq(p.Name, "isOther") && Store.Eq(Store.Str(p.Value), "no")).ToList())
                        p.Remove();
                });
            // Glucose and PulseOx read some answers back under other names than they post them
            foreach (var route in new[] { "VitalWS/getCareClientGlucoseInformation", "VitalWS/getCareClientPulseOxygenInformation" })
                Mended(route, body =>
                {
                    foreach (var r in (body["list"] as JArray ?? new JArray()).OfType<JObject>())
                    {
                        foreach (var m in (r["managedBy"] as JArray ?? new JArray()).OfType<JObject>())
                            m["manage"] = Store.Get(m, "managed");
                        foreach (var name in ReadNames.Where(n => r.Property(n[0], StringComparison.OrdinalIgnoreCase) != null))
                            r[name[1]] = r.GetValue(name[0], StringComparison.OrdinalIgnoreCase).DeepClone();
                    }
                });
            // Pain posts its one record in a DataList too: the visit's record
            rules["PainModuleWS/addCareClientPainInformation"] = req => SaveVital(GenericCollection("PainModuleWS", "addCareClientPainInformation"), req, false);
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
            // the body-system pages' own past notes: the generic past notes, named and newest first
            foreach (var route in new[] { "CareClientNeurologyWS/getCareClientNeurologyPastNotes", "CareClientSpeechInformationWS/getCareClientSpeechPastNotes",
                                          "CareClientMentalInformationWS/getCareClientMentalPastNotes", "CareClientMobilityWS/getCareClientMobilityPastNotes" })
            {
                string action = route.Split('/')[1];
                string x = action.Substring(3, action.Length - 3 - "PastNotes".Length).ToLowerInvariant();
                rules[route] = req =>
                {
                    string name = store.CollectionNames
                        .Where(n => n.Contains('/') && n.Substring(n.IndexOf('/') + 1).StartsWith(x))
                        .OrderBy(n => n.Length).FirstOrDefault();
                    return NotesReply(name == null ? Enumerable.Empty<JObject>() : store.Records(name).OfType<JObject>().Where(r => Store.Matches(r, req, "client")));
                };
            }
            rules["PreviousNotesWS/getAssessorModuleRevisionHistory"] = RevisionHistory;
            rules["PreviousNotesWS/getCareClientNurseAppPastNotes"] = req =>
            {
                string module = Store.Get(req, "moduleName");
                string key = (NotesModules.TryGetValue(module, out var k) ? k : module).Replace("_", "").ToLowerInvariant();
                string name = store.CollectionNames
                    .Where(n => n.Contains('/') && n.Substring(n.IndexOf('/') + 1).Contains(key))
                    .OrderBy(n => n.Length).FirstOrDefault();
                var records = name == null ? Enumerable.Empty<JObject>() : store.Records(name).OfType<JObject>().Where(r => Store.Matches(r, req, "client"));
                return NotesReply(records, module);
            };
        }

        /// <summary>
        /// getAssessorModuleRevisionHistory's modules of the examination: the collection whose noun holds the key,
        /// and, where the page lists the entries of a list (or section) of the record, that list, and a field
        /// without which an entry is not listed.
        /// </summary>
        static readonly Dictionary<string, string[]> RevisionModules = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["nutrition"] = new[] { "careclientnutritioninformation", null },
            ["general_pain"] = new[] { "careclientpaininformation", "generalPainInformation" },
            ["specific_pain"] = new[] { "careclientpaininformation", "specificPainInformation" },
            ["fluid_restriction"] = new[] { "digestionmouthinformation", null },
            ["bowel_program"] = new[] { "digestiongastrointestinalinformation", null },
            ["catheter_care"] = new[] { "digestiongenitourinaryinformation", null },
            // the wound of the Skin record, when one was recorded
            ["wound"] = new[] { "headneckinformation", "skin", "doesHaveWound" },
        };

        /// <summary>The saved records of a module, newest first, as rows of its change history (HTTP 404 when none).</summary>
        Reply RevisionHistory(JObject req)
        {
            if (!RevisionModules.TryGetValue(Store.Get(req, "moduleName"), out var m))
                return new Reply { Status = 404, Body = Code("104", "No record found").Body };
            string name = store.CollectionNames.Where(n => n.Contains('/') && n.Substring(n.IndexOf('/') + 1).Contains(m[0])).OrderBy(n => n.Length).FirstOrDefault();
            var rows = new List<JObject>();
            foreach (var r in (name == null ? new JArray() : store.Records(name)).OfType<JObject>().Where(r => Store.Matches(r, req, "client")).Reverse())
            {
                var section = m[1] == null ? r : r.Properties().FirstOrDefault(p => p.Name.Equals(m[1], StringComparison.OrdinalIgnoreCase))?.Value;
                var parts = section is JArray list ? list.OfType<JObject>().ToList() : section is JObject one ? new List<JObject> { one } : new List<JObject>();
                foreach (var part in parts.Where(x => m.Length < 3 || Store.Get(x, m[2]) != ""))
                {
                    var row = (JObject)part.DeepClone();
                    row["CareClientUUID"] = Store.Get(r, "careClientUuid") != "" ? Store.Get(r, "careClientUuid") : Store.Get(r, "careClientUUID");
                    row["createdBy"] = NurseName(r);
                    row["createdOn"] = Store.Get(r, "updatedOn") != "" ? Store.Get(r, "updatedOn") : Store.Get(r, "createdOn");
                    // the specific-pain history reads the relief under this spelling
                    if (Store.Get(row, "whatBringReliefFromSpecificPain") != "")
                        row["WhetBringReliefFromSpecificPain"] = Store.Get(row, "whatBringReliefFromSpecificPain");
                    rows.Add(row);
                }
            }
            var reply = ListReply("list", rows);
            if (rows.Count == 0)
                reply.Status = 404;
            return reply;
        }

        /// <summary>Keeps each record posted (each DataList entry, or the flat body): every one (append), or the visit's.</summary>
        Reply SaveVital(string collection, JObject req, bool append)
        {
            var records = store.Records(collection);
            var list = req.Properties().FirstOrDefault(p => p.Name.Equals("DataList", StringComparison.OrdinalIgnoreCase))?.Value as JArray;
            var posted = list == null ? new List<JObject> { req } : list.OfType<JObject>().ToList();
            foreach (var p in posted)
            {
                var record = (JObject)p.DeepClone();
                // a null sent beside the same field under another case (bPReadingSys, bpreadingSys) does not hide its value
                foreach (var dup in record.Properties().Where(x => x.Value.Type == JTokenType.Null
                             && record.Properties().Any(o => o != x && Store.Eq(o.Name, x.Name) && o.Value.Type != JTokenType.Null)).ToList())
                    dup.Remove();
                if (list != null)
                    foreach (var top in req.Properties().Where(t => t.Value is JValue && record.Property(t.Name, StringComparison.OrdinalIgnoreCase) == null))
                        record[top.Name] = top.Value.DeepClone();
                Write(records, record, append, false);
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

        /// <summary>
        /// A record's notes: those of its list entry named after the module (the ADLs), its own, or those of
        /// the section it nests (Skin posts them in "skin").
        /// </summary>
        static string NotesOf(JObject r, string module = null)
        {
            var entry = module == null ? null : r.Properties().Select(p => p.Value as JArray).Where(a => a != null).SelectMany(a => a.OfType<JObject>())
                .FirstOrDefault(o => Store.Get(o, "aDLName").EndsWith(" " + module, StringComparison.OrdinalIgnoreCase));
            if (entry != null)
                return Store.Get(entry, "notes");
            return Store.Get(r, "notes") != "" ? Store.Get(r, "notes")
                : r.Properties().Select(p => p.Value as JObject).Where(o => o != null).Select(o => Store.Get(o, "notes")).FirstOrDefault(n => n != "") ?? "";
        }

        /// <summary>The notes of the records, newest first, as PastNotes_Model reads them (HTTP 404 when there are none).</summary>
        Reply NotesReply(IEnumerable<JObject> records, string module = null)
        {
            var notes = records
                .Where(r => NotesOf(r, module).Trim() != "")
                .Select((r, i) => new { r, i, on = Store.Get(r, "updatedOn") != "" ? Store.Get(r, "updatedOn") : Store.Get(r, "createdOn") })
                .OrderByDescending(x => x.on, StringComparer.Ordinal).ThenByDescending(x => x.i)
                .Select(x => new JObject
                {
                    ["Id"] = Store.Get(x.r, "Id"),
                    ["Notes"] = NotesOf(x.r, module),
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
