/*
 * Takes a client from entry to a match search. It resets the camera, checks internet reachability,
 * then asks the build version checker whether this build may play; only an accepted version builds
 * a UserToken and starts the connection. Failures go to GameDisconnection, with a popup where
 * relevant: no internet, a meta server error, a connect failure, back input, a server disconnect
 * or reachability dropping mid-search. Once the local player starts, camera parameters go to the
 * server and the machine moves to the lobby. StopState undoes every subscription made in
 * StartState.
 */
using System;
using Valdalia.Analytics;
using Valdalia.Networking;
using Valdalia.Settings;
using Valdalia.UI;
using Valdalia.UI.Popup;
using Toolset.StateMachine;
using UnityEngine;

namespace Valdalia
{
    public class GameConnectionState : BaseState<GameConnectionState>
    {
        private readonly SavedPlayerData playerData;
        private readonly IClientCallbacks clientCallbacks;
        private readonly INetworkLauncherClient networkLauncherClient;
        private readonly IExitGameSystemClient exitGameSystemClient;
        private readonly IPopupFactory popupFactory;
        private readonly IPlayerCamera playerCamera;
        private readonly SocialDataHolder socialDataHolder;
        private readonly IInternetReachabilitySystemClient internetReachabilitySystemClient;
        private readonly IBuildVersionCheckerClient buildVersionCheckerClient;
        private readonly IBuildVersionUpdater buildVersionUpdater;
        private readonly UIBuildVersionPopupSettings uiBuildVersionPopupSettings;
        private readonly IAnalyticStatistics analyticStatistics;
        private readonly IAnalyticsSystem analyticsSystem;
        private readonly IAnimatingTutorialManager animatingTutorialHandler;
        private readonly MultiTargetPlayerCamera multiTargetPlayerCamera;

        public GameConnectionState(IClientCallbacks clientCallbacks, IPlayerCamera playerCamera,
            INetworkLauncherClient networkLauncherClient, IPopupFactory popupFactory, SavedPlayerData playerData,
            SocialDataHolder socialDataHolder, IBuildVersionCheckerClient buildVersionCheckerClient,
            IInternetReachabilitySystemClient internetReachabilitySystemClient,
            UIBuildVersionPopupSettings uiBuildVersionPopupSettings,  IBuildVersionUpdater buildVersionUpdater,
            IAnalyticStatistics analyticStatistics, IAnalyticsSystem analyticsSystem,
            IAnimatingTutorialManager animatingTutorialHandler, MultiTargetPlayerCamera multiTargetPlayerCamera,
            IExitGameSystemClient exitGameSystemClient)
        {
            this.playerData = playerData;
            this.popupFactory = popupFactory;
            this.clientCallbacks = clientCallbacks;
            this.networkLauncherClient = networkLauncherClient;
            this.playerCamera = playerCamera;
            this.socialDataHolder = socialDataHolder;
            this.buildVersionCheckerClient = buildVersionCheckerClient;
            this.buildVersionUpdater = buildVersionUpdater;
            this.internetReachabilitySystemClient = internetReachabilitySystemClient;
            this.uiBuildVersionPopupSettings = uiBuildVersionPopupSettings;
            this.analyticStatistics = analyticStatistics;
            this.analyticsSystem = analyticsSystem;
            this.animatingTutorialHandler = animatingTutorialHandler;
            this.multiTargetPlayerCamera = multiTargetPlayerCamera;
            this.exitGameSystemClient = exitGameSystemClient;
        }

        /// <summary>
        /// Subscriptions are made before CheckInternetReachability so that events raised while the
        /// version check or connection are under way reach the handlers. Continuous checking starts
        /// last, after the one-off check has chosen a path.
        /// </summary>
        protected override void StartState()
        {
            ResetMainCamera();
            SubscribeOnNetworkLauncherEvents();
            SubscribeOnClientCallbacksEvents();
            SubscribeOnExitGameSystemClientEvents();
            SubscribeOnInternetReachabilitySystemClientEvents();
            InputManager.OnInputBack += InputManager_OnInputBack;
            animatingTutorialHandler.ShowTutorials(false);
            CheckInternetReachability();
            internetReachabilitySystemClient.StartContinuousCheck();
        }

