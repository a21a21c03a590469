// Stand-in for UdpKit (Photon Bolt's transport): a growable bit buffer that tokens write to and read from.
using System;
using System.Text;

namespace UdpKit
{
    public class UdpPacket
    {
        private byte[] data = new byte[64];
        private int writeBit;
        private int readBit;

        internal UdpPacket() { }

        public void WriteBool(bool value) => WriteBits(value ? 1u : 0u, 1);

        public bool ReadBool() => ReadBits(1) == 1;

        public void WriteInt(int value) => WriteBits((uint)value, 32);

        /// <summary>Keeps only the low <paramref name="bits"/> bits of the value.</summary>
        public void WriteInt(int value, int bits) => WriteBits((uint)value, bits);

        public int ReadInt() => (int)ReadBits(32);

        /// <summary>Reads the bits back unsigned: no sign is restored.</summary>
        public int ReadInt(int bits) => (int)ReadBits(bits);

        /// <summary>A null flag, then the UTF-8 byte count in 16 bits, then the bytes.</summary>
        public void WriteString(string value)
        {
            WriteBool(value != null);
            if (value == null)
            {
                return;
            }

            var bytes = Encoding.UTF8.GetBytes(value);
            if (bytes.Length > ushort.MaxValue)
            {
                throw new ArgumentException($"UdpPacket: string of {bytes.Length} bytes is too long");
            }

            WriteBits((uint)bytes.Length, 16);
            foreach (var b in bytes)
            {
                WriteBits(b, 8);
            }
        }

        public string ReadString()
        {
            if (!ReadBool())
            {
                return null;
            }

            var bytes = new byte[ReadBits(16)];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)ReadBits(8);
            }

            return Encoding.UTF8.GetString(bytes);
        }

        private void WriteBits(uint value, int bits)
        {
            if (bits < 1 || bits > 32)
            {
                throw new ArgumentOutOfRangeException(nameof(bits));
            }

            if (writeBit + bits > data.Length * 8)
            {
                Array.Resize(ref data, data.Length * 2 + 8);
            }

            for (int i = 0; i < bits; i++, writeBit++)
            {
                if ((value >> i & 1u) != 0)
                {
                    data[writeBit >> 3] |= (byte)(1 << (writeBit & 7));
                }
            }
        }

        private uint ReadBits(int bits)
        {
            if (bits < 1 || bits > 32)
            {
                throw new ArgumentOutOfRangeException(nameof(bits));
            }

            if (readBit + bits > writeBit)
            {
                throw new InvalidOperationException("UdpPacket: read past the written bits");
            }

            uint value = 0;
            for (int i = 0; i < bits; i++, readBit++)
            {
                value |= (uint)(data[readBit >> 3] >> (readBit & 7) & 1) << i;
            }

            return value;
        }
    }
}
