// Stand-in for the Unity engine: Component, a part attached to a GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal virtual void Attach(GameObject owner)
        {
            _gameObject = owner;
        }

        /// <summary>Called when the component is destroyed.</summary>
        internal virtual void Detach()
        {
        }

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public override string name
        {
            get => _gameObject.name;
            set => _gameObject.name = value;
        }

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        /// <summary>
        /// Any string is compared as it is, while Unity reports an error when the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string value) => _gameObject.tag == value;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            var found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        /// <summary>Like Unity, skips inactive children.</summary>
        private static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.Components)
                if (c is T match) found.Add(match);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), found);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }
}
