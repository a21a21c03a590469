/*
 * Turns server effect notifications, identified by local id, into effect-data events for client
 * listeners, looking the data up in the level object data. The constructor subscribes to a static
 * callback, so Dispose must be called to detach it. Until then, the static event keeps this
 * instance referenced and still receiving calls.
 */
using System;
using Valdalia.Networking;

namespace Valdalia
{
    public class PlayerEffectsHandlerClient
    {
        public event Action<BaseEffectData, bool> OnEffectActivated;
        public event Action<BaseEffectData> OnEffectDeactivated;

        private readonly LevelObjectData levelObjectData;

        public PlayerEffectsHandlerClient(LevelObjectData levelObjectData)
        {
            this.levelObjectData = levelObjectData;
            GameCallbacksClient.OnServerActivateEffect += GameStateClientCallbacks_OnServerActivateEffect;
        }

        public void Dispose()
        {
            GameCallbacksClient.OnServerActivateEffect -= GameStateClientCallbacks_OnServerActivateEffect;
        }

        /// <summary>
        /// Deactivation comes from this client-side call rather than from a server callback. Ids
        /// with no matching effect data raise nothing.
        /// </summary>
        public void RemoveEffect(int effectLocalId)
        {
            BaseEffectData effectData = GetEffectDataFromLocalId(effectLocalId);

            if (effectData != null)
            {
                OnEffectDeactivated?.Invoke(effectData);
            }
        }

        private BaseEffectData GetEffectDataFromLocalId(int effectLocalId)
        {
            return levelObjectData.GetEffectDataByLocalId(effectLocalId);
        }

        #region Event listeners

        private void GameStateClientCallbacks_OnServerActivateEffect(int effectLocalId, bool isEffectInUse)
        {
            var effectData = GetEffectDataFromLocalId(effectLocalId);
            if (effectData == null)
            {
                return;
            }
            OnEffectActivated?.Invoke(effectData, isEffectInUse);
        }

        #endregion
    }
}
