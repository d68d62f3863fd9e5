// The phone's network: every request to the backend's hosts (any `*.example` host the app names: the API
// hosts, the media and storage hosts) is sent to the server stand-in on 127.0.0.1, keeping its path and
// query. Done by listening to HttpClient's own diagnostics ("HttpHandlerDiagnosticListener", event
// "System.Net.Http.HttpRequestOut.Start" comes before the request leaves), so no URL of the app is edited.
// It also counts the requests under way, so the device can wait for them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;

namespace QualaVio.Device
{
    public sealed class HttpRedirect : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
    {
        readonly Uri server;
        int inFlight;
        IDisposable subscription;
        readonly List<IDisposable> listeners = new List<IDisposable>();

        public HttpRedirect(Uri server)
        {
            this.server = server;
        }

        /// <summary>Requests started and not yet answered.</summary>
        public int InFlight => Volatile.Read(ref inFlight);

        public void Start()
        {
            subscription = DiagnosticListener.AllListeners.Subscribe(this);
        }

        /// <summary>True for an address the server stand-in answers: a host named `*.example`.</summary>
        public static bool IsBackend(Uri uri) =>
            uri != null && uri.IsAbsoluteUri &&
            (uri.Host.Equals("example", StringComparison.OrdinalIgnoreCase) ||
             uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase));

        public Uri Rewrite(Uri uri)
        {
            if (!IsBackend(uri))
                return uri;
            var builder = new UriBuilder(server) { Path = uri.AbsolutePath, Query = uri.Query.TrimStart('?') };
            return builder.Uri;
        }

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                lock (listeners)
                    listeners.Add(listener.Subscribe(this));
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
            {
                Interlocked.Increment(ref inFlight);
                if (Property(e.Value, "Request") is HttpRequestMessage request)
                    request.RequestUri = Rewrite(request.RequestUri);
            }
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref inFlight);
        }

        public void Dispose()
        {
            subscription?.Dispose();
            subscription = null;
            lock (listeners)
            {
                foreach (var listener in listeners)
                    listener.Dispose();
                listeners.Clear();
            }
        }

        static object Property(object payload, string name) =>
            payload?.GetType().GetProperty(name)?.GetValue(payload);

        void IObserver<DiagnosticListener>.OnCompleted() { }

        void IObserver<DiagnosticListener>.OnError(Exception error) { }

        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }

        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}
