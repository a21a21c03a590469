/*
 * Runs one client match as a state of the state machine. StartState fetches the local player,
 * opens the game screen, builds presenters around its subviews and subscribes to the battle-royale
 * game-over, disconnection and shutdown events; StopState undoes this. The private LocalState
 * field is what the handlers share: an active match can reconnect or tear down its view, while
 * after game over the view is already off and only the popup remains. Game over goes from
 * BRClientCallbacks_OnBRGameOver to a timed ShowGameOverPopup, whose callbacks lead to
 * GoToGameOver or GoToGameRestarting. Leaving goes through the exit system's disconnection
 * callback into GoToLeaveGame.
 */
using Valdalia.Analytics;
using Valdalia.HoldOn;
using Valdalia.Meta;
using Valdalia.Monetization;
using Valdalia.Networking;
using Valdalia.Settings;
using Valdalia.UI;
using Valdalia.UI.Popup;
using System;
using Toolset.StateMachine;
using UnityEngine;

namespace Valdalia
{
    public class GameState : BaseState<GameState>
    {
        /// <summary>
        /// Phase of the match that gates the handlers. It is Active from StartState,
        /// PrepareToShowGameOverPopup between the game-over event and the timer, GameOverPopupShown
        /// once the popup exists, and Inactive after StopState. As the first member, Inactive is
        /// also the value before the first StartState.
        /// </summary>
        private enum LocalState
        {
            Inactive,
            Active,
            PrepareToShowGameOverPopup, 
            GameOverPopupShown
        }

        /// <summary>
        /// Delay handed to coroutineHandler.StartTimer between the game-over event and
        /// ShowGameOverPopup; the interstitial load started in that handler runs during this wait.
        /// </summary>
        private const float DelayBeforeShowGameOverPopup = 2f;
        /// <summary>
        /// Set in StartState from playersContainer; the tutorial setup, the analytics subscription
        /// and the presenters all read it, so they depend on StartState having fetched it first.
        /// </summary>
        private ValdaliaPlayer localPlayer;
        private readonly PlayersContainer playersContainer;
        private readonly IClientCallbacks clientCallbacks;
        private IGameScreenView gameScreenView;
        private readonly IScreenManager screenManager;
        private readonly IPopupFactory popupFactory;
        private readonly IEffectsPool effectsPool;
        private readonly SavedPlayerData savedPlayerData;
        private readonly PlayerBodyItemHolderClient playerBodyItemHolderClient;
        /// <summary>
        /// Presenters are created per match in StartState, and the popup presenter in
        /// ShowGameOverPopup. They are disposed in TurnOffGameView or StopState, and the
        /// null-conditional disposals cover presenters never made.
        /// </summary>
        private InventoryViewPresenter itemViewPresenter;
        private GameScreenViewPresenter gameScreenViewPresenter;
        private BRGameScreenViewPresenter brGameScreenViewPresenter;
        private ItemChangerViewPresenter itemChangerViewPresenter;
        private EffectsPictogramsViewPresenter effectsPictogramsViewPresenter;
        private GameOverPopupPresenter gameOverPopupPresenter;
        private readonly UISettings uiSettings;
        private readonly BRZoneManagerClient bRZoneManagerClient;
        private readonly DropSpawnerClient dropSpawnerClient;
        private readonly PlayerEffectsHandlerClient effectsHandlerClient;
        private readonly Background background;
        private readonly CoroutineHandler coroutineHandler;
        private readonly IAchievementLoader achievementLoader;
        private readonly IAnalyticsSystem analyticsSystem;
        private readonly IMetaServer metaServer;
        private readonly ILeaderboardClient leaderboardClient;
        private readonly IPushupManager pushupManager;
        private LocalState currentLocalState;
        /// <summary>
        /// Result of the game-over event, kept so that the timed ShowGameOverPopup can read place
        /// and score and hand them to the popup presenter.
        /// </summary>
        private BRGameOverArgs cachedBRGameOverArgs;
        private readonly IBushSizeCheckSystemClient bushSizeCheckSystemClient;
        private readonly UITutorialPointersSettings uiTutorialPointersSettings;
        private readonly UIPickUpTutorialPointerFactory uiPickUpPointerFactory;
        private readonly IPlayerEffectsVfxTimeHandlerClient playerEffectsVfxTimeHandlerClient;
        private readonly IPlayerEffectsVfxFadeApplier playerEffectsVfxFadeApplier;
        private readonly SocialDataHolder socialDataHolder;
        private readonly IAnalyticStatistics analyticStatistics;
        private readonly IAdLevelIncreaser adLevelIncreaser;
        private readonly IMonetizationManager monetizationManager;
        private readonly IPingCounter pingCounter;
        private readonly IFpsCounter fpsCounter;
        private readonly BodySettings bodySettings;
        private readonly IBonusLoader bonusLoader;
        private readonly BonusHolder bonusHolder;
        private readonly IPlayerSkinPicker playerSkinPicker;
        private readonly IExitGameSystemClient exitGameSystemClient;

