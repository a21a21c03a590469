// Stand-in for Photon Bolt: entity state with property callbacks, state objects and arrays, transform binding.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bolt
{
    public delegate void PropertyCallback(IState state, string path, ArrayIndices indices);

    public interface IState
    {
        void AddCallback(string path, Action callback);

        void AddCallback(string path, PropertyCallback callback);

        void SetTransforms(NetworkTransform transform, Transform simulate);
    }

    /// <summary>The array positions on a changed property's path, outermost first.</summary>
    public struct ArrayIndices
    {
        private readonly int[] indices;

        internal ArrayIndices(int[] indices)
        {
            this.indices = indices;
        }

        public int Length => indices?.Length ?? 0;

        public int this[int index] => indices[index];
    }

    /// <summary>What SetTransforms binds; in this process the owner's transform is the only copy, so nothing is kept.</summary>
    public class NetworkTransform
    {
    }

    /// <summary>
    /// The base of the game's state objects. A changed property reports its path to the state: properties of an
    /// object are joined with '.', an array element adds "[]" and its index.
    /// </summary>
    public abstract class NetworkObject
    {
        private NetworkObject parent;
        private string name;
        private int index = -1;

        internal void Adopt(NetworkObject parent, string name, int index)
        {
            this.parent = parent;
            this.name = name;
            this.index = index;
        }

        protected T Child<T>(T child, string name) where T : NetworkObject
        {
            child.Adopt(this, name, -1);
            return child;
        }

        protected void Set<T>(ref T field, T value, string property)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            Changed(property, new List<int>());
        }

        internal void Changed(string path, List<int> indices)
        {
            if (index >= 0)
            {
                indices.Insert(0, index);
            }

            if (parent == null)
            {
                ((NetworkState)this).Fire(path, indices);
            }
            else
            {
                parent.Changed(name + "." + path, indices);
            }
        }
    }

    /// <summary>The base of the game's concrete state classes: a setter that changes a value fires the callbacks of its path.</summary>
    public abstract class NetworkState : NetworkObject, IState
    {
        private readonly Dictionary<string, List<PropertyCallback>> callbacks = new Dictionary<string, List<PropertyCallback>>();

        public void AddCallback(string path, Action callback) => AddCallback(path, (state, p, indices) => callback());

        public void AddCallback(string path, PropertyCallback callback)
        {
            if (!callbacks.TryGetValue(path, out var list))
            {
                callbacks[path] = list = new List<PropertyCallback>();
            }

            list.Add(callback);
        }

        public void SetTransforms(NetworkTransform transform, Transform simulate)
        {
        }

        internal void Fire(string path, List<int> indices)
        {
            if (!callbacks.TryGetValue(path, out var list))
            {
                return;
            }

            var arrayIndices = new ArrayIndices(indices.ToArray());
            foreach (var callback in list.ToArray())
            {
                callback(this, path, arrayIndices);
            }
        }
    }

    public class NetworkArray_Integer
    {
        private readonly int[] values;
        private readonly NetworkObject owner;
        private readonly string name;

        public NetworkArray_Integer(NetworkObject owner, string name, int length)
        {
            this.owner = owner;
            this.name = name;
            values = new int[length];
        }

        public int Length => values.Length;

        public int this[int index]
        {
            get => values[index];
            set
            {
                if (values[index] == value)
                {
                    return;
                }

                values[index] = value;
                owner.Changed(name + "[]", new List<int> { index });
            }
        }
    }

    public class NetworkArray_Objects<T> where T : NetworkObject, new()
    {
        private readonly T[] items;

        public NetworkArray_Objects(NetworkObject owner, string name, int length)
        {
            items = new T[length];
            for (int i = 0; i < length; i++)
            {
                items[i] = new T();
                items[i].Adopt(owner, name + "[]", i);
            }
        }

        public int Length => items.Length;

        public T this[int index] => items[index];
    }
}
