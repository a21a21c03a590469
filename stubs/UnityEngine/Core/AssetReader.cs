// Stand-in for the Unity engine: turns the JSON asset format of Resources into ScriptableObjects and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class AssetReader
    {
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        internal static Type FindType(string fullName)
        {
            lock (Types)
            {
                if (Types.TryGetValue(fullName, out var type)) return type;
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
                return Types[fullName] = type;
            }
        }

        /// <summary>A ScriptableObject from its field values; "$type" names a subclass of the type asked for.</summary>
        internal static ScriptableObject ReadScriptableObject(JObject json, Type asked, string path)
        {
            var type = json["$type"] != null ? FindType((string)json["$type"]) : asked;
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || !asked.IsAssignableFrom(type))
            {
                Debug.LogWarning($"[Resources] {path}: no ScriptableObject type {(string)json["$type"] ?? asked.FullName}");
                return null;
            }
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = Name(path);
            Resources.Remember(path, asset);
            var reader = new Reader(path, null);
            reader.Apply(asset, json);
            Serialized.FillNulls(asset);
            asset.Wake();
            return asset;
        }

        /// <summary>A prefab asset: a GameObject tree that is not in the scene; only its copies are.</summary>
        internal static GameObject ReadPrefab(JObject json, string path)
        {
            Lifecycle.BuildingAsset++;
            try
            {
                var pending = new List<(object target, JObject values)>();
                var root = Build(json, null, pending, Name(path));
                Resources.Remember(path, root);
                var reader = new Reader(path, root);
                foreach (var (target, values) in pending)
                {
                    reader.Apply(target, values);
                    if (!(target is Transform)) Serialized.FillNulls(target);
                }
                return root;
            }
            finally
            {
                Lifecycle.BuildingAsset--;
            }
        }

        private static GameObject Build(JObject json, Transform parent, List<(object, JObject)> pending, string defaultName)
        {
            var go = new GameObject((string)json["name"] ?? defaultName);
            if (json["tag"] != null) go.tag = (string)json["tag"];
            var layer = json["layer"];
            if (layer != null) go.layer = layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
            if (json["active"] != null) go.SetActiveQuietly((bool)json["active"]);
            if (parent != null) go.transform.SetParentQuietly(parent);
            var listed = new HashSet<Component>();
            foreach (var entry in json["components"] as JArray ?? new JArray())
            {
                var values = (JObject)entry;
                var type = FindType((string)values["$type"] ?? "");
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogWarning($"[Resources] unknown component type {(string)values["$type"]} on {go.name}");
                    continue;
                }
                var component = go.Components.FirstOrDefault(c => c.GetType() == type && !listed.Contains(c)) ?? go.AddComponent(type);
                if (typeof(Transform).IsAssignableFrom(type)) component = go.transform;
                listed.Add(component);
                pending.Add((component, values));
            }
            foreach (var child in json["children"] as JArray ?? new JArray())
                Build((JObject)child, go.transform, pending, "GameObject");
            return go;
        }

        internal static string Name(string path) => path.Substring(path.LastIndexOf('/') + 1);

        /// <summary>Reads field values; "#a/b" refers to an object inside the prefab, other strings name Resources paths.</summary>
        internal sealed class Reader
        {
            private readonly string _path;
            private readonly GameObject _root;

            internal Reader(string path, GameObject root)
            {
                _path = path;
                _root = root;
            }

            internal void Apply(object target, JObject values)
            {
                var type = target.GetType();
                foreach (var prop in values.Properties())
                {
                    if (prop.Name == "$type") continue;
                    var field = Serialized.Fields(type).FirstOrDefault(f => f.Name == prop.Name);
                    if (field != null)
                    {
                        field.SetValue(target, Read(prop.Value, field.FieldType, field.GetValue(target)));
                        continue;
                    }
                    var property = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == prop.Name);
                    if (property != null && property.CanWrite && Serialized.IsEngineType(property.DeclaringType))
                        property.SetValue(target, Read(prop.Value, property.PropertyType, property.CanRead ? property.GetValue(target) : null));
                    else
                        Debug.LogWarning($"[Resources] {_path}: {type.Name} has no serialized field {prop.Name}");
                }
            }

            internal object Read(JToken token, Type type, object current)
            {
                if (token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
                if (typeof(Object).IsAssignableFrom(type)) return Reference((string)token, type);
                if (type.IsEnum)
                    return token.Type == JTokenType.String ? Enum.Parse(type, (string)token, true) : Enum.ToObject(type, (long)token);
                if (type == typeof(LayerMask)) return (LayerMask)(int)token;
                if (type.IsArray || Serialized.IsList(type))
                {
                    var items = (JArray)token;
                    var list = Serialized.NewList(type, items.Count);
                    var elementType = Serialized.ElementType(type);
                    for (int i = 0; i < items.Count; i++)
                    {
                        var value = Read(items[i], elementType, null);
                        if (list is Array) list[i] = value;
                        else list.Add(value);
                    }
                    return list;
                }
                if (typeof(IDictionary).IsAssignableFrom(type) && token is JObject map && !type.IsInterface)
                {
                    var dict = (IDictionary)Serialized.New(type);
                    var args = type.GetInterfaces().Concat(new[] { type }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>))?.GetGenericArguments()
                        ?? new[] { typeof(string), typeof(object) };
                    foreach (var p in map.Properties())
                        dict[Read(new JValue(p.Name), args[0], null)] = Read(p.Value, args[1], null);
                    return dict;
                }
                if (token is JObject obj && Serialized.IsComposite(type))
                {
                    var actual = obj["$type"] != null ? FindType((string)obj["$type"]) ?? type : type;
                    var target = current != null && !actual.IsValueType && current.GetType() == actual ? current : Serialized.New(actual);
                    Apply(target, obj);
                    return target;
                }
                return token.ToObject(type);
            }

            /// <summary>
            /// Unity stores object references as file and object ids, but here a reference is a
            /// Resources path, or a "#" path of child names under the prefab root, where the first
            /// child with a matching name is taken at each step.
            /// </summary>
            private Object Reference(string value, Type type)
            {
                if (string.IsNullOrEmpty(value)) return null;
                if (!value.StartsWith("#")) return Resources.Load(value, type);
                var t = _root?.transform;
                foreach (var part in value.Substring(1).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    t = t == null ? null : Enumerable.Range(0, t.childCount).Select(t.GetChild).FirstOrDefault(c => c.gameObject.name == part);
                if (t == null)
                {
                    Debug.LogWarning($"[Resources] {_path}: nothing at {value}");
                    return null;
                }
                if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
                return t.gameObject.GetComponent(type);
            }
        }
    }
}