        public GameState(IScreenManager screenManager, IClientCallbacks clientCallbacks, IPopupFactory popupFactory,
            IEffectsPool effectsPool, PlayersContainer playersContainer, SavedPlayerData savedPlayerData,
            PlayerBodyItemHolderClient playerBodyItemHolderClient, UISettings uiSettings,
            BRZoneManagerClient bRZoneManagerClient, PlayerEffectsHandlerClient effectsHandlerClient, DropSpawnerClient dropSpawnerClient,
            Background background, CoroutineHandler coroutineHandler, IPushupManager pushupManager,
            IAchievementLoader achievementLoader, IMetaServer metaServer, ILeaderboardClient leaderboardClient,
            IAnalyticsSystem analyticsSystem, IBushSizeCheckSystemClient bushSizeCheckSystemClient, 
            UITutorialPointersSettings uiTutorialPointersSettings, UIPickUpTutorialPointerFactory uiPickUpPointerFactory,
            IPlayerEffectsVfxTimeHandlerClient playerEffectsVfxTimeHandlerClient, IPlayerEffectsVfxFadeApplier playerEffectsVfxFadeApplier,
            SocialDataHolder socialDataHolder, IAnalyticStatistics analyticStatistics, IAdLevelIncreaser adLevelIncreaser, 
            IMonetizationManager monetizationManager, IPingCounter pingCounter, BodySettings bodySettings, IBonusLoader bonusLoader,
            BonusHolder bonusHolder, IPlayerSkinPicker playerSkinPicker, IFpsCounter fpsCounter, IExitGameSystemClient exitGameSystemClient)
        {
            this.playersContainer = playersContainer;
            this.clientCallbacks = clientCallbacks;
            this.screenManager = screenManager;
            this.popupFactory = popupFactory;
            this.effectsPool = effectsPool;
            this.savedPlayerData = savedPlayerData;
            this.playerBodyItemHolderClient = playerBodyItemHolderClient;
            this.uiSettings = uiSettings;
            this.bRZoneManagerClient = bRZoneManagerClient;
            this.dropSpawnerClient = dropSpawnerClient;
            this.effectsHandlerClient = effectsHandlerClient;
            this.background = background;
            this.coroutineHandler = coroutineHandler;
            this.pushupManager = pushupManager;
            this.achievementLoader = achievementLoader;
            this.metaServer = metaServer;
            this.analyticsSystem = analyticsSystem;
            this.leaderboardClient = leaderboardClient;
            this.bushSizeCheckSystemClient = bushSizeCheckSystemClient;
            this.uiTutorialPointersSettings = uiTutorialPointersSettings;
            this.uiPickUpPointerFactory = uiPickUpPointerFactory;
            this.playerEffectsVfxTimeHandlerClient = playerEffectsVfxTimeHandlerClient;
            this.playerEffectsVfxFadeApplier = playerEffectsVfxFadeApplier;
            this.socialDataHolder = socialDataHolder;
            this.analyticStatistics = analyticStatistics;
            this.adLevelIncreaser = adLevelIncreaser;
            this.monetizationManager = monetizationManager;
            this.pingCounter = pingCounter;
            this.fpsCounter = fpsCounter;
            this.bodySettings = bodySettings;
            this.bonusLoader = bonusLoader;
            this.bonusHolder = bonusHolder;
            this.playerSkinPicker = playerSkinPicker;
            this.exitGameSystemClient = exitGameSystemClient;
        }

