/*
 * Adds the client-side look and behaviour to player bodies as they appear over the network,
 * pairing each body with its owning player's skin, name, effects and physic type. A body can
 * attach before its owner is known to the players container. In that case it waits in a cache
 * keyed by player id, and when the owner's connected signal arrives every cached body for that id
 * is set up and the list is emptied. Setting up a body for a known owner applies its visuals,
 * replays the player's current effects, runs fade checks for the local player, sets the physic
 * type and registers the body in the player's body container.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class BodiesHandlerClient
    {
        private readonly PlayersContainer playersContainer;
        private readonly IEffectsPool effectsPool;
        private readonly IPlayerEffectsVfxTimeHandlerClient playerEffectsVfxTimeHandlerClient;
        
        /// <summary>
        /// Bodies whose owner was missing from the players container when they attached, keyed by
        /// player id. Lists are cleared once handled but their keys stay.
        /// </summary>
        private readonly Dictionary<int, List<IPlayerBody>> playerBodiesForNotConnectedPlayers =
            new Dictionary<int, List<IPlayerBody>>();

        public BodiesHandlerClient(PlayersContainer playersContainer, IEffectsPool effectsPool, 
            IPlayerEffectsVfxTimeHandlerClient playerEffectsVfxTimeHandlerClient) {
            this.playersContainer = playersContainer;
            this.effectsPool = effectsPool;
            this.playerEffectsVfxTimeHandlerClient = playerEffectsVfxTimeHandlerClient;
        }

        public void SetupPlayerBody(BodyAttachedSignal signal) {
            IPlayerBody playerBody = signal.PlayerBody;
            SetupPlayerBody(playerBody);
        }

        public void SetupConnectedPlayer(PlayerConnectedSignal signal) {
            ValdaliaPlayer player = signal.Player;
            var playerId = player.UserData.Id;

            // If nothing was cached for this id, the signal does nothing.
            if (playerBodiesForNotConnectedPlayers.ContainsKey(playerId)) {
                foreach (var body in playerBodiesForNotConnectedPlayers[playerId]) {
                    SetupPlayerBody(player, body);
                }

                // Clearing after the loop, not removing entries inside it, avoids changing the
                // list while it is enumerated. The empty list is reused if more bodies for this id
                // are cached later.
                playerBodiesForNotConnectedPlayers[playerId].Clear();
            }
        }

        private void SetupPlayerBody(IPlayerBody body) {
            ValdaliaPlayer owner = playersContainer.GetPlayer(body.PlayerId);

            // A null owner means the body waits here until SetupConnectedPlayer runs for its id.
            if (owner == null) {
                CachePlayerBody(body);
                return;
            }

            SetupPlayerBody(owner, body);
        }

        private void CachePlayerBody(IPlayerBody body) {
            var playerId = body.PlayerId;

            if (!playerBodiesForNotConnectedPlayers.ContainsKey(playerId)) {
                playerBodiesForNotConnectedPlayers.Add(playerId, new List<IPlayerBody>());
            }

            playerBodiesForNotConnectedPlayers[playerId].Add(body);
        }

        private void SetupPlayerBody(ValdaliaPlayer player, IPlayerBody body) {
            // A missing player, or a body for which IsNull reports true, is skipped and never
            // added to a container.
            if (player == null || body.IsNull()) {
                return;
            }

            UserData userData = player.UserData;
            var skinId = userData.SkinId;
            var playerName = userData.Name;
            bool isOwnerPlayer = player.PlayerData.IsLocal;

            // Setup must run before EnableVfx, because PlayerBody.Setup creates the VFX player
            // that EnableVfx plays through.
            body.Setup(effectsPool, skinId, playerName, isOwnerPlayer);

            foreach (var vfxData in player.PlayerEffectsDataContainerClient.VfxDatas) {
                body.EnableVfx(vfxData);
            }

            // Fade checks run only for the local player's own bodies.
            if (isOwnerPlayer) {
                foreach (var vfxData in player.PlayerEffectsDataContainerClient.VfxDatas) {
                    playerEffectsVfxTimeHandlerClient.CheckEffectFadeAndActivateIfNeeded(body, vfxData.EffectLocalId);
                }
            }

            // Both client types only enable the trigger in PlayerPhysicalBody, but each maps to
            // its own layer.
            body.PhysicalBody.SetPhysicType(isOwnerPlayer
                ? PlayerBodyPhysicType.LocalBody
                : PlayerBodyPhysicType.ClientBody);

            player.PlayerBodyContainer.AddBody(body);
        }
    }
}
