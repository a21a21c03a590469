/*
 * A networked player body that tracks its own size, mass and single-life timer and drives the
 * client visuals. On attach it reads the owner id from the Bolt token. The owning peer gets a
 * ScaledBody whose size is authoritative and written into state.Size. Other peers get a plain Body
 * that follows state.Size through a callback and eases toward it with a bounce every FixedUpdate.
 * Every size change ends in UpdateBodySize, which resizes the trigger, publishes the size when
 * owned and sets the rigidbody mass from MassValue. An eaten body is destroyed at once. A killed
 * body sends OnBodyKilled so other peers detach and play a death animation, and the destroy runs
 * half a second later.
 */
using System;
using BehaviorDesigner.Runtime;
using UnityEngine;
using NaughtyAttributes;
using Zenject;

namespace Valdalia
{
    public class PlayerBody : Bolt.EntityEventListener<IPlayerBodyState>, IPlayerBody
    {
        private const string Tag = "PlayerBody";

        private const float MinBodyZRotation = -45;
        private const float MaxBodyZRotation = 45;
        /// <summary>
        /// Default only; Awake replaces it with the configured SmoothDampTime.
        /// </summary>
        private float smoothDampTime = 0.5f;



        [Header("Transforms")] [SerializeField]
        private BodySkin bodySkin;

        [SerializeField] private BodyUI bodyUI;
        [SerializeField] private PlayerPhysicalBody playerPhysicalBody;
        [SerializeField] private CircleCollider2D bodyTrigger;

        [Header("Transforms")] [SerializeField]
        private GameObject bodyGameObject;

        [SerializeField] private Transform vfxTransform;

        private Body body;

        private SignalBus signalBus;

        private BodyVfxPlayerClient bodyVFX;
        
        private LevelObjectData levelObjectData;

        private PlayerSettings playerSettings;
        private Transform cachedTransform;

        private Vector2 smoothDampPositionVelocity;

        /// <summary>
        /// On the owner it mirrors body.Size after each update. On other peers it is the target
        /// size the visible body eases toward.
        /// </summary>
        private float serverSize;

        private float smoothDampVelocity;

        /// <summary>
        /// Set in Awake to twice smoothDampTime. It is the span over which bouncyCurve is sampled
        /// after growth.
        /// </summary>
        private float lerpTimeBounceSizeToServerSize;

        /// <summary>
        /// Time since the target size last grew, reset to 0 in SetSize when the new size is larger.
        /// </summary>
        private float tempLerpTimeBounceToServerSize;

        private AnimationCurve bouncyFromNormalizedSizeCurve;
        private AnimationCurve bouncyCurve;

        /// <summary>
        /// Detached can be reached from Bolt, from OnEvent and from DisableBody. This flag makes
        /// its signal and OnBodyEaten fire only once.
        /// </summary>
        private bool isBodyDetached;

        private bool isLifetimeCounting;

        private PlayerBodyAnimation playerBodyAnimationClient;

        public event Action<IPlayerBody> OnBodyEaten;
        public event Action<IPlayerBody> OnBodySingleLifeTimeExpiredClient;
        
        public bool IsLocal { get; private set; }

        public bool IsAlive
        {
            get { return entity.isAttached; }
        }

        public bool IsSelfEatable { get; private set; }
        public int PlayerId { get; private set; }

        public float Radius
        {
            get { return serverSize * 0.5f; }
        }

        public float Size
        {
            get { return serverSize; }
        }

        public float Area
        {
            get { return MathfGeometry.CircleAreaFromRadius(Radius); }
        }

        public float MassValue
        {
            // Mass is the area of the radius divided by VisualGrowFactor. With size 4 and a factor
            // of 2, the radius is 2, the scaled radius is 1 and the mass is π.
            get { return MathfGeometry.CircleAreaFromRadius(Radius / PlayerConstants.VisualGrowFactor); }
        }

        public ObjectType Type
        {
            get { return ObjectType.PlayerBody; }
        }

