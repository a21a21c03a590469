/*
 * Wires the server side of the game into the Zenject container of the context this installer is
 * attached to. InstallBindings registers groups in turn: networking components, health checking,
 * the meta server, gameplay systems, NPC types, state factories with the state machine, and
 * finally the signal bus with its handler routes. Every service except the state factories is
 * bound AsSingle. Those marked NonLazy are built when the container starts, and the rest appear
 * only when first resolved. Gameplay events travel as signals on the bus, each routed to a method
 * on one of the singletons bound here, so one object such as BodyPusherServer can receive several
 * kinds of action.
 */
using Valdalia.Networking;
using Valdalia.Meta;
using Valdalia.Deployment;
using Valdalia.NPC;
using Toolset.StateMachine;
using Zenject;

namespace Valdalia
{
	public class GameInstallerServer : MonoInstaller
	{
		private const string AStarPath = "AStar/AStar";

		/// <summary>
		/// Zenject calls this during install, and it only registers bindings. Objects are created
		/// after installation, so the group order does not limit which service may depend on which.
		/// </summary>
		public override void InstallBindings()
		{
			InstallNetworking();
			InstallDeployment();
			InstallMeta();
			InstallObjects();
			InstallNPC();
			InstallState();
			InstallSignals();
		}

		/// <summary>
		/// Each of these three is a component created on its own new GameObject with the given
		/// name, so it lives in the scene and gets Unity callbacks. NetworkCallbacks is NonLazy and
		/// exists from startup, while the launcher and the connection handler are made only when
		/// something first resolves their interfaces.
		/// </summary>
		private void InstallNetworking()
		{
			Container
				.Bind<INetworkCallbacks>()
				.To<NetworkCallbacks>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("NetworkCallbacks")
				.AsSingle()
				.NonLazy();

			Container
				.Bind<INetworkLauncherServer>()
				.To<NetworkLauncherServer>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("NetworkLauncher")
				.AsSingle();

            Container
				.Bind<IPlayerConnectionHandlerServer>()
				.To<PlayerConnectionHandlerServer>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("ServerCallbacks")
				.AsSingle();

        }

		/// <summary>
		/// HealthChecker is bound under all its interfaces and its own type, so any Zenject
		/// lifecycle interfaces it implements, such as IInitializable or ITickable, are driven by
		/// the container. The request handler is NonLazy, so it is built at startup even if no
		/// consumer asks for it.
		/// </summary>
		private void InstallDeployment()
		{
			Container
				.BindInterfacesAndSelfTo<HealthChecker>()
				.AsSingle();

			Container
				.Bind<IHealthRequestHandler>()
				.To<HealthRequestHandler>()
				.AsSingle()
				.NonLazy();
		}

		private void InstallMeta()
		{
			Container
				.Bind<IMetaServer>()
				.To<MetaServer>()
				.AsSingle();
		}

