/*
 * Registers the client scene's dependencies with the Zenject container, grouped into networking,
 * meta server, analytics, gameplay objects, UI views, state factories, signals, social,
 * monetization and services. InstallBindings calls the private install methods in turn. Those
 * methods only declare bindings. The container builds each instance when it is first resolved, and
 * builds the NonLazy ones as soon as it starts. Most bindings are AsSingle, so every consumer of a
 * type shares one instance, and InstallSignals routes declared signals to methods on those same
 * shared objects.
 */
using Valdalia.Analytics;
using Valdalia.HoldOn;
using Valdalia.Meta;
using Valdalia.MobileNotifications;
using Valdalia.Monetization;
using Valdalia.MRGServices;
using Valdalia.Networking;
using Valdalia.Social;
using Valdalia.UI;
using Valdalia.UI.Popup;
using System.Security;
using Toolset.StateMachine;
using UnityEngine;
using Zenject;
using Valdalia.Skin;

namespace Valdalia
{
    /// <summary>
    /// Installed through a Zenject context, which calls InstallBindings once while it builds its
    /// container.
    /// </summary>
    public class GameInstallerClient : MonoInstaller
    {
        /// <summary>
        /// These paths are loaded from a Resources folder, relative to it and without a file
        /// extension; a path with no matching prefab fails only when its binding is first resolved.
        /// </summary>
        const string SoundPoolPath = "AudioPrefabs/SoundPool";
        const string UIPrefabResoursePath = "UI/UI";
        /// <summary>
        /// A GameObject name for the effects pool, not a resource path.
        /// </summary>
        const string EffectsPoolName = "EffectsPool";
        const string UIPickUpTutorialPointer = "UI/UIPickUpPointer";

        public override void InstallBindings()
        {
            // Every consumer of IObjectFactory receives the same ObjectFactory instance.
            Container.Bind<IObjectFactory>().To<ObjectFactory>().AsSingle();
            
            InstallNetworking();
            InstallMeta();
            InstallAnalytics();
            InstallObjects();
            InstallViews();
            InstallState();
            InstallSignals();
            InstallSocial();
            InstallFactories();
            InstallMonetization();
            InstallServices();
        }

        private void InstallState()
        {
            // Each state is bound to a factory rather than to an instance, so every Create call
            // builds a fresh state with its dependencies injected; a state type missing from this
            // list cannot be built through its BaseState factory.
            Container.BindFactory<StartMenuState, BaseState<StartMenuState>.Factory>();
            Container.BindFactory<BRLobbyState, BaseState<BRLobbyState>.Factory>();
            Container.BindFactory<GameState, BaseState<GameState>.Factory>();
            Container.BindFactory<GameConnectionState, BaseState<GameConnectionState>.Factory>();
            Container.BindFactory<GameOverState, BaseState<GameOverState>.Factory>();
            Container.BindFactory<GameDisconnectionState, BaseState<GameDisconnectionState>.Factory>();
            Container.BindFactory<TopPlayersState, BaseState<TopPlayersState>.Factory>();
            Container.BindFactory<LaunchingState, BaseState<LaunchingState>.Factory>();
            Container.BindFactory<GameRestartingState, BaseState<GameRestartingState>.Factory>();
            Container.BindFactory<GameReconnectionState, BaseState<GameReconnectionState>.Factory>();
            Container.BindFactory<WikiState, BaseState<WikiState>.Factory>();
            Container.BindFactory<SkinLibraryState, BaseState<SkinLibraryState>.Factory>();
            Container.BindFactory<LeaveGameState, BaseState<LeaveGameState>.Factory>();

            // The state map and the state machine are both singletons, so every consumer works
            // with one machine and one map.
            Container.Bind<IStateMap>().To<StateMapClient>().AsSingle();
            Container.Bind<IStateMachine>().To<Toolset.StateMachine.StateMachine>().AsSingle();
        }

