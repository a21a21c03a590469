// Stand-in for the Unity engine: GameObject, a named holder of components in the scene hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal readonly bool IsAsset = Lifecycle.BuildingAsset > 0;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Lifecycle.ActiveChanged(this);
        }

        /// <summary>Sets the flag without messages, while a copy or an asset is being built.</summary>
        internal void SetActiveQuietly(bool value) => _activeSelf = value;

        /// <summary>Adds the component after the ones its [RequireComponent] names; a RectTransform replaces the Transform.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && Components.Count > 0)
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) Components[0] = transform.BecomeRect();
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in req.Types)
                    if (GetComponent(required) == null) AddComponent(required);
            return AddComponentOnly(type);
        }

        internal Component AddComponentOnly(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            Components.Add(component);
            Lifecycle.Added(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => Components.Find(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Lifecycle.FindObjectsOfType(typeof(GameObject), false).Cast<GameObject>().FirstOrDefault(go => go.tag == tag);

        /// <summary>
        /// Only a MeshRenderer is added here; Unity also adds a MeshFilter holding the primitive's
        /// mesh and a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    /// <summary>
    /// Only Quad is defined, with Unity's value; Unity also has Sphere, Capsule, Cylinder, Cube and
    /// Plane.
    /// </summary>
    public enum PrimitiveType
    {
        Quad = 5
    }
}
