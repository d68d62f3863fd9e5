// The phone's start: `dotnet run --project stubs/Device [script]`. Commands come from the script file, else
// standard input (`help` lists them). The data folder is QUALAVIO_DATA (default `.device` under the current
// folder); the server stand-in runs in this process unless QUALAVIO_SERVER names one already running.
using System;
using System.IO;

namespace QualaVio.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string script = args.Length > 0 ? args[0] : null;
            if (script == "--help" || script == "-h")
            {
                Console.WriteLine("dotnet run --project stubs/Device [script]");
                Console.WriteLine(Phone.Help);
                return 0;
            }
            int code;
            using (var phone = Phone.Create())
            {
                phone.Boot();
                if (script != null)
                {
                    using (var reader = new StreamReader(script))
                        code = phone.Run(reader, false, true);
                }
                else
                {
                    bool interactive = !Console.IsInputRedirected;
                    code = phone.Run(Console.In, interactive, !interactive);
                }
            }
            Console.Out.Flush();
            Environment.Exit(code);
            return code;
        }
    }
}
