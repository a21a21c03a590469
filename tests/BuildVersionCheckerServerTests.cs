using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MetaServerStandIn;
using Newtonsoft.Json.Linq;
using Toolset.CommandLine;
using UnityEngine;
using Valdalia;
using Valdalia.Settings;
using Xunit;
using MetaServer = Valdalia.Meta.MetaServer;

namespace Tests
{
    /// <summary>
    /// The server's build check against the meta-server stand-in, which names a server version newer than this build.
    /// </summary>
    public sealed class BuildVersionCheckerServerTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("server-version").FullName;
        private readonly string[] arguments = ComandLineArgumentsParser.Arguments;
        private readonly MetaServerHost server;
        private readonly BuildVersionCheckerServer checker;

        public BuildVersionCheckerServerTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string data = Directory.CreateDirectory(Path.Combine(folder, "server")).FullName;
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, MetaServerHost.DataFolderName)))
            {
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            }
            var settings = JObject.Parse(File.ReadAllText(Path.Combine(data, "settings.json")));
            settings["serverVersion"] = $"{new Version(Application.version).Major + 1}.0";
            File.WriteAllText(Path.Combine(data, "settings.json"), settings.ToString());
            server = new MetaServerHost(port, dataFolder: data);
            server.Start();

            string asset = File.ReadAllText(Path.Combine(RepositoryRoot(), "Assets", "Resources", "Settings", "MetaServerSettings.json"));
            Directory.CreateDirectory(Path.Combine(folder, "Resources", "Settings"));
            File.WriteAllText(Path.Combine(folder, "Resources", "Settings", "MetaServerSettings.json"),
                asset.Replace($":{MetaServerHost.DefaultPort}/", $":{port}/"));
            EngineLoop.Setup(Path.Combine(folder, "Resources"), folder);
            checker = new BuildVersionCheckerServer(new MetaServer(Resources.Load<MetaServerSettings>("Settings/MetaServerSettings")));
        }

        public void Dispose()
        {
            ComandLineArgumentsParser.Arguments = arguments;
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void IgnoreBuildVersionUpdateKeepsAnOutdatedServerActual()
        {
            Assert.Equal(BuildVersionStateServer.NotActual, Check());

            ComandLineArgumentsParser.Arguments = new[] { "Game.Server", "-ignoreBuildVersionUpdate" };
            Assert.Equal(BuildVersionStateServer.Actual, Check());
        }

        private BuildVersionStateServer Check()
        {
            BuildVersionStateServer? state = null;
            checker.CheckBuildVersion(answer => state = answer);

            var clock = Stopwatch.StartNew();
            while (state == null && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                EngineLoop.Step();
                Thread.Sleep(5);
            }

            return state.Value;
        }

        private static string RepositoryRoot()
        {
            var directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(directory.FullName, "Assets", "Resources")))
            {
                directory = directory.Parent;
            }

            return directory.FullName;
        }
    }
}
