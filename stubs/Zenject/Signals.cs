// Replaces Zenject: signals declared on the container and delivered by the SignalBus to the bound handlers.
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>
    /// Only Fire is public here; Zenject's SignalBus also has public Subscribe and Unsubscribe,
    /// which this stub lacks, so handlers come only through BindSignal.
    /// </summary>
    public class SignalBus
    {
        readonly Dictionary<Type, List<Action<object>>> handlers = new Dictionary<Type, List<Action<object>>>();

        internal void Declare(Type signal) => handlers.Add(signal, new List<Action<object>>());

        internal void Add(Type signal, Action<object> handler) => Handlers(signal).Add(handler);

        public void Fire<TSignal>(TSignal signal)
        {
            foreach (var handler in Handlers(typeof(TSignal)).ToArray())
                handler(signal);
        }

        List<Action<object>> Handlers(Type signal) =>
            handlers.TryGetValue(signal, out var list) ? list : throw new InvalidOperationException($"Signal '{signal}' was not declared");
    }

    public static class SignalBusInstaller
    {
        public static void Install(DiContainer container) => container.BindInstance(new SignalBus());
    }

    public class SignalBinding<TSignal>
    {
        readonly DiContainer container;

        internal SignalBinding(DiContainer container) => this.container = container;

        public SignalHandlerBinding ToMethod<TObject>(Func<TObject, Action<TSignal>> handler) =>
            new SignalHandlerBinding(() => container.Resolve<SignalBus>().Add(typeof(TSignal),
                signal => handler((TObject)container.Resolve(typeof(TObject), typeof(TSignal)))((TSignal)signal)));
    }

    public class SignalHandlerBinding
    {
        readonly Action subscribe;

        internal SignalHandlerBinding(Action subscribe) => this.subscribe = subscribe;

        /// <summary>Each firing resolves the handler's object from the container, then calls the method on it.</summary>
        public void FromResolve() => subscribe();
    }
}
