/*
 * Lobby state of the state machine. While it is active it shows the lobby screen, turns on the
 * background grid and border, ignores body triggers, starts ping counting and, when allowed,
 * creates the tutorial pointer manager. It listens to match callbacks, back input, the settings
 * button, tutorial closing and player disconnection. A match start restores triggers and moves to
 * Game. A disconnection cleans effects, stops ping counting, logs analytics and moves to
 * GameDisconnection, after first showing a popup unless the player left on purpose. StopState
 * removes every handler StartState added, because BRCallbacksClient and InputManager events are
 * static and would otherwise keep calling this state.
 */
using Valdalia.Analytics;
using Valdalia.Networking;
using Valdalia.Settings;
using Valdalia.UI;
using Valdalia.UI.Popup;
using Toolset.StateMachine;
using UdpKit;
using UnityEngine;

namespace Valdalia
{
    public class BRLobbyState : BaseState<BRLobbyState>
    {
        /// <summary>
        /// Assigned in StartState. StopState and the callbacks dereference it, so they depend on
        /// StartState having run first.
        /// </summary>
        private IBRLobbyScreenView brLobbyScreenView;

        private readonly IScreenManager screenManager;
        private readonly IPopupFactory popupFactory;
        private readonly IExitGameSystemClient exitGameSystemClient;
        private readonly PlayerBodyCollisionSwitcher bodyCollisionSwitcher;
        private readonly Background background;
        private readonly IEffectsPool effectsPool;
        private readonly IAnalyticsSystem analyticsSystem;
        private readonly IAnalyticStatistics analyticStatistics;
        private readonly UITutorialPointersSettings uiTutorialPointersSettings;
        private readonly IAnimatingTutorialManager animatingTutorialHandler;
        private readonly IPingCounter pingCounter;
        private readonly BodySettings bodySettings;

        public BRLobbyState
        (
            IScreenManager screenManager, 
            IPopupFactory popupFactory, 
            PlayerBodyCollisionSwitcher bodyCollisionSwitcher, 
            Background background, 
            IEffectsPool effectsPool, 
            IAnalyticsSystem analyticsSystem, 
            UITutorialPointersSettings uiTutorialPointersSettings,
            IAnalyticStatistics analyticStatistics, 
            IAnimatingTutorialManager animatingTutorialHandler, 
            IPingCounter pingCounter, 
            BodySettings bodySettings, 
            IExitGameSystemClient exitGameSystemClient
        )
        {
            this.popupFactory = popupFactory;
            this.screenManager = screenManager;
            this.bodyCollisionSwitcher = bodyCollisionSwitcher;
            this.background = background;
            this.effectsPool = effectsPool;
            this.analyticsSystem = analyticsSystem;
            this.analyticStatistics = analyticStatistics;
            this.uiTutorialPointersSettings = uiTutorialPointersSettings;
            this.animatingTutorialHandler = animatingTutorialHandler;
            this.pingCounter = pingCounter;
            this.bodySettings = bodySettings;
            this.exitGameSystemClient = exitGameSystemClient;
        }

        protected override void StartState()
        {
            bodySettings.ClearSkinsInfo();

            exitGameSystemClient.OnPlayerDisconnected += ExitGameSystemClient_OnPlayerDisconnected;

            SubscribeOnClientCallbacks();

            // InputManager and BRCallbacksClient expose static events, so these handlers stay
            // attached across state changes until StopState removes them.
            InputManager.OnInputBack += InputManager_OnInputBack;

            // The concrete screen is stored through its interface, which the handlers use for the
            // countdown, the ready count and the joystick.
            brLobbyScreenView = screenManager.OpenScreen<BRLobbyScreenView>();
            brLobbyScreenView.OnSettingButtonClicked += BrLobbyScreenView_OnSettingButtonClicked;

            SubscribeOnAnimatingTutorialHandlerEvents();
            animatingTutorialHandler.ShowExitButton();
            animatingTutorialHandler.HideLoadingText();

            effectsPool.PreLoad();

            background.EnableGrid(true);
            background.EnableBorder(true);
            // Triggers are ignored for the lobby and turned back on in
            // BrClientCallbacks_OnMatchStarted.
            bodyCollisionSwitcher.SetTriggersIgnore(true);

            SetupTutorialIfNecessary();

            // Counting starts on lobby entry and the stored ping values are cleared, so ping
            // statistics begin fresh for this lobby.
            pingCounter.StartCounting();
            analyticStatistics.ResetPingValues();
        }

        protected override void StopState()
        {
            exitGameSystemClient.OnPlayerDisconnected -= ExitGameSystemClient_OnPlayerDisconnected;

            UnsubscribeFromClientCallbacks();

            // Relies on the view reference captured in StartState.
            brLobbyScreenView.OnSettingButtonClicked -= BrLobbyScreenView_OnSettingButtonClicked;

            InputManager.OnInputBack -= InputManager_OnInputBack;

            background.EnableGrid(false);
            background.EnableBorder(false);

            FinalizeTutorialIfNecessarily();

            screenManager.CloseAllScreens();

            CloseTutorialsIfExist();
            UnsubscribeFromAnimatingTutorialHandlerEvents();
        }

