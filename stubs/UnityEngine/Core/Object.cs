// Stand-in for the Unity engine: Object, the base of engine objects; a destroyed one compares equal to null.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        private readonly int _id = ++s_nextId;
        private string _name;
        internal bool Destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public int GetInstanceID() => _id;

        public override int GetHashCode() => _id;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

        public override string ToString() => $"{name} ({GetType().Name})";

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), ba = Alive(b);
            if (!aa || !ba) return aa == ba;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Clone(original, parent, worldPositionStays, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, true, (position, rotation));

        public static void Destroy(Object obj) => Lifecycle.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => Lifecycle.DontDestroyOnLoad(target);

        public static Object FindObjectOfType(Type type) => Lifecycle.FindObjectsOfType(type, false).FirstOrDefault();
    }
}
