/*
 * Connects the in-game HUD to game services. Split and settings clicks from the view go to the
 * button handler and the screen manager. Leaderboard, player mass, merge time and drop marker
 * events are passed to the view. The back input either closes the top screen or opens an exit
 * prompt. The constructor subscribes everything and prepares the drop spawner; Dispose
 * unsubscribes the same handlers, then disposes the drop spawner and removes its zones.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Valdalia
{
    public class GameScreenViewPresenter
    {
        private readonly IGameScreenView gameScreenView;
        private readonly ValdaliaPlayer localPlayer;
        private readonly IButtonHandlerClient buttonHandlerClient;
        private readonly DropSpawnerClient dropSpawnerClient;
        private readonly IScreenManager screenManager;
        private readonly ILeaderboardClient leaderboardClient;

        /// <summary>
        /// Raised when the player confirms exit on the exit screen.
        /// </summary>
        public event Action OnExitGame;

        public GameScreenViewPresenter(IGameScreenView gameScreenView,
            ValdaliaPlayer localPlayer,
            IButtonHandlerClient buttonHandlerClient,
            DropSpawnerClient dropSpawnerClient,
            IScreenManager screenManager,
            ILeaderboardClient leaderboardClient)
        {
            this.gameScreenView = gameScreenView;
            this.localPlayer = localPlayer;
            this.buttonHandlerClient = buttonHandlerClient;
            this.dropSpawnerClient = dropSpawnerClient;
            this.screenManager = screenManager;
            this.leaderboardClient = leaderboardClient;

            gameScreenView.OnSplitClick += GameView_OnSplitClick;
            gameScreenView.OnSettingClick += GameScreenView_OnSettingClick;

            leaderboardClient.OnLeaderboardUpdated += LeaderboardClient_OnLeaderboardUpdated;
            leaderboardClient.OnLocalScoreUpdated += LeaderboardClient_OnLocalScoreUpdated;
            leaderboardClient.OnPlayersCountUpdated += LeaderboardClient_OnPlayersCountUpdated;

            localPlayer.OnMassUpdated += LocalPlayer_OnMassUpdated;
            localPlayer.OnMergeTimeChanged += LocalPlayer_OnMergeTimeChanged;

            // InputManager exposes a static event, which keeps a reference to this presenter until
            // Dispose removes the handler.
            InputManager.OnInputBack += InputManager_OnInputBack;

            // The drop spawner is prepared here and released in Dispose, so this presenter manages
            // its lifetime.
            dropSpawnerClient.Prepare();
            dropSpawnerClient.OnNeedSpawnDropMarker += DropSpawnerClient_OnNeedSpawnDropMarker;

            // The leaderboard is sized from the client's cell count before any leaderboard update
            // reaches the view.
            gameScreenView.LeaderboardView.InitializeLeaderboard(leaderboardClient.NumberOfLeaderboardCells);
        }

        public void Dispose()
        {
            gameScreenView.OnSplitClick -= GameView_OnSplitClick;
            gameScreenView.OnSettingClick -= GameScreenView_OnSettingClick;

            leaderboardClient.OnLeaderboardUpdated -= LeaderboardClient_OnLeaderboardUpdated;
            leaderboardClient.OnLocalScoreUpdated -= LeaderboardClient_OnLocalScoreUpdated;
            leaderboardClient.OnPlayersCountUpdated -= LeaderboardClient_OnPlayersCountUpdated;

            localPlayer.OnMassUpdated -= LocalPlayer_OnMassUpdated;
            localPlayer.OnMergeTimeChanged -= LocalPlayer_OnMergeTimeChanged;

            InputManager.OnInputBack -= InputManager_OnInputBack;

            dropSpawnerClient.OnNeedSpawnDropMarker -= DropSpawnerClient_OnNeedSpawnDropMarker;

            // Handlers are removed first, so the spawner's teardown cannot call back into this
            // presenter.
            dropSpawnerClient.Dispose();
            dropSpawnerClient.RemoveAllZone();
        }

        /// <summary>
        /// Opens the exit screen and hands it PerformExitActions, so confirming the exit raises
        /// OnExitGame.
        /// </summary>
        private void CreateExitView()
        {
            var exitView = screenManager.OpenScreen<ExitScreenView>();
            exitView.Setup(PerformExitActions);
        }

        private void PerformExitActions()
        {
            OnExitGame?.Invoke();
        }

        private void GameView_OnSplitClick()
        {
            buttonHandlerClient.SaySplitButtonPressed();
        }

        private void GameScreenView_OnSettingClick()
        {
            var settingView = screenManager.OpenScreen<SettingsScreenView>();
            // The settings screen gets CreateExitView as its callback, so exiting from settings
            // goes through the same exit screen as the back input.
            settingView.Setup(CreateExitView);
        }

        private void InputManager_OnInputBack()
        {
            // When CloseCurrentScreen returns false, no screen was closed, and the back input
            // opens the exit prompt instead.
            if (!screenManager.CloseCurrentScreen())
            {
                CreateExitView();
            }
        }

        private void LocalPlayer_OnMassUpdated(float score)
        {
            gameScreenView.SetScore(score);
        }

        private void LocalPlayer_OnMergeTimeChanged(int mergeTime)
        {
            gameScreenView.SetMergeTime(mergeTime);
        }

        /// <summary>
        /// Passes the marker's position, time and spawn radius to the view unchanged.
        /// </summary>
        private void DropSpawnerClient_OnNeedSpawnDropMarker(Vector3 position, float time, float spawnRadius)
        {
            gameScreenView.SpawnItemMarker.CreateItemMarker(position, time, spawnRadius);
        }

        private void LeaderboardClient_OnLocalScoreUpdated(LeaderboardCellInfo localPlayerCellInfo)
        {
            gameScreenView.LeaderboardView.SetLocalScore(localPlayerCellInfo);
        }

        private void LeaderboardClient_OnLeaderboardUpdated(LeaderboardCellInfo localPlayerCellInfo, System.Collections.Generic.List<LeaderboardCellInfo> leaderboardCellInfos)
        {
            gameScreenView.LeaderboardView.SetLeaderboardCells(localPlayerCellInfo, leaderboardCellInfos);
        }

        private void LeaderboardClient_OnPlayersCountUpdated(int playersCount)
        {
            gameScreenView.LeaderboardView.SetTotalPlayersCount(playersCount);
        }
    }
}
