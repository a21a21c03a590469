/*
 * Times each active effect on the client and starts its visual fade a set time before the effect
 * ends. Activation events from the effects handler add the effect's duration to a per-effect
 * countdown and cancel any fade. Tick counts down and, once the remaining time reaches the
 * settings threshold, turns the fade on for all bodies a single time. Deactivation drops the
 * countdown. Start and Stop attach and detach the listeners; both do nothing when fading is
 * disabled in settings, which leaves Tick idle.
 */
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace Valdalia
{
    public class PlayerEffectsVfxTimeHandlerClient : IPlayerEffectsVfxTimeHandlerClient, ITickable
    {
        private readonly PlayerEffectsHandlerClient playerEffectsHandlerClient;
        private readonly EffectsVfxSettings effectsVfxSettings;
        private readonly LevelObjectData levelObjectData;
        private readonly IPlayerEffectsVfxFadeApplier playerEffectsVfxFadeApplier;

        private bool isActive;
        /// <summary>
        /// Keyed by effect data, so repeated activations of one effect share a single countdown.
        /// </summary>
        private readonly Dictionary<BaseEffectData, EffectVfxInfo> activeEffects = new Dictionary<BaseEffectData, EffectVfxInfo>();

        public PlayerEffectsVfxTimeHandlerClient(PlayerEffectsHandlerClient playerEffectsHandlerClient, EffectsVfxSettings effectsVfxSettings,
            LevelObjectData levelObjectData, IPlayerEffectsVfxFadeApplier playerEffectsVfxFadeApplier)
        {
            this.playerEffectsHandlerClient = playerEffectsHandlerClient;
            this.effectsVfxSettings = effectsVfxSettings;
            this.levelObjectData = levelObjectData;
            this.playerEffectsVfxFadeApplier = playerEffectsVfxFadeApplier;
        }

        public void Tick()
        {
            if (isActive)
            {
                TickEffects(Time.deltaTime);
            }
        }

        public void Start()
        {
            if (effectsVfxSettings.IsVfxFadeEnabled)
            {
                playerEffectsHandlerClient.OnEffectActivated += PlayerEffectsHandlerClient_OnEffectActivated;
                playerEffectsHandlerClient.OnEffectDeactivated += PlayerEffectsHandlerClient_OnEffectDeactivated;
                isActive = true;
            }
        }

        public void Stop()
        {
            if (effectsVfxSettings.IsVfxFadeEnabled)
            {
                playerEffectsHandlerClient.OnEffectActivated -= PlayerEffectsHandlerClient_OnEffectActivated;
                playerEffectsHandlerClient.OnEffectDeactivated -= PlayerEffectsHandlerClient_OnEffectDeactivated;
                isActive = false;
                activeEffects.Clear();
            }
        }

        /// <summary>
        /// Handles a body that appears while an effect is running, so it can catch up with a fade
        /// that has already begun on the other bodies.
        /// </summary>
        public void CheckEffectFadeAndActivateIfNeeded(IPlayerBody playerBody, int effectLocalId)
        {
            var effectData = levelObjectData.GetEffectDataByLocalId(effectLocalId);

            if (effectData != null)
            {
                CheckEffectFadeAndActivateIfNeeded(playerBody, effectData);
            }
        }

        private void TickEffects(float deltaTime)
        {
            // Only fields of the stored objects change here. Adding or removing dictionary entries
            // inside this loop would break the enumeration.
            foreach (var effectVfxInfo in activeEffects.Values)
            {
                effectVfxInfo.RemainTime -= deltaTime;

                // Example: with a threshold of 2, remaining time 2.01 and a 0.02 frame step gives
                // 1.99, so the fade starts this frame, and the flag keeps it from repeating.
                if (!effectVfxInfo.IsFadeStarted && effectVfxInfo.RemainTime <= effectsVfxSettings.TimeBeforeEndEffectToBeginFade)
                {
                    effectVfxInfo.IsFadeStarted = true;
                    playerEffectsVfxFadeApplier.SetVfxFadeActive(true, effectVfxInfo.EffectLocalId);
                }
            }
        }

        private void CheckEffectFadeAndActivateIfNeeded(IPlayerBody playerBody, BaseEffectData baseEffectData)
        {
            if (activeEffects.ContainsKey(baseEffectData))
            {
                var effectVfxInfo = activeEffects[baseEffectData];
                // This is how long the fade has already been running. Example: threshold 2 and
                // remaining 0.5 give 1.5. Remaining 3 gives 0, so the body is left alone and Tick
                // fades all bodies later.
                var delayedTime = Mathf.Max(effectsVfxSettings.TimeBeforeEndEffectToBeginFade - effectVfxInfo.RemainTime, 0f);

                if (delayedTime > 0f)
                {
                    playerEffectsVfxFadeApplier.ActivateVfxFadeForBody(playerBody, effectVfxInfo.EffectLocalId, delayedTime);
                }
            }
        }

        #region Event listeners

        private void PlayerEffectsHandlerClient_OnEffectActivated(BaseEffectData baseEffectData, bool isEffectInUse)
        {
            if (isEffectInUse)
            {
                if (!activeEffects.ContainsKey(baseEffectData))
                {
                    activeEffects.Add(baseEffectData, new EffectVfxInfo(levelObjectData.GetEffectDataLocalId(baseEffectData)));
                }

                var effectVfxInfo = activeEffects[baseEffectData];

                // Durations stack: reactivating a 5 second effect with 1 second left gives 6.
                effectVfxInfo.RemainTime += baseEffectData.Duration;
                effectVfxInfo.IsFadeStarted = false;
                // The fade is cleared on every body so that a refreshed effect shows fully again.
                playerEffectsVfxFadeApplier.SetVfxFadeActive(false, effectVfxInfo.EffectLocalId);
            }
        }

        private void PlayerEffectsHandlerClient_OnEffectDeactivated(BaseEffectData baseEffectData)
        {
            activeEffects.Remove(baseEffectData);
        }

        #endregion

        private class EffectVfxInfo
        {
            public int EffectLocalId;
            public float RemainTime;
            public bool IsFadeStarted;

            public EffectVfxInfo(int effectLocalId)
            {
                EffectLocalId = effectLocalId;
            }
        }
    }
}
