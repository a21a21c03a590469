/*
 * Tries to rejoin a running game. On entry it starts a 15-second timer, shows a loading screen
 * with the reconnection label, subscribes to launcher, player factory, back input and server
 * disconnect events, and then asks the launcher to reconnect. Setting up the local player returns
 * to the Game state. A failed reconnect, the timer running out, back input or a server disconnect
 * logs a battle end event and goes to GameDisconnection. StopState stops the timer, removes every
 * subscription and closes all screens.
 */
using System.Collections;
using Valdalia.Analytics;
using Valdalia.Networking;
using Valdalia.UI.Settings;
using Toolset.StateMachine;
using UnityEngine;

namespace Valdalia
{
    public sealed class GameReconnectionState : BaseState<GameReconnectionState>
    {
        /// <summary>
        /// The seconds allowed for reconnection before the timer coroutine gives up with
        /// ConnectionInterrupted.
        /// </summary>
        private const float TimeAfterExitReconnectionState = 15f;

        private readonly INetworkLauncherClient networkLauncherClient;
        private readonly IScreenManager screenManager;
        private readonly LocalPlayerFactoryClient localPlayerFactoryClient;
        private readonly Valdalia.UI.Popup.IPopupFactory popupFactory;
        private readonly IExitGameSystemClient exitGameSystemClient;
        private readonly CoroutineHandler coroutineHandler;
        private readonly IAnalyticsSystem analyticsSystem;
        private readonly IAnalyticStatistics analyticStatistics;
        private readonly LoadingScreenViewSettings loadingScreenViewSettings;

        /// <summary>
        /// Kept so StopReconnectionTimer can stop this exact coroutine; null when no timer is
        /// running.
        /// </summary>
        private IEnumerator reconnectionTimerEnumerator;

        public GameReconnectionState(INetworkLauncherClient networkLauncherClient, IScreenManager screenManager,
            LocalPlayerFactoryClient localPlayerFactoryClient, Valdalia.UI.Popup.IPopupFactory popupFactory,
            IExitGameSystemClient exitGameSystemClient, CoroutineHandler coroutineHandler,
            IAnalyticsSystem analyticsSystem, IAnalyticStatistics analyticStatistics,
            LoadingScreenViewSettings loadingScreenViewSettings)
        {
            this.networkLauncherClient = networkLauncherClient;
            this.screenManager = screenManager;
            this.localPlayerFactoryClient = localPlayerFactoryClient;
            this.popupFactory = popupFactory;
            this.exitGameSystemClient = exitGameSystemClient;
            this.coroutineHandler = coroutineHandler;
            this.analyticsSystem = analyticsSystem;
            this.analyticStatistics = analyticStatistics;
            this.loadingScreenViewSettings = loadingScreenViewSettings;
        }

        protected override void StartState()
        {
            // The timer and subscriptions are set up before Reconnect, so the attempt has a time
            // limit and its outcome events are caught even if they are raised during the call.
            StartReconnectionTimer();
            CreateReconnectionScreen();
            SubscribeOnNetworkLauncherEvents();
            SubscribeOnLocalPlayerFactoryClientEvents();
            SubscribeOnInputManagerEvents();
            SubscribeOnExitGameSystemClientEvents();
            Reconnect();
        }

        protected override void StopState()
        {
            StopReconnectionTimer();
            UnsubscribeFromNetworkLauncherEvents();
            UnsubscribeFromLocalPlayerFactoryClientEvents();
            UnsubscribeFromInputManagerEvents();
            UnsubscribeFromExitGameSystemClientEvents();
            CloseReconnectionScreen();
        }

        private void StartReconnectionTimer()
        {
            reconnectionTimerEnumerator = ExitStateAfterTimeWillCome();
            coroutineHandler.StartCoroutine(reconnectionTimerEnumerator);
        }

        private void StopReconnectionTimer()
        {
            // The null check makes a second stop, or a stop after the field was cleared, do
            // nothing.
            if (reconnectionTimerEnumerator != null)
            {
                coroutineHandler.StopCoroutine(reconnectionTimerEnumerator);
                reconnectionTimerEnumerator = null;
            }
        }

        private void SubscribeOnNetworkLauncherEvents()
        {
            networkLauncherClient.OnReconnectedFailed += NetworkLauncherClient_OnReconnectedFailed;
        }

        private void UnsubscribeFromNetworkLauncherEvents()
        {
            networkLauncherClient.OnReconnectedFailed -= NetworkLauncherClient_OnReconnectedFailed;
        }