		private void InstallObjects()
		{
			// The GameObject is named after the type's full name, as returned by Type.ToString,
			// including its namespace.
			Container
				.Bind<CoroutineHandler>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName(typeof(CoroutineHandler).ToString())
				.AsSingle();

			// Plain classes bound without FromNewComponentOnNewGameObject are constructed by the
			// container instead of being attached to GameObjects.
			Container
				.Bind<IPlayerFactoryServer>()
				.To<PlayerFactoryServer>()
				.AsSingle();

			Container
				.Bind<IObjectFactory>()
				.To<ObjectFactory>()
				.AsSingle();

			// Shared player registry; the connect and disconnect signal routes in InstallSignals
			// call into this same instance.
			Container
				.Bind<PlayersContainer>()
				.AsSingle();

			Container
				.Bind<BodyFactory>()
				.AsSingle();

			Container
				.Bind<StartUpItemDistributor>()
                .AsSingle();

			// ManagerAOI and LevelManager are components on their own named GameObjects, created
			// at startup because of NonLazy.
			Container
				.Bind<ManagerAOI>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("ManagerAOI")
				.AsSingle()
				.NonLazy();

			Container
				.Bind<LevelManager>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("LevelManager")
				.AsSingle()
				.NonLazy();

			// With BindInterfacesAndSelfTo and AsSingle, the interface bindings and the concrete
			// binding share one instance. The concrete binding is also what the effect signal
			// routes below resolve through FromResolve.
			Container
				.BindInterfacesAndSelfTo<PlayerEffectBuilder>()
				.AsSingle();

			Container
				.Bind<LevelObjectSpawner>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("LevelObjectSpawner")
				.AsSingle()
				.NonLazy();

			Container
				.BindInterfacesAndSelfTo<FoodGenerator>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<BRZoneManagerServer>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<BodyMassCollector>()
				.AsSingle();

			Container
				.Bind<EffectsSpawnerServer>()
				.AsSingle();

			Container
				.Bind<BodyMoverPlayer>()
				.AsSingle();

			// NonLazy makes the mover system exist from startup, and any lifecycle interfaces it
			// implements are registered along with its own type.
			Container.
				BindInterfacesAndSelfTo<BodyMoverPlayerSystem>()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<ISpecialAbilityApplier>()
				.To<SpecialAbilityApplier>()
				.AsSingle();

			Container
				.Bind<FoodEater>()
				.AsSingle();

			Container
				.Bind<PlayerEater>()
				.AsSingle();

			Container
				.Bind<IBodyDestroyer>()
				.To<BodyDestroyer>()
				.AsSingle();

			Container
				.Bind<PlayerEffectApplierServer>()
				.AsSingle();

			Container
				.Bind<PlayerCollisionHandlerServer>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("PlayerCollisionHandlerServer")
				.AsSingle()
				.NonLazy();

			Container
				.BindInterfacesAndSelfTo<DropSpawnerServer>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<DropOpenerServer>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<PlayerInventoryServer>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<BodySplitterServer>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<LeaderboardServer>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<BeatOutMassSystem>()
				.AsSingle();

			// BodyPusherServer, BodyMergerServer and PlayerTrapBuilder are built at startup, and
			// each also receives action signals routed in InstallSignals.
			Container
				.Bind<BodyPusherServer>()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<BodyMergerServer>()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<PlayerTrapBuilder>()
				.AsSingle()
				.NonLazy();

			// Created at startup on its own GameObject; PlayerGameOverSignal is routed to this
			// instance.
			Container
				.Bind<BRManager>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("BRManager")
				.AsSingle()
				.NonLazy();

			Container
				.Bind<BRMatchLauncher>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName("BRMatchLauncher")
				.AsSingle()
				.NonLazy();

			// One shared component named by its full type name, created lazily; BodyAttachedSignal
			// is also routed to it.
			Container
				.Bind<BRZoneCell>()
				.FromNewComponentOnNewGameObject()
				.WithGameObjectName(typeof(BRZoneCell).ToString())
				.AsSingle();

			Container.
				BindInterfacesAndSelfTo<BRStagesHandlerServer>()
				.AsSingle();

			Container.
				Bind<PlayerBodyCollisionSwitcher>()
				.AsSingle()
				.NonLazy();

			Container
				.BindInterfacesAndSelfTo<PlayerBulletControllerServer>()
				.AsSingle();

			Container
				.Bind<BodyGunServer>()
			    .AsSingle();

			Container
				.Bind<BulletFactory>()
				.AsSingle();

			Container
				.Bind<PlayerPieceBodyFactory>()
				.AsSingle();

			Container
				.Bind<IGameStatistics>()
				.To<GameStatistics>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<BRImitationPlayerIncreaser>()
				.AsSingle();

			Container
				.Bind<PlayerBodiesIgnorCollisionSystem>()
				.AsSingle()
				.NonLazy();

			Container
				.Bind<IPlayerPOISwitcher>()
				.To<PlayerPOISwitcher>()
				.AsSingle();

			Container
				.Bind<IBuildVersionCheckerServer>()
				.To<BuildVersionCheckerServer>()
				.AsSingle();

			Container
				.Bind<IIdleSystemServer>()
				.To<IdleSystemServer>()
				.AsSingle();
			
			Container
				.Bind<ISessionGameCounterServer>()
				.To<SessionGameCounterServer>()
				.AsSingle();

			// BindInterfacesTo registers MergeTimerSystem only under its interfaces, so it cannot
			// be injected by its class type. NonLazy builds it at startup.
			Container
				.BindInterfacesTo<MergeTimerSystem>()
				.AsSingle()
				.NonLazy();
			
			Container
				.Bind<PlayerDamageSignalizationSystemServer>()
				.AsSingle()
				.NonLazy();

			// The exit system is a component on its own GameObject that is reached only through
			// IExitGameSystemServer and is created on first resolve.
			Container
				.Bind<IExitGameSystemServer>()
				.To<ExitGameSystemServer>()
				.FromNewComponentOnNewGameObject()
                .WithGameObjectName("ExitGameSystemServer")
				.AsSingle();
        }

