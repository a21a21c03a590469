using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    /// <summary>
    /// Server side of the effect signals: turns an effect asset into a running BaseEffect on its
    /// player, records it in the player's PlayerEffectsDataContainerServer and ends it when its
    /// duration runs out or a stop is asked for. New effects are accepted only between Start and
    /// Terminate.
    /// </summary>
    public class PlayerEffectBuilder : IPlayerEffectBuilder, ITickable
    {
        private const string Tag = nameof(PlayerEffectBuilder);

        private readonly PlayersContainer playersContainer;
        private readonly LevelObjectData levelObjectData;
        private readonly List<(ValdaliaPlayer Player, EffectInfo Info, float EndTime)> runningEffects =
            new List<(ValdaliaPlayer Player, EffectInfo Info, float EndTime)>();

        private bool isStarted;

        public PlayerEffectBuilder(PlayersContainer playersContainer, LevelObjectData levelObjectData)
        {
            this.playersContainer = playersContainer;
            this.levelObjectData = levelObjectData;
        }

        public void Start()
        {
            isStarted = true;
        }

        /// <summary>
        /// Running effects are dropped without completing: the match is over and its players go
        /// with it.
        /// </summary>
        public void Terminate()
        {
            isStarted = false;
            runningEffects.Clear();
        }

        public void Tick()
        {
            runningEffects.RemoveAll(x => x.Player == null);

            // A completion callback may end other effects, so each expired one is checked again
            // before it is deactivated.
            foreach (var running in runningEffects.FindAll(x => Time.time >= x.EndTime))
            {
                if (runningEffects.Contains(running))
                {
                    running.Info.Effect.Deactivate();
                }
            }
        }

        /// <summary>
        /// Bushes, traps and bullets send no player, only the body they touched. A passive effect
        /// is refused once the player's passive slots are full, an active one while another of its
        /// type runs.
        /// </summary>
        public void CreateEffect(ApplyEffectSignalBase signal)
        {
            var player = signal.TargetPlayer != null ? signal.TargetPlayer : GetPlayer(signal.TargetObject);
            if (!isStarted || player == null)
            {
                return;
            }

            var effectData = signal.BaseEffectData;
            var container = player.PlayerEffectsDataContainerServer;
            if (effectData.IsPassive ? container.IsPassiveEffectLimitReached() : container.IsActiveEffectAlreadyInUse(effectData))
            {
                GameLogger.Log($"{Tag}: CreateEffect '{effectData.name}' refused for player {player.UserData.Id}");
                return;
            }

            var effect = effectData.GetEffect(player);
            // Only positive effects are lengthened by the player's time factor.
            var duration = effectData.IsDebuff ? effect.Duration : effect.Duration * player.PlayerEffects.PositiveEffectsTimeFactor;
            var effectInfo = new EffectInfo(effect, levelObjectData.GetEffectDataLocalId(effectData), duration,
                effectData.IsPassive, effectData is BulletEffectData);

            if (!container.ActiveEffects.TryGetValue(effectData.Type, out var effectInfos))
            {
                effectInfos = new List<EffectInfo>();
                container.ActiveEffects.Add(effectData.Type, effectInfos);
            }

            effect.OnComplete(() => FinishEffect(player, effectInfos, effectInfo, signal.OnCompleteEffectCallback));

            // Bullets show no effect on the body, so they stay out of the replicated mask.
            if (effectInfo.IsBulletEffect)
            {
                container.AddEffect(effectInfos, effectInfo);
            }
            else
            {
                container.AddEffectWithUpdateMask(effectInfos, effectInfo);
            }

            runningEffects.Add((player, effectInfo, Time.time + duration));
            effect.Activate();
            effect.ApplyEffectServer(player.PlayerBodyContainer.Bodies);

            // Added last: a collidable effect reacts at once to bodies already touching, and
            // invisibility ends there.
            if (effect is ICollidebleEffect collidebleEffect)
            {
                container.AddCollidebleEffect(collidebleEffect);
            }

            signal.OnSuccessCallback?.Invoke();
        }

        public void UseEffect(UseEffectSignal signal)
        {
            var effectInfo = signal.Player.PlayerEffectsDataContainerServer.GetEffectInfo(signal.BaseEffectData);
            effectInfo?.Effect.Use(signal.Player, signal.SuccessCallback);
        }

        public void StopEffect(StopEffectSignal signal)
        {
            var effectInfo = signal.Player.PlayerEffectsDataContainerServer.GetEffectInfo(signal.BaseEffectData);
            effectInfo?.Effect.Deactivate();
        }

        private ValdaliaPlayer GetPlayer(GameObject target)
        {
            var body = target != null ? target.GetComponent<IPlayerBody>() : null;
            return body.IsNull() ? null : playersContainer.GetPlayer(body.PlayerId);
        }

        private void FinishEffect(ValdaliaPlayer player, List<EffectInfo> effectInfos, EffectInfo effectInfo, Action onCompleteEffectCallback)
        {
            runningEffects.RemoveAll(x => x.Info == effectInfo);

            var container = player.PlayerEffectsDataContainerServer;
            if (effectInfo.IsBulletEffect)
            {
                container.RemoveEffect(effectInfos, effectInfo);
            }
            else
            {
                container.RemoveEffectWithUpdateMask(effectInfos, effectInfo);
                // Effects of one asset share a mask bit, which stays while one of them runs.
                if (effectInfos.Exists(x => x.LocalId == effectInfo.LocalId))
                {
                    container.AddToMask(effectInfo);
                }
            }

            if (effectInfo.Effect is ICollidebleEffect collidebleEffect)
            {
                container.RemoveCollidebleEffect(collidebleEffect);
            }

            effectInfo.Effect.StopServerEffect(player.PlayerBodyContainer.Bodies);
            onCompleteEffectCallback?.Invoke();
        }
    }
}
