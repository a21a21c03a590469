using Newtonsoft.Json.Linq;
using Valdalia;
using Valdalia.Settings;
using Xunit;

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

            var leave = ClientLeaveGame.Create();
            leave.LeaveStatus = (int)ExitGameStatus.Leave;
            BoltSimulator.Raise(annClient, leave);
            ServerWorld.StepUntil(() => BoltSimulator.State(annClient) == BoltSimulator.ClientState.Disconnected);

            Assert.Equal((int)DisconnectionStatus.PlayerLeaveGame, ((GameDisconnectionToken)annClient.DisconnectToken).StatusCode);
            Assert.True(ann.IsDead);
            JObject match = null;
            ServerWorld.StepUntil(() => world.MatchUploads.TryDequeue(out match));
            Assert.Equal("Ann", (string)match["userUID"]);
            Assert.Equal(2, (int)match["place"]);
            Assert.Equal(world.Container.Resolve<BRMatchSettings>().MaxScoreForGame / 2, (int)match["score"]);
        }
    }
}