        private void InstallNetworking()
        {
            // NonLazy creates the callbacks component on its own new GameObject as soon as the
            // container starts, even if nothing has requested it yet.
            Container
                .Bind<INetworkCallbacks>()
                .To<NetworkCallbacks>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("NetworkCallbacks")
                .AsSingle()
                .NonLazy();

            // Without NonLazy, the launcher's GameObject appears only when something first
            // resolves INetworkLauncherClient.
            Container
                .Bind<INetworkLauncherClient>()
                .To<NetworkLauncherClient>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("NetworkCallbacks")
                .AsSingle();
            
            Container
                .Bind<IClientCallbacks>()
                .To<ClientCallbacks>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("ClientCallbacks")
                .AsSingle();
        }

        private void InstallMeta()
        {
        
            Container.Bind<IMetaServer>().To<MetaServer>().AsSingle();
        }
    
        private void InstallAnalytics()
        {
            Container.Bind<IAnalyticsSystem>().To<AnalyticsSystem>().AsSingle();
            // The same interface is bound twice, so consumers that inject a
            // List<IAnalyticsEventLogger> receive both loggers, while a request for a single
            // IAnalyticsEventLogger finds more than one match.
            Container.Bind<IAnalyticsEventLogger>().To<FacebookEventsLogger>().AsSingle();
            Container.Bind<IAnalyticsEventLogger>().To<UnityAnalyticsEventsLogger>().AsSingle();
            Container.Bind<IAnalyticStatistics>().To<AnalyticStatistics>().AsSingle();
            // The GameObject is named with Type.ToString(), which gives the namespace-qualified
            // type name rather than the short class name.
            Container
                .Bind<IAnalyticApplicationQuitHandler>()
                .To<AnalyticApplicationQuitHandler>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName(typeof(AnalyticApplicationQuitHandler).ToString())
                .AsSingle()
                .NonLazy();

            Container
                .Bind<IAnalyticsInitializer>()
                .To<FacebookInitializer>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("FacebookInitManager")
                .AsSingle();
            
            // A single AdLevelIncreaser is shared by every consumer of IAdLevelIncreaser.
            Container.Bind<IAdLevelIncreaser>().To<AdLevelIncreaser>().AsSingle();
        }

