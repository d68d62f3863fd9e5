// Stand-in for Android.OS.Bundle: a string-keyed bag of values (the saved state and intent extras).
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            if (other != null)
                foreach (var pair in other.values)
                    values[pair.Key] = pair.Value;
        }

        public bool IsEmpty => values.Count == 0;

        public ICollection<string> KeySet() => values.Keys.ToList();

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

        public void PutString(string key, string value) => values[key] = value;

        internal void Put(string key, object value) => values[key] = value;

        /// <summary>
        /// Here any stored value gives its ToString(), whereas Android's getString gives null when
        /// the value under the key is not a string.
        /// </summary>
        public string GetString(string key) => values.TryGetValue(key, out var value) ? value?.ToString() : null;

        public void PutAll(Bundle other)
        {
            if (other != null)
                foreach (var pair in other.values)
                    values[pair.Key] = pair.Value;
        }

        public override string ToString() =>
            "{" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}
