/*
 * Keeps a trigger circle sized to the owning Body and pulls overlapping objects toward this
 * effect's position. Play caches the owner, transform and collider that Update and the trigger
 * callback rely on. Stop clears them before the base returns the object to its pool.
 */
using UnityEngine;

namespace Valdalia
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(CircleCollider2D))]
    public class MagnetBodyVfx : BodyVFX
    {
        private const string Tag = "MagnetBodyVfx";
        
        [SerializeField]
        [Header("Magnet Body Vfx")]
        private MagnetEffectData magnetBaseSettings;
        [SerializeField]
        private LayerMask magnetColliderLayerName;
        
        private const int UpdateInterval = 2;
        private Body owner;
        private Transform cachedTransform;
        private CircleCollider2D magnetCollider;


        protected override void Update()
        {
            base.Update();
            // Recomputes the radius on even frames only.
            if (Time.frameCount % UpdateInterval == 0) 
                UpdateMagnetSize();
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            CollisionMagnetEnter(other);
        }

        public override void Play(float creationTime, bool isLocal)
        {
            owner = GetComponentInParent<Body>();
            cachedTransform = transform;
            magnetCollider = GetComponent<CircleCollider2D>();
            
            base.Play(creationTime, isLocal);
        }

        public override void Stop(bool isInstant)
        {
            owner = null;
            cachedTransform = null;
            magnetCollider = null;
            
            base.Stop(isInstant);
        }

        private void UpdateMagnetSize()
        {
            // The radius is the body radius times (1 + RadiusRatio) plus AdditionalRadiusSize,
            // divided by Size over localScale.x to put it in collider space. For example, Radius
            // 2, ratio 0.5 and extra 1 give 4, and Size 4 with scale 2 gives a collider radius of
            // 2.
            var ownerScale = owner.Size / cachedTransform.localScale.x;
            var newRadius = 
                (owner.Radius * magnetBaseSettings.RadiusRatio + owner.Radius + 
                 magnetBaseSettings.AdditionalRadiusSize);
            magnetCollider.radius = newRadius / ownerScale;
        }

        private void CollisionMagnetEnter(Collider2D collider2d)
        {
            // Only colliders currently touching something on the masked layers are pulled.
            if (!collider2d.IsTouchingLayers(magnetColliderLayerName.value)) 
                return;
            
            var foodTransform = collider2d.transform;
            // Each physics step moves the object by MagnetSpeed × deltaTime of the remaining
            // distance; for example, 5 × 0.02 moves it 10% of the way.
            foodTransform.position = Vector2.Lerp(foodTransform.position, 
                cachedTransform.position,
                magnetBaseSettings.MagnetSpeed * Time.deltaTime);
        }
    }
}