        private void SetupTutorialIfNecessary()
        {
            // The manager is created only when its static check allows it. The joystick tutorial
            // is set up on the new Instance only if a second check also passes.
            if (UITutorialPointerManager.ShouldCreateTutorialPointerManager())
            {
                UITutorialPointerManager.Create(uiTutorialPointersSettings);

                if (UITutorialPointerManager.ShouldCreateJoystickTutorial())
                {
                    UITutorialPointerManager.Instance.SetupJoystickTutorial();
                }
            }
        }

        private void FinalizeTutorialIfNecessarily()
        {
            // Null-conditional, so leaving works whether or not SetupTutorialIfNecessary created a
            // manager.
            UITutorialPointerManager.Instance?.Dispose();
        }

        private void SubscribeOnClientCallbacks()
        {
            BRCallbacksClient.OnMatchStarted += BrClientCallbacks_OnMatchStarted;
            BRCallbacksClient.OnLobbyStartCountdown += BrClientCallbacks_OnLobbyStartCountdown;
            BRCallbacksClient.OnBRServerUpdatePlayersReady += BRClientCallbacks_OnBRServerUpdatePlayersReady;
        }

        private void UnsubscribeFromClientCallbacks()
        {
            BRCallbacksClient.OnMatchStarted -= BrClientCallbacks_OnMatchStarted;
            BRCallbacksClient.OnLobbyStartCountdown -= BrClientCallbacks_OnLobbyStartCountdown;
            BRCallbacksClient.OnBRServerUpdatePlayersReady -= BRClientCallbacks_OnBRServerUpdatePlayersReady;
        }

        private void SubscribeOnAnimatingTutorialHandlerEvents()
        {
            animatingTutorialHandler.OnCurrentTutorialClosed += AnimatingTutorialHandler_OnCurrentTutorialClosed;
        }

        private void UnsubscribeFromAnimatingTutorialHandlerEvents()
        {
            animatingTutorialHandler.OnCurrentTutorialClosed -= AnimatingTutorialHandler_OnCurrentTutorialClosed;
        }

        private void HandleError(DisconnectionStatus disconnectionStatus)
        {
            // The popup is requested first, then the same exit path as a voluntary leave runs.
            popupFactory.CreateDisconnectionPopup(disconnectionStatus);

            PerformExitActions();
        }

        private void CreateExitScreen()
        {
            // The exit screen's confirm action is ExitGame, which only asks the exit system to
            // leave with Leave status.
            screenManager.OpenScreen<ExitScreenView>().Setup(ExitGame);
        }

        private void PerformExitActions()
        {
            effectsPool.Clean();
            pingCounter.StopCounting();
            // The battle-start event is logged even on exit, with false as its second argument and
            // the search duration as Time.time minus the stored search start. For example, a
            // search started at 12.0 s and an exit at 47.5 s gives 35.5.
            SendBattleStartEvent();
            SetStopSearchingGame();
            stateMachine.GoTo(StateId.GameDisconnection);
        }

        private void ExitGame()
        {
            exitGameSystemClient.ExitGame(ExitGameStatus.Leave);
        }

        private void SendBattleStartEvent()
        {
            analyticsSystem.LogBattleStartEvent
            (
                analyticStatistics.MatchId,
                false,
                Time.time - analyticStatistics.StartSearchingGameTime,
                analyticStatistics.AveragePing
            );
        }

        private void SetStopSearchingGame()
        {
            analyticStatistics.StopSearchingGame();
        }

        private void CloseTutorialsIfExist()
        {
            // The joystick is re-enabled only when a tutorial was showing.
            if (animatingTutorialHandler.IsTutorialShowed)
            {
                animatingTutorialHandler.CloseTutorials();
                EnableJoystick();
            }
        }

        private void EnableJoystick()
        {
            brLobbyScreenView.EnableJoystick();
        }

        private void BrClientCallbacks_OnMatchStarted()
        {
            // Undoes the trigger ignoring set in StartState before switching to Game.
            bodyCollisionSwitcher.SetTriggersIgnore(false);
            stateMachine.GoTo(StateId.Game);
        }

        private void BrClientCallbacks_OnLobbyStartCountdown(int time)
        {
            brLobbyScreenView.StartCountdown(time);
            // A starting countdown also closes any open tutorial and gives the joystick back.
            CloseTutorialsIfExist();
        }

        private void InputManager_OnInputBack()
        {
            // Back first tries to close the topmost screen. The exit screen opens only when
            // CloseCurrentScreen returns false.
            if (!screenManager.CloseCurrentScreen())
            {
                CreateExitScreen();
            }
        }

        private void ExitGameSystemClient_OnPlayerDisconnected(BoltConnection connection, DisconnectionStatus disconnectionStatus)
        {
            // The player's own leave exits without showing a popup; any other status shows the
            // disconnection popup first.
            if (disconnectionStatus == DisconnectionStatus.PlayerLeaveGame)
            {
                PerformExitActions();
                return;
            }

            HandleError(disconnectionStatus);
        }

        private void BrLobbyScreenView_OnSettingButtonClicked()
        {
            // Settings gets CreateExitScreen as its callback, so exiting from settings goes
            // through the same exit screen as the back button.
            screenManager.OpenScreen<SettingsScreenView>().Setup(CreateExitScreen);
        }

        private void BRClientCallbacks_OnBRServerUpdatePlayersReady(int playersReadyCount)
        {
            brLobbyScreenView.SetPlayersReadyNumberText(playersReadyCount);
        }

        private void AnimatingTutorialHandler_OnCurrentTutorialClosed()
        {
            // The joystick comes back whenever the current tutorial closes.
            EnableJoystick();
        }
    }
}
