using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>The meta-server stand-in for a test, on a free loopback port, and the data a test points at it.</summary>
    internal static class TestMetaServer
    {
        /// <summary>Starts the stand-in with the state file and data folder (its shipped data if none), on the port or a free one.</summary>
        public static MetaServerHost Start(string stateFile = null, string dataFolder = null, int port = 0)
        {
            var server = new MetaServerHost(port == 0 ? FreePort() : port, stateFile, dataFolder);
            server.Start();
            return server;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A copy of the stand-in's shipped data in the folder, for the test to change.</summary>
        public static string CopyData(string folder)
        {
            string data = Directory.CreateDirectory(Path.Combine(folder, "meta-data")).FullName;
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, MetaServerHost.DataFolderName)))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            return data;
        }

        /// <summary>The text with the meta-server URIs of the default port turned to the given port.</summary>
        public static string PointedAt(string text, int port) => text.Replace($":{MetaServerHost.DefaultPort}/", $":{port}/");

        /// <summary>Writes the shipped MetaServerSettings asset, pointed at the port, into the resources folder.</summary>
        public static void WriteSettingsAsset(string resources, int port)
        {
            string asset = Path.Combine("Settings", "MetaServerSettings.json");
            Directory.CreateDirectory(Path.Combine(resources, "Settings"));
            File.WriteAllText(Path.Combine(resources, asset), PointedAt(File.ReadAllText(Path.Combine(Program.ResourcesPath(), asset)), port));
        }
    }
}
