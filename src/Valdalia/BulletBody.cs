/*
 * Networked bullet body on a Bolt entity that keeps its size, physics mass and collider radius in
 * step. Size changes go to the Body component first, then UpdateSizeState copies the new area into
 * the physical mass and the new radius onto the collider. Only the owner writes Size into the
 * replicated state, and other peers follow it through a state callback. The collider stays off for
 * a short real-time delay after spawn.
 */
using Bolt;
using UnityEngine;
using System.Collections;

namespace Valdalia
{
    public class BulletBody : EntityBehaviour<IBulletBodyState>, IBulletBody, IDirectable
    {
        private const string Tag = nameof(BulletBody);

        /// <summary>
        /// Awake caches all three components, so every member below expects them on the same
        /// GameObject.
        /// </summary>
        private CircleCollider2D collider2d;
        private Body body;
        private Transform cachedTransform;
        
        public ObjectType Type => ObjectType.Bullet;

        public IPhysicalBody PhysicalBody { get;  private set; }
        public GameObject GameObject => gameObject;

        public Vector2 Position => body.Position;
        /// <summary>
        /// Reflects whether the Bolt entity is still attached, which BeEaten also checks before
        /// destroying.
        /// </summary>
        public bool isAlive => entity.isAttached;
        
        /// <summary>
        /// Unit direction scaled by mass: for velocity (3, 4) and mass 2 this gives (1.2, 1.6).
        /// </summary>
        public Vector2 DirectionVelocity => PhysicalBody.Velocity.normalized * PhysicalBody.Mass;
        public float MassValue => Area;
        
        public float Radius => body.Radius;
        public float Size => body.Size;
        public float Area => body.Area;
        
        void Awake()
        {
            cachedTransform = transform;
            body = GetComponent<Body>();
            PhysicalBody = GetComponent<IPhysicalBody>();
            collider2d = GetComponent<CircleCollider2D>();

            // Keeps the bullet from hitting anything during its first 0.15 s.
            StartCoroutine(CollisionDelay());
        }

        public void BeEaten()
        {
            // Only an attached entity is passed to BoltNetwork.Destroy, so a second call after
            // detaching does nothing.
            if (entity.isAttached)
            {
                BoltNetwork.Destroy(gameObject);
            }
        }
        
        public void Move(Vector2 startVelocity, Vector2 force)
        {
            // Velocity is set before the impulse, so the impulse adds to the new start velocity
            // rather than to whatever motion came before.
            PhysicalBody.SetVelocity(startVelocity);
            PhysicalBody.AddForceImpulse(force);
        }

        public void SetSizeArea(float area)
        {
            body.SetSizeArea(area);
            UpdateSizeState();
            
        }
        
        public void SetSize(float size)
        {
            body.SetSize(size);
            UpdateSizeState();
        }

        public void ChangeSizeArea(float deltaArea)
        {
            body.ChangeSizeArea(deltaArea);
            UpdateSizeState();
        }

        public void SetPosition(Vector2 position)
        {
            body.SetPosition(position);
        }

        /// <summary>
        /// Callback for non-owners: applies the replicated size locally. SetSize calls back into
        /// UpdateSizeState, but the owner check there stops it writing state again.
        /// </summary>
        void UpdateSize()
        {
            SetSize(state.Size);
        }

        void UpdateSizeState()
        {
            // Mass follows area, so doubling the area doubles the mass used by physics and by
            // MassValue-based logic.
            PhysicalBody.SetMass(Area);
            collider2d.radius = Radius;
            
            // Only the owner publishes size, which keeps peers from overwriting the authoritative
            // value.
            if (entity.isOwner)
            {
                state.Size = Size;
            }
        }
        
        IEnumerator CollisionDelay()
        {
            collider2d.enabled = false;
            // Realtime wait, so the delay is unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(0.15f);
            collider2d.enabled = true;
        }

        public override void Attached()
        {
            // Binds the replicated transform to the cached Transform so Bolt moves this object.
            state.SetTransforms(state.Transform, cachedTransform);
            
            if (!entity.isOwner)
            {
                // The owner is the source of Size and needs no callback; the other peers resize
                // whenever it changes.
                state.AddCallback("Size", UpdateSize);
            }
        }
    }
}
