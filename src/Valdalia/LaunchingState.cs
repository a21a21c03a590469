/*
 * Drives app launch as a chain of callbacks. Daily notifications are prepared and internet
 * reachability is checked; the localization version is compared and new text loaded if needed;
 * then the build version is checked. An actual or still-playable build initializes analytics and
 * starts authorization, and once authorization data is saved, user data is loaded and a success
 * moves to the main menu. Each failure along the chain opens a popup whose button retries the
 * failed step, so the state waits until the chain completes. StopState drops the authorization
 * subscription and logs the time spent in the state.
 */
using Valdalia.Analytics;
using Valdalia.HoldOn;
using Valdalia.Localization;
using Valdalia.MobileNotifications;
using Valdalia.Settings;
using Valdalia.UI;
using Toolset.StateMachine;
using UnityEngine;
using Valdalia.UI.Popup;
using Valdalia.Meta;
using Valdalia.Social;

namespace Valdalia
{
    public class LaunchingState : BaseState<LaunchingState>
    {
        private readonly IScreenManager screenManager;
        private readonly IAchievementLoader achievementLoader;
        private readonly IPopupFactory popupFactory;
        private readonly IMetaServer metaServer;
        private readonly IAnalyticsSystem analyticsSystem;
        private readonly IUserAuthorizationSystem playerAuthorizationSystem;
        private readonly SocialDataHolder socialDataHolder;
        private readonly IInternetReachabilitySystemClient internetReachabilitySystemClient;
        private readonly IBuildVersionCheckerClient buildVersionCheckerClient;
        private readonly IBuildVersionUpdater buildVersionUpdater;
        private readonly UIBuildVersionPopupSettings uiBuildVersionPopupSettings;
        private readonly IAnalyticStatistics analyticStatistics;
        private readonly IHoldOnSystem holdOnSystem;
        private readonly ILocalizationSystem localizationSystem;
        private readonly INotificationSystem notificationSystem;
        private readonly IBonusLoader bonusLoader;
        /// <summary>
        /// Time.time at StartState; StopState logs the difference, so 1.2 at start and 6.7 at stop
        /// give 5.5.
        /// </summary>
        private float startStateTime;

        public LaunchingState(IScreenManager screenManager, IAchievementLoader achievementLoader, IPopupFactory popupFactory, 
            IMetaServer metaServer, IAnalyticsSystem analyticsSystem, IUserAuthorizationSystem playerAuthorizationSystem,
            SocialDataHolder socialDataHolder, IInternetReachabilitySystemClient internetReachabilitySystemClient,
            IBuildVersionCheckerClient buildVersionCheckerClient, UIBuildVersionPopupSettings uiBuildVersionPopupSettings,
            IBuildVersionUpdater buildVersionUpdater, IAnalyticStatistics analyticStatistics, IHoldOnSystem holdOnSystem,
            ILocalizationSystem localizationSystem, INotificationSystem notificationSystem, IBonusLoader bonusLoader)
        {
            this.screenManager = screenManager;
            this.achievementLoader = achievementLoader;
            this.popupFactory = popupFactory;
            this.metaServer = metaServer;
            this.analyticsSystem = analyticsSystem;
            this.playerAuthorizationSystem = playerAuthorizationSystem;
            this.socialDataHolder = socialDataHolder;
            this.internetReachabilitySystemClient = internetReachabilitySystemClient;
            this.buildVersionCheckerClient = buildVersionCheckerClient;
            this.buildVersionUpdater = buildVersionUpdater;
            this.uiBuildVersionPopupSettings = uiBuildVersionPopupSettings;
            this.analyticStatistics = analyticStatistics;
            this.holdOnSystem = holdOnSystem;
            this.localizationSystem = localizationSystem;
            this.notificationSystem = notificationSystem;
            this.bonusLoader = bonusLoader;
        }

