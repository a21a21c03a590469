// Stand-in for Photon Bolt's Bolt.Utils extensions.
using Bolt;
using UdpKit;

namespace Bolt.Utils
{
    public static class ProtocolTokenUtils
    {
        public static IProtocolToken GetProtocolToken(this UdpSession session) => session.Token;
    }

    public static class ArrayUtils
    {
        public static T[] CloneArray<T>(this T[] array) => (T[])array?.Clone();
    }
}
