// Stand-in for the app's backend: the data store behind the REST API (collections of JSON records,
// loaded from seed.json or from the data file, saved to the data file after each write).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    /// <summary>
    /// Named collections of JSON records. Every access is made under <see cref="Sync"/>.
    /// </summary>
    public class Store
    {
        public readonly object Sync = new object();
        readonly string dataFile;
        JObject root;

        public Store(string dataFile)
        {
            this.dataFile = dataFile;
            if (dataFile != null && File.Exists(dataFile))
                root = JObject.Parse(File.ReadAllText(dataFile));
            else
            {
                root = new JObject { ["nextId"] = 10000, ["collections"] = LoadSeed() };
                Save();
            }
        }

        JObject Collections => (JObject)root["collections"];

        /// <summary>The records of a collection (created empty when new); names ignore case.</summary>
        public JArray Records(string collection)
        {
            lock (Sync)
            {
                var key = Collections.Properties().FirstOrDefault(p => p.Name.Equals(collection, StringComparison.OrdinalIgnoreCase));
                if (key != null)
                    return (JArray)key.Value;
                var list = new JArray();
                Collections[collection] = list;
                return list;
            }
        }

        public IEnumerable<string> CollectionNames { get { lock (Sync) return Collections.Properties().Select(p => p.Name).ToList(); } }

        /// <summary>A new numeric id, unique in the store.</summary>
        public string NextId()
        {
            lock (Sync)
            {
                long id = (long)root["nextId"];
                root["nextId"] = id + 1;
                return id.ToString(CultureInfo.InvariantCulture);
            }
        }

        public void Save()
        {
            if (dataFile == null)
                return;
            lock (Sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dataFile)));
                File.WriteAllText(dataFile, root.ToString(Formatting.Indented));
            }
        }

        /// <summary>
        /// seed.json beside the assembly (or the embedded copy); a field "xDays" (a day offset)
        /// becomes "x" = today + offset as yyyy-MM-dd.
        /// </summary>
        static JObject LoadSeed()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(Store).Assembly.Location) ?? ".", "seed.json");
            string text;
            if (File.Exists(path))
                text = File.ReadAllText(path);
            else
            {
                using (var s = typeof(Store).Assembly.GetManifestResourceStream("QualaVio.Server.seed.json"))
                using (var r = new StreamReader(s))
                    text = r.ReadToEnd();
            }
            var seed = JObject.Parse(text);
            seed.Remove("_comment");
            foreach (var obj in seed.Descendants().OfType<JObject>().ToList())
                foreach (var p in obj.Properties().Where(p => p.Name.EndsWith("Days") && p.Value.Type == JTokenType.Integer).ToList())
                {
                    obj[p.Name.Substring(0, p.Name.Length - 4)] = Dates.Format(DateTime.Today.AddDays((int)p.Value));
                    p.Remove();
                }
            return seed;
        }

        // ---- id fields: the same id goes under many names (and typos) in the app's requests ----

        static readonly Dictionary<string, string> IdKinds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["careClientUuid"] = "client", ["clientUuid"] = "client", ["careCientUuid"] = "client", ["careClientId"] = "client",
            ["nurseUuid"] = "nurse", ["loginUUID"] = "nurse", ["employeeUUID"] = "nurse", ["assessorUUID"] = "nurse",
            ["appointmentId"] = "appointment",
            ["caregiverEvaluationId"] = "evaluation",
            ["caregiverUUID"] = "caregiver", ["careGiverUuid"] = "caregiver",
        };

        /// <summary>The kind of id a field holds (client, nurse, appointment, evaluation, caregiver), or null.</summary>
        public static string IdKind(string field) => IdKinds.TryGetValue(field, out var k) ? k : null;

        /// <summary>
        /// True when, for every id field of the request, the record has no field of that kind or
        /// one with the same value (ignoring case).
        /// </summary>
        public static bool Matches(JObject record, JObject request, params string[] onlyKinds)
        {
            foreach (var p in request.Properties())
            {
                string kind = IdKind(p.Name);
                string value = Str(p.Value);
                if (kind == null || value == "" || (onlyKinds.Length > 0 && !onlyKinds.Contains(kind)))
                    continue;
                var own = record.Properties().Where(r => IdKind(r.Name) == kind).Select(r => Str(r.Value)).Where(v => v != "").ToList();
                if (own.Count > 0 && !own.Any(v => v.Equals(value, StringComparison.OrdinalIgnoreCase)))
                    return false;
            }
            return true;
        }

        /// <summary>The id values of a record, by kind (first field of each kind).</summary>
        public static Dictionary<string, string> Scope(JObject record)
        {
            var d = new Dictionary<string, string>();
            foreach (var p in record.Properties())
            {
                string kind = IdKind(p.Name);
                if (kind != null && kind != "nurse" && !d.ContainsKey(kind) && Str(p.Value) != "")
                    d[kind] = Str(p.Value).ToLowerInvariant();
            }
            return d;
        }

        /// <summary>A field's value as text ("" when missing or null), its name matched ignoring case.</summary>
        public static string Get(JObject o, string field)
        {
            var p = o?.Properties().FirstOrDefault(x => x.Name.Equals(field, StringComparison.OrdinalIgnoreCase));
            return p == null ? "" : Str(p.Value);
        }

        public static string Str(JToken t) =>
            t == null || t.Type == JTokenType.Null || t.Type == JTokenType.Object || t.Type == JTokenType.Array ? "" : t.ToString();

        public static bool Eq(string a, string b) => string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The date forms the app sends (yyyy-MM-dd, MM-dd-yyyy, yyyy/MM/dd, ...).</summary>
    public static class Dates
    {
        static readonly string[] Forms = { "yyyy-MM-dd", "MM-dd-yyyy", "yyyy/MM/dd", "MM/dd/yyyy", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "MM-dd-yyyy HH:mm", "yyyy-MM-ddTHH:mm:ss", "M/d/yyyy", "M/d/yyyy h:mm:ss tt" };

        public static string Format(DateTime d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        public static DateTime? Parse(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return null;
            if (DateTime.TryParseExact(s.Trim(), Forms, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return null;
        }
    }
}
