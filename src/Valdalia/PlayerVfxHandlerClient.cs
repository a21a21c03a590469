/*
 * Turns a replicated bit mask of active effects into add and remove events by comparing each new
 * mask with the previous one.
 */
using System;
using Bolt;
using UnityEngine;

namespace Valdalia
{
    public class PlayerVfxHandlerClient
    {
        public event Action<int, float> OnEffectAdded;
        public event Action<int> OnEffectRemoved;

        private const int IntSizeInBits = 32;

        private LevelObjectData levelObjectData;

        /// <summary>
        /// Starts at 0, so the first mask is compared against an empty one.
        /// </summary>
        private int lastActiveVfxMask;

        public void ParseBitMask(int mask)
        {
            var difference = BitMathHelper.GetBitMasksDifference(mask, lastActiveVfxMask);

            // All 32 bits are checked, and only bits marked in the difference raise an event. A
            // changed bit that is set in the new mask is reported as added with the current
            // Time.time; otherwise it is reported as removed.
            for (var bitIndex = 0; bitIndex < IntSizeInBits; bitIndex++)
            {
                var currentBit = BitMathHelper.ConvertIntToBit(bitIndex);
                var changedBit = BitMathHelper.ReadBitFromBitMask(difference, currentBit);
                if (changedBit == currentBit)
                {
                    var isCurrentBitActive = BitMathHelper.ReadBitFromBitMask(mask, changedBit);
                    var effectLocalId = BitMathHelper.ConvertBitToInt(changedBit);

                    if (BitMathHelper.IsCurrentBitActive(isCurrentBitActive))
                        OnEffectAdded?.Invoke(effectLocalId, Time.time);
                    else
                        OnEffectRemoved?.Invoke(effectLocalId);
                }
            }

            // Stored last so the next call compares against this mask.
            lastActiveVfxMask = mask;
        }

        private VfxData? GetVfxDataFromType(int effectLocalId, float creationTime, bool isEnable)
        {
            var effectData = levelObjectData.GetEffectDataByLocalId(effectLocalId);

            return effectData ? null : null;
        }
    }
}