        /// <summary>
        /// Order matters here. The local player must be fetched before anything reads it, the
        /// screen must be opened before presenters take its subviews, and gameScreenViewPresenter
        /// must be built before its OnExitGame is subscribed.
        /// </summary>
        protected override void StartState()
        {
            GamePrefs.IncrementNumberOfGamesStarted();

            PreLoadEffectPool();
            SoundManager.Instance.PlayInGameMusicFromRandomSong();

            // Set before the event subscriptions so that TryReconnect and StopState treat the
            // match as live from the start.
            currentLocalState = LocalState.Active;

            BoltConsole.Write("GameState Start", Color.magenta);

            localPlayer = playersContainer.GetLocalPlayer();
            SubscribeOnLocalPlayerAnalyticEvents();

            playerEffectsVfxFadeApplier.Setup(localPlayer.PlayerBodyContainer);

            bushSizeCheckSystemClient.Start(localPlayer);

            SetupInGameTutorial();

            achievementLoader.CreateCachedAchievements();

            gameScreenView = screenManager.OpenScreen<GameScreenView>();

            ButtonHandlerClient buttonHandlerClient = new ButtonHandlerClient(localPlayer, uiSettings);

            itemViewPresenter = new InventoryViewPresenter(gameScreenView.InventoryView,
                localPlayer.PlayerInventoryClient, savedPlayerData);

            itemChangerViewPresenter = new ItemChangerViewPresenter(gameScreenView.ItemChangerView,
                playerBodyItemHolderClient, localPlayer.PlayerInventoryClient);

            brGameScreenViewPresenter = new BRGameScreenViewPresenter(bRZoneManagerClient, gameScreenView.BRTimerView);

            gameScreenViewPresenter = new GameScreenViewPresenter(gameScreenView, localPlayer, buttonHandlerClient,
                dropSpawnerClient, screenManager, leaderboardClient);
            SubscribeOnGameScreenPresenterEvents();

            effectsPictogramsViewPresenter = new EffectsPictogramsViewPresenter(effectsHandlerClient, gameScreenView.EffectsPictogramsView,
                bodySettings, savedPlayerData, localPlayer.PlayerEffects);

            EnableBackground(true);

            // BRCallbacksClient.OnBRGameOver is static, so it keeps a reference to this instance
            // until StopState removes the handler; each of these three subscriptions has a
            // matching removal there.
            BRCallbacksClient.OnBRGameOver += BRClientCallbacks_OnBRGameOver;
            exitGameSystemClient.OnPlayerDisconnected += ExitGameSystemClient_OnPlayerDisconnected;
            clientCallbacks.OnBoltShutdownBegin += ClientCallbacks_OnBoltShutdownBegin;

            leaderboardClient.Start();
            playerEffectsVfxTimeHandlerClient.Start();

            // SendBattleStartEvent runs before ResetPingValues, so the start event carries the
            // ping average gathered before this reset. The start time and the reset ping and FPS
            // values feed the duration and averages that SendBattleEndEvent reads later.
            SetStartGameTime(Time.time);
            SendBattleStartEvent();
            SetStopSearchingGame();
            pingCounter.StartCounting();
            analyticStatistics.ResetPingValues();
            fpsCounter.StartCount();
            analyticStatistics.ResetFpsValues();
            pushupManager.SetActive(true, false);
        }

