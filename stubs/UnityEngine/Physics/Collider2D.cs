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

        /// <summary>
        /// Only sees trigger overlaps recorded by the last Physics2D.Simulate; Unity also counts
        /// contacts between solid colliders.
        /// </summary>
        public bool IsTouchingLayers(int layerMask) => Physics2D.IsTouching(this, layerMask);

        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            if (!owner.IsAsset) Physics2D.Colliders.Add(this);
        }

        internal override void Detach() => Physics2D.Colliders.Remove(this);

        internal bool Active => enabled && !Destroyed && gameObject.activeInHierarchy;

        /// <summary>The shape in world space: a circle, or an axis-aligned box (rotation is not applied).</summary>
        internal Shape WorldShape()
        {
            var s = transform.lossyScale;
            var shape = new Shape { Center = transform.TransformPoint(offset) };
            if (this is CircleCollider2D circle)
            {
                shape.Radius = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                shape.Half = new Vector2(shape.Radius, shape.Radius);
                shape.IsCircle = true;
            }
            else if (this is BoxCollider2D box)
                shape.Half = new Vector2(box.size.x * Math.Abs(s.x), box.size.y * Math.Abs(s.y)) * 0.5f;
            return shape;
        }
    }

    internal struct Shape
    {
        internal Vector2 Center;
        internal Vector2 Half;
        internal float Radius;
        internal bool IsCircle;

        /// <summary>
        /// Boxes compare the gap between centres with the summed half sizes: centres 3 apart on x,
        /// with half widths 1 and 2, touch.
        /// </summary>
        internal bool Overlaps(Shape other)
        {
            if (IsCircle && other.IsCircle)
            {
                float r = Radius + other.Radius;
                return (Center - other.Center).sqrMagnitude <= r * r;
            }
            if (IsCircle) return other.OverlapsCircle(Center, Radius);
            if (other.IsCircle) return OverlapsCircle(other.Center, other.Radius);
            Vector2 d = Center - other.Center, e = Half + other.Half;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y;
        }

        internal bool OverlapsCircle(Vector2 center, float radius)
        {
            if (IsCircle) return (Center - center).sqrMagnitude <= (Radius + radius) * (Radius + radius);
            var nearest = new Vector2(Mathf.Clamp(center.x, Center.x - Half.x, Center.x + Half.x), Mathf.Clamp(center.y, Center.y - Half.y, Center.y + Half.y));
            return (nearest - center).sqrMagnitude <= radius * radius;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class PhysicsMaterial2D : Object
    {
    }
}
