// Stand-in for the Unity engine: Resources, assets read from JSON files.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance) => null;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Lifecycle.FindObjectsOfType(typeof(T), true).Cast<T>().ToArray();

        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();
    }
}
