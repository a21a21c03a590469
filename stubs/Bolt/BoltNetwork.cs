// Stand-in for Photon Bolt: BoltNetwork, the network in one process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bolt;
using BoltInternal;
using UdpKit;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// This process is the server or a client; the other peers (remote clients of a server, the server of a client) are
/// simulated through BoltSimulator. Bolt's per-step work runs from a hidden MonoBehaviour's FixedUpdate.
/// </summary>
public static class BoltNetwork
{
    /// <summary>How often a client gets a session list while it is running (seconds of game time).</summary>
    private const float SessionListInterval = 1f;

    private static readonly List<GlobalEventListenerBase> listeners = new List<GlobalEventListenerBase>();
    private static readonly List<BoltEntity> entities = new List<BoltEntity>();
    private static readonly List<BoltConnection> connections = new List<BoltConnection>();
    private static readonly Queue<Event> events = new Queue<Event>();
    private static readonly Queue<Action> later = new Queue<Action>();
    private static readonly List<SessionOffer> offers = new List<SessionOffer>();
    private static GameObject offersWorld;
    private static GameObject host;
    private static float sessionListTimer;
    private static Guid sessionId;
    private static int lastPeer;

    public static bool IsRunning { get; private set; }

    public static bool IsServer { get; private set; }

    public static bool IsClient => IsRunning && !IsServer;

    /// <summary>A client's connection to its server, once connected; null on the server.</summary>
    public static BoltConnection Server => IsClient ? connections.Find(c => c.State == BoltSimulator.ClientState.Connected) : null;

    /// <summary>Fixed steps since the start.</summary>
    public static int ServerFrame { get; private set; }

    public static float FrameDeltaTime => Time.fixedDeltaTime;

    internal static UdpSession HostedSession { get; private set; }

    public static void RegisterTokenClass<T>() where T : IProtocolToken, new() => TokenCarrier.Register(typeof(T));

    public static BoltEntity Instantiate(PrefabId prefabId, IProtocolToken token) =>
        Instantiate(prefabId, token, Vector3.zero, Quaternion.identity);

    public static BoltEntity Instantiate(PrefabId prefabId, IProtocolToken token, Vector3 position, Quaternion rotation) =>
        Attach(Object.Instantiate(Prefab(prefabId), position, rotation), token, true);

    public static BoltEntity Instantiate(GameObject prefab) => Instantiate(prefab, Vector3.zero, Quaternion.identity);

    public static BoltEntity Instantiate(GameObject prefab, Vector3 position, Quaternion rotation) =>
        Attach(Object.Instantiate(prefab, position, rotation), null, true);

    /// <summary>Detached runs on the entity's scripts, then the object is destroyed.</summary>
    public static void Destroy(GameObject gameObject)
    {
        var entity = gameObject.GetComponent<BoltEntity>();
        if (entity != null)
        {
            entity.DetachEntity();
        }

        Object.Destroy(gameObject);
    }

    public static void Accept(UdpEndPoint endpoint) => Decide(endpoint, BoltSimulator.ClientState.Accepted);

    public static void Refuse(UdpEndPoint endpoint) => Decide(endpoint, BoltSimulator.ClientState.Refused);

    /// <summary>
    /// BoltShutdownBegin on every listener, the clients disconnected, the entities detached and destroyed, Bolt's
    /// own listeners removed; then the actions the listeners registered run.
    /// </summary>
    public static void ShutdownImmediate()
    {
        if (!IsRunning)
        {
            return;
        }

        var done = new List<Action>();
        ForEachListener(l => l.BoltShutdownBegin(done.Add));

        foreach (var connection in connections.ToArray())
        {
            Drop(connection);
        }

        foreach (var entity in entities.ToArray())
        {
            Destroy(entity.gameObject);
        }

        listeners.RemoveAll(l => l == null || l.gameObject == host);
        Object.Destroy(host);
        Stop();

        foreach (var callback in done)
        {
            EngineLoop.Run(callback);
        }
    }

