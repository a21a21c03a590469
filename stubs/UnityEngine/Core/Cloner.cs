// Stand-in for the Unity engine: Instantiate's copy of an object or a hierarchy with its serialized fields.
namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? pose) => original;
    }
}
