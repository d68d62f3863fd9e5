// Stand-in for the app's backend and its blob storage: one Kestrel server on 127.0.0.1 that answers
// the REST API (POST .../api/<Controller>/<action>), the links of the mails it prints (GET /verify-email?token=...)
// and the Azure blob calls (/<account>/<container>/<blob>).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace QualaVio.Server
{
    public sealed class BackendServer : IDisposable
    {
        WebApplication app;

        /// <summary>Prints each request on standard error (QUALAVIO_SERVER_TRACE=1).</summary>
        public static bool Trace = Environment.GetEnvironmentVariable("QUALAVIO_SERVER_TRACE") == "1";

        public Store Store { get; }
        public Api Api { get; }
        public BlobStorage Blobs { get; }
        /// <summary>http://127.0.0.1:port</summary>
        public string BaseUrl { get; private set; }
        public int Port { get; private set; }
        /// <summary>The connection string of the blob part, for the app's BlobTesting.</summary>
        public string BlobConnectionString => "BlobEndpoint=" + BaseUrl + "/" + BlobStorage.Account + ";";

        BackendServer(string dataFile)
        {
            Store = new Store(dataFile);
            Api = new Api(Store);
            Blobs = new BlobStorage(dataFile == null ? null : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "blobs"));
            foreach (var f in Store.Records("mediaFiles").OfType<JObject>())
                Blobs.Seed(Store.Get(f, "container"), Store.Get(f, "name"), Store.Get(f, "contentType"), System.Text.Encoding.UTF8.GetBytes(Store.Get(f, "text")));
        }

        /// <summary>Starts the server on http://127.0.0.1:port (0 = any free port); the store is kept in dataFile when given.</summary>
        public static BackendServer Start(int port = 0, string dataFile = null)
        {
            var server = new BackendServer(dataFile);
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            // the hosting program (the device) keeps its own Ctrl+C and SIGTERM handling
            builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            server.app = builder.Build();
            server.app.Run(server.HandleAsync);
            server.app.StartAsync().GetAwaiter().GetResult();
            server.BaseUrl = server.app.Urls.First().Replace("localhost", "127.0.0.1").TrimEnd('/');
            server.Port = new Uri(server.BaseUrl).Port;
            server.Api.BaseUrl = server.BaseUrl;
            return server;
        }

        /// <summary>The records of a collection (clients, caregivers, shifts, messages, ... or Controller/noun).</summary>
        public JArray Records(string collection) => Store.Records(collection);

        /// <summary>The last OTP sent to a mobile number (null if none).</summary>
        public string LastOtp(string mobile) => Api.LastOtp(mobile);

        public void Stop()
        {
            if (app == null)
                return;
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
            app = null;
        }

        public void Dispose() => Stop();

        async Task HandleAsync(HttpContext ctx)
        {
            string path = ctx.Request.Path.Value ?? "/";
            if (Trace)
                Console.Error.WriteLine("server: " + ctx.Request.Method + " " + path + ctx.Request.QueryString);
            try
            {
                if (HttpMethods.IsPost(ctx.Request.Method) && path.Contains("/api/", StringComparison.OrdinalIgnoreCase))
                    await HandleApiAsync(ctx, path);
                else if (HttpMethods.IsGet(ctx.Request.Method) && path == "/verify-email")
                {
                    string text = Api.VerifyEmail(ctx.Request.Query["token"]);
                    ctx.Response.StatusCode = text == null ? 404 : 200;
                    ctx.Response.ContentType = "text/plain; charset=utf-8";
                    await ctx.Response.WriteAsync((text ?? "This link is not valid.") + "\n");
                }
                else
                    await Blobs.HandleAsync(ctx);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("server: " + ctx.Request.Method + " " + path + ": " + ex);
                if (!ctx.Response.HasStarted)
                {
                    ctx.Response.StatusCode = 500;
                    await ctx.Response.WriteAsync(ex.Message);
                }
            }
        }

        async Task HandleApiAsync(HttpContext ctx, string path)
        {
            var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string controller = parts.Length >= 2 ? parts[parts.Length - 2] : "";
            string action = parts.Length >= 1 ? parts[parts.Length - 1] : "";
            string text;
            using (var reader = new StreamReader(ctx.Request.Body))
                text = await reader.ReadToEndAsync();
            var reply = Api.Handle(controller, action, ParseBody(text, ctx.Request.ContentType));
            ctx.Response.StatusCode = reply.Status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(reply.Body.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>A JSON body as posted, or the form fields as a JSON object.</summary>
        static JToken ParseBody(string text, string contentType)
        {
            string t = text.TrimStart();
            if (t.StartsWith("{") || t.StartsWith("["))
            {
                try { return JToken.Parse(text); } catch (Newtonsoft.Json.JsonReaderException) { }
            }
            var o = new JObject();
            if (t.Length > 0 && (contentType ?? "").Contains("form", StringComparison.OrdinalIgnoreCase) || t.Contains('='))
                foreach (var kv in QueryHelpers.ParseQuery(t))
                    o[kv.Key] = kv.Value.ToString();
            return o;
        }
    }

    /// <summary>A host lifetime that leaves the process's signals alone.</summary>
    sealed class QuietLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(System.Threading.CancellationToken cancellationToken) => Task.CompletedTask;
        public Task StopAsync(System.Threading.CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