    /// <summary>
    /// A session offered through BoltSimulator accepts the connect: Connected follows on the next step. Any other
    /// session fails on the next step.
    /// </summary>
    public static void Connect(UdpSession session, IProtocolToken token)
    {
        var offer = Offers().Find(o => o.Id == session.Id);
        var carried = TokenCarrier.Carry(token);
        if (offer == null)
        {
            var endpoint = new UdpEndPoint(++lastPeer);
            ForEachListener(l => l.ConnectAttempt(endpoint, carried));
            later.Enqueue(() => ForEachListener(l => l.ConnectFailed(endpoint, carried)));
            return;
        }

        // An offered session never refuses here, because the client is Accepted at once. With
        // Photon Bolt the server may answer with a refusal, and the client then gets
        // ConnectRefused.
        var server = new BoltConnection(offer.EndPoint, carried) { State = BoltSimulator.ClientState.Accepted };
        connections.Add(server);
        ForEachListener(l => l.ConnectAttempt(server.RemoteEndPoint, carried));
    }

    /// <summary>What a client looking for sessions would see of this server: its name and token.</summary>
    public static void SetDedicatedServerInfo(string sessionName, IProtocolToken token) =>
        HostedSession = new UdpSession(sessionId, sessionName, TokenCarrier.Carry(token));

    internal static void Start(bool server)
    {
        ForgetDestroyedWorld();
        if (IsRunning)
        {
            Debug.LogWarning("Bolt: already running");
            return;
        }

        IsRunning = true;
        IsServer = server;
        ServerFrame = 0;
        sessionListTimer = 0;
        sessionId = Guid.NewGuid();

        host = new GameObject("Bolt");
        Object.DontDestroyOnLoad(host);
        host.AddComponent<BoltRunner>();
        foreach (var type in GlobalBehaviours(server ? BoltNetworkModes.Server : BoltNetworkModes.Client))
        {
            host.AddComponent(type);
        }

        ForEachListener(l => l.BoltStartBegin());
        later.Enqueue(() => ForEachListener(l => l.BoltStartDone()));
    }

    /// <summary>One Bolt step, on each fixed step of the engine.</summary>
    internal static void Step()
    {
        if (!IsRunning)
        {
            return;
        }

        // This counts only this process's own steps since the last Start, on a client too. With
        // Photon Bolt, a client's ServerFrame follows the server's frame.
        ServerFrame++;

        for (int count = later.Count; count > 0 && IsRunning; count--)
        {
            later.Dequeue()();
        }

        foreach (var connection in connections.ToArray())
        {
            if (connection.State == BoltSimulator.ClientState.Accepted)
            {
                connection.State = BoltSimulator.ClientState.Connected;
                ForEachListener(l => l.Connected(connection));
            }
        }

        for (int count = events.Count; count > 0 && IsRunning; count--)
        {
            Deliver(events.Dequeue());
        }

        foreach (var entity in entities.ToArray())
        {
            if (entity.isAttached)
            {
                entity.Simulate();
            }
        }

        // A client gets a fresh list each second, built only from the sessions that BoltSimulator
        // offered in this process. Photon Bolt gets its session list from the Photon matchmaking
        // service.
        if (IsClient && (sessionListTimer += Time.fixedDeltaTime) >= SessionListInterval)
        {
            sessionListTimer = 0;
            var sessions = new Map<Guid, UdpSession>();
            foreach (var offer in Offers())
            {
                sessions.Add(offer.Id, new UdpSession(offer.Id, offer.HostName, TokenCarrier.Carry(offer.Token)));
            }

            ForEachListener(l => l.SessionListUpdated(sessions));
        }
    }

    internal static void AddListener(GlobalEventListenerBase listener)
    {
        if (!listeners.Contains(listener))
        {
            listeners.Add(listener);
        }
    }

    internal static void RemoveListener(GlobalEventListenerBase listener) => listeners.Remove(listener);