        protected override void StopState()
        {
            internetReachabilitySystemClient.StopContinuousCheck();
            UnsubscribeFromNetworkLauncherEvents();
            UnsubscribeFromClientCallbacksEvents();
            UnsubscribeFormExitGameSystemClientEvents();
            UnsubscribeFromInternetReachabilitySystemClientEvents();
            InputManager.OnInputBack -= InputManager_OnInputBack;
        }

        private void ResetMainCamera()
        {
            // Vector3.back puts the main camera at (0, 0, -1) before the player camera is reset.
            Camera.main.transform.position = Vector3.back;
            playerCamera.Reset();
        }

        private void SubscribeOnClientCallbacksEvents()
        {
            clientCallbacks.OnPlayerStarted += ClientCallbacks_OnPlayerBodyStarted;
        }

        private void UnsubscribeFromClientCallbacksEvents()
        {
            clientCallbacks.OnPlayerStarted -= ClientCallbacks_OnPlayerBodyStarted;
        }

        private void SubscribeOnExitGameSystemClientEvents()
        {
            exitGameSystemClient.OnPlayerDisconnected += ExitGameSystemClient_OnPlayerDisconnected;
        }

        private void UnsubscribeFormExitGameSystemClientEvents()
        {
            exitGameSystemClient.OnPlayerDisconnected -= ExitGameSystemClient_OnPlayerDisconnected;
        }

        private void SubscribeOnNetworkLauncherEvents()
        {
            networkLauncherClient.OnConnectFailed += NetworkLauncher_OnConnectFailed;
        }

        private void UnsubscribeFromNetworkLauncherEvents()
        {
            networkLauncherClient.OnConnectFailed -= NetworkLauncher_OnConnectFailed;
        }

        private void SubscribeOnInternetReachabilitySystemClientEvents()
        {
            internetReachabilitySystemClient.OnReachabilityChanged += InternetReachabilitySystemClient_OnReachabilityChanged;
        }

        private void UnsubscribeFromInternetReachabilitySystemClientEvents()
        {
            internetReachabilitySystemClient.OnReachabilityChanged -= InternetReachabilitySystemClient_OnReachabilityChanged;
        }

        private void CheckInternetReachability()
        {
            // This is a one-off check at entry: without internet, the popup's callback leads to
            // GameDisconnection instead of retrying here.
            if (internetReachabilitySystemClient.IsInternetReachable())
            {
                CheckBuildVersion();
            }
            else
            {
                popupFactory.CreateNoInternetConnectionPopup(GoToGameDisconnectionState);
            }
        }

        private void CheckBuildVersion()
        {
            buildVersionCheckerClient.CheckCurrentVersionState(CheckBuildVersionCallback);
        }

        /// <summary>
        /// There are three outcomes. Failed shows a meta server error that leads to disconnection,
        /// Deprecated blocks with an update popup, and any other value counts as accepted and
        /// starts the connection.
        /// </summary>
        private void CheckBuildVersionCallback(BuildVersionStateClient buildVersionState)
        {
            if (buildVersionState == BuildVersionStateClient.Failed)
            {
                popupFactory.CreateMetaServerErrorPopup(GoToGameDisconnectionState);
            }
            else if (buildVersionState == BuildVersionStateClient.Deprecated)
            {
                // The popup stays open when its button is pressed, so the player cannot dismiss it
                // and go on with this build; the button only runs the updater.
                popupFactory.CreatePopup(uiBuildVersionPopupSettings.MustUpdateHeaderText, uiBuildVersionPopupSettings.MustUpdateButtonText, UpdateBuildVersion, PopupType.Message).DisableClosePopupOnFirstButtonClick();
            }
            else
            {
                StartConnectionToServer();
            }
        }

