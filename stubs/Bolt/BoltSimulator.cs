// Stand-in for Photon Bolt: BoltSimulator, the control surface through which tests play the other peers.
using System.Collections.Generic;
using Bolt;
using UdpKit;

/// <summary>Plays the other peers: the remote clients of this server, or the server of this client.</summary>
public static class BoltSimulator
{
    public enum ClientState
    {
        /// <summary>ConnectRequest was called; the game has neither accepted nor refused yet.</summary>
        Pending,
        /// <summary>Accepted: Connected follows on the next Bolt step.</summary>
        Accepted,
        Connected,
        Refused,
        Disconnected
    }

    /// <summary>
    /// A remote client asks to join with the token (carried through a packet): the listeners get ConnectRequest now
    /// and, once the game calls BoltNetwork.Accept, Connected on the next fixed step.
    /// </summary>
    public static BoltConnection Connect(IProtocolToken connectToken) => BoltNetwork.Request(connectToken);

    public static ClientState State(BoltConnection client) => client.State;

    /// <summary>
    /// The peer at the other end of the connection (a remote client, or on a client BoltNetwork.Server) raises an
    /// event made with the event's Create; the listeners here (or the target entity's scripts) get it on the next
    /// step with RaisedBy set.
    /// </summary>
    public static void Raise(BoltConnection peer, Event evnt) => BoltNetwork.Receive(peer, evnt);

    /// <summary>The client's input for an entity it controls; the owner's ExecuteCommand gets it on the next fixed step.</summary>
    public static void QueueInput(BoltConnection client, BoltEntity entity, Command command)
    {
        if (!entity.IsController(client))
        {
            throw new System.InvalidOperationException($"{client} does not control {entity.name}");
        }

        entity.QueueInput(command);
    }

    /// <summary>
    /// The peer ends the connection, on a client with the server's disconnect token (carried through a packet): its
    /// control and scope end, a client's replicated entities are destroyed, and the listeners get Disconnected.
    /// </summary>
    public static void Disconnect(BoltConnection peer, IProtocolToken disconnectToken = null) =>
        peer.Disconnect(disconnectToken, UdpConnectionDisconnectReason.Disconnected);

    /// <summary>
    /// The events this process sent to the peer (a client: to it, to everyone, or on an entity in its scope; on a
    /// client, the server: the client's own events), oldest first.
    /// </summary>
    public static IReadOnlyList<Event> Received(BoltConnection peer) => peer.Inbox;

    /// <summary>The input a controlling client queued for its entity, as the server would receive it.</summary>
    public static IReadOnlyList<Command> SentInput(BoltEntity entity) => entity.SentInput;

    /// <summary>What the other peer reads of a token: written with its Write into a packet and read back with its Read.</summary>
    public static IProtocolToken Carry(IProtocolToken token) => BoltInternal.TokenCarrier.Carry(token);

    /// <summary>The session this server published with SetDedicatedServerInfo (name and token), or null.</summary>
    public static UdpSession HostedSession => BoltNetwork.HostedSession;

    /// <summary>
    /// A server a client can join: listed (name and token) in each session list a running client gets, until the
    /// engine is reset. BoltNetwork.Connect to it is accepted: Connected follows on the next step, and
    /// BoltNetwork.Server is then the connection, carrying the client's connect token.
    /// </summary>
    public static void OfferSession(string hostName, IProtocolToken roomToken) => BoltNetwork.Offer(hostName, roomToken);

    /// <summary>
    /// On a connected client, an entity of the server arrives: created from the prefab, not owned, its state holding
    /// the server's values (initialState, no callbacks), attached with the token; if controlled, it is this client's
    /// (hasControl in Attached, then ControlGained and ControlOfEntityGained). Later changes of the state through the
    /// scripts' state fire the callbacks, as the server's updates would.
    /// </summary>
    public static BoltEntity Replicate<TState>(PrefabId prefab, IProtocolToken attachToken, bool controlled = false, System.Action<TState> initialState = null)
        where TState : IState =>
        BoltNetwork.Replicate(prefab, attachToken, controlled, initialState == null ? (System.Action<BoltEntity>)null : e => initialState((TState)e.GetState(typeof(TState))));
}
