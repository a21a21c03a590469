// Stand-in for the game's meta server: the command line (--port N, --state FILE) and the run until Ctrl+C.
using System;
using System.Threading;

namespace MetaServerStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = MetaServerHost.DefaultPort;
            string stateFile = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port" && int.TryParse(args[i + 1], out port)) continue;
                if (args[i] == "--state") { stateFile = args[i + 1]; continue; }
                Console.Error.WriteLine("usage: MetaServer [--port N] [--state FILE]");
                return 1;
            }

            using (var host = new MetaServerHost(port, stateFile))
            {
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
                host.Start();
                Console.WriteLine($"Meta server stand-in listening on http://127.0.0.1:{port}/");
                stop.Wait();
            }

            return 0;
        }
    }
}
