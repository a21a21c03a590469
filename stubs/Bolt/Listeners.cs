// Stand-in for Photon Bolt: the listener and entity behaviour bases the game's scripts derive from.
using System;
using Bolt;
using UdpKit;
using UnityEngine;

public enum BoltNetworkModes
{
    Server,
    Client
}

/// <summary>Bolt adds the marked listener to its own object when it starts in that mode and removes it at shutdown.</summary>
[AttributeUsage(AttributeTargets.Class)]
public class BoltGlobalBehaviourAttribute : Attribute
{
    public BoltNetworkModes Mode { get; }

    public BoltGlobalBehaviourAttribute(BoltNetworkModes mode)
    {
        Mode = mode;
    }
}

namespace Bolt
{
    /// <summary>Given to BoltShutdownBegin: each listener may register an action to run once the shutdown is done.</summary>
    public delegate void AddCallback(Action callback);

    /// <summary>A script on an entity: Bolt calls it when the entity attaches, detaches and on each fixed step.</summary>
    public class EntityBehaviour : MonoBehaviour
    {
        private BoltEntity cachedEntity;

        public BoltEntity entity => cachedEntity != null ? cachedEntity : cachedEntity = GetComponentInParent<BoltEntity>();

        public virtual void Attached() { }

        public virtual void Detached() { }

        public virtual void SimulateOwner() { }

        public virtual void SimulateController() { }

        public virtual void ControlGained() { }

        public virtual void ExecuteCommand(Command command, bool resetState) { }

        /// <summary>Hands an entity event to the matching OnEvent overload (the game's generated listeners).</summary>
        protected internal virtual void Dispatch(Event evnt) { }
    }

    public class EntityBehaviour<TState> : EntityBehaviour where TState : IState
    {
        public TState state => (TState)entity.GetState(typeof(TState));
    }
}

namespace BoltInternal
{
    /// <summary>
    /// The base of Bolt.GlobalEventListener: an enabled listener gets Bolt's callbacks and the global events raised in
    /// this process.
    /// </summary>
    public class GlobalEventListenerBase : MonoBehaviour
    {
        protected void OnEnable() => BoltNetwork.AddListener(this);

        protected void OnDisable() => BoltNetwork.RemoveListener(this);

        public virtual void BoltStartBegin() { }

        public virtual void BoltStartDone() { }

        public virtual void BoltShutdownBegin(AddCallback registerDoneCallback) { }

        public virtual void SessionListUpdated(Map<Guid, UdpSession> sessionList) { }

        public virtual void ConnectRequest(UdpEndPoint endpoint, IProtocolToken token) { }

        public virtual void ConnectAttempt(UdpEndPoint endpoint, IProtocolToken token) { }

        public virtual void ConnectRefused(UdpEndPoint endpoint, IProtocolToken token) { }

        public virtual void ConnectFailed(UdpEndPoint endpoint, IProtocolToken token) { }

        public virtual void Connected(BoltConnection connection) { }

        public virtual void Disconnected(BoltConnection connection) { }

        public virtual void ControlOfEntityGained(BoltEntity entity) { }

        /// <summary>Hands a global event to the matching OnEvent overload (the game's generated listener).</summary>
        protected internal virtual void Dispatch(Event evnt) { }
    }
}
