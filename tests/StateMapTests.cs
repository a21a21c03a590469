/*
 * Installs the client installer and the server installer, each into a fresh container, and
 * resolves the IStateMap it binds. It then lists every allowed transition by asking
 * IsTransitionExist for each ordered pair of StateId values. The test compares these lists, both
 * sorted, with the expected ones.
 */
namespace Tests
{
    /// <summary>
    /// The transitions that the states' GoTo calls ask for, as the installers bind the maps; the first leaves the
    /// default StateId the state machine holds before its first state.
    /// </summary>
    public class StateMapTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("state-maps").FullName;

        /// <summary>
        /// Both paths that EngineLoop.Setup takes point at one empty temp folder, which Dispose
        /// deletes.
        /// </summary>
        public StateMapTests() => EngineLoop.Setup(folder, folder);

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void EachStateMapLetsExactlyTheTransitionsItsStatesAskFor()
        {
            // Both sides are sorted, so only the set of pairs matters, not the order in which they
            // are produced.
            Assert.Equal(new[]
            {
                "None>Launching", "Launching>MainMenu",
                "MainMenu>TopPlayers", "MainMenu>Wiki", "MainMenu>SkinLibrary", "MainMenu>GameConnection",
                "TopPlayers>MainMenu", "Wiki>MainMenu", "SkinLibrary>MainMenu", "SkinLibrary>GameConnection",
                "GameConnection>BRLobby", "GameConnection>GameDisconnection", "BRLobby>Game", "BRLobby>GameDisconnection",
                "Game>GameOver", "Game>GameRestarting", "Game>GameReconnection", "Game>LeaveGame", "GameOver>GameDisconnection",
                "GameReconnection>Game", "GameReconnection>GameDisconnection", "GameRestarting>GameConnection",
                "LeaveGame>GameDisconnection", "GameDisconnection>MainMenu", "GameDisconnection>GameConnection"
            }.OrderBy(x => x), Transitions<GameInstallerClient>());

            Assert.Equal(new[]
            {
                "None>GameRestartingServer", "GameRestartingServer>GameConnectionServer", "GameRestartingServer>IdleGameServer",
                "GameRestartingServer>WaitingForShutdownServer", "GameConnectionServer>BRLobbyServer", "BRLobbyServer>GameServer",
                "GameServer>GameDisconnectionServer", "GameDisconnectionServer>GameRestartingServer"
            }.OrderBy(x => x), Transitions<GameInstallerServer>());
        }

        private static IEnumerable<string> Transitions<TInstaller>() where TInstaller : MonoInstaller
        {
            var container = new DiContainer();
            var installer = new GameObject("installer").AddComponent<TInstaller>();
            // The installer is injected first so its fields are set before it binds.
            container.Inject(installer);
            installer.InstallBindings();

            var map = container.Resolve<IStateMap>();
            var ids = (StateId[])Enum.GetValues(typeof(StateId));
            // With N StateId values this checks N × N pairs, self transitions included, so an
            // allowed "X>X" pair would appear in the list and fail the test.
            return ids.SelectMany(from => ids.Where(to => map.IsTransitionExist(new StateTransition(from, to))).Select(to => $"{from}>{to}"))
                .OrderBy(x => x);
        }
    }
}
