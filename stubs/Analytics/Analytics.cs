// Stand-in for Segment's Analytics.NET library (Segment, Segment.Model): Analytics.Initialize / Analytics.Client
// and the calls the app makes (Track, Screen, Identify). Each call writes one line to standard error;
// nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;
using Segment.Model;

namespace Segment
{
    public static class Analytics
    {
        static Client client;

        /// <summary>
        /// A client with no write key is made on first use here, where Analytics.NET leaves
        /// Analytics.Client null until Initialize is called.
        /// </summary>
        public static Client Client => client ?? (client = new Client(null, new Config()));

        public static void Initialize(string writeKey, Config config)
        {
            client = new Client(writeKey, config ?? new Config());
        }
    }

    public class Config
    {
        public bool Async { get; private set; } = true;

        public Config SetAsync(bool async)
        {
            Async = async;
            return this;
        }
    }

    public class Client
    {
        public string WriteKey { get; }
        public Config Config { get; }

        public Client(string writeKey, Config config)
        {
            WriteKey = writeKey;
            Config = config;
        }

        public void Identify(string userId, IDictionary<string, object> traits) => Identify(userId, traits, null);

        public void Identify(string userId, IDictionary<string, object> traits, Options options)
        {
            // The options are ignored here, unlike Analytics.NET, which sends them along with the
            // message.
            Write("Identify", userId, null, traits);
        }

        public void Track(string userId, string eventName, IDictionary<string, object> properties)
        {
            Write("Track", userId, eventName, properties);
        }

        public void Screen(string userId, string name, IDictionary<string, object> properties)
        {
            Write("Screen", userId, name, properties);
        }

        // The app also calls Screen with the user id and screen name joined in one string.
        public void Screen(string name, IDictionary<string, object> properties)
        {
            Write("Screen", null, name, properties);
        }

        static void Write(string call, string userId, string name, IDictionary<string, object> values)
        {
            var pairs = values == null ? "" : string.Join(", ", values.Select(p => p.Key + "=" + Short(p.Value)));
            var line = "segment " + call + " user=" + (userId ?? "") + (name == null ? "" : " \"" + name + "\"") + " {" + pairs + "}";
            Console.Error.WriteLine(line.Replace("\r", " ").Replace("\n", " "));
        }

        static string Short(object value)
        {
            if (value is IDictionary<string, object> dict)
                return "{" + string.Join(", ", dict.Select(p => p.Key + "=" + Short(p.Value))) + "}";
            var text = Convert.ToString(value) ?? "";
            return text.Length > 120 ? text.Substring(0, 120) + "..." : text;
        }
    }
}
