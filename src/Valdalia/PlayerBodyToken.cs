/*
 * Carries a player body's user id as a Bolt protocol token. It is sent as a full integer, and the
 * default is 0.
 */
using Bolt;
using UdpKit;

namespace Valdalia
{
    public class PlayerBodyToken : IProtocolToken
    {
        public int UserId { get; private set; }

        public PlayerBodyToken() { UserId = 0; }

        public PlayerBodyToken(int userId) { UserId = userId; }

        public void Read(UdpKit.UdpPacket packet)
        {
            UserId = packet.ReadInt();
        }

        public void Write(UdpKit.UdpPacket packet)
        {
            packet.WriteInt(UserId);
        }

        public override string ToString()
        {
            return $"UserToken Id <{UserId}>";
        }
    }
}
