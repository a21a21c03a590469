// Stand-in for the Unity engine: Rigidbody2D, a body moved by its velocity each fixed step.
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool useAutoMass { get; set; }
        public RigidbodyType2D bodyType { get; set; }

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += (mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime) / mass;
        }

        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            if (!owner.IsAsset) Physics2D.Bodies.Add(this);
        }

        internal override void Detach() => Physics2D.Bodies.Remove(this);

        /// <summary>Linear drag, then a move by the velocity; no collision response.</summary>
        internal void Move(float dt)
        {
            if (bodyType == RigidbodyType2D.Static || Destroyed || !gameObject.activeInHierarchy) return;
            // Drag scales by 1 - drag*dt clamped at 0, where Unity divides by 1 + drag*dt; no
            // gravity is applied either.
            if (bodyType == RigidbodyType2D.Dynamic) velocity *= Mathf.Clamp01(1f - drag * dt);
            if (velocity.sqrMagnitude > 0f) transform.position += (Vector3)(velocity * dt);
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }
}
