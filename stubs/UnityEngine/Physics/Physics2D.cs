// Stand-in for the Unity engine: Physics2D, overlap queries and collision filters.
namespace UnityEngine
{
    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) => new Collider2D[0];

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1) => 0;

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
        }
    }
}
