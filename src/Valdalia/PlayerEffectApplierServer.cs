/*
 * When a body is attached, looks up its owning player and replays each active effect onto that
 * body through ApplyEffectServer. Only the first EffectInfo of each list is used, and null or
 * empty lists are skipped.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Valdalia
{
    [UsedImplicitly]
    public class PlayerEffectApplierServer
    {
        private readonly PlayersContainer playersContainer;
        
        public PlayerEffectApplierServer(PlayersContainer playersContainer)
        {
            this.playersContainer = playersContainer;
        }

        public void ApplyEffect(BodyAttachedSignal bodySignal)
        {
            IPlayerBody body = bodySignal.PlayerBody;
            ValdaliaPlayer player = playersContainer.GetPlayer(body.PlayerId);
            foreach (List<EffectInfo> EffectInfoInfos in player.PlayerEffectsDataContainerServer.ActiveEffects.Values)
            {
                if (EffectInfoInfos != null && EffectInfoInfos.Count > 0)
                {
                    EffectInfoInfos.FirstItem()?.Effect.ApplyEffectServer(body);
                }
            }
        }
    }
}
