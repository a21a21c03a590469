/*
 * Server lobby state that prepares the level and a match, then waits for the match launcher to
 * report that the match is full or has started. On entry it subscribes to both launcher events
 * before CreateMatch, readies the food and shelter maps, makes player bodies ignore triggers, sets
 * the lobby flag on the connection handler and prepares body movement. When the match starts, it
 * restores collisions, builds the item map, fills empty slots with NPCs, places real players at
 * random positions and moves to the game server state. StopState drops both subscriptions and
 * clears the lobby flag.
 */
using System.Linq;
using Toolset.StateMachine;
using Valdalia.NPC;
using Valdalia.Networking;
using Toolset;
using BehaviorDesigner.Runtime;



namespace Valdalia
{
    public class BRLobbyStateServer : BaseState<BRLobbyStateServer>
    {
        private readonly INPCManager npcManager;

        private readonly INetworkLauncherServer networkLauncher;
        private readonly BRMatchLauncher brMatchLauncher;
        private readonly LevelManager levelManager;

        private readonly PlayerBodyCollisionSwitcher playerBodyCollisionSwitcher;
        private readonly IPlayerConnectionHandlerServer playerConnectionHandlerServer;
        private readonly BodyMoverPlayerSystem bodyMoverPlayerSystem;
        private readonly PlayersContainer playersContainer;

        private readonly LevelSettings levelSettings;

        public BRLobbyStateServer(
            INetworkLauncherServer networkLauncher,
            INPCManager npcManager,
            BRMatchLauncher brMatchLauncher,
            PlayerBodyCollisionSwitcher playerBodyCollisionSwitcher,
            IPlayerConnectionHandlerServer playerConnectionHandlerServer,
            LevelManager levelManager,
            BodyMoverPlayerSystem bodyMoverPlayerSystem,
            PlayersContainer playersContainer,
            LevelSettings levelSettings)
        {
            this.npcManager = npcManager;
            this.networkLauncher = networkLauncher;
            this.brMatchLauncher = brMatchLauncher;
            this.playerBodyCollisionSwitcher = playerBodyCollisionSwitcher;
            this.levelManager = levelManager;
            this.playerConnectionHandlerServer = playerConnectionHandlerServer;
            this.bodyMoverPlayerSystem = bodyMoverPlayerSystem;
            this.playersContainer = playersContainer;
            this.levelSettings = levelSettings;
        }

        protected override void StartState()
        {
            // Subscribing before CreateMatch means any launcher event raised during creation
            // already reaches this state.
            brMatchLauncher.OnMatchIsFull += BrMatchLauncher_OnMatchIsFull;
            brMatchLauncher.OnMatchStarted += BrMatchLauncher_OnMatchStarted;
            levelManager.PrepareFoodMap();
            levelManager.PrepareSheltersMap();
            brMatchLauncher.CreateMatch();
            SetPlayerBodyIgnoreCollision(true);
            // Passes true here, while BrMatchLauncher_OnMatchIsFull passes false once the match
            // fills.
            networkLauncher.UpdateServerInfo(true);
            playerConnectionHandlerServer.SetLobby(true);
            bodyMoverPlayerSystem.Prepare();
        }

        protected override void StopState()
        {
            brMatchLauncher.OnMatchIsFull -= BrMatchLauncher_OnMatchIsFull;
            brMatchLauncher.OnMatchStarted -= BrMatchLauncher_OnMatchStarted;
            playerConnectionHandlerServer.SetLobby(false);
        }

        private void ResetLocalPlayersPositions()
        {
            // Only players from GetRealPlayers are moved. Each one's first body gets a random
            // position sized by that body's radius, and any further bodies stay where they are.
            // First throws if a player has no bodies.
            foreach (ValdaliaPlayer player in playersContainer.GetRealPlayers())
            {
                IPlayerBody playerBody = player.PlayerBodyContainer.Bodies.First();
                playerBody.SetPosition(levelSettings.GetRandomPosition(playerBody.Radius));
            }
        }

        private void CreateNpc(int npcNumber = 0)
        {
            // Zero means fill to capacity. With MaxPlayersCount 20 and ConnectedPlayersCount 7,
            // fillPlayers is 13, so 13 NPCs are added. Any nonzero argument is passed through
            // unchanged.
            int fillPlayers = brMatchLauncher.MaxPlayersCount - brMatchLauncher.ConnectedPlayersCount;
            npcNumber = npcNumber == 0 ? fillPlayers : npcNumber;
            npcManager.AddPlayers(npcNumber);
        }

        private void GoToGameServerState()
        {
            stateMachine.GoTo(StateId.GameServer);
        }

        private void SetPlayerBodyIgnoreCollision(bool isIgnore)
        {
            playerBodyCollisionSwitcher.SetTriggersIgnore(isIgnore);
        }

        private void PrepareItemsObjectMap()
        {
            levelManager.PrepareItemsObjectsMap();
        }

        #region callbacks

        private void BrMatchLauncher_OnMatchStarted()
        {
            // Collisions come back before NPCs are added and players are moved, and the state
            // switch comes last, after the item map and players are ready.
            SetPlayerBodyIgnoreCollision(false);
            PrepareItemsObjectMap();
            CreateNpc();
            ResetLocalPlayersPositions();
            GoToGameServerState();
        }

        private void BrMatchLauncher_OnMatchIsFull()
        {
            networkLauncher.UpdateServerInfo(false);
        }

        #endregion
    }
}
