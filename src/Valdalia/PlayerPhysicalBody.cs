/*
 * Physics for a player body, built on Rigidbody2DWrapper. It keeps its own velocity field: forces
 * and impulses change that field instead of the rigidbody. Each FixedUpdate the field decays
 * toward zero through an eased drag, the velocity delta gathered this step is added to it, and the
 * sum is written to the rigidbody. The physic type controls whether the trigger is on, whether the
 * body is kinematic, whether the solid collider exists and is enabled, and which layer the object
 * is on. Trigger events are forwarded to registered callbacks only while the owning body's entity
 * is attached.
 */
using System;
using Valdalia.NPC.Core;
using Valdalia.Utility.Easing;
using UnityEngine;
using Zenject;


namespace Valdalia {
    public class PlayerPhysicalBody : Rigidbody2DWrapper, IPlayerPhysicalBody {
        [HeaderAttribute("Transforms")] [SerializeField]
        private Transform bodyObjectTransform;

        public float CollisionTime { get; private set; }

        public override Vector2 Velocity
        {
            get { return velocity; }
        }

        public Vector2 DeltaVelocity
        {
            get { return lastDeltaVelocity; }
        }

        public PlayerBodyPhysicType PlayerBodyPhysicType { get; private set; }

        public Collider2D BodyCollider
        {
            get { return bodyCollider; }
        }

        public Transform BodyObjectTransform
        {
            get { return bodyObjectTransform; }
        }

        /// <summary>
        /// Shrinks the solid collider from CircleCollider2D's default radius of 0.5 to 0.46 local
        /// units.
        /// </summary>
        private const float ColliderRadiusMultiplier = 0.92f;

        /// <summary>
        /// While true, SetPhysicType leaves the layer alone so the trigger-ignore layer stays in
        /// place.
        /// </summary>
        private bool isTriggersIgnore;

        private bool isCollisionTick;

        // Store deltaVelocity accumulation in this frame
        private Vector2 deltaVelocity = Vector2.zero;

        // Store deltaVelocity accumulation from the previous frame
        private Vector2 lastDeltaVelocity = Vector2.zero;

        // Velocity independent on other external forces like collisions
        private Vector2 velocity = Vector2.zero;

        private IPlayerBody playerBody;

        private PhysicsSettings physicsSettings;
        private PlayerSettings playerSettings;

        private CircleCollider2D bodyTrigger;
        /// <summary>
        /// Created lazily and only for ServerBody; it stays null on other peers, so collider
        /// toggles there do nothing.
        /// </summary>
        private CircleCollider2D bodyCollider;

        private EasingFunction.Function dragFunction;

        private Action<IPlayerBody, Collider2D> triggerEnterCallbacks;
        private Action<IPlayerBody, Collider2D> triggerExitCallbacks;
        private Action<IPlayerBody, Collider2D> triggerStayCallbacks;


        [Inject]
        public void Construct(PhysicsSettings physicsSettings, PlayerSettings playerSettings) {
            this.physicsSettings = physicsSettings;
            this.playerSettings = playerSettings;
        }

        protected override void Awake() {
            base.Awake();
            bodyTrigger = GetComponent<CircleCollider2D>();
            // GetComponentInParent also checks this object before its parents.
            playerBody = GetComponentInParent<IPlayerBody>();
            // Reads playerSettings, so it relies on Construct having run before Awake.
            dragFunction = EasingFunction.GetEasingFunction(playerSettings.move.DragFunctionType);
        }

        protected override void FixedUpdate() {
            base.FixedUpdate();
            // Collision bookkeeping runs before the velocity is written to the rigidbody, and both
            // run after the base hook.
            UpdateCollisionTick();
            UpdateVelocity();
        }

        private void OnTriggerEnter2D(Collider2D other) {
            if (!playerBody.IsAlive) {
                return;
            }

            triggerEnterCallbacks?.Invoke(playerBody, other);
        }

        private void OnTriggerExit2D(Collider2D other) {
            if (!playerBody.IsAlive) {
                return;
            }

            triggerExitCallbacks?.Invoke(playerBody, other);
        }

        private void OnTriggerStay2D(Collider2D other) {
            if (!playerBody.IsAlive) {
                return;
            }

            triggerStayCallbacks?.Invoke(playerBody, other);
        }

        private void OnDestroy() {
            StopAllCoroutines();
        }

        public void SetTriggerEnterCallback(Action<IPlayerBody, Collider2D> callback) {
            // Callbacks are added with +=, so registering the same one twice makes it run twice.
            triggerEnterCallbacks += callback;
        }

        public void SetTriggerExitCallback(Action<IPlayerBody, Collider2D> callback) {
            triggerExitCallbacks += callback;
        }

        public void SetTriggerStayCallback(Action<IPlayerBody, Collider2D> callback) {
            triggerStayCallbacks += callback;
        }

