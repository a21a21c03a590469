// Stand-in for the Unity engine: which fields Unity serializes, and Unity's rule that serialized values are never null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialized
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> Cache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Type[] EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

        internal static bool IsEngineType(Type type) => type.Assembly == typeof(Object).Assembly && (type.Namespace ?? "").StartsWith("UnityEngine");

        /// <summary>
        /// The fields a copy carries: for the game's types the public or [SerializeField] ones (not static, readonly or
        /// [NonSerialized]); for the engine's own components all their state (property backing fields) but no bookkeeping
        /// and no [NonSerialized] run-time state.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue(type, out var fields)) return fields;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && !EngineBases.Contains(t) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    foreach (var f in t.GetFields(Declared))
                        if (IsEngineType(t) ? !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !f.IsNotSerialized : IsSerialized(f))
                            list.Add(f);
                return Cache[type] = list.ToArray();
            }
        }

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
            && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        internal static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        internal static Type ElementType(Type type) => type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : null;

        /// <summary>A plain serializable class or struct whose fields are written one by one.</summary>
        internal static bool IsComposite(Type type) =>
            !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
            && !typeof(Delegate).IsAssignableFrom(type) && !type.IsInterface && !type.IsAbstract
            && (type.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(type) || type.IsValueType);

        internal static object New(Type type)
        {
            if (type == typeof(Color)) return new Color(0f, 0f, 0f, 1f);
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
        }

        internal static IList NewList(Type type, int count) =>
            type.IsArray ? Array.CreateInstance(type.GetElementType(), count) : (IList)Activator.CreateInstance(type);

        /// <summary>As Unity after loading: serialized strings, arrays, lists and [Serializable] classes are never null.</summary>
        internal static void FillNulls(object target, int depth = 0)
        {
            if (target == null || depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (IsEngineType(f.DeclaringType)) continue;
                var value = f.GetValue(target);
                var type = f.FieldType;
                if (value == null)
                {
                    if (type == typeof(string)) f.SetValue(target, "");
                    else if (type.IsArray || IsList(type)) f.SetValue(target, NewList(type, 0));
                    else if (IsComposite(type) && !type.IsValueType && !typeof(IDictionary).IsAssignableFrom(type) && depth < 7)
                        f.SetValue(target, value = New(type));
                }
                if (value != null && IsComposite(type) && !type.IsValueType) FillNulls(value, depth + 1);
            }
        }
    }
}
