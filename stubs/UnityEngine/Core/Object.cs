// Stand-in for the Unity engine: Object, the base of engine objects; a destroyed one compares equal to null.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        private int _id = System.Threading.Interlocked.Increment(ref s_nextId);
        private string _name;
        internal bool Destroyed;

        public Object()
        {
            lock (Lifecycle.All) Lifecycle.All.Add(this);
        }

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public int GetInstanceID() => _id;

        public override int GetHashCode() => _id;

        /// <summary>The same object; null matches a destroyed object.</summary>
        public override bool Equals(object other) => other == null ? !Alive(this) : ReferenceEquals(this, other);

        public override string ToString() => $"{name} ({GetType().Name})";

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.Destroyed;

        /// <summary>A copy of a non-scene object (material, ScriptableObject, ...) for Instantiate.</summary>
        internal virtual Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = System.Threading.Interlocked.Increment(ref s_nextId);
            lock (Lifecycle.All) Lifecycle.All.Add(copy);
            return copy;
        }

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

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Lifecycle.Destroy(obj);

        /// <summary>Keeps the object across scene loads; the start builds its scenes itself, so nothing is unloaded here.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object FindObjectOfType(Type type) => Lifecycle.FindObjectsOfType(type, false).FirstOrDefault();
    }
}
