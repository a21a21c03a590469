/*
 * Server state for a running match. On entry it subscribes to the battle royale manager's
 * match-end event, starts the match and turns on the in-match systems: player effects, statistics,
 * drop spawning, mass collection, the leaderboard, start-up items and the merge timer. When the
 * match ends it moves to the disconnection state. StopState turns those systems off again, resets
 * body movement, closes the statistics match and counts one played game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Toolset.StateMachine;
using Valdalia.Networking;
using Valdalia.Monetization;
using Valdalia.NPC;
using UnityEngine;
using Toolset;

namespace Valdalia
{



    public class GameStateServer : BaseState<GameStateServer>
    {
        private readonly DropSpawnerServer dropSpawnerServer;
        private readonly LeaderboardServer leaderboardServer;
        private readonly BRManager brManager;
        private readonly BodyMassCollector bodyMassCollector;
        private readonly StartUpItemDistributor startUpItemDistributor;
        private readonly PlayersContainer playersContainer;
        private readonly BodyMoverPlayerSystem bodyMoverPlayerSystem;
        private readonly IGameStatistics gameStatistics;
        private readonly INetworkLauncherServer networkLauncherServer;
        private readonly IPlayerEffectBuilder playerEffectBuilder;
        private readonly ISessionGameCounterServer sessionGameCounterServer;
        private readonly IMergeTimerSystem mergeTimerSystem;

        public GameStateServer(
            LeaderboardServer leaderboardServer,
            BodyMassCollector bodyMassCollector,
            DropSpawnerServer dropSpawnerServer,
            BRManager brManager,
            ISessionGameCounterServer sessionGameCounterServer,
            StartUpItemDistributor startUpItemDistributor,
            PlayersContainer playersContainer,
            BodyMoverPlayerSystem bodyMoverPlayerSystem,
            IGameStatistics gameStatistics,
            INetworkLauncherServer networkLauncherServer,
            IPlayerEffectBuilder playerEffectBuilder,
            IMergeTimerSystem mergeTimerSystem)
        {
            this.dropSpawnerServer = dropSpawnerServer;
            this.leaderboardServer = leaderboardServer;
            this.brManager = brManager;
            this.bodyMassCollector = bodyMassCollector;
            this.startUpItemDistributor = startUpItemDistributor;
            this.playersContainer = playersContainer;
            this.gameStatistics = gameStatistics;
            this.networkLauncherServer = networkLauncherServer;
            this.playerEffectBuilder = playerEffectBuilder;
            this.bodyMoverPlayerSystem = bodyMoverPlayerSystem;
            this.sessionGameCounterServer = sessionGameCounterServer;
            this.mergeTimerSystem = mergeTimerSystem;
        }

        protected override void StartState()
        {
            // Subscribed before StartMatch so that an end raised during the start still triggers
            // the transition.
            brManager.OnMatchEnded += BrManager_OnMatchEnded;
            brManager.StartMatch();
            playerEffectBuilder.Start();
            IList<ValdaliaPlayer> allPlayer = playersContainer.GetAllPlayers();
            // Statistics get the GetRealPlayers list and the total count from GetAllPlayers,
            // tagged with the launcher's match id.
            gameStatistics.StartBRMatch(playersContainer.GetRealPlayers(), allPlayer.Count, networkLauncherServer.MatchId);
            dropSpawnerServer.StartSpawnDrops();
            bodyMassCollector.SetActive(true);
            leaderboardServer.StartLeaderboard();
            startUpItemDistributor.DistributeStartUpItemToAllPlayers();
            mergeTimerSystem.Start();
        }

        protected override void StopState()
        {
            playerEffectBuilder.Terminate();
            dropSpawnerServer.StopSpawnDrops();
            bodyMassCollector.SetActive(false);
            leaderboardServer.DestroyLeaderboard();
            brManager.OnMatchEnded -= BrManager_OnMatchEnded;
            bodyMoverPlayerSystem.Reset();
            gameStatistics.EndBRMatch();
            // The counter goes up on every exit from this state. GameRestartStateServer reads
            // IsNeedShutdown from a counter of the same interface to decide on shutdown.
            sessionGameCounterServer.IncrementNumberOfGamePlayed();
            mergeTimerSystem.Stop();
        }

        #region callbacks

        private void BrManager_OnMatchEnded()
        {
            // Match end is the only way this state leaves on its own.
            stateMachine.GoTo(StateId.GameDisconnectionServer);
        }

        #endregion
    }
}
