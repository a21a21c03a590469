/*
 * Starts a meta server, writes a settings asset pointed at its port, builds a MetaServer client
 * from that asset and runs the achievement-loading process through the frame loop. The test checks
 * that completion reaches each added listener exactly once and that the response carries
 * achievements.
 */
using Valdalia.HoldOn;
using MetaServer = Valdalia.Meta.MetaServer;

namespace Tests
{
    /// <summary>
    /// A hold-on process run against the meta-server stand-in on a free loopback port.
    /// </summary>
    public sealed class HoldOnProcessTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("hold-on-tests").FullName;
        private MetaServerHost server;

        public void Dispose()
        {
            server?.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LoadingAchievementsCompletesAndTellsEachListenerOnce()
        {
            server = TestMetaServer.Start();
            TestMetaServer.WriteSettingsAsset(folder, server.Port);
            // Setup has to follow WriteSettingsAsset, so that the Resources.Load below finds the
            // asset in the folder.
            EngineLoop.Setup(folder, folder);
            var metaServer = new MetaServer(Resources.Load<MetaServerSettings>("Settings/MetaServerSettings"));

            var told = new List<IHoldOnProcess>();
            int toldSecond = 0;
            var process = LoadPlayerAchievementsProcess.Create(metaServer, "hold-on-player", "Player")
                .AddListener(told.Add)
                .AddListener(_ => toldSecond++);
            process.Start();
            StepUntil(() => told.Count > 0);
            // Ten more frames after the first notice give a second notice room to appear, so the
            // single-call asserts below mean something.
            EngineLoop.Step(10);

            Assert.Same(process, Assert.Single(told));
            Assert.Equal(1, toldSecond);
            var response = ((LoadPlayerAchievementsProcess)process).UserDataResponse;
            Assert.True(response.IsSuccess);
            Assert.NotEmpty(response.Achievements);
        }
    }
}
