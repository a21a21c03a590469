// Stand-in for the Unity engine: blank stand-ins for assets that have no file (art, and prefabs of a component type).
using System;
using System.Linq;

namespace UnityEngine
{
    internal static class Placeholder
    {
        private const int MaxDepth = 3;

        internal static bool IsArt(Type type) => typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
            && type != typeof(GameObject) && !typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(TextAsset)
            && type != typeof(Object) && !type.IsAbstract;

        internal static Object Art(Type type, string name)
        {
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = name;
            return art;
        }

        /// <summary>
        /// A prefab asset carrying the component; each null serialized field typed as a GameObject or component gets a
        /// child named after the field (to a bounded depth), ScriptableObjects and art are created blank.
        /// </summary>
        internal static GameObject Prefab(Type componentType, string path)
        {
            Lifecycle.BuildingAsset++;
            try
            {
                var root = new GameObject(AssetReader.Name(path));
                if (typeof(Component).IsAssignableFrom(componentType) && !typeof(Transform).IsAssignableFrom(componentType))
                    Fill(root.AddComponent(componentType), 1);
                return root;
            }
            finally
            {
                Lifecycle.BuildingAsset--;
            }
        }

        private static void Fill(Component component, int depth)
        {
            foreach (var c in component.gameObject.Components.ToArray())
            {
                if (Serialized.IsEngineType(c.GetType())) continue;
                foreach (var f in Serialized.Fields(c.GetType()))
                {
                    if (f.GetValue(c) != null && !(f.GetValue(c) is Object o && !o)) continue;
                    var type = f.FieldType;
                    if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                    {
                        if (depth > MaxDepth) continue;
                        var child = new GameObject(f.Name);
                        child.transform.SetParentQuietly(component.transform);
                        if (type == typeof(GameObject)) f.SetValue(c, child);
                        else if (typeof(Transform).IsAssignableFrom(type)) f.SetValue(c, child.AddComponent(type));
                        else
                        {
                            var part = child.AddComponent(type);
                            f.SetValue(c, part);
                            Fill(part, depth + 1);
                        }
                    }
                    else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        var blank = ScriptableObject.CreateInstance(type);
                        Serialized.FillNulls(blank);
                        f.SetValue(c, blank);
                    }
                    else if (IsArt(type)) f.SetValue(c, Art(type, f.Name));
                }
                Serialized.FillNulls(c);
            }
        }
    }
}
