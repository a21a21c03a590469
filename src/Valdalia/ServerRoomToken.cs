/*
 * Describes a server room to Bolt peers: whether it is open and which application version it runs.
 * The default token is closed, with an empty version.
 */
using Bolt;
using UdpKit;

namespace Valdalia
{
    public class ServerRoomToken : IProtocolToken
    {
        public bool IsOpen { get; private set; }
        public string Version { get; private set; }

        private const int MaxVersionLength = 10;

        public ServerRoomToken()
        {
            IsOpen = false;
            Version = string.Empty;
        }

        public ServerRoomToken(bool isOpen, string applicationVersion)
        {
            IsOpen = isOpen;
            Version = applicationVersion;
        }

        /// <summary>
        /// Fields are read in the same order Write sends them.
        /// </summary>
        public void Read(UdpKit.UdpPacket packet)
        {
            IsOpen = packet.ReadBool();
            Version = packet.ReadString();
        }

        public void Write(UdpKit.UdpPacket packet)
        {
            packet.WriteBool(IsOpen);
            packet.WriteString(Version);
        }

        public override string ToString()
        {
            return $"ServerRoomToken IsOpen <{IsOpen}> ApplicationVersion <{Version}>";
        }
    }
}