        /// <summary>
        /// Nothing happens unless the manager's static check allows creation. Each tutorial piece
        /// is then gated by its own static check and receives only the collaborator it needs: the
        /// pickup pointer factory, the effects handler or the local player's inventory.
        /// </summary>
        private void SetupInGameTutorial()
        {
            if (UITutorialPointerManager.ShouldCreateTutorialPointerManager())
            {
                UITutorialPointerManager.Create(uiTutorialPointersSettings);

                UITutorialPointerManager tutorialPointerManager = UITutorialPointerManager.Instance;

                if (UITutorialPointerManager.ShouldCreatePickUpPointer())
                    tutorialPointerManager.SetupPickUpTutorial(uiPickUpPointerFactory);

                if (UITutorialPointerManager.ShouldCreatePassiveEffectsTutorial())
                    tutorialPointerManager.SetupPassiveEffectsTutorial(effectsHandlerClient);

                if (UITutorialPointerManager.ShouldCreateActiveEffectsTutorial())
                    tutorialPointerManager.SetupActiveEffectsTutorial(localPlayer.PlayerInventoryClient);

                if (UITutorialPointerManager.ShouldCreateJoystickTutorial())
                    UITutorialPointerManager.Instance.SetupJoystickTutorial();
            }
        }

        /// <summary>
        /// The view is turned off here only while Active, because the game-over handler has already
        /// called TurnOffGameView and moved the state on; this avoids a second teardown of the same
        /// presenters after game over.
        /// </summary>
        protected override void StopState()
        {
            if (currentLocalState == LocalState.Active)
                TurnOffGameView();

            // Disposes the popup presenter built by ShowGameOverPopup, if there is one.
            gameOverPopupPresenter?.Dispose();

            playerEffectsVfxFadeApplier.Dispose();

            exitGameSystemClient.OnPlayerDisconnected -= ExitGameSystemClient_OnPlayerDisconnected;

            clientCallbacks.OnBoltShutdownBegin -= ClientCallbacks_OnBoltShutdownBegin;

            BRCallbacksClient.OnBRGameOver -= BRClientCallbacks_OnBRGameOver;

            bRZoneManagerClient.Terminate();

            effectsPool.Clean();

            EnableBackground(false);
            // After this reset, any later TryReconnect falls through its Active check and does
            // nothing.
            currentLocalState = LocalState.Inactive;
            leaderboardClient.Terminate();
            UITutorialPointerManager.Instance?.Dispose();
            screenManager.CloseAllScreens();
            bushSizeCheckSystemClient.Terminate();
            playerEffectsVfxTimeHandlerClient.Stop();
            achievementLoader.DeleteCachedAchievements();
            bodySettings.ClearSkinsInfo();
        }

        private void SubscribeOnGameScreenPresenterEvents()
        {
            gameScreenViewPresenter.OnExitGame += GameScreenViewPresenter_OnExitGame;
        }

        private void UnsubscribeFromGameScreenPresenterEvents()
        {
            gameScreenViewPresenter.OnExitGame -= GameScreenViewPresenter_OnExitGame;
        }

        private void SubscribeOnLocalPlayerAnalyticEvents()
        {
            localPlayer.OnMassUpdated += ValdaliaPlayer_OnMassUpdated;
        }

        private void UnsubscribeFromLocalPlayerAnalyticEvents()
        {
            localPlayer.OnMassUpdated -= ValdaliaPlayer_OnMassUpdated;
        }

        /// <summary>
        /// Shared by StopState while the match is Active and by the game-over handler. Removing
        /// OnExitGame here means the exit button can no longer request leaving once the view is
        /// torn down.
        /// </summary>
        private void TurnOffGameView()
        {
            gameScreenView.Close();

            gameScreenViewPresenter?.Dispose();
            UnsubscribeFromGameScreenPresenterEvents();

            itemViewPresenter?.Dispose();
            brGameScreenViewPresenter?.Dispose();
            itemChangerViewPresenter?.Dispose();
            effectsPictogramsViewPresenter?.Dispose();

            pushupManager.SetActive(false, true);
        }

        private void LoadInterstitialVideo()
        {
            monetizationManager.LoadInterstitialVideo();
        }

