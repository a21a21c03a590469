/*
 * Carries a disconnection status code across the network as a Bolt protocol token.
 */
using Bolt;
using UdpKit;

namespace Valdalia
{
    public class GameDisconnectionToken : IProtocolToken
    {
        /// <summary>
        /// Status codes are packed into 3 bits, so only values that fit that width return unchanged
        /// after Read.
        /// </summary>
        private const int StatusCodeBitLength = 3;

        public int StatusCode { get; private set; }

        /// <summary>
        /// Status -1 means no code has been read or given.
        /// </summary>
        public GameDisconnectionToken()
        {
            StatusCode = -1;
        }

        public GameDisconnectionToken(int statusCode)
        {
            StatusCode = statusCode;
        }

        public void Read(UdpKit.UdpPacket packet)
        {
            StatusCode = packet.ReadInt(StatusCodeBitLength);
        }

        public void Write(UdpKit.UdpPacket packet)
        {
            packet.WriteInt(StatusCode, StatusCodeBitLength);
        }
    }
}
