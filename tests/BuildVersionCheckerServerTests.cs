/*
 * Starts the local meta server on a copied data folder whose serverVersion is set one major
 * version above this build. The engine's resources point at a settings asset carrying that
 * server's port. The test checks the server build checker's answer with and without the
 * -ignoreBuildVersionUpdate argument. Dispose restores the process arguments, stops the server and
 * deletes the folder.
 */
using Toolset.CommandLine;
using MetaServer = Valdalia.Meta.MetaServer;

namespace Tests
{
    /// <summary>
    /// The server's build check against the meta-server stand-in, which names a server version newer than this build.
    /// </summary>
    public sealed class BuildVersionCheckerServerTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("server-version").FullName;
        /// <summary>
        /// The arguments are static and the test overwrites them, so they are saved here and put
        /// back in Dispose.
        /// </summary>
        private readonly string[] arguments = ComandLineArgumentsParser.Arguments;
        private readonly MetaServerHost server;
        private readonly BuildVersionCheckerServer checker;

        public BuildVersionCheckerServerTests()
        {
            string data = TestMetaServer.CopyData(folder);
            var settings = JObject.Parse(File.ReadAllText(Path.Combine(data, "settings.json")));
            // With Application.version "1.4", the stored server version becomes "2.0", which is
            // newer than this build whatever its major number is.
            settings["serverVersion"] = $"{new Version(Application.version).Major + 1}.0";
            File.WriteAllText(Path.Combine(data, "settings.json"), settings.ToString());
            server = TestMetaServer.Start(dataFolder: data);

            TestMetaServer.WriteSettingsAsset(Path.Combine(folder, "Resources"), server.Port);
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

            // Set between two checks on the same checker, so the checker must read the arguments
            // anew at each check.
            ComandLineArgumentsParser.Arguments = new[] { "Game.Server", "-ignoreBuildVersionUpdate" };
            Assert.Equal(BuildVersionStateServer.Actual, Check());
        }

        private BuildVersionStateServer Check()
        {
            // Nullable so that StepUntil can wait for the asynchronous answer; Value is read only
            // after the callback has set it.
            BuildVersionStateServer? state = null;
            checker.CheckBuildVersion(answer => state = answer);
            StepUntil(() => state != null);
            return state.Value;
        }
    }
}
