/*
 * Client-side mirror of the shrinking battle zone, driven by server events that arrive through
 * BRCallbacksClient static events while this component is enabled. Initialization sizes the zone
 * from the level, draws the full circle and creates the pointed-circle drawer. A waiting event
 * records the next circle, outlines it, starts the timer UI and the navigation line. A moving
 * event then makes Update animate the drawn zone from the old circle to the new one over the given
 * time. A reconnect event restores the current circle, and Terminate clears the drawers, UI events
 * and the analytics zone number.
 */
using System;
using Valdalia.Analytics;
using Valdalia.Networking;
using Valdalia.Settings;
using Valdalia.UI;
using Valdalia.UI.Settings;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class BRZoneManagerClient : MonoBehaviour
    {
        public event Action<float> OnActivateTimer;
        public event Action OnDeactivateTimer;
        public event Action<Vector3, float> OnDrawNavigationLine;
        public event Action OnStopDrawingNavigationLine;

        private const string Tag = nameof(BRZoneManagerClient);
        /// <summary>
        /// A target radius at or below this value counts as the final zone: the navigation line is
        /// hidden and the final-zone pushup is shown.
        /// </summary>
        private const float MinRadiusToCheckLastZone = 0.3f;

        [Header("Prefabs")]
        [SerializeField] private BRPointedZoneDrawer brPointedZoneDrawerPrefab;

        private BRZoneDrawer brZoneDrawer;
        private IPushupManager pushupManager;
        private PushupSettings pushupSettings;
        private BRPointedZoneDrawer brPointedZoneDrawer;
        private IAnalyticStatistics analyticStatistics;
        private PushupTextSettings pushupTextSettings;

        /// <summary>
        /// Update animates the zone only while this is ZoneMoving.
        /// </summary>
        private BRZoneState currentBRZoneState;
        private Vector2 oldCenter;
        private float oldRadius;
        private Vector2 newCenter;
        private float newRadius;
        /// <summary>
        /// Counts down during a move; needTime keeps the full duration so the elapsed fraction can
        /// be computed.
        /// </summary>
        private float timer;
        private float needTime;
        private int zoneNumber;

        [Inject]
        public void Construct(BRZoneDrawer brZoneDrawer, IPushupManager pushupManager, PushupSettings pushupSettings,
            IAnalyticStatistics analyticStatistics, PushupTextSettings pushupTextSettings)
        {
            this.brZoneDrawer = brZoneDrawer;
            this.pushupManager = pushupManager;
            this.pushupSettings = pushupSettings;
            this.analyticStatistics = analyticStatistics;
            this.pushupTextSettings = pushupTextSettings;
        }

        private void OnEnable()
        {
            BRCallbacksClient.OnServerInitializedBRZoneManager += BRClientCallbacks_OnServerInitializedBRZoneManager;
            BRCallbacksClient.OnServerSetMovingZoneState += BRClientCallbacks_OnServerSetMovingZoneState;
            BRCallbacksClient.OnServerSetWaitingForZoneMovingState +=
                BRClientCallbacks_OnServerSetWaitingForZoneMovingState;
            BRCallbacksClient.OnServerSetBRZoneForReconnectedPlayer +=
                BRCallbacksClient_OnServerSetBRZoneForReconnectedPlayer;
        }

        private void OnDisable()
        {
            BRCallbacksClient.OnServerInitializedBRZoneManager -= BRClientCallbacks_OnServerInitializedBRZoneManager;
            BRCallbacksClient.OnServerSetMovingZoneState -= BRClientCallbacks_OnServerSetMovingZoneState;
            BRCallbacksClient.OnServerSetWaitingForZoneMovingState -=
                BRClientCallbacks_OnServerSetWaitingForZoneMovingState;
            BRCallbacksClient.OnServerSetBRZoneForReconnectedPlayer -=
                BRCallbacksClient_OnServerSetBRZoneForReconnectedPlayer;
        }

        /// <summary>
        /// While waiting, the timer value is only passed to OnActivateTimer and is not counted down
        /// here.
        /// </summary>
        private void Update()
        {
            if (currentBRZoneState != BRZoneState.ZoneMoving)
            {
                return;
            }

            timer -= Time.deltaTime;

            StateZoneMoving();
        }

        /// <summary>
        /// Resetting zoneNumber and the analytics zone number means the next match starts counting
        /// from zero.
        /// </summary>
        public void Terminate()
        {
            brZoneDrawer.Terminate();

            OnDeactivateTimer?.Invoke();

            Destroy(brPointedZoneDrawer.IfNotNull()?.gameObject);

            SetBRZoneState(BRZoneState.None);

            OnStopDrawingNavigationLine?.Invoke();

            zoneNumber = 0;
            ResetBRZoneNumberForAnalytic();
        }

        private void InitializeManager(Vector2 zoneSize)
        {
            InitializeStartValues(zoneSize);

            InitializeDrawer(zoneSize);

            InstantiatePointedCircleDrawer();
        }

        /// <summary>
        /// The start circle is centred on the origin and sized to enclose the whole zone rectangle.
        /// </summary>
        private void InitializeStartValues(Vector2 zoneSize)
        {
            SetDefaultParams(Vector2.zero, CalculateInitialRadius(zoneSize));
        }

        private void SetDefaultParams(Vector2 defaultCenter, float defaultRadius)
        {
            oldCenter = defaultCenter;
            newCenter = oldCenter;
            oldRadius = defaultRadius;
            newRadius = oldRadius;
        }

        private void InstantiatePointedCircleDrawer()
        {
            if(brPointedZoneDrawerPrefab != null)
            {
                brPointedZoneDrawer = Instantiate(brPointedZoneDrawerPrefab, transform);
            }
            else
            {
                GameLogger.Error("BRZoneManagerClient: NullReferenceException brPointedZoneDrawerPrefab is null");
            }
        }

        private void InitializeDrawer(Vector2 zoneSize)
        {
            brZoneDrawer.InitializeZone(zoneSize);
            brZoneDrawer.DrawCurrentZone(oldCenter, oldRadius);
        }

        /// <summary>
        /// Half the rectangle's diagonal, the radius of the circle through its corners; a 100×100
        /// zone gives sqrt(20000)·0.5 ≈ 70.7.
        /// </summary>
        private float CalculateInitialRadius(Vector2 size)
        {
            return Mathf.Sqrt(Mathf.Pow(size.x, 2) + Mathf.Pow(size.y, 2)) * 0.5f;
        }

        /// <summary>
        /// The previous target must become the old circle before it is overwritten, so the next
        /// move starts where the last one ended.
        /// </summary>
        private void SetWaitingForZoneMovingState(Vector2 newCenter, float newRadius, float timeToStartMovingZone, int zoneNumber)
        {
            oldCenter = this.newCenter;
            oldRadius = this.newRadius;
            this.newCenter = newCenter;
            this.newRadius = newRadius;
            timer = timeToStartMovingZone;
            this.zoneNumber = zoneNumber;
            
            SetBRZoneNumberForAnalytic();
            
            OnActivateTimer?.Invoke(timer);

            brPointedZoneDrawer.DrawCircle(newCenter, newRadius);

            // The server sends radius 0 for its final zone, which falls under the 0.3 threshold.
            var isLastZone = newRadius <= MinRadiusToCheckLastZone;
            if (!isLastZone)
            {
                OnDrawNavigationLine?.Invoke(newCenter, newRadius);
            }
            else
            {
                OnStopDrawingNavigationLine?.Invoke();
            }

            if (isLastZone)
            {
                pushupManager.ShowPushup(pushupTextSettings.FinalZone, pushupSettings.ZoneColor);
            }

            SetBRZoneState(BRZoneState.WaitingForZoneMoving);
        }

        /// <summary>
        /// needTime is captured at the start of the move so the fraction in StateZoneMoving rises
        /// from 0 to 1.
        /// </summary>
        private void SetMovingZoneState(float timeOfMovingZone)
        {
            timer = timeOfMovingZone;
            needTime = timer;

            pushupManager.ShowPushup(pushupTextSettings.MovingZone, pushupSettings.ZoneColor);

            SetBRZoneState(BRZoneState.ZoneMoving);
        }

        /// <summary>
        /// Requesting the current state again does nothing; entering None also zeroes the timer.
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
                    timer = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// t is the elapsed fraction: with needTime 20 and timer 15, t = 0.25, so the drawn circle
        /// is a quarter of the way from the old circle to the new one. The clamp holds it at the
        /// final circle once time runs out.
        /// </summary>
        private void StateZoneMoving()
        {
            var t = Mathf.Clamp01((needTime - timer) / needTime);
            var currentCenter = Vector2.Lerp(oldCenter, newCenter, t);
            var currentRadius = Mathf.Lerp(oldRadius, newRadius, t);

            brZoneDrawer.DrawCurrentZone(currentCenter, currentRadius);

            // Promoting the target to the old circle and entering None stops Update from animating
            // until the next moving event.
            if(t >= 1)
            {
                oldCenter = newCenter;
                oldRadius = newRadius;

                SetBRZoneState(BRZoneState.None);
            }
        }

        /// <summary>
        /// Old and new are both set to the current circle, so the next waiting event shifts this
        /// circle into old and the move starts from where the server's zone is now.
        /// </summary>
        private void SetOldZoneParams(Vector2 oldCenter, float oldRadius)
        {
            SetDefaultParams(oldCenter, oldRadius);
            brZoneDrawer.DrawCurrentZone(oldCenter, oldRadius);
        }

        private void SetBRZoneNumberForAnalytic()
        {
            analyticStatistics.SetBRZoneNumber(zoneNumber);
        }
        
        private void ResetBRZoneNumberForAnalytic()
        {
            analyticStatistics.ResetBRZoneNumber();
        }
        
        //============ Callbacks ==============

        private void BRClientCallbacks_OnServerSetWaitingForZoneMovingState(BRSetWaitingForZoneMovingStateArgs args)
        {
            SetWaitingForZoneMovingState(args.NewCenter, args.NewRadius, args.TimeToStartMovingZone, args.ZoneNumber);
        }

        private void BRClientCallbacks_OnServerSetMovingZoneState(float timeOfMovingZone)
        {
            SetMovingZoneState(timeOfMovingZone);
        }

        private void BRClientCallbacks_OnServerInitializedBRZoneManager(Vector2 zoneSize)
        {
            InitializeManager(zoneSize);
        }

        private void BRCallbacksClient_OnServerSetBRZoneForReconnectedPlayer(Vector2 currentCenter, float currentRadius)
        {
            SetOldZoneParams(currentCenter, currentRadius);
        }
    }
}