		private void InstallNPC()
		{
			Container
				.BindInterfacesAndSelfTo<NPCFactory>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<NPCManager>()
				.AsSingle();

			Container
				.BindInterfacesAndSelfTo<NpcContainer>()
				.AsSingle();
		}

		/// <summary>
		/// Each BindFactory registers BaseState&lt;T&gt;.Factory, so whoever holds that factory
		/// gets a new T with injected dependencies on every Create call. Unlike the services above,
		/// states are not singletons.
		/// </summary>
		private void InstallState()
		{
			Container.BindFactory<ConnectionStateServer, BaseState<ConnectionStateServer>.Factory>();
			Container.BindFactory<BRLobbyStateServer, BaseState<BRLobbyStateServer>.Factory>();
			Container.BindFactory<GameStateServer, BaseState<GameStateServer>.Factory>(); 
			Container.BindFactory<GameDisconnectionStateServer, BaseState<GameDisconnectionStateServer>.Factory>();
			Container.BindFactory<IdleGameStateServer, BaseState<IdleGameStateServer>.Factory>();
			Container.BindFactory<GameRestartStateServer, BaseState<GameRestartStateServer>.Factory>();
			Container.BindFactory<WaitingForShutdownStateServer, BaseState<WaitingForShutdownStateServer>.Factory>();

			// The state map and the state machine are single shared instances reached only through
			// their interfaces.
			Container
				.Bind<IStateMap>()
				.To<StateMapServer>()
				.AsSingle();

			Container
				.Bind<IStateMachine>()
				.To<StateMachine>()
				.AsSingle();
		}