        /// <summary>
        /// When no interstitial is ready, the callback still runs at once with Failed, so a caller
        /// that moves on inside the callback is never left waiting; callers that pass no callback
        /// get no signal either way.
        /// </summary>
        private void ShowVideoAd(Action<AdResultStatus> finishAdCallback = null)
        {
            if (monetizationManager.IsInterstitialReady)
            {
                monetizationManager.ShowInterstitialVideo(finishAdCallback);
            }
            else
            {
                finishAdCallback?.Invoke(AdResultStatus.Failed);
            }
        }

        /// <summary>
        /// No callback is passed, so the state change follows right after the ad request rather
        /// than after the ad finishes.
        /// </summary>
        private void GoToGameOver()
        {
            ShowVideoAd();
            stateMachine.GoTo(StateId.GameOver);
        }

        private void GoToGameOverWithOutAds()
        {
            stateMachine.GoTo(StateId.GameOver);
        }

        /// <summary>
        /// Unlike GoToGameOver, the transition happens inside the ad callback, so it waits for the
        /// ad's result. The status is ignored, and a Failed result (no ad ready) restarts at once.
        /// </summary>
        private void GoToGameRestarting()
        {
            playerSkinPicker.SetCurrentSkin();

            ShowVideoAd(status =>
            {
                stateMachine.GoTo(StateId.GameRestarting);
            });
        }

        private void GoToGameReconnectionState()
        {
            stateMachine.GoTo(StateId.GameReconnection);
        }

        /// <summary>
        /// Sends the battle-end event with the default place and score, since leaving carries no
        /// battle-royale result; that call also stops the statistics and drops the mass
        /// subscription.
        /// </summary>
        private void GoToLeaveGame()
        {
            SendBattleEndEvent();

            ShowVideoAd();
            stateMachine.GoTo(StateId.LeaveGame);
        }

        private void EnableBackground(bool isEnabled)
        {
            background.EnableGrid(isEnabled);
            background.EnableBorder(isEnabled);
            background.EnableBRZone(isEnabled);
        }

        /// <summary>
        /// Runs from the timer started by the game-over handler. It logs the battle end with the
        /// cached place and score, counts the ended game and builds the popup presenter with the
        /// transitions it may trigger: GoToGameOver, GoToGameRestarting and GoToGameOverWithOutAds.
        /// User data is requested last, so achievements and bonuses may arrive after the popup
        /// already exists.
        /// </summary>
        private void ShowGameOverPopup()
        {
            currentLocalState = LocalState.GameOverPopupShown;

            SendBattleEndEvent(cachedBRGameOverArgs.Place, cachedBRGameOverArgs.Score);
            IncreaseGameEndCount();

            IPostGamePopupView postGamePopupView = popupFactory.CreatePostGamePopup();
            gameOverPopupPresenter = new GameOverPopupPresenter(postGamePopupView, achievementLoader, cachedBRGameOverArgs,
                GoToGameOver, GoToGameRestarting, bonusHolder, bonusLoader,
                popupFactory, coroutineHandler, playerSkinPicker, bodySettings, GoToGameOverWithOutAds);

            LoadAchievements();
        }

        private void IncreaseGameEndCount()
        {
            adLevelIncreaser.IncrementGameEndedCount();
        }

        /// <summary>
        /// A failed response is ignored, and achievements and bonuses keep their current values.
        /// Bonuses are updated only when the response carries them.
        /// </summary>
        private void LoadAchievements()
        {
            metaServer.LoadUserData(socialDataHolder.Id, socialDataHolder.Name, response =>
            {
                if (response.IsSuccess)
                {
                    achievementLoader.UpdateAchievements(response.Achievements, true);

                    if (response.Bonuses != null)
                    {
                        bonusLoader.UpdateBonuses(response.Bonuses);
                    }
                }
            });
        }

        /// <summary>
        /// Skipped when the pool reports that it is already preloaded.
        /// </summary>
        private void PreLoadEffectPool()
        {
            if (!effectsPool.IsPreLoaded)
                effectsPool.PreLoad();
        }