        private void InstallObjects()
        {
            Container
                .Bind<CoroutineHandler>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName(typeof(CoroutineHandler).ToString())
                .AsSingle();

            Container
                .Bind<FoodPoolsAggregator>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("Food pools")
                .AsSingle()
                .NonLazy();
            
            // The SoundPool prefab resource is instantiated once, and its ObjectPool component is
            // supplied only when injecting into SoundManager; other types that ask for IObjectPool
            // do not match this binding.
            Container
                .Bind<IObjectPool>()
                .To<ObjectPool>()
                .FromComponentInNewPrefabResource(SoundPoolPath)
                .WithGameObjectName("SoundPool")
                .AsSingle()
                .WhenInjectedInto<SoundManager>();

            Container
                .Bind<VibrationManager>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("VibrationManager")
                .AsSingle()
                .NonLazy();

            // These plain classes are created by the container on first request and then shared,
            // so signal handlers and injected consumers see the same instance.
            Container.Bind<PlayersContainer>().AsSingle();

            Container.Bind<AudioPickUpHandler>().AsSingle();

            Container.Bind<PushupHandler>().AsSingle();

            Container.Bind<SocialDataHolder>().AsSingle();

            // FromResolve creates nothing new: IPlayerCamera is answered with whatever the
            // container resolves for MultiTargetPlayerCamera, so that concrete type needs its own
            // binding in this container or in a parent.
            Container.Bind<IPlayerCamera>().To<MultiTargetPlayerCamera>().FromResolve();
            
            Container
                .Bind<IEffectsPool>()
                .To<EffectsPool>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName(EffectsPoolName)
                .AsSingle();
            
            Container
                .Bind<PlayerCollisionHandlerClient>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("PlayerCollisionHandlerClient")
                .AsSingle()
                .NonLazy();

            // BindInterfacesAndSelfTo exposes the class under its own type and under every
            // interface it implements, so an interface such as ITickable lets Zenject call it each
            // frame.
            Container.BindInterfacesAndSelfTo<PlayerBodyItemHolderClient>().AsSingle();

            // InputManager implements ITickable, so this binding is what makes its Tick run every
            // frame.
            Container.BindInterfacesAndSelfTo<InputManager>().AsSingle();
            
            Container.BindInterfacesAndSelfTo<JoystickHandler>().AsSingle();

            Container.BindInterfacesAndSelfTo<DropSpawnerClient>().AsSingle();
            
            Container.BindInterfacesAndSelfTo<DropOpenerClient>().AsSingle();

            // NonLazy builds this object when the container starts rather than waiting for its
            // first injection.
            Container
                .Bind<PlayerBodyCollisionSwitcher>()
                .AsSingle()
                .NonLazy();

            Container
                .Bind<BodiesHandlerClient>()
                .AsSingle()
                .NonLazy();

            Container.BindInterfacesAndSelfTo<PlayerEffectsHandlerClient>().AsSingle();

            Container.Bind<ITopPlayersLeaderboardLoader>().To<TopPlayersLeaderboardLoader>().AsSingle();

            Container.Bind<IPlayerSkinPicker>().To<PlayerSkinPicker>().AsSingle();

            Container.Bind<ILeaderboardClient>().To<LeaderboardClient>().AsSingle();

            Container.BindInterfacesAndSelfTo<PlayerEffectsVfxFadeApplier>().AsSingle();

            Container
                .Bind<LocalPlayerFactoryClient>()
                .AsSingle()
                .NonLazy();

            Container.BindInterfacesAndSelfTo<BushSizeCheckSystemClient>().AsSingle();

            Container.BindInterfacesAndSelfTo<PlayerEffectsVfxTimeHandlerClient>().AsSingle();
            
            // BindInterfacesTo registers only the interfaces, so the concrete class cannot be
            // injected by its own type, and dependents must ask for one of its interfaces.
            Container.BindInterfacesTo<InternetReachabilitySystemClient>().AsSingle();

            Container.Bind<IBuildVersionCheckerClient>().To<BuildVersionCheckerClient>().AsSingle();

            Container.Bind<IBuildVersionUpdater>().To<BuildVersionUpdater>().AsSingle();

            Container.Bind<IAchievementLoader>().To<AchievementLoader>().AsSingle();

            Container.Bind<IAnimatingTutorialManager>().To<AnimatingTutorialManager>().AsSingle();

            Container.Bind<IHoldOnSystem>().To<HoldOnSystem>().AsSingle();

            Container.Bind<Localization.ILocalizationSystem>().To<Localization.LocalizationSystem>().AsSingle();

            Container.BindInterfacesTo<MassEqualitySystemClient>().AsSingle();

            Container.BindInterfacesTo<PingCounter>().AsSingle();

            Container.BindInterfacesTo<FpsCounter>().AsSingle();

            Container.Bind<ISpecialAbilityApplier>().To<SpecialAbilityApplier>().AsSingle();

            Container.Bind<IExitGameSystemClient>().To<ExitGameSystemClient>().AsSingle();

            Container.Bind<IBonusLoader>().To<BonusLoader>().AsSingle();

            Container.Bind<ISkinLockHelper>().To<SkinLockHelper>().AsSingle();
        }

        private void InstallViews()
        {
            // The UI prefab resource is instantiated once, and the MainCanvas component is taken
            // from that new instance.
            Container.Bind<MainCanvas>().FromComponentInNewPrefabResource(UIPrefabResoursePath).AsSingle();

            // NonLazy makes the screen manager exist from container start instead of from the
            // first request.
            Container
                .Bind<IScreenManager>()
                .To<ScreenManager>()
                .AsSingle()
                .NonLazy();

            Container.Bind<IPopupFactory>().To<PopupFactory>().AsSingle();

            Container.BindInterfacesAndSelfTo<PushupBuilder>().AsSingle();
            
            // Only the interfaces of PushupManager are bound, while PushupBuilder above is
            // reachable by its own type as well.
            Container.BindInterfacesTo<PushupManager>().AsSingle();
        }

