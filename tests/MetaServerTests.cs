using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MetaServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Valdalia;
using Valdalia.Settings;
using Xunit;
using MetaServer = Valdalia.Meta.MetaServer;

namespace Tests
{
    /// <summary>
    /// The game's meta-server client against the meta-server stand-in on a free loopback port, through the shipped
    /// MetaServerSettings asset pointed at that port.
    /// </summary>
    public sealed class MetaServerTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("meta-tests").FullName;
        private readonly string serverData;
        private readonly int port;
        private readonly MetaServer metaServer;
        private MetaServerHost server;

        public MetaServerTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            serverData = Path.Combine(folder, "server");
            Directory.CreateDirectory(serverData);
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, MetaServerHost.DataFolderName)))
            {
                File.Copy(file, Path.Combine(serverData, Path.GetFileName(file)));
            }

            var settingsFolder = Path.Combine(folder, "Resources", "Settings");
            Directory.CreateDirectory(settingsFolder);
            string asset = File.ReadAllText(Path.Combine(RepositoryRoot(), "Assets", "Resources", "Settings", "MetaServerSettings.json"));
            File.WriteAllText(Path.Combine(settingsFolder, "MetaServerSettings.json"),
                asset.Replace($":{MetaServerHost.DefaultPort}/", $":{port}/"));
            EngineLoop.Setup(Path.Combine(folder, "Resources"), folder);

            metaServer = new MetaServer(Resources.Load<MetaServerSettings>("Settings/MetaServerSettings"));
        }

        public void Dispose()
        {
            server?.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void BuildOlderThanTheServersClientVersionIsDeprecated()
        {
            StartServer(settings => settings["clientVersion"] = $"{new Version(Application.version).Major + 1}.0");

            var state = Answer<BuildVersionStateClient>(new BuildVersionCheckerClient(metaServer).CheckCurrentVersionState);

            Assert.Equal(BuildVersionStateClient.Deprecated, state);
        }

        [Fact]
        public void StoppedMetaServerGivesAnInvalidBuildVersionResponse()
        {
            StartServer().Dispose();

            var state = Answer<BuildVersionStateClient>(new BuildVersionCheckerClient(metaServer).CheckCurrentVersionState);

            Assert.Equal(BuildVersionStateClient.InvalidResponse, state);
        }

        private MetaServerHost StartServer(Action<JObject> changeSettings = null)
        {
            if (changeSettings != null)
            {
                string file = Path.Combine(serverData, "settings.json");
                var settings = JObject.Parse(File.ReadAllText(file));
                changeSettings(settings);
                File.WriteAllText(file, settings.ToString());
            }

            server = new MetaServerHost(port, dataFolder: serverData);
            server.Start();
            return server;
        }

        /// <summary>
        /// Steps the frame loop until the callback has run, and checks that it ran on the loop's thread.
        /// </summary>
        private static T Answer<T>(Action<Action<T>> call)
        {
            T result = default;
            int? thread = null;
            call(answer =>
            {
                result = answer;
                thread = Environment.CurrentManagedThreadId;
            });

            var clock = Stopwatch.StartNew();
            while (thread == null && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                EngineLoop.Step();
                Thread.Sleep(5);
            }

            Assert.Equal(Environment.CurrentManagedThreadId, thread);
            return result;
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
