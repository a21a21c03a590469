// Stand-in for the Unity engine: the scene's objects and their lifecycle messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static void Destroy(Object obj)
        {
            if (obj != null) obj.Destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type type, bool includeInactive) => Enumerable.Empty<Object>();
    }
}