        private void InstallSignals()
        {
            // Adds the SignalBus and its support types to this container; the DeclareSignal and
            // BindSignal calls below rely on it, so it stays first in this method.
            SignalBusInstaller.Install(Container);

            Container
                .Bind<SignalBusGarage>()
                .AsSingle()
                .NonLazy();

            // A fired PlayerConnectedSignal reaches two handlers, PlayersContainer.AddPlayer and
            // BodiesHandlerClient.SetupConnectedPlayer, each called on the singleton bound in
            // InstallObjects.
            Container.DeclareSignal<PlayerConnectedSignal>();
            Container.BindSignal<PlayerConnectedSignal>().ToMethod<PlayersContainer>(x => x.AddPlayer).FromResolve();
            Container
                .BindSignal<PlayerConnectedSignal>()
                .ToMethod<BodiesHandlerClient>(x => x.SetupConnectedPlayer)
                .FromResolve();

            Container.DeclareSignal<PlayerDisconnectedSignal>();
            Container.BindSignal<PlayerDisconnectedSignal>().ToMethod<PlayersContainer>(x => x.RemovePlayer).FromResolve();

            // BodyAttachedSignal fans out to the collision handler, the body collision switcher
            // and body setup, while BodyDetachedSignal goes to the switcher alone.
            Container.DeclareSignal<BodyAttachedSignal>();
            Container.BindSignal<BodyAttachedSignal>().ToMethod<PlayerCollisionHandlerClient>(x => x.AddBodyCallback).FromResolve();
            Container.BindSignal<BodyAttachedSignal>().ToMethod<PlayerBodyCollisionSwitcher>(x => x.AddBody).FromResolve();
            Container.BindSignal<BodyAttachedSignal>().ToMethod<BodiesHandlerClient>(x => x.SetupPlayerBody).FromResolve();

            Container.DeclareSignal<BodyDetachedSignal>();
            Container.BindSignal<BodyDetachedSignal>().ToMethod<PlayerBodyCollisionSwitcher>(x => x.RemoveBody).FromResolve();

            // A bad meta server response is handed to CreatePopup on the shared IPopupFactory.
            Container.DeclareSignal<MetaServerBadResponseSignal>();
            Container.BindSignal<MetaServerBadResponseSignal>().ToMethod<IPopupFactory>(x => x.CreatePopup).FromResolve();
        }

        private void InstallSocial()
        {
            Container.Bind<IUserAuthorizationSystem>().To<UserAuthorizationSystem>().AsSingle();

            // The register is picked once, at install time, from the running platform: Android
            // builds get GooglePlaySocialRegister, and every other platform, the editor included,
            // gets DefaultSocialRegister.
            if (Application.platform == RuntimePlatform.Android)
                Container.Bind<ISocialRegister>().To<GooglePlaySocialRegister>().AsSingle();
            else
                Container.Bind<ISocialRegister>().To<DefaultSocialRegister>().AsSingle();
        }

        private void InstallFactories()
        {
            // Each Create call on UIPickUpTutorialPointerFactory instantiates a new copy of the
            // pointer prefab resource and returns its UIPickUpTutorialPointer component.
            Container.BindFactory<UIPickUpTutorialPointer, UIPickUpTutorialPointerFactory>().FromComponentInNewPrefabResource(UIPickUpTutorialPointer);
        }

        private void InstallMonetization()
        {
            // NonLazy ensures the events component exists from startup, on its own new GameObject.
            Container
                .Bind<IronSourceEvents>()
                .FromNewComponentOnNewGameObject()
                .AsSingle()
                .NonLazy();
            
            // The GameObject is named with nameof, which gives the short class name, unlike the
            // ToString names used for analytics and coroutines.
            Container
                .Bind<IMonetizationManager>()
                .To<IronSourceMonetizationManager>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName(nameof(IronSourceMonetizationManager))
                .AsSingle()
                .NonLazy();

            // Bound under its own type and all its interfaces, and built at container start.
            Container
                .BindInterfacesAndSelfTo<AdViewsIncreaseSystem>()
                .AsSingle()
                .NonLazy();
        }

        private void InstallServices()
        {
            // Each service gets its own named GameObject and is created as soon as the container
            // starts.
            Container
                .Bind<IMRGSManager>()
                .To<MRGSManager>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("MRGSManager")
                .AsSingle()
                .NonLazy();
            
            Container
                .Bind<INotificationSystem>()
                .To<NotificationSystem>()
                .FromNewComponentOnNewGameObject()
                .WithGameObjectName("GameNotificationsManager")
                .AsSingle()
                .NonLazy();
        }
    }
}