        protected override void StartState()
        {
            startStateTime = Time.time;

            localizationSystem.Prepare();

            analyticStatistics.SetAppOpenedTime(Time.time);

            // UI blocking is off during launch and is turned back on in StopState.
            holdOnSystem.SetActiveUIBlocking(false);

            screenManager.OpenScreen<LaunchingScreenView>();
            StartStateActions();
        }

        protected override void StopState()
        {
            FinalizeSocial();

            screenManager.CloseAllScreens();
            holdOnSystem.SetActiveUIBlocking(true);

            float time = Time.time - startStateTime;
            analyticsSystem.LogLaunchTimeEvent(time);
        }

        /// <summary>
        /// Also the retry target of the no-internet popup, so each retry prepares daily
        /// notifications again before rechecking the connection.
        /// </summary>
        private void StartStateActions()
        {
            PrepareDailyNotifications();
            CheckInternetConnection();
        }

        private void CheckInternetConnection()
        {
            if (internetReachabilitySystemClient.IsInternetReachable())
            {
                CheckLocalization();
            }
            else
            {
                popupFactory.CreateNoInternetConnectionPopup(StartStateActions);
            }
        }

        private void CheckLocalization()
        {
            metaServer.LoadLocalizationVersion(Application.systemLanguage.ToString(), CheckLocalizationVersionCallback);
        }

