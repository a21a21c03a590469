// Stand-in for Photon Bolt: a connection to a remote peer; here, to a peer BoltSimulator plays.
using Bolt;
using BoltInternal;
using UdpKit;

public class BoltConnection
{
    internal BoltSimulator.ClientState State;
    internal readonly System.Collections.Generic.List<Event> Inbox = new System.Collections.Generic.List<Event>();

    internal BoltConnection(UdpEndPoint endPoint, IProtocolToken connectToken)
    {
        RemoteEndPoint = endPoint;
        ConnectToken = connectToken;
    }

    public UdpEndPoint RemoteEndPoint { get; }

    public IProtocolToken ConnectToken { get; }

    public IProtocolToken DisconnectToken { get; internal set; }

    public object UserData { get; set; }

    /// <summary>Round-trip time in seconds: nothing travels, so none.</summary>
    public float PingNetwork => 0f;

    /// <summary>The token is carried through a packet; the listeners here get Disconnected at once.</summary>
    public void Disconnect(IProtocolToken token, UdpConnectionDisconnectReason reason)
    {
        DisconnectToken = TokenCarrier.Carry(token);
        BoltNetwork.Drop(this);
    }

    public override string ToString() => $"[Connection {RemoteEndPoint}]";
}