        public Vector2 Position
        {
            get { return body.Position; }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        public BoltEntity Entity
        {
            get { return entity; }
        }

        public IPlayerPhysicalBody PhysicalBody
        {
            get { return playerPhysicalBody; }
        }

        IPhysicalBody IPhysicalObject.PhysicalBody
        {
            get { return playerPhysicalBody; }
        }

        public bool IsBodyReconnected
        {
            get { return state.IsBodyReconnected; }
        }

        public float LifeTime { get; private set; }

        [Inject]
        public void Construct(PlayerSettings playerSettings, SignalBus signalBus, LevelObjectData levelObjectData) {
            this.playerSettings = playerSettings;
            this.signalBus = signalBus;
            this.levelObjectData = levelObjectData;
        }

        /// <summary>
        /// Reads playerSettings, so it relies on Construct having injected them before Awake.
        /// </summary>
        private void Awake() {
            cachedTransform = transform;

            smoothDampTime = playerSettings.body.SmoothDampTime;
            lerpTimeBounceSizeToServerSize = smoothDampTime * 2f;
            bouncyCurve = playerSettings.body.bouncyCurve;
            bouncyFromNormalizedSizeCurve = playerSettings.body.bouncyFromNormalizedSizeCurve;
            serverSize = playerSettings.body.DefaultSize;
        }

        private void FixedUpdate() {
            SetSmoothDampedClientSize();
        }

        private void OnDestroy() {
            StopAllCoroutines();
        }

        public override void Attached() {
            var ownerData = (PlayerBodyToken)entity.attachToken;
            PlayerId = ownerData.UserId;

            // Binds the networked Transform property to this object's transform.
            state.SetTransforms(state.Transform, cachedTransform);
        
            // Only non-owners subscribe to size changes and get the animation component. The owner
            // instead computes size itself through ScaledBody.
            if (!entity.isOwner) {
                state.AddCallback("Size", UpdateSize);
                SetRandomRotation();

                body = bodyGameObject.AddComponent<Body>();
                playerBodyAnimationClient = bodyGameObject.AddComponent<PlayerBodyAnimation>();
            }
            else {
                body = bodyGameObject.AddComponent<ScaledBody>();
                ((ScaledBody)body).Setup();
            }

            // The controlling client also sets LifeTime and starts counting, but the countdown
            // only runs in SimulateOwner.
            if (entity.hasControl || entity.isOwner) {
                StartLifeTimeTimer();
            }

            // Fired after body exists so handlers such as BodiesHandlerClient can call Setup and
            // EnableVfx.
            signalBus.Fire(new BodyAttachedSignal(this));
        }

        public override void Detached() {
            if (!isBodyDetached) {
                isBodyDetached = true;

                signalBus.Fire(new BodyDetachedSignal(this));
                OnBodyEaten?.Invoke(this);
            }
        }

        public override void SimulateOwner() {
            base.SimulateOwner();

            if (isLifetimeCounting) {
                LifeTime -= BoltNetwork.FrameDeltaTime;

                // When the timer runs out, StopLifeTimeTimer raises the expiry event and sets
                // IsSelfEatable.
                if (LifeTime < 0) {
                    StopLifeTimeTimer();
                }
            }
        }

        /// <summary>
        /// Must run before EnableVfx, DisableVfx or SetVfxFadeActive, since it creates bodyVFX.
        /// </summary>
        public void Setup(IEffectsPool effectsPool, int skinId, string name, bool isLocal) {
            bodySkin.SetSkin(skinId);
            bodyUI.SetPlayerName(name);

            IsLocal = isLocal;

            bodyVFX = gameObject.AddComponent<BodyVfxPlayerClient>();
            bodyVFX.SetVfxContainer(vfxTransform);
            bodyVFX.SetEffectPool(effectsPool);
        }

        public void EnableVfx(VfxData vfxData) {
            bodyVFX.Play(vfxData.EffectLocalId, vfxData.CreationTime, IsLocal);
        }

        public void DisableVfx(int vfxLocalId, bool isInstant) {
            bodyVFX.Stop(vfxLocalId, isInstant);
        }

        public void SetSize(float size) {
            if (entity.isOwner) {
                body.SetSize(size);
            }
            else {
                // Only growth restarts the bounce timer; shrinking keeps the current bounce phase.
                if (serverSize < size) {
                    tempLerpTimeBounceToServerSize = 0f;
                }

                serverSize = size;
            }

            UpdateBodySize();
        }

        public void SetSizeArea(float area) {
            // Goes straight to body on every peer; only on the owner does UpdateBodySize then copy
            // it into state.Size.
            body.SetSizeArea(area);

            UpdateBodySize();
        }

        public void ChangeSizeArea(float deltaArea) {
            body.ChangeSizeArea(deltaArea);

            UpdateBodySize();
        }

        public void SetPosition(Vector2 position) {
            cachedTransform.position = position;
        }

        [Button("BeEaten")]
        public void BeEaten() {
            // Bodies whose entity is already detached are ignored.
            if (entity.isAttached) {
                BoltNetwork.Destroy(gameObject);
            }
        }

        public void BeKilled() {
            if (entity.isAttached) {
                // The kill event goes out first, then physics is disabled and Detached fires, and
                // the entity is destroyed 0.5 s later rather than at once.
                var evnt = OnBodyKilled.Create(entity);
                evnt.Send();
                DisableBody();
                this.StartTimer(0.5f, () => { BoltNetwork.Destroy(gameObject); });
            }
        }

        public void ReconnectBody() {
            if (entity.isOwner) {
                // The flag lives in networked state, so IsBodyReconnected reads it on every peer.
                state.IsBodyReconnected = true;
                PhysicalBody.EnableBodyCollider();
            }
        }

        public void DisconnectBody() {
            if (entity.isOwner) {
                PhysicalBody.DisableBodyCollider();
            }
        }

        public override void OnEvent(OnBodyKilled evnt) {
            // The server already detached in DisableBody; other peers detach here and play the
            // death animation.
            if (!BoltNetwork.IsServer) {
                Detached();
                StartDeathAnimation();
            }
        }

        public void SetVfxFadeActive(int effectLocalId, bool isActive, float fadedTime = 0) {
            bodyVFX.SetVfxFadeActive(effectLocalId, isActive, fadedTime);
        }

        public void SetActiveMassEqualityEffect(bool isActive)
        {
            // The animation component exists only on non-owner peers, so elsewhere this does
            // nothing.
            if (playerBodyAnimationClient != null)
            {
                playerBodyAnimationClient.SetActiveMassEqualityAnimation(isActive);
            }
        }

        public void ResetLifeTime() {
            // Stopping also runs the expiry actions, so the body becomes self-eatable right away.
            LifeTime = 0;
            StopLifeTimeTimer();
        }

        private void UpdateSize() {
            SetSize(state.Size);
        }

        private void UpdateSizeState() {
            if (entity.isOwner) {
                float calculatedSize = body.Size;
                serverSize = calculatedSize;
                state.Size = calculatedSize;
            }
        }

        private void SetSmoothDampedClientSize() {
            if (!entity.isOwner && !isBodyDetached) {
                // The visible radius divided by BouncyGrowingTreshold picks how strongly the
                // bounce applies at this size.
                var calculatedRadius = body.Radius / playerSettings.body.BouncyGrowingTreshold;
                var multiplierYAxis = bouncyFromNormalizedSizeCurve.Evaluate(calculatedRadius);

                // The variable now holds the fraction of the bounce window that has passed, not a
                // radius.
                calculatedRadius = tempLerpTimeBounceToServerSize / lerpTimeBounceSizeToServerSize;
                // With serverSize 2, a curve value of 1.1 and a multiplier of 1, the target
                // becomes 2 + 0.2 = 2.2, and SmoothDamp eases toward it.
                var serverSizeBounce = serverSize * (bouncyCurve.Evaluate(calculatedRadius) - 1);
                var calculatedSize = Mathf.SmoothDamp(body.Size, serverSize + (serverSizeBounce * multiplierYAxis),
                    ref smoothDampVelocity,
                    smoothDampTime);
                tempLerpTimeBounceToServerSize += Time.fixedDeltaTime;

                body.SetSize(calculatedSize);
                bodyUI.SetBodySize(calculatedSize);
                UpdateTriggerRadius();
            }
        }

        private Vector2 CalculateForceOfGravitationBody(IPlayerBody otherPlayerBody) {
            var distance = otherPlayerBody.Position - Position;
            var sqrDistance = distance.sqrMagnitude;

            // Squared distance is clamped to at least 1, so very close bodies do not make the
            // force blow up.
            sqrDistance = Mathf.Clamp(sqrDistance, 1, sqrDistance);

            // The distance vector is not normalised, so magnitude falls off as 1/d. For an offset
            // of (3,4), the squared distance is 25 and the magnitude is 5/25 = 0.2 ×
            // ForceOfMerging × both masses.
            var force = distance * playerSettings.body.ForceOfMerging * MassValue * otherPlayerBody.MassValue /
                        sqrDistance;
            PhysicalBody.AddForce(force);

            return force;
        }

        private void LifeTimeExpiredActions() {
            OnBodySingleLifeTimeExpiredClient?.Invoke(this);

            IsSelfEatable = true;
        }

        private void SetRandomRotation() {
            var randomZRotation = UnityEngine.Random.Range(MinBodyZRotation, MaxBodyZRotation);

            var bodyRotation = transform.rotation.eulerAngles;
            bodyRotation.z = randomZRotation;
            transform.rotation = Quaternion.Euler(bodyRotation);
        }

        /// <summary>
        /// Order matters: the trigger is resized first, the owner then publishes the size, and mass
        /// is read from the updated radius.
        /// </summary>
        private void UpdateBodySize() {
            UpdateTriggerRadius();
            UpdateSizeState();
            PhysicalBody.SetMass(MassValue);
        }

        private void UpdateTriggerRadius() {
            bodyTrigger.radius = body.Radius;
        }

        private void StartDeathAnimation() {
            // Unparenting keeps the body visual from being destroyed along with the entity's
            // GameObject while it animates.
            bodyGameObject.transform.parent = null;
            bodyGameObject.AddComponent<PlayerBodyDeathAnimation>().Setup(playerSettings, bodySkin);
        }

        private void DisableBody() {
            playerPhysicalBody.SetPhysicType(PlayerBodyPhysicType.DisabledBody);
            // On the server this detaches immediately, before the delayed destroy.
            Detached();
        }

        private void StartLifeTimeTimer() {
            LifeTime = playerSettings.body.TimeOfSingleLive;
            isLifetimeCounting = true;
        }

        private void StopLifeTimeTimer() {
            isLifetimeCounting = false;
            LifeTimeExpiredActions();
        }
    }
}
