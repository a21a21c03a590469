/*
 * Bit helpers in two styles. The nested class handles ulong values by bit position, while the
 * outer methods take int masks whose bit argument is itself a mask value. ConvertIntToBit and
 * ConvertBitToInt translate between a position and a single-bit mask.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BitMathHelper
{
    public static class LongBitwiseOperations
    {
        public static ulong CircularLeftShift64Bit(ulong original, int bit)
        {
            return (original << bit) | (original >> (64 - bit));
        }

        public static int[] Long2doubleInt(ulong a)
        {
            // The low 32 bits go first: 0x0000000500000003 splits into [3, 5].
            int a1 = (int)(a & 0xffffffff);
            int a2 = (int)(a >> 32);
            return new int[] { a1, a2 };
        }

        public static ulong DoubleInt2long(int a1, int a2)
        {
            // Casting a1 to uint first stops a negative low half from sign-extending and filling
            // the high 32 bits with ones.
            return ((ulong)a2 << 32) | (uint)a1;
        }

        public static ulong SetBitToZero(ulong value, int pos)
        {
            ulong bit = (ulong)1 << (int)pos;
            return value & ~bit;
        }

        public static ulong SetBitToOne(ulong value, int pos)
        {
            ulong bit = (ulong)1 << (int)pos;
            return value | bit;
        }

        public static bool IsBitSet(ulong b, int pos)
        {
            ulong bit = (ulong)1 << (int)pos;

            return (b & bit) != 0;
        }

        /// <summary>
        /// Collects every clear position from 0 to 63 and picks one uniformly; a mask of all ones
        /// leaves none, and the method returns -1.
        /// </summary>
        public static int GetRandomZeroBitIndex(ulong mask)
        {
            List<int> zeroBits = new List<int>();

            for (int bitIndex = 0; bitIndex < 64; bitIndex++)
            {
                if (!IsBitSet(mask, bitIndex))
                {
                    zeroBits.Add(bitIndex);
                }
            }

            var randomZeroBit = -1;

            if (zeroBits.Count > 0)
            {
                randomZeroBit = Random.Range(0, zeroBits.Count);
            }

            if (randomZeroBit != -1)
            {
                randomZeroBit = zeroBits[randomZeroBit];
            }

            return randomZeroBit;
        }
    }

    public static int AddBitToBitMask(int bitMask, int bit)
    {
        return bitMask |= bit;
    }

    public static int RemoveBitFromBitMask(int bitMask, int bit)
    {
        int negativBit = ~bit;
        return bitMask &= negativBit;
    }

    public static int GetBitMasksDifference(int firstBitMask, int secondBitMask)
    {
        // Gives the bits set in exactly one of the masks: 0b1100 ^ 0b1010 gives 0b0110.
        return firstBitMask ^ secondBitMask;
    }

    public static int ReadBitFromBitMask(int bitMask, int bit)
    {
        return bitMask & bit;
    }

    public static bool IsCurrentBitActive(int bit)
    {
        return (0 | bit) != 0;
    }

    public static int ConvertIntToBit(int intValue)
    {
        return 1 << intValue;
    }

    /// <summary>
    /// Shifts right until the value is 1 or less, which gives the position of the highest set bit:
    /// 8 gives 3, 12 also gives 3, and 0, 1 or any negative value gives 0.
    /// </summary>
    public static int ConvertBitToInt(int bitValue)
    {
        int intValue = 0;

        while (bitValue > 1)
        {
            bitValue = bitValue >> 1;
            intValue++;
        }

        return intValue;
    }
}
