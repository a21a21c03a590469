// Stand-in for the Unity engine: Resources, assets read once from JSON (and text) files under the resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub does more than Unity in two places. On a missing file it returns blank art, or a
    /// blank placeholder prefab for GameObject, Object or a component type, where Unity's
    /// Resources.Load returns null. UnloadUnusedAssets frees nothing and only hands back a new
    /// AsyncOperation, where Unity unloads assets that are no longer referenced.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();
        private static string s_root = "Assets/Resources";

        internal static void Reset(string root)
        {
            s_root = root;
            Loaded.Clear();
        }

        internal static void Remember(string path, Object asset) => Loaded[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>
        /// The asset at the path, the same object on each load. A prefab answers a component type with its root's
        /// component. With no file: a blank placeholder prefab for a component or GameObject, blank art, otherwise null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            bool wantsText = type == typeof(TextAsset);
            string key = wantsText ? path + "|text" : path;
            if (!Loaded.TryGetValue(key, out var asset) || asset == null)
            {
                asset = Read(path, type);
                if (asset != null) Loaded[key] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object Read(string path, Type type)
        {
            string json = Path.Combine(s_root, path + ".json"), txt = Path.Combine(s_root, path + ".txt");
            if (type == typeof(TextAsset) || type == typeof(Object) && !File.Exists(json) && File.Exists(txt))
            {
                var file = File.Exists(txt) ? txt : json;
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = AssetReader.Name(path) } : null;
            }
            if (File.Exists(json))
            {
                var data = JObject.Parse(File.ReadAllText(json));
                var soType = data["$type"] != null ? AssetReader.FindType((string)data["$type"]) : null;
                if (typeof(ScriptableObject).IsAssignableFrom(type) || soType != null && typeof(ScriptableObject).IsAssignableFrom(soType))
                    return AssetReader.ReadScriptableObject(data, typeof(ScriptableObject).IsAssignableFrom(type) ? type : typeof(ScriptableObject), path);
                if (!Placeholder.IsArt(type)) return AssetReader.ReadPrefab(data, path);
                var art = Placeholder.Art(type, AssetReader.Name(path));
                new AssetReader.Reader(path, null).Apply(art, data);
                return art;
            }
            if (Placeholder.IsArt(type)) return Placeholder.Art(type, path);
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogWarning($"[Resources] no file for {path}: a blank placeholder {type.Name}");
                return Placeholder.Prefab(type, path);
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>Every object of the type, assets and inactive objects included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Lifecycle.FindObjectsOfType(typeof(T), true).Cast<T>().ToArray();

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
