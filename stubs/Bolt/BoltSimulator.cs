// Stand-in for Photon Bolt: the control surface for tests and the start, which plays remote clients of this server.
using System.Collections.Generic;
using Bolt;
using UdpKit;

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

    /// <summary>The client sends an event it created with the event's Create; the listeners here get it with RaisedBy set.</summary>
    public static void Raise(BoltConnection client, Event evnt) => BoltNetwork.Receive(client, evnt);

    /// <summary>The client's input for an entity it controls; the owner's ExecuteCommand gets it on the next fixed step.</summary>
    public static void QueueInput(BoltConnection client, BoltEntity entity, Command command)
    {
        if (!entity.IsController(client))
        {
            throw new System.InvalidOperationException($"{client} does not control {entity.name}");
        }

        entity.QueueInput(command);
    }

    /// <summary>The client leaves: its control and scope end and the listeners get Disconnected.</summary>
    public static void Disconnect(BoltConnection client) => BoltNetwork.Drop(client);

    /// <summary>The events this server sent to the client (to it, to everyone, or on an entity in its scope), oldest first.</summary>
    public static IReadOnlyList<Event> Received(BoltConnection client) => client.Inbox;

    public static bool IsInScope(BoltEntity entity, BoltConnection client) => entity.IsInScope(client);

    public static bool IsIdle(BoltEntity entity, BoltConnection client) => entity.IsIdle(client);

    /// <summary>What the other peer reads of a token: written with its Write into a packet and read back with its Read.</summary>
    public static IProtocolToken Carry(IProtocolToken token) => BoltInternal.TokenCarrier.Carry(token);

    /// <summary>The session this server published with SetDedicatedServerInfo (name and token), or null.</summary>
    public static UdpSession HostedSession => BoltNetwork.HostedSession;
}