    internal static void RemoveEntity(BoltEntity entity) => entities.Remove(entity);

    internal static BoltConnection Request(IProtocolToken connectToken)
    {
        if (!IsServer)
        {
            throw new InvalidOperationException("BoltSimulator.Connect: this process is not a running server");
        }

        var connection = new BoltConnection(new UdpEndPoint(++lastPeer), TokenCarrier.Carry(connectToken));
        connections.Add(connection);
        ForEachListener(l => l.ConnectRequest(connection.RemoteEndPoint, connection.ConnectToken));
        return connection;
    }

    /// <summary>
    /// The connection's control and scope end (on a client, the entities replicated from the server are destroyed),
    /// then the listeners get Disconnected.
    /// </summary>
    internal static void Drop(BoltConnection connection)
    {
        var wasConnected = connection.State == BoltSimulator.ClientState.Connected;
        connection.State = BoltSimulator.ClientState.Disconnected;
        connections.Remove(connection);
        foreach (var entity in entities.ToArray())
        {
            entity.Forget(connection);
            if (IsClient && !entity.isOwner)
            {
                Destroy(entity.gameObject);
            }
        }

        if (wasConnected)
        {
            ForEachListener(l => l.Disconnected(connection));
        }
    }

    internal static void Send(Event evnt)
    {
        if (!IsRunning)
        {
            Debug.LogWarning($"Bolt: {evnt.GetType().Name} sent while Bolt is not running");
            return;
        }

        switch (evnt.Target)
        {
            case BoltConnection connection:
                connection.Inbox.Add(evnt);
                return;
            case null:
                Debug.LogWarning($"Bolt: {evnt.GetType().Name} has no one to reach");
                return;
            case GlobalTargets.OnlySelf:
                break;
            case var _ when IsClient:
                Server?.Inbox.Add(evnt);
                if (Equals(evnt.Target, GlobalTargets.OnlyServer))
                {
                    return;
                }

                break;
            case BoltEntity entity:
                foreach (var connection in connections.Where(c => c.State == BoltSimulator.ClientState.Connected && entity.IsInScope(c)))
                {
                    connection.Inbox.Add(evnt);
                }

                break;
            case GlobalTargets.Everyone:
                foreach (var connection in connections.Where(c => c.State == BoltSimulator.ClientState.Connected))
                {
                    connection.Inbox.Add(evnt);
                }

                break;
        }

        events.Enqueue(evnt);
    }

    /// <summary>An event from the peer at the other end of the connection, delivered here on the next step.</summary>
    internal static void Receive(BoltConnection from, Event evnt)
    {
        if (from == null || from.State != BoltSimulator.ClientState.Connected)
        {
            throw new InvalidOperationException($"BoltSimulator.Raise: {from?.ToString() ?? "no connection"} is not connected");
        }

        evnt.RaisedBy = from;
        events.Enqueue(evnt);
    }

    private static void Deliver(Event evnt)
    {
        if (evnt.Target is BoltEntity entity)
        {
            if (entity != null && entity.isAttached)
            {
                foreach (var behaviour in entity.Behaviours)
                {
                    EngineLoop.Run(() => behaviour.Dispatch(evnt));
                }
            }
        }
        else
        {
            ForEachListener(l => l.Dispatch(evnt));
        }
    }

    /// <summary>
    /// On a client, an entity of the server arrives with its state: attached here, not owned, controlled if asked.
    /// </summary>
    internal static BoltEntity Replicate(PrefabId prefabId, IProtocolToken token, bool controlled, Action<BoltEntity> setState)
    {
        if (Server == null)
        {
            throw new InvalidOperationException("BoltSimulator.Replicate: this process is not a client connected to a server");
        }

        var entity = Attach(Object.Instantiate(Prefab(prefabId)), token, false, controlled, setState);
        if (controlled)
        {
            foreach (var behaviour in entity.Behaviours)
            {
                EngineLoop.Run(behaviour.ControlGained);
            }

            ForEachListener(l => l.ControlOfEntityGained(entity));
        }

        return entity;
    }

