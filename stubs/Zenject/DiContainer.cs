// Replaces Zenject: the dependency-injection container (bindings, resolution, constructor/field/method injection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, (FieldInfo[] fields, MethodInfo[] methods)> injectables = new Dictionary<Type, (FieldInfo[], MethodInfo[])>();

        readonly Dictionary<Type, List<Binding>> byContract = new Dictionary<Type, List<Binding>>();
        readonly List<Binding> bindings = new List<Binding>();
        readonly List<Action> deferred = new List<Action>();
        int constructing;

        public DiContainer() => BindInstance(this);

        public Binding Bind<TContract>() => Add(new Binding(this, typeof(TContract), new[] { typeof(TContract) }));

        public Binding BindInterfacesTo<T>() => Add(new Binding(this, typeof(T), typeof(T).GetInterfaces()));

        public Binding BindInterfacesAndSelfTo<T>() =>
            Add(new Binding(this, typeof(T), typeof(T).GetInterfaces().Append(typeof(T)).ToArray()));

        /// <summary>Binds the object under its declared type; a null object is bound as null.</summary>
        public void BindInstance<T>(T instance) => Add(new Binding(this, typeof(T), instance));

        public void BindInstances(params object[] instances)
        {
            foreach (var instance in instances)
                Add(new Binding(this, instance.GetType(), instance));
        }

        /// <summary>Binds TFactory (one per container); the returned binding says how each Create builds a new TValue.</summary>
        public Binding BindFactory<TValue, TFactory>() where TFactory : PlaceholderFactory<TValue>
        {
            var product = new Binding(this, typeof(TValue), new Type[0]);
            Bind<TFactory>().AsSingle().Product = product;
            return product;
        }

        /// <summary>
        /// Returns nothing, whereas Zenject's DeclareSignal returns a binder that takes further
        /// declaration options.
        /// </summary>
        public void DeclareSignal<TSignal>() => Resolve<SignalBus>().Declare(typeof(TSignal));

        public SignalBinding<TSignal> BindSignal<TSignal>() => new SignalBinding<TSignal>(this);

        public T Resolve<T>() => (T)Resolve(typeof(T), null);

        public void Inject(object target) => InjectOrDefer(() => InjectNow(target), null);

        /// <summary>Injects every MonoBehaviour on the object and its children, inactive ones included.</summary>
        public void InjectGameObject(GameObject gameObject) => InjectOrDefer(() => InjectGameObjectNow(gameObject), null);

        /// <summary>One binding of the contract (served to <paramref name="requester"/>) gives its object; a List&lt;T&gt; with no binding of its own gathers every binding of T.</summary>
        internal object Resolve(Type contract, Type requester)
        {
            var found = Bindings(contract, requester);
            if (found.Count == 1)
                return found[0].Get(requester);
            if (found.Count == 0 && contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(contract);
                foreach (var binding in Bindings(contract.GetGenericArguments()[0], requester))
                    list.Add(binding.Get(requester));
                return list;
            }
            var asker = requester == null ? "a direct Resolve" : $"'{requester}'";
            // Both failures throw InvalidOperationException here, where Zenject throws its own
            // ZenjectException.
            throw new InvalidOperationException(found.Count == 0
                ? $"No binding for '{contract}', needed by {asker}"
                : $"{found.Count} bindings for '{contract}', needed by {asker}: ask for a List<{contract.Name}> instead");
        }

        internal void ResolveNonLazy()
        {
            foreach (var binding in bindings.Where(b => b.IsNonLazy).ToList())
                binding.Get(null);
        }

        internal static bool HasInjectMembers(Type type)
        {
            var (fields, methods) = Injectables(type);
            return fields.Length > 0 || methods.Length > 0;
        }

        internal object Construct(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? constructors.OrderBy(c => c.GetParameters().Length).First();
            constructing++;
            try
            {
                return Call(() => constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType, type)).ToArray()));
            }
            finally
            {
                constructing--;
            }
        }

        /// <summary>
        /// Runs an injection, then <paramref name="then"/>. Field and method injection may need an object whose
        /// constructor is still running (a cycle through a constructor): such an injection waits until the outermost
        /// constructor has returned, as Zenject builds first and injects after.
        /// </summary>
        internal void InjectOrDefer(Action inject, Action then)
        {
            try
            {
                inject();
            }
            catch (CircularDependencyException) when (constructing > 0)
            {
                deferred.Add(() =>
                {
                    inject();
                    then?.Invoke();
                });
                return;
            }
            then?.Invoke();
            while (constructing == 0 && deferred.Count > 0)
            {
                var next = deferred[0];
                deferred.RemoveAt(0);
                next();
            }
        }

        /// <summary>Fields first, then methods, each from the base class down; every value is resolved before any is set.</summary>
        internal void InjectNow(object target)
        {
            var type = target.GetType();
            var (fields, methods) = Injectables(type);
            var values = fields.Select(f => Resolve(f.FieldType, type)).ToArray();
            var arguments = methods.Select(m => m.GetParameters().Select(p => Resolve(p.ParameterType, type)).ToArray()).ToArray();
            for (var i = 0; i < fields.Length; i++)
                fields[i].SetValue(target, values[i]);
            for (var i = 0; i < methods.Length; i++)
            {
                var method = methods[i];
                var args = arguments[i];
                Call(() => method.Invoke(target, args));
            }
        }

        internal void InjectGameObjectNow(GameObject gameObject)
        {
            foreach (var behaviour in Lifecycle.ScriptsBelow(gameObject, false))
                InjectNow(behaviour);
        }

        internal static GameObject LoadPrefab(string path, Type component) =>
            (Resources.Load(path, component) as Component)?.gameObject
            ?? throw new InvalidOperationException($"No prefab with a {component} on its root at Resources path '{path}'");

        Binding Add(Binding binding)
        {
            bindings.Add(binding);
            foreach (var contract in binding.Contracts)
            {
                if (!byContract.TryGetValue(contract, out var list))
                    byContract[contract] = list = new List<Binding>();
                list.Add(binding);
            }
            return binding;
        }

        List<Binding> Bindings(Type contract, Type requester) =>
            byContract.TryGetValue(contract, out var list) ? list.Where(b => b.Serves(requester)).ToList() : new List<Binding>();

        /// <summary>
        /// Only fields and methods marked [Inject] are gathered; Zenject also fills [Inject]
        /// properties, which this stub leaves untouched.
        /// </summary>
        static (FieldInfo[] fields, MethodInfo[] methods) Injectables(Type type)
        {
            if (injectables.TryGetValue(type, out var found))
                return found;
            var chain = new List<Type>();
            for (var t = type; t != null; t = t.BaseType)
                chain.Insert(0, t);
            return injectables[type] = (
                chain.SelectMany(t => t.GetFields(Members)).Where(f => f.IsDefined(typeof(InjectAttribute))).ToArray(),
                chain.SelectMany(t => t.GetMethods(Members)).Where(m => m.IsDefined(typeof(InjectAttribute))).ToArray());
        }

        static object Call(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    internal class CircularDependencyException : InvalidOperationException
    {
        public CircularDependencyException(Type type) : base($"Circular dependency: '{type}' is needed by its own constructor chain")
        {
        }
    }
}