        private void SubscribeOnLocalPlayerFactoryClientEvents()
        {
            localPlayerFactoryClient.OnLocalPlayerSetupped += LocalPlayerFactoryClient_OnLocalPlayerIsSet;
        }

        private void UnsubscribeFromLocalPlayerFactoryClientEvents()
        {
            localPlayerFactoryClient.OnLocalPlayerSetupped -= LocalPlayerFactoryClient_OnLocalPlayerIsSet;
        }

        private void SubscribeOnInputManagerEvents()
        {
            InputManager.OnInputBack += InputManager_OnInputBack;
        }

        private void UnsubscribeFromInputManagerEvents()
        {
            InputManager.OnInputBack -= InputManager_OnInputBack;
        }

        private void SubscribeOnExitGameSystemClientEvents()
        {
            exitGameSystemClient.OnPlayerDisconnected += ExitGameSystemClient_OnPlayerDisconnected;
        }

        private void UnsubscribeFromExitGameSystemClientEvents()
        {
            exitGameSystemClient.OnPlayerDisconnected -= ExitGameSystemClient_OnPlayerDisconnected;
        }

        private void CreateReconnectionScreen()
        {
            // OpenScreen gets null, and the returned loading screen shows the reconnection label
            // from the settings.
            screenManager.OpenScreen<LoadingScreenView>(null)
                .SetLoadingText(loadingScreenViewSettings.ReconectionLabel);
        }

        private void CloseReconnectionScreen()
        {
            screenManager.CloseAllScreens();
        }

        private void Reconnect()
        {
            // When Reconnect returns false the state leaves at once, without the battle end event
            // or popup that GoToDisconnectionState would add.
            if (!networkLauncherClient.Reconnect())
            {
                stateMachine.GoTo(StateId.GameDisconnection);
            }
        }

        private void GoToGameState()
        {
            stateMachine.GoTo(StateId.Game);
        }

        /// <summary>
        /// Exit used by the timer, a failed reconnect, back input and a server disconnect. The
        /// battle end event is logged first, and only ConnectionInterrupted gets a popup. For
        /// example, back input passes PlayerLeaveGame and leaves without a popup, while a timeout
        /// shows the interruption popup.
        /// </summary>
        private void GoToDisconnectionState(DisconnectionStatus disconnectionStatus)
        {
            SendBattleEndEvent();
            if (disconnectionStatus == DisconnectionStatus.ConnectionInterrupted)
            {
                popupFactory.CreateDisconnectionPopup(disconnectionStatus, null);
            }
            
            stateMachine.GoTo(StateId.GameDisconnection);
        }

        private void SendBattleEndEvent()
        {
            // The duration is Time.time minus the stored game start, e.g. 310.0 - 70.0 = 240 s.
            // StopGame then ends the statistics' game tracking.
            analyticsSystem.LogBattleEndEvent(
                analyticStatistics.MatchId,
                analyticStatistics.CurrentPlayerMass,
                analyticStatistics.MaxPlayerMass,
                Time.time - analyticStatistics.StartGameTime,
                analyticStatistics.BRZoneNumber,
                analyticStatistics.AveragePing,
                analyticStatistics.AverageFps,
                -1,
                -1);
            analyticStatistics.StopGame();
        }

        private IEnumerator ExitStateAfterTimeWillCome()
        {
            // Runs once: if StopState has not stopped the coroutine within 15 seconds, the
            // reconnection counts as interrupted.
            yield return new WaitForSeconds(TimeAfterExitReconnectionState);
            GoToDisconnectionState(DisconnectionStatus.ConnectionInterrupted);
        }

        /// <summary>
        /// Setting up the local player is what moves the machine back into the Game state.
        /// </summary>
        private void LocalPlayerFactoryClient_OnLocalPlayerIsSet(ValdaliaPlayer player)
        {
            GoToGameState();
        }

        private void NetworkLauncherClient_OnReconnectedFailed()
        {
            GoToDisconnectionState(DisconnectionStatus.ConnectionInterrupted);
        }

        private void InputManager_OnInputBack()
        {
            GoToDisconnectionState(DisconnectionStatus.PlayerLeaveGame);
        }

        /// <summary>
        /// The status is passed on unchanged, so a popup appears only when it is
        /// ConnectionInterrupted.
        /// </summary>
        private void ExitGameSystemClient_OnPlayerDisconnected(BoltConnection connection,
            DisconnectionStatus disconnectionStatus)
        {
            GoToDisconnectionState(disconnectionStatus);
        }
    }
}
