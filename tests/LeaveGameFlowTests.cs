using Valdalia.UI.Popup.Settings;
using static Tests.ClientWorld;

namespace Tests
{
    /// <summary>Leaving a match or the lobby: the client asks with ExitGameStatus.Leave, the server drops it with PlayerLeaveGame.</summary>
    public class LeaveGameFlowTests
    {
        [Fact]
        public void APlayerWhoLeavesARunningMatchIsDroppedWithTheLeaveStatusAndCountedAsKilled()
        {
            using var world = new ServerWorld();
            var (ann, annClient) = world.Join("Ann");
            world.Join("Bob");
            world.StartMatch();

            Leave(annClient);

            Assert.Equal((int)DisconnectionStatus.PlayerLeaveGame, ((GameDisconnectionToken)annClient.DisconnectToken).StatusCode);
            Assert.True(ann.IsDead);
            JObject match = null;
            StepUntil(() => world.MatchUploads.TryDequeue(out match));
            Assert.Equal("Ann", (string)match["userUID"]);
            Assert.Equal(2, (int)match["place"]);
            Assert.Equal(world.Container.Resolve<BRMatchSettings>().MaxScoreForGame / 2, (int)match["score"]);
        }

        /// <summary>
        /// The server drops a lobby player who leaves; the client, given that disconnection as Bolt hands it over, goes
        /// back to the main menu. The client's Bolt stand-in joins no server, so the test takes the client into the lobby
        /// as GameConnectionState does when its player arrives.
        /// </summary>
        [Fact]
        public void ALobbyPlayerWhoLeavesGoesBackToTheMainMenuWithoutTheDisconnectionPopup()
        {
            BoltConnection annClient;
            using (var world = new ServerWorld())
            {
                (_, annClient) = world.Join("Ann");
                Leave(annClient);
            }

            string folder = Directory.CreateTempSubdirectory("leave-client").FullName;
            using var meta = TestMetaServer.Start(Path.Combine(folder, "meta-state.json"));
            try
            {
                var scene = Boot(folder, meta.Port);
                Do("click nextSkinButton");
                Do("click playButton");

                scene.Container.Resolve<IStateMachine>().GoTo(StateId.BRLobby);
                EngineLoop.Step(5);
                Assert.StartsWith("BRLobbyScreenView", Screen());

                ((ClientCallbacks)scene.Container.Resolve<IClientCallbacks>()).Disconnected(annClient);
                StepUntil(() => Screen().StartsWith("StartMenuScreenView"), Screen);

                Assert.DoesNotContain(Resources.Load<PopupTextSettings>("Settings/UI/PopupTextSettings").DisconnectionTitleText, Screen());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private static void Leave(BoltConnection client)
        {
            var leave = ClientLeaveGame.Create();
            leave.LeaveStatus = (int)ExitGameStatus.Leave;
            BoltSimulator.Raise(client, leave);
            StepUntil(() => BoltSimulator.State(client) == BoltSimulator.ClientState.Disconnected);
        }
    }
}
