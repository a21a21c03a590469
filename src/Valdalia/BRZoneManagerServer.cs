/*
 * Authoritative server zone, run as a state machine that Zenject ticks every frame once Initialize
 * has run. Initialize sizes the zone from the level, enables the zone cell's collider around the
 * start circle, creates the damage dealer, listens for reconnects, broadcasts the zone size and
 * enters WaitingForFirstZone. When a wait ends, WaitingForZoneMoving picks and broadcasts the next
 * circle; ZoneMoving then interpolates the collider and the spawn area toward it and returns to
 * WaitingForZoneMoving, until the radius reaches about zero and the machine rests in None.
 * Reconnecting players get a targeted replay of these events, and Terminate undoes Initialize.
 */
using System;
using Valdalia.Networking;
using Valdalia.Settings;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class BRZoneManagerServer : ITickable
    {
        private const string Tag = "BRZoneManager";

        private readonly LevelSettings levelSettings;
        private readonly BRZoneSettings bRZoneSettings;
        private readonly PlayerSettings playerSettings;
        /// <summary>
        /// Created in Initialize and disposed in Terminate. It is updated on every tick, even in
        /// None, so zone damage continues after the zone stops.
        /// </summary>
        private BRDamageDealer brDamageDealer;
        private readonly BRZoneCell brZoneCell;
        private readonly BRStagesHandlerServer gameStagesServer;
        private readonly IBodyDestroyer bodyDestroyer;
        private readonly IPlayerConnectionHandlerServer playerConnectionHandlerServer;
        private readonly SignalBus signalBus;
        private BRZoneState currentBRZoneState;

        private Vector2 zoneSize;
        private float timer;
        private float needTime;
        private Vector2 oldCenter;
        private float oldRadius;
        private Vector2 newCenter;
        private float newRadius;
        /// <summary>
        /// Ordinal of the latest target circle, 1 for the first; it is reset to 0 when the state
        /// becomes None.
        /// </summary>
        private int numberOfZone;
        private bool isInitialized;
        private readonly PlayersContainer playersContainer;
        private readonly IGameStatistics gameStatistics;
        
        public Vector2 NewCenter => newCenter;
        public Vector2 OldCenter => oldCenter;
        /// <summary>
        /// Read from the zone cell rather than the fields, so during a move these give the
        /// interpolated circle.
        /// </summary>
        public Vector3 CurrentCenter => brZoneCell.CachedTransform.position;
        public float NewRadius => newRadius;
        public float OldRadius => oldRadius;
        public float CurrentRadius => brZoneCell.Collider.radius;
        public BRZoneState CurrentBRZoneState => currentBRZoneState;

        public BRZoneManagerServer(BRZoneSettings bRZoneSettings, LevelSettings levelSettings, PlayerSettings playerSettings, BRZoneCell brZoneCell, 
            BRStagesHandlerServer gameStagesServer, IBodyDestroyer bodyDestroyer, IPlayerConnectionHandlerServer playerConnectionHandlerServer, 
            SignalBus signalBus, PlayersContainer playersContainer, IGameStatistics gameStatistics)
        {
            this.bRZoneSettings = bRZoneSettings;
            this.levelSettings = levelSettings;
            this.playerSettings = playerSettings;
            this.brZoneCell = brZoneCell;
            this.gameStagesServer = gameStagesServer;
            this.bodyDestroyer = bodyDestroyer;
            this.playerConnectionHandlerServer = playerConnectionHandlerServer;
            this.signalBus = signalBus;
            this.playersContainer = playersContainer;
            this.gameStatistics = gameStatistics;

            // The collider starts disabled and the transform reset, so the zone has no effect
            // until Initialize.
            SetupBRZoneCell();
        }

        public void Tick()
        {
            if (!isInitialized)
            {
                return;
            }
            
            var dt = Time.deltaTime;
            
            // Runs before the None check so damage is still dealt after the zone has finished.
            brDamageDealer?.Update(dt);
            
            if (currentBRZoneState == BRZoneState.None)
            {
                return;
            }

            // One countdown serves every active state: the waiting states compare it with zero,
            // and ZoneMoving uses it for interpolation.
            timer -= dt;

            switch (currentBRZoneState)
            {
                case BRZoneState.WaitingForFirstZone:
                {
                    WaitingState(BRZoneState.WaitingForFirstZone);
                    break;
                }
                case BRZoneState.WaitingForZoneMoving:
                {
                    WaitingState(BRZoneState.WaitingForZoneMoving);
                    break;
                }
                case BRZoneState.ZoneMoving:
                {
                    StateZoneMoving();
                    break;
                }
            }
        }

        public void Initialize()
        {
            isInitialized = true;
            
            zoneSize = new Vector2(levelSettings.LevelSideSize, levelSettings.LevelSideSize);

            // The start values must be set before InitializeZoneCell, which sizes the collider
            // from oldCenter and oldRadius. The state change comes last because it sets FirstTimer
            // and stage 0.
            InitializeStartValues(zoneSize);
            InitializeZoneCell();
            InitializeDamageDealer(brZoneCell);
            SubscribeOnPlayerConnectionHandlerServerEvents();

            CreateInitializeBRZoneManagerEvent(zoneSize);

            SetBRZoneState(BRZoneState.WaitingForFirstZone);
        }

        public void Terminate()
        {
            isInitialized = false;
            
            zoneSize = Vector2.zero;
            
            UnsubscribeFromPlayerConnectionHandlerServerEvents();
            DestroyZoneCell();
            DestroyDamageDealer();
            // Entering None zeroes numberOfZone and the timer for the next match.
            SetBRZoneState(BRZoneState.None);
            levelSettings.ResetSpawnArea();
        }

        /// <summary>
        /// Only the old circle is set here; the first TurnOnNewZone measures from half the level
        /// side instead of from oldRadius.
        /// </summary>
        private void InitializeStartValues(Vector2 zoneSize)
        {
            oldCenter = Vector2.zero;
            oldRadius = CalculateInitialRadius(zoneSize);
        }

        private void SetupBRZoneCell()
        {
            brZoneCell.EnableCollider(false);
            var cashedTransfrom = brZoneCell.transform;
            cashedTransfrom.localPosition = Vector3.zero;
            cashedTransfrom.localScale = Vector3.one;
        }

        private void InitializeZoneCell()
        {
            brZoneCell.EnableCollider(true);
            brZoneCell.UpdateZoneCell(oldCenter, oldRadius);
        }
        
        private void DestroyZoneCell()
        {
            brZoneCell.IfNotNull()?.EnableCollider(false);
        }

        private void InitializeDamageDealer(BRZoneCell brZoneCell)
        {
            brDamageDealer = new BRDamageDealer(playerSettings, bRZoneSettings, brZoneCell, bodyDestroyer, signalBus, playersContainer, gameStatistics);
        }

        private void DestroyDamageDealer()
        {
            brDamageDealer?.Dispose();
            brDamageDealer = null;
        }

        private void SubscribeOnPlayerConnectionHandlerServerEvents()
        {
            playerConnectionHandlerServer.OnPlayerReconnected += PlayerConnectionHandlerServer_OnPlayerReconnected;
        }

        private void UnsubscribeFromPlayerConnectionHandlerServerEvents()
        {
            playerConnectionHandlerServer.OnPlayerReconnected -= PlayerConnectionHandlerServer_OnPlayerReconnected;
        }

        // ======================== Create Events ========================

        private void CreateInitializeBRZoneManagerEvent(Vector2 zoneSize, BoltConnection connection = null)
        {
            var delayToCreateEvents = connection == null
                ? OnServerInitializedBRZoneManager.Create()
                : OnServerInitializedBRZoneManager.Create(connection);
            
            delayToCreateEvents.ZoneSize = zoneSize;

            delayToCreateEvents.Send();
        }
        
        private void CreateServerSetWaitingForZoneMovingStateEvent(Vector2 newCenter, float newRadius, float timeToStartMovingZone, int zoneNumber, BoltConnection connection = null)
        {
            var delayToCreateEvents = connection == null
                ? OnServerSetWaitingForZoneMovingState.Create()
                : OnServerSetWaitingForZoneMovingState.Create(connection);

            delayToCreateEvents.NewCenter = newCenter;
            delayToCreateEvents.NewRadius = newRadius;
            delayToCreateEvents.TimeToStartMovingZone = timeToStartMovingZone;
            delayToCreateEvents.ZoneNumber = zoneNumber;

            delayToCreateEvents.Send();
        }

        private void CreateServerSetBRZoneForReconnectedPlayerEvent(BoltConnection connection)
        {
            var delayToCreateEvents = OnServerSetBRZoneForReconnectedPlayer.Create(connection);
            delayToCreateEvents.CurrentCenter = brZoneCell.Center;
            delayToCreateEvents.CurrentRadius = brZoneCell.Radius;

            delayToCreateEvents.Send();
        }

        private void CreateServerSetMovingZoneStateEvent(float timeBeforeZoneMoving, BoltConnection connection = null)
        {
            var delayToCreateEvents = connection == null
                ? OnServerSetMovingZoneState.Create()
                : OnServerSetMovingZoneState.Create(connection);
            
            delayToCreateEvents.TimeOfMovingZone = timeBeforeZoneMoving;

            delayToCreateEvents.Send();
        }

        /// <summary>
        /// Same circumradius as the client: half the diagonal, so the start circle encloses the
        /// square level.
        /// </summary>
        private float CalculateInitialRadius(Vector2 size)
        {
            return Mathf.Sqrt(Mathf.Pow(size.x, 2) + Mathf.Pow(size.y, 2)) * 0.5f;
        }    

        /// <summary>
        /// Entering a state performs its setup; requesting the current state again is ignored.
        /// </summary>
        private void SetBRZoneState(BRZoneState state)
        {
            if (currentBRZoneState == state)
            {
                return;
            }
            
            currentBRZoneState = state;
            
            switch (state)
            {
                case BRZoneState.None:
                {
                    numberOfZone = 0;
                    timer = 0;
                    break;
                }
                case BRZoneState.WaitingForFirstZone:
                {
                    timer = bRZoneSettings.FirstTimer;
                    gameStagesServer.SetStages(0);
                    break;
                }
                case BRZoneState.WaitingForZoneMoving:
                {
                    var zoneReductioCount = bRZoneSettings.ZoneReductionCount;
                    // A ZoneReductionCount of 0 means no last zone. With 3, the fourth entry sees
                    // numberOfZone 3, so the first three targets shrink by ratio and the fourth
                    // closes to radius 0.
                    var isLastZone = zoneReductioCount != 0 && zoneReductioCount == numberOfZone;
                    TurnOnNewZone(isLastZone);

                    timer = !isLastZone
                        ? bRZoneSettings.TimeBeforeZoneStartMoving
                        : bRZoneSettings.TimeBeforeLastZone;

                    // Broadcast after TurnOnNewZone, so clients receive the new circle and the
                    // already incremented zone number.
                    CreateServerSetWaitingForZoneMovingStateEvent( newCenter, newRadius, timer, numberOfZone);
                    break;
                }
                case BRZoneState.ZoneMoving:
                {
                    // The stage rises at the start of each move; after SetStages(0) in the first
                    // wait, the first move switches to stage 1.
                    gameStagesServer.IncreaseStage();
                    
                    timer = bRZoneSettings.TimeOfZoneMoving;
                    needTime = timer;
                
                    CreateServerSetMovingZoneStateEvent(timer);
                    break;
                }
            }
        }
        
        /// <summary>
        /// With LevelSideSize 100 and ratios [80, 60], zone 1 gets 50·0.8 = 40 and zone 2 gets
        /// 40·0.6 = 24. Later zones reuse the last ratio, and an empty array keeps the radius
        /// unchanged.
        /// </summary>
        private void TurnOnNewZone(bool isLastZone)
        {
            numberOfZone++;
            var ratioPercent = 1f;
            if (!isLastZone)
            {
                var startRadius = numberOfZone == 1
                    ? levelSettings.LevelSideSize * 0.5f
                    : oldRadius;

                var ratioLength = bRZoneSettings.ZoneRadiusRatiosInPercents.Length;
                if (ratioLength > 0)
                {
                    // Clamps the index to the last ratio once the zone count outgrows the array.
                    var index = ratioLength > (numberOfZone - 1) ? (numberOfZone - 1) : (ratioLength - 1);
                    ratioPercent = bRZoneSettings.ZoneRadiusRatiosInPercents[index] * 0.01f;
                }

                newRadius = startRadius * ratioPercent;
            }
            else
            {
                newRadius = 0;
            }
            
            var isFirstZone = numberOfZone == 1;
            newCenter = CalculateCenterOfNewZone(newRadius, isFirstZone);
            // Players spawn in the previous area: the whole level for the first zone, otherwise
            // the square inscribed in the old circle.
            var prevSpawnSideSize = isFirstZone ? levelSettings.LevelSideSize : CalculateSpawnZoneSideSize(oldRadius);
            levelSettings.SetSpawnArea(oldCenter, prevSpawnSideSize);
        }

        /// <summary>
        /// The centre lies within (containing radius − newRadius) of the old centre, so the new
        /// circle fits inside the old one. With oldRadius 40 and newRadius 24 it is at most 16
        /// away; a last zone of radius 0 can land anywhere inside.
        /// </summary>
        private Vector2 CalculateCenterOfNewZone(float newRadius, bool isFirstZone)
        {
            var maxRadiusOfSpawnCenter = (isFirstZone ? levelSettings.LevelSideSize * 0.5f : oldRadius) - newRadius;
            var rndPoint = UnityEngine.Random.insideUnitCircle * maxRadiusOfSpawnCenter;
            return oldCenter + rndPoint;
        }
        
        /// <summary>
        /// Side of the square inscribed in a circle of radius R, which equals R·√2; R = 24 gives
        /// about 33.9.
        /// </summary>
        private float CalculateSpawnZoneSideSize(float radius)
        {
            return 2f * radius * Mathf.Sin(Mathf.PI / 4f); // 2 * R * sin (PI / 4)
        }

        /// <summary>
        /// Moves the real collider and the spawn area every tick, so damage and spawning follow the
        /// shrinking circle.
        /// </summary>
        private void StateZoneMoving()
        {
            var t = Mathf.Clamp01((needTime - timer) / needTime);
            var currentCenter = Vector2.Lerp(oldCenter, newCenter, t);
            var currentRadius = Mathf.Lerp(oldRadius, newRadius, t);

            brZoneCell.UpdateZoneCell(currentCenter, currentRadius);

            var currentSpawnSideSize = CalculateSpawnZoneSideSize(currentRadius); 
            levelSettings.SetSpawnArea(currentCenter, currentSpawnSideSize);

            // At about zero radius the zone stops for good and its collider is disabled.
            if (currentRadius <= 0.01f)
            {
                SetBRZoneState(BRZoneState.None);
                DestroyZoneCell();
            }
            else if(t >= 1)
            {
                oldCenter = newCenter;
                oldRadius = newRadius;

                SetBRZoneState(BRZoneState.WaitingForZoneMoving);
            }
        }

        /// <summary>
        /// Any overshoot below zero is discarded because the next state sets a fresh timer. A state
        /// other than the two waits would lead to None.
        /// </summary>
        private void WaitingState(BRZoneState state)
        {
            if (timer <= 0)
            {
                var nextState = BRZoneState.None;

                switch (state)
                {
                    case BRZoneState.WaitingForFirstZone:
                    {
                        nextState = BRZoneState.WaitingForZoneMoving;
                        break;
                    }
                    case BRZoneState.WaitingForZoneMoving:
                    {
                        nextState = BRZoneState.ZoneMoving;
                        break;
                    }
                }

                SetBRZoneState(nextState);
            }
        }

        /// <summary>
        /// Order matters on the client: the init event builds the drawers, then the current circle
        /// is restored, then the pending target is sent with the remaining time. If the zone is
        /// moving, the moving event follows. Since the client treats that remaining time as the
        /// full duration, its circle moves from the present circle to the target over the time
        /// left.
        /// </summary>
        private void SendEventsToReconnectedPlayer(BoltConnection connection)
        {
            CreateInitializeBRZoneManagerEvent(zoneSize, connection);
            CreateServerSetBRZoneForReconnectedPlayerEvent(connection);

            if (currentBRZoneState != BRZoneState.WaitingForFirstZone)
            {
                CreateServerSetWaitingForZoneMovingStateEvent(NewCenter, NewRadius, timer, numberOfZone, connection);

                if (currentBRZoneState == BRZoneState.ZoneMoving)
                {
                    CreateServerSetMovingZoneStateEvent(timer, connection);
                }
            }
        }

        /// <summary>
        /// Null connections are ignored.
        /// </summary>
        private void PlayerConnectionHandlerServer_OnPlayerReconnected(BoltConnection connection)
        {
            if (connection != null)
            {
                SendEventsToReconnectedPlayer(connection);
            }
        }
    }
}