        /// <summary>
        /// Reconnection is tried only during active play. After game over the state has moved on,
        /// so a disconnect or a shutdown no longer starts reconnection.
        /// </summary>
        private void TryReconnect()
        {
            if (currentLocalState == LocalState.Active)
            {
                GoToGameReconnectionState();
            }
        }

        private void SetStartGameTime(float startGameTime)
        {
            analyticStatistics.StartGame(startGameTime);
        }

        /// <summary>
        /// Search duration is the time since StartSearchingGameTime: for example, searching began
        /// at 10.0 and StartState runs at 14.5, giving 4.5.
        /// </summary>
        private void SendBattleStartEvent()
        {
            analyticsSystem.LogBattleStartEvent(analyticStatistics.MatchId, true,
                Time.time - analyticStatistics.StartSearchingGameTime, analyticStatistics.AveragePing);
        }

        private void SetStopSearchingGame()
        {
            analyticStatistics.StopSearchingGame();
        }

        /// <summary>
        /// Defaults mark an ended match without results: place -1, score 0.
        /// </summary>
        private void SendBattleEndEvent(int place = -1, int score = 0)
        {
            // Match duration is Time.time minus the start recorded by SetStartGameTime (for
            // example, start 30.0 and end 210.0 give 180.0); the mass values come from what
            // ValdaliaPlayer_OnMassUpdated recorded.
            analyticsSystem.LogBattleEndEvent(analyticStatistics.MatchId, analyticStatistics.CurrentPlayerMass,
                analyticStatistics.MaxPlayerMass, Time.time - analyticStatistics.StartGameTime,
                analyticStatistics.BRZoneNumber, analyticStatistics.AveragePing,
                analyticStatistics.AverageFps, score, place);

            // After this, mass updates are no longer recorded for the ended battle.
            analyticStatistics.StopGame();
            UnsubscribeFromLocalPlayerAnalyticEvents();
        }

        /// <summary>
        /// Sets the state first, so that StopState skips a second view teardown and TryReconnect
        /// ignores later disconnects.
        /// </summary>
        private void BRClientCallbacks_OnBRGameOver(BRGameOverArgs brGameOverArgs)
        {
            currentLocalState = LocalState.PrepareToShowGameOverPopup;
            cachedBRGameOverArgs = brGameOverArgs;

            TurnOffGameView();
            LoadInterstitialVideo();
            coroutineHandler.StartTimer(DelayBeforeShowGameOverPopup, ShowGameOverPopup);
        }

        /// <summary>
        /// Only an explicit leave goes to LeaveGame, whatever the local state; any other status
        /// tries to reconnect, which does nothing once the match is past Active.
        /// </summary>
        private void ExitGameSystemClient_OnPlayerDisconnected(BoltConnection connection, DisconnectionStatus disconnectionStatus)
        {
            if(disconnectionStatus == DisconnectionStatus.PlayerLeaveGame)
            {
                GoToLeaveGame();
            }
            else
            {
                TryReconnect();
            }
        }

        /// <summary>
        /// A shutdown that begins during play is handled like an unexpected disconnect.
        /// </summary>
        private void ClientCallbacks_OnBoltShutdownBegin()
        {
            TryReconnect();
        }

        /// <summary>
        /// The exit button only asks the exit system to leave. The actual transition arrives via
        /// OnPlayerDisconnected with PlayerLeaveGame.
        /// </summary>
        private void GameScreenViewPresenter_OnExitGame()
        {
            exitGameSystemClient.ExitGame(ExitGameStatus.Leave);
        }

        /// <summary>
        /// Analytics receive the mass scaled by UIConstants.MagicMassMultiplayer rather than the
        /// raw value, so the masses in the battle-end event are in that scaled unit.
        /// </summary>
        private void ValdaliaPlayer_OnMassUpdated(float mass)
        {
            float convertedMass = mass * UIConstants.MagicMassMultiplayer;
            analyticStatistics.SetPlayerMass(convertedMass);
        }
    }
}
