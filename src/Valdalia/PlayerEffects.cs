/*
 * Holds one player's effect state as plain values that effects change and other code reads.
 * Additive values and hand counts stack across overlapping effects. The Set methods overwrite
 * instead, so the last call wins and no earlier value is restored.
 */
using UnityEngine;

namespace Valdalia
{
    /// <summary>
    /// The player's current effect values. Timed effects add a value and take it back when they
    /// end; immortality and aggression count hands, so overlapping effects each need their own
    /// release.
    /// </summary>
    public class PlayerEffects : MonoBehaviour
    {
        /// <summary>
        /// Counts the effects currently holding immortality; IsImmortal is true while the count is
        /// above zero.
        /// </summary>
        private int immortalHands;
        private int agressiveHands;
        /// <summary>
        /// There are two separate resistance sources, and IsResist is true if either is set, so
        /// clearing one leaves the other in force.
        /// </summary>
        private bool isResistance;
        private bool isSpecialResistance;

        public float SpeedEffect { get; private set; }
        public float SizeEffect { get; private set; }
        public float LossMassFactor { get; private set; } = 1f;
        public float DropOpenTimeFactor { get; private set; } = 1f;
        /// <summary>
        /// PlayerEffectBuilder multiplies non-debuff durations by this factor: 5 s at 1.5 becomes
        /// 7.5 s, and the default of 1 changes nothing.
        /// </summary>
        public float PositiveEffectsTimeFactor { get; private set; } = 1f;
        public float ResistanceTime { get; private set; }
        public bool IsBushResist { get; private set; }
        public bool IsInvisible { get; private set; }

        public bool IsImmortal => immortalHands > 0;
        public bool IsAgressive => agressiveHands > 0;
        public bool IsResist => isResistance || isSpecialResistance;

        public void AddSpeedEffect(float value)
        {
            // Adds rather than sets, so an effect removes its bonus by adding the negative: +2
            // then -2 returns to 0.
            SpeedEffect += value;
        }

        public void AddSizeEffect(float value)
        {
            SizeEffect += value;
        }

        public void AddResistanceTime(float time)
        {
            ResistanceTime += time;
        }

        public void SetLossMassFactor(float factor)
        {
            LossMassFactor = factor;
        }

        public void SetDropOpenTimeFactor(float factor)
        {
            DropOpenTimeFactor = factor;
        }

        public void SetPositiveEffectsTimeFactor(float factor)
        {
            PositiveEffectsTimeFactor = factor;
        }

        public void SetResistance(bool isResist)
        {
            isResistance = isResist;
        }

        public void SetSpecialResistance(bool isResist)
        {
            isSpecialResistance = isResist;
        }

        public void SetBushResist(bool isResist)
        {
            IsBushResist = isResist;
        }

        public void SetInvisibility(bool isInvisible)
        {
            IsInvisible = isInvisible;
        }

        /// <summary>
        /// 1 takes a hand, -1 releases one.
        /// </summary>
        public void SetImmortalWithHand(int hand)
        {
            // Two overlapping effects bring the count to 2; when one releases, the count is 1 and
            // the player stays immortal.
            immortalHands += hand;
        }

        public void SetAgressiveWithHand(int hand)
        {
            // Counts the same way as immortality and is read through IsAgressive.
            agressiveHands += hand;
        }
    }
}
