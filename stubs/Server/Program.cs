// Stand-in for the app's backend and blob storage, run alone:
//   dotnet run --project stubs/Server -- --port 5080 [--data <file.json>]
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace QualaVio.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5080;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[++i]);
                else if (args[i] == "--data")
                    data = args[++i];
            }
            using (var server = BackendServer.Start(port, data))
            {
                Console.WriteLine("QualaVio server stand-in on " + server.BaseUrl + " (blobs: " + server.BlobConnectionString + ")");
                var done = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
                done.Wait();
            }
        }
    }
}
