/*
 * Runs a simulated server match whose imitation settings set both the minimum and the maximum
 * start count to 3. One client connects and joins through a local connection-event source. The
 * test checks that the client relay's static event reports 3 exactly once, and that the client
 * received one BRServerUpdatePlayersReady carrying 3. The temporary folder serves as both engine
 * roots, and Dispose shuts the network down and deletes the folder.
 */
using Valdalia.Networking;

namespace Tests
{
    public class BoltEventRelayTests : IDisposable
    {
        private readonly string resources = Directory.CreateTempSubdirectory("bolt-relay").FullName;

        [Fact]
        public void LobbyPlayerCountSentByTheServerReachesTheClientRelayAndTheClient()
        {
            // Written before EngineLoop.Setup and the Resources.Load below, so that "Imitation"
            // loads from this temporary folder.
            File.WriteAllText(Path.Combine(resources, "Imitation.json"), "{\"minStartPlayersCount\": 3, \"maxStartPlayersCount\": 3}");
            EngineLoop.Setup(resources, resources);
            BoltLauncher.StartServer();
            EngineLoop.Step();

            var matchSettings = ScriptableObject.CreateInstance<BRMatchSettings>();
            var increaser = new BRImitationPlayerIncreaser(Resources.Load<BRImitationPlayersConnectionSettings>("Imitation"), matchSettings);
            var connections = new ConnectionEvents();
            var launcher = new GameObject("match").AddComponent<BRMatchLauncher>();
            launcher.Construct(matchSettings, connections, increaser);
            launcher.CreateMatch();
            new GameObject("client relay").AddComponent<BRCallbacksClient>();

            var client = BoltSimulator.Connect(null);
            BoltNetwork.Accept(client.RemoteEndPoint);
            EngineLoop.Step();

            var counts = new List<int>();
            Action<int> onCount = counts.Add;
            BRCallbacksClient.OnBRServerUpdatePlayersReady += onCount;
            try
            {
                connections.Join(client);
                EngineLoop.Step();
            }
            finally
            {
                // The event is static, so the handler is removed even when the test fails;
                // otherwise it would keep collecting counts in later tests.
                BRCallbacksClient.OnBRServerUpdatePlayersReady -= onCount;
            }

            Assert.Equal(new[] { 3 }, counts);
            Assert.Equal(3, BoltSimulator.Received(client).OfType<BRServerUpdatePlayersReady>().Single().PlayerReadyCount);
        }

        public void Dispose()
        {
            BoltNetwork.ShutdownImmediate();
            Directory.Delete(resources, true);
        }

        /// <summary>
        /// Join raises OnPlayerConnected directly, so the test decides when the launcher sees the
        /// player. The other two events are never raised, and SetLobby ignores its flag.
        /// </summary>
        private class ConnectionEvents : IPlayerConnectionHandlerServer
        {
            public event Action<BoltConnection> OnPlayerConnected;
            public event Action<BoltConnection> OnPlayerDisconnected;
            public event Action<BoltConnection> OnPlayerReconnected;

            public void SetLobby(bool isLobby) { }

            public void Join(BoltConnection connection) => OnPlayerConnected?.Invoke(connection);
        }
    }
}
