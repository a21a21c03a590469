/*
 * Serves as the base for ability data assets that describe timed effects. It holds the duration,
 * passive and debuff flags and a Type key, and leaves building the runtime effect to subclasses
 * through GetEffect. Using, stopping and applying an effect never act on the player directly: each
 * one fires a signal on the shared SignalBus, and whatever subscribes to that signal does the
 * work.
 */
using System;
using static SignalBusGarage;
using UnityEngine;

namespace Valdalia
{
    public abstract class BaseEffectData : AbilityData
    {
        [Header("BaseEffectData")]
        [SerializeField]
        private float duration;
        
        [SerializeField] 
        protected bool isPassive = true;

        [SerializeField]
        protected bool isDebuff;

        /// <summary>
        /// Each subclass builds a fresh runtime effect for the given player from its own serialized
        /// settings.
        /// </summary>
        public abstract BaseEffect GetEffect(ValdaliaPlayer player);
        
        public float Duration => duration;
        
        public bool IsPassive => isPassive;
        
        public bool IsDebuff => isDebuff;

        /// <summary>
        /// Defaults to the runtime class of the asset, so each subclass gets its own key unless it
        /// overrides this, as BulletEffectData does.
        /// </summary>
        public virtual Type Type => GetType();
        
        public void UseEffect(ValdaliaPlayer player, Action successCallback)
        {
            SignalBus.Fire(new UseEffectSignal(player, this, successCallback));
        }
        
        public void StopEffect(ValdaliaPlayer player)
        {
            SignalBus.Fire(new StopEffectSignal(player, this));
        }

        /// <summary>
        /// Sender is not passed on; only the player, the target, this asset and both callbacks
        /// travel in the signal.
        /// </summary>
        public override void Apply(ValdaliaPlayer player, GameObject sender, GameObject target, Action successCallback = null, Action onCompleteCallback = null)
        {
            SignalBus.Fire(new ApplyEffectSignalBase(player, target, this, successCallback, onCompleteCallback));
        }
    }
}
