// Stand-in for the Unity engine: 2D colliders (circle, box) for overlap queries and trigger messages.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        public bool IsTouchingLayers(int layerMask) => Physics2D.IsTouching(this, layerMask);

        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            if (!owner.IsAsset) Physics2D.Colliders.Add(this);
        }

        internal override void Detach() => Physics2D.Colliders.Remove(this);

        internal bool Active => enabled && !Destroyed && gameObject.activeInHierarchy;

        internal Vector2 WorldCenter => transform.TransformPoint(offset);

        internal Vector2 Scale
        {
            get
            {
                var s = transform.lossyScale;
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        /// <summary>Half the size of the axis-aligned box around the shape.</summary>
        internal virtual Vector2 HalfExtents => Vector2.zero;

        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D a && other is CircleCollider2D b)
            {
                float r = a.WorldRadius + b.WorldRadius;
                return (a.WorldCenter - b.WorldCenter).sqrMagnitude <= r * r;
            }
            if (this is CircleCollider2D circle) return other.BoxOverlapsCircle(circle.WorldCenter, circle.WorldRadius);
            if (other is CircleCollider2D circle2) return BoxOverlapsCircle(circle2.WorldCenter, circle2.WorldRadius);
            Vector2 d = WorldCenter - other.WorldCenter, e = HalfExtents + other.HalfExtents;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y;
        }

        internal bool OverlapsCircle(Vector2 center, float radius) =>
            this is CircleCollider2D c
                ? (c.WorldCenter - center).sqrMagnitude <= (c.WorldRadius + radius) * (c.WorldRadius + radius)
                : BoxOverlapsCircle(center, radius);

        private bool BoxOverlapsCircle(Vector2 center, float radius)
        {
            Vector2 c = WorldCenter, h = HalfExtents;
            var nearest = new Vector2(Mathf.Clamp(center.x, c.x - h.x, c.x + h.x), Mathf.Clamp(center.y, c.y - h.y, c.y + h.y));
            return (nearest - center).sqrMagnitude <= radius * radius;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius => radius * Math.Max(Scale.x, Scale.y);
        internal override Vector2 HalfExtents => new Vector2(WorldRadius, WorldRadius);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 HalfExtents => new Vector2(size.x * Scale.x, size.y * Scale.y) * 0.5f;
    }

    public sealed class PhysicsMaterial2D : Object
    {
    }
}
