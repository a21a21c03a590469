// Stand-in for the Unity engine: Physics2D, overlap queries, trigger messages and collision filters (no collision response).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        internal static readonly List<Collider2D> Colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> Bodies = new List<Rigidbody2D>();
        private static readonly HashSet<(Collider2D, Collider2D)> Ignored = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> s_contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            Colliders.Clear();
            Bodies.Clear();
            Ignored.Clear();
            s_contacts.Clear();
        }

        /// <summary>
        /// The mask defaults to every layer; Unity's default, DefaultRaycastLayers, leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders.Where(c => c.Active && (layerMask & (1 << c.gameObject.layer)) != 0 && c.WorldShape().OverlapsCircle(point, radius)).ToArray();

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1)
        {
            int count = 0;
            foreach (var c in OverlapCircleAll(point, radius, layerMask))
            {
                if (count == results.Length) break;
                results[count++] = c;
            }
            return count;
        }

        /// <summary>
        /// Both orders are stored, so one lookup serves; Unity's third argument for undoing this is
        /// absent.
        /// </summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            Ignored.Add((collider1, collider2));
            Ignored.Add((collider2, collider1));
        }

        internal static bool IsTouching(Collider2D collider, int layerMask) =>
            s_contacts.Any(p => p.Item1 == collider && (layerMask & (1 << p.Item2.gameObject.layer)) != 0
                || p.Item2 == collider && (layerMask & (1 << p.Item1.gameObject.layer)) != 0);

        /// <summary>One fixed step: bodies move by their velocity, then trigger pairs whose layers meet get Enter, Stay or Exit.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var body in Bodies.ToArray()) body.Move(dt);

            var active = Colliders.Where(c => c.Active).Select(c => (collider: c, body: c.attachedRigidbody, shape: c.WorldShape())).ToList();
            // Sorted by left edge, so the inner loop stops at the first collider starting past a's
            // right edge; no later one can overlap.
            active.Sort((a, b) => (a.shape.Center.x - a.shape.Half.x).CompareTo(b.shape.Center.x - b.shape.Half.x));
            var contacts = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Count; i++)
            {
                var (a, ab, ashape) = active[i];
                float maxX = ashape.Center.x + ashape.Half.x;
                for (int j = i + 1; j < active.Count; j++)
                {
                    var (b, bb, bshape) = active[j];
                    if (bshape.Center.x - bshape.Half.x > maxX) break;
                    if (!a.isTrigger && !b.isTrigger || ab == null && bb == null || ab == bb) continue;
                    if (ab?.bodyType == RigidbodyType2D.Static && bb == null || bb?.bodyType == RigidbodyType2D.Static && ab == null) continue;
                    if (!ashape.Overlaps(bshape) || Ignored.Contains((a, b))) continue;
                    if (!LayerMask.LayersMeet(a.gameObject.layer, b.gameObject.layer)) continue;
                    // Lower instance ID first, so the pair matches last step's set whatever the
                    // sweep order.
                    contacts.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }

            var previous = s_contacts;
            s_contacts = contacts;
            foreach (var pair in contacts)
                Send(pair, previous.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in previous)
                if (!contacts.Contains(pair) && pair.Item1 && pair.Item2) Send(pair, "OnTriggerExit2D");
        }

        /// <summary>Each side hears of the other: the scripts on the collider's object and on its body's object.</summary>
        private static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            Deliver(pair.a, pair.b, message);
            Deliver(pair.b, pair.a, message);
        }

        private static void Deliver(Collider2D self, Collider2D other, string message)
        {
            if (!self || !other) return;
            DeliverTo(self.gameObject, other, message);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) DeliverTo(body.gameObject, other, message);
        }

        private static void DeliverTo(GameObject go, Collider2D other, string message)
        {
            var components = go.Components;
            for (int i = 0; i < components.Count; i++)
                if (components[i] is MonoBehaviour script && script.Awoken && !script.Destroyed && Messages.Has(script, message))
                    Messages.Send(script, message, other);
        }
    }
}
