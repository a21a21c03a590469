// Stand-in for UdpKit (Photon Bolt's transport): end points, sessions and the session map, without a network.
using System;
using System.Collections.Generic;

namespace UdpKit
{
    public enum UdpSessionSource
    {
        Photon
    }

    public enum UdpConnectionDisconnectReason
    {
        Disconnected
    }

    /// <summary>Names a simulated peer; there are no addresses in this process.</summary>
    public struct UdpEndPoint
    {
        internal readonly int Peer;

        internal UdpEndPoint(int peer)
        {
            Peer = peer;
        }

        public override string ToString() => $"peer#{Peer}";
    }

    public class UdpSession
    {
        public Guid Id { get; }
        public UdpSessionSource Source { get; }
        public string HostName { get; }
        internal Bolt.IProtocolToken Token { get; }

        internal UdpSession(Guid id, string hostName, Bolt.IProtocolToken token)
        {
            Id = id;
            Source = UdpSessionSource.Photon;
            HostName = hostName;
            Token = token;
        }
    }

    public class Map<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        internal Map() { }

        public int Count => items.Count;

        internal void Add(TKey key, TValue value) => items.Add(key, value);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => items.GetEnumerator();
    }
}