        /// <summary>
        /// A failed version request retries CheckLocalization from the popup. A successful one
        /// either loads new text first or goes straight to the version check.
        /// </summary>
        private void CheckLocalizationVersionCallback(LocalizationVersionResponse localizationVersionResponse)
        {
            if (localizationVersionResponse.IsSuccess)
            {
                if (IsNeedLoadNewLocalization(localizationVersionResponse.Language, localizationVersionResponse.Version))
                {
                    LoadLocalizationText();
                }
                else
                {
                    CheckVersion();
                }
            }
            else
            {
                popupFactory.CreateMetaServerErrorPopup(CheckLocalization);
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true when the server language differs, or
        /// when both versions parse as integers and the server's is greater. For example, the same
        /// language with local "3" and server "4" gives true, while a local version that does not
        /// parse gives false unless the language differs.
        /// </summary>
        private bool IsNeedLoadNewLocalization(string serverLocalizationLanguage, string serverLocalizationVersion)
        {
            if (!string.Equals(serverLocalizationLanguage, localizationSystem.Language)
                || int.TryParse(localizationSystem.Version, out int currentVersion)
                && int.TryParse(serverLocalizationVersion, out int serverVersion) && serverVersion > currentVersion)
            {
                return true;
            }

            return false;
        }

        private void LoadLocalizationText()
        {
            metaServer.LoadLocalizationText(Application.systemLanguage.ToString(), LoadLocalizationTextCallback);
        }

        /// <summary>
        /// Text is applied before CheckVersion, and a failure retries only the text load, not the
        /// version query.
        /// </summary>
        private void LoadLocalizationTextCallback(LocalizationTextResponse localizationTextResponse)
        {
            if (localizationTextResponse.IsSuccess)
            {
                localizationSystem.SetLocalizationText(localizationTextResponse.LocalizationTextDict);
                CheckVersion();
            }
            else
            {
                popupFactory.CreateMetaServerErrorPopup(LoadLocalizationText);
            }
        }

        private void CheckVersion()
        {
            buildVersionCheckerClient.CheckCurrentVersionState(CheckVersionCallback);
        }

        /// <summary>
        /// Actual continues to analytics. NotActualButCanBePlayed offers updating now or later, and
        /// only the later button continues the launch. Deprecated offers only updating, so the
        /// launch goes no further. Any other state shows the error popup, which retries
        /// CheckVersion.
        /// </summary>
        private void CheckVersionCallback(BuildVersionStateClient buildVersionStates)
        {
            if (buildVersionStates == BuildVersionStateClient.Actual)
            {
                BeginAnalyticsInitialization();
                return;
            }

            if (buildVersionStates == BuildVersionStateClient.NotActualButCanBePlayed)
            {
                IPopupView popupView = popupFactory.CreatePopup(uiBuildVersionPopupSettings.NewVersionAvaliableHeaderText,
                    uiBuildVersionPopupSettings.NewVersionAvaliableUpdateNowButtonText, UpdateBuildVersion,
                    uiBuildVersionPopupSettings.NewVersionAvaliableUpdateLaterButtonText, UpdateLaterButtonCallback, PopupType.Message);
                popupView.DisableClosePopupOnFirstButtonClick();
                return;
            }

            if (buildVersionStates == BuildVersionStateClient.Deprecated)
            {
                IPopupView popupView = popupFactory.CreatePopup(uiBuildVersionPopupSettings.MustUpdateHeaderText,
                    uiBuildVersionPopupSettings.MustUpdateButtonText, UpdateBuildVersion, PopupType.Message);
                popupView.DisableClosePopupOnFirstButtonClick();
                return;
            }

            HandleError(CheckVersion);
        }

        private void UpdateBuildVersion()
        {
            buildVersionUpdater.UpdateBuildVersion();
        }

        private void BeginAnalyticsInitialization()
        {
            AnalyticsInitialize();
            InitializeSocial();
        }

        private void HandleError(System.Action buttonCallback)
        {
            popupFactory.CreateMetaServerErrorPopup(buttonCallback);
        }

        private void AnalyticsInitialize()
        {
            analyticsSystem.Initialize();
        }

        /// <summary>
        /// Subscribes before calling Authorize, so a save raised during Authorize still reaches the
        /// handler; FinalizeSocial in StopState removes the handler.
        /// </summary>
        private void InitializeSocial()
        {
            playerAuthorizationSystem.OnAuthorizationDataSaved += PlayerAuthorizationSystem_OnAuthorizationDataSaved;
            playerAuthorizationSystem.Authorize();
        }

        private void FinalizeSocial()
        {
            playerAuthorizationSystem.OnAuthorizationDataSaved -= PlayerAuthorizationSystem_OnAuthorizationDataSaved;
        }

        private void SendRequestToServer()
        {
            metaServer.LoadUserData(socialDataHolder.Id, socialDataHolder.Name, LoadAchievement);
        }

        /// <summary>
        /// On success, achievements and, when present, bonuses are applied before the move to
        /// MainMenu. On failure, the popup retries the whole user-data request.
        /// </summary>
        private void LoadAchievement(UserDataResponse userDataResponse)
        {
            if (userDataResponse.IsSuccess)
            {
                achievementLoader.UpdateAchievements(userDataResponse.Achievements, false);

                if (userDataResponse.Bonuses != null)
                {
                    bonusLoader.UpdateBonuses(userDataResponse.Bonuses);
                }

                LoadMainMenuState();
            }
            else
            {
                HandleError(SendRequestToServer);
            }
        }

        private void LoadMainMenuState()
        {
            stateMachine.GoTo(StateId.MainMenu);
        }

        /// <summary>
        /// A failed response is ignored and nothing waits for this request, so the state may
        /// already have moved to MainMenu when it returns.
        /// </summary>
        private void LoadAppOpenedNumber(string userUid)
        {
            metaServer.LoadOpenAppNumber(userUid, openAppResponse =>
            {
                if (openAppResponse.IsSuccess)
                {
                    analyticStatistics.SetAppOpenedNumber(openAppResponse.AppOpenCount);
                }
            });
        }

        private void PrepareDailyNotifications()
        {
            notificationSystem.PrepareDailyNotifications();
        }

        /// <summary>
        /// Flags an update notification, then continues the launch as an actual build would.
        /// </summary>
        private void UpdateLaterButtonCallback()
        {
            notificationSystem.SetIsNeedUpdateNotification(true);
            BeginAnalyticsInitialization();
        }

        /// <summary>
        /// Both requests start together with the saved Id; only SendRequestToServer's response
        /// decides whether the launch moves on.
        /// </summary>
        private void PlayerAuthorizationSystem_OnAuthorizationDataSaved()
        {
            SendRequestToServer();
            LoadAppOpenedNumber(socialDataHolder.Id);
        }
    }
}
