/*
 * A MonoBehaviour that adds its own Rigidbody2D in Awake from serialized mass, drag, kinematic and
 * auto-mass settings, and exposes it through IPhysicalBody. The getters read the live rigidbody,
 * while the setters update both the serialized field and the rigidbody. Every member is virtual so
 * subclasses such as PlayerPhysicalBody can change how velocity and forces behave. The rigidbody
 * field stays unassigned until Awake runs.
 */
using UnityEngine;

namespace Valdalia
{
    public class Rigidbody2DWrapper : MonoBehaviour, IPhysicalBody
    {
        /// <summary>
        /// These values only seed the rigidbody in SetupRigidbody; the getters read the rigidbody,
        /// not these fields.
        /// </summary>
        [SerializeField] private float mass = 1;
        [SerializeField] private bool isKinematic;
        [SerializeField] private bool isUseAutoMass;
        [SerializeField] private float drag;
        
        protected Rigidbody2D rigidbody2D;

        public virtual bool IsKinematic
        {
            get { return rigidbody2D.isKinematic; }
        }

        public virtual float Drag
        {
            get { return rigidbody2D.drag; }
        }

        public virtual float Mass
        {
            get { return rigidbody2D.mass; }
        }

        public virtual Vector2 Velocity
        {
            get { return rigidbody2D.velocity; }
        }

        protected virtual void Awake() {
            SetupRigidbody();
        }

        /// <summary>
        /// Empty hook that subclasses extend, calling base first.
        /// </summary>
        protected virtual void FixedUpdate()
        {
        }

        public virtual void SetMass(float mass)
        {
            this.mass = mass;
            rigidbody2D.mass = mass;
        }

        public virtual void SetDrag(float drag)
        {
            this.drag = drag;
            rigidbody2D.drag = drag;
        }
        
        public virtual void SetVelocity(Vector2 velocity)
        {
            rigidbody2D.velocity = velocity;
        }

        public virtual void AddForce(Vector2 force)
        {
            rigidbody2D.AddForce(force);
        }

        public virtual void AddForceImpulse(Vector2 forceImpulse)
        {
            // Impulse mode changes velocity at once, scaled by the rigidbody's mass.
            rigidbody2D.AddForce(forceImpulse, ForceMode2D.Impulse);
        }

        protected virtual void SetupRigidbody()
        {
            rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
            rigidbody2D.isKinematic = isKinematic;
            rigidbody2D.useAutoMass = isUseAutoMass;
            
            // With auto mass on, the serialized mass is not applied; mass then comes from the
            // colliders.
            if (!isUseAutoMass) {
                rigidbody2D.mass = mass;
            }
            
            rigidbody2D.drag = drag;
        }
    }
}
