// Stand-in for the Unity engine: the legacy networking writer and reader of packed integers.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        internal readonly List<byte> Bytes = new List<byte>();

        /// <summary>
        /// Writes 7-bit groups, low first, with the top bit meaning more follows; UNET's packed
        /// format differs.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            do
            {
                byte b = (byte)(value & 0x7F);
                value >>= 7;
                Bytes.Add(value != 0 ? (byte)(b | 0x80) : b);
            } while (value != 0);
        }
    }

    public class NetworkReader
    {
        private readonly byte[] _bytes;
        private int _pos;

        public NetworkReader(byte[] bytes)
        {
            _bytes = bytes;
        }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = _bytes[_pos++];
                value |= (uint)(b & 0x7F) << shift;
                if ((b & 0x80) == 0) return value;
            }
        }
    }
}