        public void CollisionTick(float deltaTime) {
            // Adds deltaTime at most once between two of this component's FixedUpdate calls. For
            // example, three ticked steps of 0.02 give 0.06, and one step without a tick resets
            // the total to 0.
            if (!isCollisionTick) {
                CollisionTime += deltaTime;
                isCollisionTick = true;
            }
        }

        public void SetPhysicType(PlayerBodyPhysicType physicType) {
            PlayerBodyPhysicType = physicType;

            switch (physicType) {
                case PlayerBodyPhysicType.ClientBody:

                    bodyTrigger.enabled = true;
                    break;

                case PlayerBodyPhysicType.LocalBody:

                    bodyTrigger.enabled = true;
                    break;

                case PlayerBodyPhysicType.ServerBody:

                    bodyTrigger.enabled = true;
                    // Only ServerBody makes the body dynamic. The solid collider is created here
                    // and re-enabled after SplitColliderDelay.
                    rigidbody2D.isKinematic = false;
                    CreateBodyCollider();
                    DisableBodyCollider();
                    this.StartTimer(playerSettings.body.SplitColliderDelay, EnableBodyCollider);
                    break;
                case PlayerBodyPhysicType.DisabledBody:

                    bodyTrigger.enabled = false;
                    // Zeroes the rigidbody velocity but leaves the internal velocity field
                    // untouched.
                    rigidbody2D.isKinematic = true;
                    DisableBodyCollider();
                    rigidbody2D.velocity = Vector2.zero;
                    break;
                default:
                    // PlayerBodyPhysicType has already been assigned by the time this throws.
                    throw new ArgumentOutOfRangeException(nameof(physicType), physicType,
                        "PlayerPhysicalBody SetPhysicType doesn't define physicType");
            }

            if (!isTriggersIgnore) {
                SetLayer(PlayerBodyPhysicsHelper.PhysicTypeToLayer(PlayerBodyPhysicType));
            }
        }

        public void SetTriggersIgnore(bool isIgnore) {
            isTriggersIgnore = isIgnore;

            SetLayer(isIgnore
                ? LayersConstants.TriggerIgnoreLayer
                : PlayerBodyPhysicsHelper.PhysicTypeToLayer(PlayerBodyPhysicType));
        }

        public override void AddForce(Vector2 force) {
            // Integrates over one fixed step without dividing by mass.
            velocity += force * Time.fixedDeltaTime;
        }

        public override void AddForceImpulse(Vector2 forceImpulse) {
            velocity += forceImpulse;
        }

        public override void SetVelocity(Vector2 value) {
            velocity = value;
        }

        public void AddVelocityDelta(Vector2 delta) {
            // Applies for one FixedUpdate only and is then cleared.
            deltaVelocity += delta;
        }

        public void EnableBodyCollider() {
            SetActiveBodyCollider(true);
        }

        public void DisableBodyCollider() {
            SetActiveBodyCollider(false);
        }

        private void UpdateCollisionTick() {
            if (!isCollisionTick) {
                CollisionTime = 0;
            }

            isCollisionTick = false;
        }

        private void UpdateVelocity() {
            // The eased drag fraction scales with Drag × fixedDeltaTime. With Drag 5, a 0.02 step
            // and linear easing, velocity loses 10% per step; Lerp clamps the fraction to 1.
            velocity = Vector2.Lerp(velocity, Vector2.zero,
                dragFunction(0, 1, playerSettings.move.Drag * Time.fixedDeltaTime));
            // The delta is added after drag, so it is neither decayed nor carried into the next
            // step.
            rigidbody2D.velocity = velocity + deltaVelocity;
            // Kept so DeltaVelocity can report the last step's delta after deltaVelocity is
            // cleared.
            lastDeltaVelocity = deltaVelocity;
            deltaVelocity = Vector2.zero;
        }

        private void CreateBodyCollider() {
            // Built only once, as a child of bodyObjectTransform at its origin with unit scale, on
            // the server collider layer.
            if (bodyCollider == null) {
                var newObjectGo = new GameObject("ColliderRoot");
                var newObjectTransform = newObjectGo.transform;
                newObjectTransform.parent = bodyObjectTransform;
                newObjectTransform.localPosition = Vector3.zero;
                newObjectTransform.localScale = Vector3.one;

                newObjectGo.layer = LayersConstants.ServerBodyColliderLayer;

                bodyCollider = newObjectGo.AddComponent<CircleCollider2D>();
                bodyCollider.sharedMaterial = physicsSettings.PlayerBodyPhysicsMaterial;
                bodyCollider.radius *= ColliderRadiusMultiplier;
            }
        }

        private void SetActiveBodyCollider(bool isActive) {
            // Null-safe, so calls made before a ServerBody setup do nothing.
            if (bodyCollider != null) {
                bodyCollider.enabled = isActive;
            }
        }

        private void SetLayer(int layer) {
            gameObject.layer = layer;
        }
    }
}
