// Stand-in for the Unity engine: Vector3, a 3D vector.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }
}
