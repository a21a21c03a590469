/*
 * Mirrors a remote player's active effects on the client. A replicated bitmask is passed to
 * ParseMask, and PlayerVfxHandlerClient turns it into per-id added and removed callbacks. This
 * class keeps a set of VfxData from those callbacks and raises its own events. Additions are
 * checked against LevelObjectData, and ids it does not know are dropped silently. Removal events
 * fire even when no matching entry was stored.
 */
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public class PlayerEffectsDataContainerClient
    {
        public event Action<VfxData> OnAddEffectOnBody;
        public event Action<int> OnRemoveEffectOnBody;

        private HashSet<VfxData> vfxDatas;
        /// <summary>
        /// The set is created on first access, so VfxDatas is never null.
        /// </summary>
        public HashSet<VfxData> VfxDatas => vfxDatas ?? (vfxDatas = new HashSet<VfxData>());

        private PlayerVfxHandlerClient playerVfxHandlerClient;
        public LevelObjectData levelObjectData;
        
        public PlayerEffectsDataContainerClient(LevelObjectData levelObjectData)
        {
            this.levelObjectData = levelObjectData;

            playerVfxHandlerClient = new PlayerVfxHandlerClient();
            playerVfxHandlerClient.OnEffectAdded += PlayerVfxHandlerClient_OnEffectAdded;
            playerVfxHandlerClient.OnEffectRemoved += PlayerVfxHandlerClient_OnEffectRemoved;
        }

        public void ParseMask(int mask) 
        {
            playerVfxHandlerClient.ParseBitMask(mask);
        }

        private VfxData? GetVfxDataFromType(int effectLocalId, float creationTime)
        {
            // Only ids that LevelObjectData knows produce data. Any other id yields null and is
            // ignored by the caller.
            if (levelObjectData.GetEffectDataByLocalId(effectLocalId) != null)
            {
                var vfxData = new VfxData(effectLocalId, creationTime);
                return vfxData;
            }
            return null;
        }

        void PlayerVfxHandlerClient_OnEffectAdded(int localId, float creationTime)
        {
            var vfxData = GetVfxDataFromType(localId, creationTime);
            if (vfxData.HasValue) 
            {
                VfxDatas.Add(vfxData.Value);
                // The add event fires whether or not the set already held an equal entry.
                OnAddEffectOnBody?.Invoke(vfxData.Value);
            }
        }

        void PlayerVfxHandlerClient_OnEffectRemoved(int localId)
        {
            // Every entry with this id is removed, whatever its creation time.
            bool Predicate(VfxData x) => x.EffectLocalId == localId;
            VfxDatas.RemoveWhere(Predicate);
            OnRemoveEffectOnBody?.Invoke(localId);
        }
    }
}
