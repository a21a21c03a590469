// Replaces Zenject: one binding of the container (its contracts, where the object comes from, its scope), with the fluent calls the installers chain.
using System;
using UnityEngine;

namespace Zenject
{
    public class Binding
    {
        enum Source { New, Instance, Resolve, NewComponentOnNewGameObject, ComponentInNewPrefabResource }

        readonly DiContainer container;
        internal readonly Type[] Contracts;
        internal bool IsNonLazy;
        Type concrete;
        Source source;
        string gameObjectName;
        string resourcePath;
        bool single;
        Type injectedInto;
        object instance;
        bool created;
        bool building;
        internal Binding Product;

        internal Binding(DiContainer container, Type concrete, Type[] contracts)
        {
            this.container = container;
            this.concrete = concrete;
            Contracts = contracts;
        }

        internal Binding(DiContainer container, Type contract, object instance) : this(container, contract, new[] { contract })
        {
            source = Source.Instance;
            this.instance = instance;
        }

        public Binding To<TConcrete>()
        {
            concrete = typeof(TConcrete);
            return this;
        }

        public Binding FromNewComponentOnNewGameObject()
        {
            source = Source.NewComponentOnNewGameObject;
            return this;
        }

        public Binding FromComponentInNewPrefabResource(string path)
        {
            source = Source.ComponentInNewPrefabResource;
            resourcePath = path;
            return this;
        }

        public Binding WithGameObjectName(string name)
        {
            gameObjectName = name;
            return this;
        }

        public Binding FromResolve()
        {
            source = Source.Resolve;
            return this;
        }

        public Binding AsSingle()
        {
            single = true;
            return this;
        }

        public void NonLazy() => IsNonLazy = true;

        public void WhenInjectedInto<T>() => injectedInto = typeof(T);

        internal bool Serves(Type requester) => injectedInto == null || requester != null && injectedInto.IsAssignableFrom(requester);

        /// <summary>
        /// A single binding hands out its object as soon as made runs, so a cycle met during
        /// injection gets the not-yet-injected object; one met while building, before made runs,
        /// throws.
        /// </summary>
        internal object Get(Type requester)
        {
            if (source == Source.Instance || created)
                return instance;
            if (source == Source.Resolve)
                return container.Resolve(concrete, requester);
            if (!single)
                return Build(null);
            if (building)
                throw new CircularDependencyException(concrete);
            building = true;
            try
            {
                return Build(made =>
                {
                    instance = made;
                    created = true;
                });
            }
            finally
            {
                building = false;
            }
        }

        /// <summary>
        /// Makes the object, hands it to <paramref name="made"/> (so that injection cycles find it), then injects it.
        /// A new component or prefab copy is built inactive and activated after its injection, so its Awake sees the
        /// injected members.
        /// </summary>
        object Build(Action<object> made)
        {
            switch (source)
            {
                case Source.NewComponentOnNewGameObject:
                {
                    var gameObject = new GameObject(gameObjectName ?? concrete.Name);
                    gameObject.SetActive(false);
                    var component = gameObject.AddComponent(concrete);
                    made?.Invoke(component);
                    container.InjectOrDefer(() => container.InjectNow(component), () => gameObject.SetActive(true));
                    return component;
                }
                case Source.ComponentInNewPrefabResource:
                {
                    var prefab = DiContainer.LoadPrefab(resourcePath, concrete);
                    var active = prefab.activeSelf;
                    prefab.SetActive(false);
                    var clone = UnityEngine.Object.Instantiate(prefab);
                    prefab.SetActive(active);
                    if (gameObjectName != null)
                        clone.name = gameObjectName;
                    var component = clone.GetComponent(concrete);
                    made?.Invoke(component);
                    container.InjectOrDefer(() => container.InjectGameObjectNow(clone), () => clone.SetActive(active));
                    return component;
                }
                default:
                {
                    var obj = container.Construct(concrete);
                    if (Product != null)
                        ((IFactory)obj).Creator = () => Product.Get(null);
                    made?.Invoke(obj);
                    container.InjectOrDefer(() => container.InjectNow(obj), null);
                    return obj;
                }
            }
        }
    }
}
