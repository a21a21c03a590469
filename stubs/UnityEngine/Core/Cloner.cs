// Stand-in for the Unity engine: Instantiate's copy of an object or a hierarchy with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Copies a GameObject's hierarchy (or a component's GameObject, returning the copy's component); references to
        /// objects inside the copied hierarchy point at their copies. The copy is a scene object and wakes if active.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject root;
            Lifecycle.Suspended++;
            try
            {
                root = CopyHierarchy(source.transform, map);
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, pair.Value, map);
            }
            finally
            {
                Lifecycle.Suspended--;
            }

            root.name = source.name + "(Clone)";
            var t = root.transform;
            var sourceT = source.transform;
            if (parent != null) t.SetParentQuietly(parent);
            if (pose.HasValue)
            {
                t.position = pose.Value.position;
                t.rotation = pose.Value.rotation;
            }
            else if (parent == null || worldPositionStays)
            {
                t.position = sourceT.position;
                t.rotation = sourceT.rotation;
            }
            if (root.activeInHierarchy) Lifecycle.ActiveChanged(root);
            return map[original is GameObject ? (Object)source : original];
        }

        private static GameObject CopyHierarchy(Transform from, Dictionary<Object, Object> map)
        {
            var go = new GameObject(from.gameObject.name) { layer = from.gameObject.layer, tag = from.gameObject.tag };
            go.SetActiveQuietly(from.gameObject.activeSelf);
            map[from.gameObject] = go;
            if (from is RectTransform) go.AddComponent(typeof(RectTransform));
            var t = go.transform;
            t.localPosition = from.localPosition;
            t.localRotation = from.localRotation;
            t.localScale = from.localScale;
            map[from] = t;
            if (from is RectTransform rect) CopyFields(rect, t, map);
            foreach (var c in from.gameObject.Components)
            {
                if (c is Transform) continue;
                var copy = go.AddComponentOnly(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuietly(b.enabled);
                map[c] = copy;
            }
            for (int i = 0; i < from.childCount; i++) CopyHierarchy(from.GetChild(i), map).transform.SetParentQuietly(t);
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized.Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var inside) ? inside : obj;
                case string _:
                    return value;
                case UnityEventBase _:
                    // An event comes out with no listeners, while Unity's Instantiate copies the
                    // persistent listeners set on the original.
                    return Activator.CreateInstance(value.GetType(), true);
                case IDictionary dict when depth < 10:
                    var newDict = (IDictionary)Serialized.New(value.GetType());
                    foreach (DictionaryEntry e in dict) newDict[e.Key] = CopyValue(e.Value, map, depth + 1);
                    return newDict;
                case IList list when (list is Array || Serialized.IsList(value.GetType())) && depth < 10:
                    var listType = value.GetType();
                    var copy = Serialized.NewList(listType, list.Count);
                    for (int i = 0; i < list.Count; i++)
                    {
                        var element = CopyValue(list[i], map, depth + 1);
                        if (copy is Array) copy[i] = element;
                        else copy.Add(element);
                    }
                    return copy;
            }
            var actual = value.GetType();
            if (actual.IsPrimitive || actual.IsEnum || actual.IsValueType && Serialized.IsEngineType(actual) || !Serialized.IsComposite(actual) || depth >= 10)
                return value;
            var result = Serialized.New(actual);
            foreach (var f in Serialized.Fields(actual)) f.SetValue(result, CopyValue(f.GetValue(value), map, depth + 1));
            return result;
        }
    }
}