        private void UpdateBuildVersion()
        {
            buildVersionUpdater.UpdateBuildVersion();
        } 

        private void StartConnectionToServer()
        {
            // The token carries the saved name and skin plus the social id from SocialDataHolder.
            UserToken userToken = new UserToken(playerData.PlayerNameForGame, playerData.SkinID, 0, socialDataHolder.Id);
            networkLauncherClient.StartConnection(userToken);
            
            // SendBattleStartEvent later subtracts this start time from Time.time to get the
            // waiting time. For example, a start at 12.0 s and a failure at 20.5 s gives 8.5.
            SetStartSearchingGameTime(Time.time);
        }
            
        private void SetStartSearchingGameTime(float startSearchingGameTime)
        {
            analyticStatistics.StartSearchingGame(startSearchingGameTime);
        }

        /// <summary>
        /// Shared exit path: requests the disconnection state, ends the search in the statistics
        /// and closes the tutorials.
        /// </summary>
        private void GoToGameDisconnectionState()
        {
            stateMachine.GoTo(StateId.GameDisconnection);
            analyticStatistics.StopSearchingGame();
            animatingTutorialHandler.CloseTutorials();
        }

        private void SendBattleStartEvent()
        {
            // Logged with an empty first argument, false, the elapsed search time and 0. It is
            // used when the search ends by a connect failure, back input or a server disconnect.
            analyticsSystem.LogBattleStartEvent(string.Empty, false, Time.time - analyticStatistics.StartSearchingGameTime, 0.0f);
        }

        /// <summary>
        /// On a player start the server is sent camera parameters, and only then does the machine
        /// go to the lobby.
        /// </summary>
        private void ClientCallbacks_OnPlayerBodyStarted(ValdaliaPlayer player)
        {
            SendCameraParameters(player);
            stateMachine.GoTo(StateId.BRLobby);
        }
            
        private void SendCameraParameters(ValdaliaPlayer player)
        {
            // The event targets only the server and carries the multi-target camera's border in
            // units and its aspect ratio.
            var cameraParameters = ClientCameraParametersEvent.Create(Bolt.GlobalTargets.OnlyServer);

            cameraParameters.BorderInUnits = multiTargetPlayerCamera.BorderInUnits;
            cameraParameters.CameraAspectRatio = multiTargetPlayerCamera.CameraAspect;

            cameraParameters.Send();
        }

        private void NetworkLauncher_OnConnectFailed()
        {
            // The not-found popup's OK button re-enters GameConnection to search again, while the
            // state itself goes to GameDisconnection at once. The popup callback can therefore run
            // after the disconnection state has started.
            Action okCallback = () => { stateMachine.GoTo(StateId.GameConnection); };
                popupFactory.CreateNotFoundGamePopup(null, okCallback);
            GoToGameDisconnectionState();
            SendBattleStartEvent();
        }

        private void InputManager_OnInputBack()
        {
            GoToGameDisconnectionState();
            SendBattleStartEvent();
        }

        private void ExitGameSystemClient_OnPlayerDisconnected(BoltConnection boltConnection,
            DisconnectionStatus disconnectionStatus)
        {
            // The state changes only through the disconnection popup's callback, while the
            // analytics event is sent immediately.
            popupFactory.CreateDisconnectionPopup(disconnectionStatus, GoToGameDisconnectionState);
            SendBattleStartEvent();
        }

        private void InternetReachabilitySystemClient_OnReachabilityChanged(NetworkReachability networkReachability)
        {
            // Only a drop to NotReachable ends the search; other reachability values are ignored.
            // The popup gets no callback because the state already leaves here.
            if (networkReachability == NetworkReachability.NotReachable)
            {
                popupFactory.CreateNoInternetConnectionPopup(null);
                GoToGameDisconnectionState();
            }
        }
    }
}