		private void InstallSignals()
		{
			// Adds the SignalBus bindings that every declaration and route below relies on.
			SignalBusInstaller.Install(Container);

			// NonLazy, so it is constructed when the container starts.
			Container
				.Bind<SignalBusGarage>()
				.AsSingle()
				.NonLazy();
			
			// Each signal type is declared once and then routed with BindSignal. ToMethod picks
			// the handler method, and FromResolve makes the bus call it on the singleton the
			// container holds for that class, which is why every handler class is bound to its
			// concrete type above.
			Container.DeclareSignal<PlayerConnectedSignal>();
			Container.BindSignal<PlayerConnectedSignal>().ToMethod<PlayersContainer>(
				x => x.AddPlayer).FromResolve();

			Container.DeclareSignal<PlayerDisconnectedSignal>();
			Container.BindSignal<PlayerDisconnectedSignal>().ToMethod<PlayersContainer>(
				x => x.RemovePlayer).FromResolve();

			// A second route for an already declared signal: a disconnect both removes the player
			// from PlayersContainer and removes its AOI entry in ManagerAOI.
			Container.BindSignal<PlayerDisconnectedSignal>().ToMethod<ManagerAOI>(
				x => x.RemoveAOI).FromResolve();

			Container.DeclareSignal<BodyAttachedSignal>();
			// BodyAttachedSignal fans out to four handlers, so collision callbacks, collision
			// switching, the zone check and effect application all react to a newly attached body.
			Container.BindSignal<BodyAttachedSignal>().ToMethod<PlayerCollisionHandlerServer>(
				x => x.AddCallbackToBody).FromResolve();

			Container.BindSignal<BodyAttachedSignal>().ToMethod<PlayerBodyCollisionSwitcher>(
				x => x.AddBody).FromResolve();

			Container.BindSignal<BodyAttachedSignal>().ToMethod<BRZoneCell>(
				x => x.CheckPlayerBodyInZone).FromResolve();

			Container.BindSignal<BodyAttachedSignal>().ToMethod<PlayerEffectApplierServer>(
				x => x.ApplyEffect).FromResolve();

			Container.DeclareSignal<MergeActionSignal>();
			Container.BindSignal<MergeActionSignal>().ToMethod<BodyMergerServer>(
				x => x.MergeBody).FromResolve();

			Container.DeclareSignal<PushActionSignal>();
			Container.BindSignal<PushActionSignal>().ToMethod<BodyPusherServer>(
				x => x.PushPlayerBodies).FromResolve();

			Container.DeclareSignal<SplitActionSignal>();
			Container.BindSignal<SplitActionSignal>().ToMethod<BodySplitterServer>(
				x => x.SplitBody).FromResolve();

			// BodyPusherServer now handles three action signals: plain push, directional push and,
			// below, the shock wave.
			Container.DeclareSignal<PushDirectionActionSignal>();
			Container.BindSignal<PushDirectionActionSignal>().ToMethod<BodyPusherServer>(
				x => x.PushDirectionPlayerBody).FromResolve();

			// Detaching a body only updates the collision switcher, the counterpart of its AddBody
			// route above.
			Container.DeclareSignal<BodyDetachedSignal>();
			Container.BindSignal<BodyDetachedSignal>().ToMethod<PlayerBodyCollisionSwitcher>(
				x => x.RemoveBody).FromResolve();

			Container.DeclareSignal<ShockWaveActionSignal>();
			Container.BindSignal<ShockWaveActionSignal>().ToMethod<BodyPusherServer>(
				x => x.PushBodiesByShockWave).FromResolve();

			// The start and stop signals act on the same BeatOutMassSystem, which also takes
			// bullet damage through BeatOutMassActionSignal further down.
			Container.DeclareSignal<StartLangolierSignal>();
			Container.BindSignal<StartLangolierSignal>().ToMethod<BeatOutMassSystem>(
				x => x.ApplyLangolierDamage).FromResolve();

			Container.DeclareSignal<StopLangolierSignal>();
			Container.BindSignal<StopLangolierSignal>().ToMethod<BeatOutMassSystem>(
				x => x.StopLangolierDamage).FromResolve();

			Container.DeclareSignal<TrapSignal>();
			Container.BindSignal<TrapSignal>().ToMethod<PlayerTrapBuilder>(
				x => x.CreateTrap).FromResolve();

			Container.DeclareSignal<ApplyEffectSignalBase>();
			Container.BindSignal<ApplyEffectSignalBase>().ToMethod<PlayerEffectBuilder>(
				x => x.CreateEffect).FromResolve();

			Container.DeclareSignal<UseEffectSignal>();
			Container.BindSignal<UseEffectSignal>().ToMethod<PlayerEffectBuilder>(
				x => x.UseEffect).FromResolve();

			Container.DeclareSignal<StopEffectSignal>();
			Container.BindSignal<StopEffectSignal>().ToMethod<PlayerEffectBuilder>(
				x => x.StopEffect).FromResolve();

			Container.DeclareSignal<ApplyBulletItemSignal>();
			Container.BindSignal<ApplyBulletItemSignal>().ToMethod<PlayerBulletControllerServer>(
				x => x.ChangeBullet).FromResolve();
			
			Container.DeclareSignal<UseBulletSignal>();
			Container.BindSignal<UseBulletSignal>().ToMethod<PlayerBulletControllerServer>(
				x => x.FireBullet).FromResolve();

			// Both food-eating signals land on the one FoodEater singleton, while even eating of
			// player bodies is routed to PlayerEater.
			Container.DeclareSignal<EatBulletSignal>();
			Container.BindSignal<EatBulletSignal>().ToMethod<FoodEater>(
				x => x.Eat).FromResolve();
			
			Container.DeclareSignal<EatFoodEvenlySignal>();
			Container.BindSignal<EatFoodEvenlySignal>().ToMethod<FoodEater>(
				x => x.EatEvenly).FromResolve();

			Container.DeclareSignal<EatPlayerBodyEvenlySignal>();
			Container.BindSignal<EatPlayerBodyEvenlySignal>().ToMethod<PlayerEater>(
				x => x.EatEvenly).FromResolve();

			Container.DeclareSignal<PlayerGameOverSignal>();
			Container.BindSignal<PlayerGameOverSignal>().ToMethod<BRManager>(
				x => x.KillPlayer).FromResolve();

			Container.DeclareSignal<BeatOutMassActionSignal>();
			Container.BindSignal<BeatOutMassActionSignal>().ToMethod<BeatOutMassSystem>(
				x => x.ApplyBulletDamage).FromResolve();

			// The three damage signalization signals share one handler object: a single hit, then
			// the start and the stop of continuous signalization.
			Container.DeclareSignal<ApplySingleDamageSignalizationSignal>();
			Container.BindSignal<ApplySingleDamageSignalizationSignal>().ToMethod<PlayerDamageSignalizationSystemServer>(
				x => x.ApplySingleDamage).FromResolve();

			Container.DeclareSignal<StartDamageSignalizationSignal>();
			Container.BindSignal<StartDamageSignalizationSignal>().ToMethod<PlayerDamageSignalizationSystemServer>(
				x => x.StartDamage).FromResolve();

			Container.DeclareSignal<StopDamageSignalizationSignal>();
            Container.BindSignal<StopDamageSignalizationSignal>().ToMethod<PlayerDamageSignalizationSystemServer>(
				x => x.StopDamage).FromResolve();
		}
	}
}
