// Stand-in for Photon Bolt: protocol tokens, carried between peers through a real UdpPacket bit buffer.
using System;
using System.Collections.Generic;
using UdpKit;
using UnityEngine;

namespace Bolt
{
    public interface IProtocolToken
    {
        void Read(UdpPacket packet);

        void Write(UdpPacket packet);
    }
}

namespace BoltInternal
{
    using Bolt;

    internal static class TokenCarrier
    {
        private static readonly HashSet<Type> registered = new HashSet<Type>();

        internal static void Register(Type tokenType) => registered.Add(tokenType);

        /// <summary>
        /// What the other peer gets: a new token of the same class read from the bits the token wrote.
        /// A class that was not registered cannot travel, as in Bolt: it arrives as null.
        /// </summary>
        internal static IProtocolToken Carry(IProtocolToken token)
        {
            if (token == null)
            {
                return null;
            }

            if (!registered.Contains(token.GetType()))
            {
                Debug.LogError($"Bolt: token class {token.GetType().Name} is not registered with BoltNetwork.RegisterTokenClass");
                return null;
            }

            var packet = new UdpPacket();
            token.Write(packet);
            var copy = (IProtocolToken)Activator.CreateInstance(token.GetType());
            copy.Read(packet);
            return copy;
        }
    }
}