    internal static void Offer(string hostName, IProtocolToken token)
    {
        Offers().Add(new SessionOffer { Id = Guid.NewGuid(), HostName = hostName, Token = token, EndPoint = new UdpEndPoint(++lastPeer) });
        if (offersWorld == null)
        {
            offersWorld = new GameObject("Bolt session offers");
            Object.DontDestroyOnLoad(offersWorld);
        }
    }

    private static GameObject Prefab(PrefabId prefabId)
    {
        // The prefab is loaded through Resources by the id's path. Photon Bolt looks a PrefabId up
        // in its prefab database instead.
        var prefab = Resources.Load(prefabId.ResourcePath, prefabId.RootComponent);
        return prefab as GameObject ?? ((Component)prefab).gameObject;
    }

    private static BoltEntity Attach(GameObject gameObject, IProtocolToken token, bool owned, bool controlled = false, Action<BoltEntity> setState = null)
    {
        if (!IsRunning)
        {
            Object.Destroy(gameObject);
            throw new InvalidOperationException("BoltNetwork.Instantiate: Bolt is not running");
        }

        var entity = gameObject.GetComponent<BoltEntity>();
        if (entity == null)
        {
            entity = gameObject.AddComponent<BoltEntity>();
        }

        entities.Add(entity);
        setState?.Invoke(entity);
        entity.AttachEntity(TokenCarrier.Carry(token), owned, controlled);
        return entity;
    }

    /// <summary>The sessions offered to clients; they last until the engine world is reset (EngineLoop.Setup).</summary>
    private static List<SessionOffer> Offers()
    {
        if (offersWorld == null)
        {
            offers.Clear();
        }

        return offers;
    }

    private static void Decide(UdpEndPoint endpoint, BoltSimulator.ClientState decision)
    {
        var connection = connections.Find(c => c.RemoteEndPoint.Peer == endpoint.Peer && c.State == BoltSimulator.ClientState.Pending);
        if (connection == null)
        {
            Debug.LogWarning($"Bolt: no connect request from {endpoint}");
            return;
        }

        connection.State = decision;
        if (decision == BoltSimulator.ClientState.Refused)
        {
            connections.Remove(connection);
        }
    }

    private static void ForEachListener(Action<GlobalEventListenerBase> callback)
    {
        foreach (var listener in listeners.ToArray())
        {
            if (listener != null && listeners.Contains(listener))
            {
                EngineLoop.Run(() => callback(listener));
            }
        }
    }

    /// <summary>An engine reset (EngineLoop.Setup) destroys Bolt's objects without callbacks: Bolt stops with them.</summary>
    private static void ForgetDestroyedWorld()
    {
        listeners.RemoveAll(l => l == null);
        entities.RemoveAll(e => e == null);
        if (IsRunning && host == null)
        {
            Stop();
        }
    }

    private static void Stop()
    {
        IsRunning = false;
        IsServer = false;
        HostedSession = null;
        host = null;
        connections.Clear();
        events.Clear();
        later.Clear();
    }

    /// <summary>The [BoltGlobalBehaviour] scripts of the mode, in the loaded assemblies that build on this one.</summary>
    private static IEnumerable<Type> GlobalBehaviours(BoltNetworkModes mode)
    {
        var stubs = typeof(BoltNetwork).Assembly.GetName().Name;
        return AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == stubs))
            .SelectMany(a => a.GetTypes())
            .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && t.GetCustomAttribute<BoltGlobalBehaviourAttribute>()?.Mode == mode)
            .ToList();
    }

    private sealed class SessionOffer
    {
        public Guid Id;
        public string HostName;
        public IProtocolToken Token;
        public UdpEndPoint EndPoint;
    }

    private sealed class BoltRunner : MonoBehaviour
    {
        private void FixedUpdate() => Step();
    }
}
