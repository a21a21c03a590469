/*
 * Keeps the server-side records of one player's effects. Active effects are grouped by effect type
 * in lists, and the add and remove methods take the list to change as an argument. Adding an
 * effect sends an OnServerActivateEffect event over the owner's connection and counts passive
 * effects against MaxPassiveEffectsCount. The WithUpdateMask variants also set or clear the
 * effect's LocalId bit in the PlayerEffectsData mask. Collidable effects are kept in a separate
 * list with added and removed callbacks.
 */
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public class PlayerEffectsDataContainerServer
    {
        private readonly PlayerEffectsData effectData;
        private readonly ValdaliaPlayer owner;
        private readonly Dictionary<Type, List<EffectInfo>> activeEffects = new Dictionary<Type, List<EffectInfo>>();
        private readonly List<ICollidebleEffect> collideOtherBodyEffects = new List<ICollidebleEffect>();
        
        private int currentPassiveEffectsCount;
        public Action<ICollidebleEffect> OnCollidableEffectAdded = null;
        public Action<ICollidebleEffect> OnCollidableEffectRemoved = null;

        public Dictionary<Type, List<EffectInfo>> ActiveEffects => activeEffects;
        public List<ICollidebleEffect> CollideOtherBodyEffects => collideOtherBodyEffects;
        public int MaxPassiveEffectsCount { get; private set; }

        public PlayerEffectsDataContainerServer(PlayerEffectsData effectData, ValdaliaPlayer owner, int maxPassiveEffectsCount)
        {
            this.effectData = effectData;
            this.owner = owner;
            this.MaxPassiveEffectsCount = maxPassiveEffectsCount;
        }

        public void AddCollidebleEffect(ICollidebleEffect collidableEffect)
        {
            CollideOtherBodyEffects.Add(collidableEffect);
            OnCollidableEffectAdded?.Invoke(collidableEffect);
        }

        /// <summary>
        /// The removed callback fires while the effect is still in the list.
        /// </summary>
        public void RemoveCollidebleEffect(ICollidebleEffect collidableEffect)
        {
            OnCollidableEffectRemoved?.Invoke(collidableEffect);
            CollideOtherBodyEffects.Remove(collidableEffect);
        }

        /// <summary>
        /// The event carries isEffectActive, which AddEffectWithUpdateMask sets to true and plain
        /// AddEffect leaves false.
        /// </summary>
        public void AddEffect(List<EffectInfo> effectInfos, EffectInfo effectInfo, bool isEffectActive = false)
        {
            effectInfos.Add(effectInfo);
            SayEffectAdded(effectInfo, isEffectActive);
            if (effectInfo.IsPassive)
            {
                currentPassiveEffectsCount++;
            }
        }

        public void AddEffectWithUpdateMask(List<EffectInfo> effectInfos, EffectInfo effectInfo)
        {
            AddEffect(effectInfos, effectInfo, true);
            AddToMask(effectInfo);
        }

        public void RemoveEffectWithUpdateMask(List<EffectInfo> effectInfos, EffectInfo effectInfo)
        {
            RemoveFromMask(effectInfo);
            RemoveEffect(effectInfos, effectInfo);
        }

        /// <summary>
        /// No event is sent on removal.
        /// </summary>
        public void RemoveEffect(List<EffectInfo> effectInfos, EffectInfo effectInfo)
        {
            effectInfos.Remove(effectInfo);
            if (effectInfo.IsPassive)
            {
                currentPassiveEffectsCount--;
            }
        }

        public void AddToMask(EffectInfo effectInfo)
        {
            // The mask and the lists stay in step only when the WithUpdateMask pair is used for
            // both adding and removing.
            effectData.EffectMask = BitMathHelper.AddBitToBitMask(effectData.EffectMask, BitMathHelper.ConvertIntToBit(effectInfo.LocalId));
        }

        public void RemoveFromMask(EffectInfo effectInfo)
        {
            effectData.EffectMask = BitMathHelper.RemoveBitFromBitMask(effectData.EffectMask, BitMathHelper.ConvertIntToBit(effectInfo.LocalId));
        }

        public void SayEffectAdded(EffectInfo effectInfo, bool isEffectActive)
        {
            var serverActivateEffectEvent = OnServerActivateEffect.Create(owner.Connection);
            serverActivateEffectEvent.EffectLocalId = effectInfo.LocalId;
            serverActivateEffectEvent.IsEffectActive = isEffectActive ? 1 : 0;

            serverActivateEffectEvent.Send();
        }

        /// <summary>
        /// Example: with MaxPassiveEffectsCount 3 and three passive effects added, the limit is
        /// reached. Removing one passive effect lowers the count below it again.
        /// </summary>
        public bool IsPassiveEffectLimitReached()
        {
            return currentPassiveEffectsCount >= MaxPassiveEffectsCount;
        }

        /// <summary>
        /// Null and passive effect data always return false. An active type counts as in use only
        /// if its list exists and is non-empty.
        /// </summary>
        public bool IsActiveEffectAlreadyInUse(BaseEffectData baseEffectData)
        {
            if (baseEffectData != null && baseEffectData.IsPassive == false)
            {
                var baseEffectDataType = baseEffectData.Type;
                return ActiveEffects.ContainsKey(baseEffectDataType) && ActiveEffects[baseEffectDataType].Count > 0;
            }

            return false;
        }

        /// <summary>
        /// Returns the first EffectInfo of the data's type, or null when the type has no entry or
        /// its list is empty.
        /// </summary>
        public EffectInfo GetEffectInfo(BaseEffectData baseEffectData)
        {
            var baseEffectDataType = baseEffectData.Type;

            if (activeEffects.ContainsKey(baseEffectDataType))
            {
                var effectList = activeEffects[baseEffectDataType];
                if (effectList.Count > 0)
                {
                    return effectList.FirstItem();
                }
            }

            return null;
        }
    }
}
