/*
 * Turns off physics collisions between the bodies of players who come near each other. Each
 * player's area-of-interest trigger reports enter and exit events, and collisionMap records, for
 * each player id, the other players it currently sees. The first time a pair meets from either
 * side, every pair of their bodies gets Physics2D.IgnoreCollision. When a player's body splits,
 * the new body also ignores all bodies of the players in its owner's list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class PlayerBodiesIgnorCollisionSystem
    {
        private const string Tag = "PlayerBodiesIgnorCollisionSystem";

        /// <summary>
        /// The key is the observing player's id; the list holds the players that entered its area
        /// and have not yet exited.
        /// </summary>
        private readonly Dictionary<int, List<ValdaliaPlayer>> collisionMap = new Dictionary<int, List<ValdaliaPlayer>>();

        public PlayerBodiesIgnorCollisionSystem(BodySplitterServer bodySplitterServer)
        {
            // Split bodies arrive through this event for the object's lifetime, and AddPlayerAOI
            // must be called for each player to wire up the enter and exit callbacks.
            bodySplitterServer.OnBodySplitted += BodySpliterServerOnBodySplitted;
        }

        public void AddPlayerAOI(PlayerAOI playerAOI)
        {
            if (playerAOI.IsNull())
            {
                GameLogger.Warning("PlayerBodiesIgnorCollisionSystem: AddPlayerAOI input argument <playerAOI> is null");
                return;
            }
            playerAOI.AddCallbacks(EnterAOI, ExitAOI);
        }

        private void EnterAOI(ValdaliaPlayer player, Collider2D collider2D)
        {
            ValdaliaPlayer otherPlayer = collider2D.GetComponent<ValdaliaPlayer>();
            if (player == null || otherPlayer == null)
            {
                return;
            }

            int playerId = player.UserData.Id;
            if (!collisionMap.ContainsKey(playerId))
            {
                collisionMap.Add(playerId, new List<ValdaliaPlayer>());
            }
            List<ValdaliaPlayer> cachedPlayersList = collisionMap[playerId];
            // A repeated enter for the same pair is ignored.
            if (cachedPlayersList.Contains(otherPlayer))
            {
                return;
            }
            cachedPlayersList.Add(otherPlayer);

            int otherPlayerId = otherPlayer.UserData.Id;
            // Physics2D.IgnoreCollision applies to both colliders of a pair, so if the other
            // player already recorded this one, the bodies were handled from that side.
            bool isBodiesIgnoreCollisionWithOtherPlayer = collisionMap.ContainsKey(otherPlayerId) && collisionMap[otherPlayerId].Contains(player);
            if (isBodiesIgnoreCollisionWithOtherPlayer)
            {
                return;
            }

            // For example, two bodies against three bodies makes six IgnoreCollision calls.
            AddBodiesToIgnoreCollision(player.PlayerBodyContainer, otherPlayer.PlayerBodyContainer);
        }

        private void AddBodiesToIgnoreCollision(PlayerBodyContainer firstPlayerBodyContainer, PlayerBodyContainer secondPlayerBodyContainer)
        {
            for (int i = 0, count = firstPlayerBodyContainer.Bodies.Count; i < count; i++)
            {
                IPlayerBody playerBody = firstPlayerBodyContainer.Bodies[i];
                AddBodyToIgnoreCollision(playerBody, secondPlayerBodyContainer.Bodies);
            }
        }

        private void AddBodyToIgnoreCollision(IPlayerBody playerBody, List<IPlayerBody> playerBodies)
        {
            Collider2D bodyCollider = playerBody.PhysicalBody.BodyCollider;
            // Bodies without a collider are skipped on both sides.
            if (bodyCollider == null)
            {
                return;
            }

            for (int i = 0, bodiesCount = playerBodies.Count; i < bodiesCount; i++)
            {
                var otherPlayerBodyCollider = playerBodies[i].PhysicalBody.BodyCollider;
                if (otherPlayerBodyCollider != null)
                {
                    Physics2D.IgnoreCollision(bodyCollider, otherPlayerBodyCollider);
                }
            }
        }

        private void ExitAOI(ValdaliaPlayer player, Collider2D collider2D)
        {
            ValdaliaPlayer otherPlayer = collider2D.GetComponent<ValdaliaPlayer>();
            if (player == null || otherPlayer == null)
            {
                return;
            }

            // Only the entry in this player's list is removed; collisions that were already
            // ignored stay ignored.
            RemovePlayerFormCollisionListOfOtherPlayer(player, otherPlayer);
        }

        private void RemovePlayerFormCollisionListOfOtherPlayer(ValdaliaPlayer player, ValdaliaPlayer otherPlayer)
        {
            int playerId = player.UserData.Id;
            if (collisionMap.ContainsKey(playerId))
            {
                // Removing a player that is not in the list does nothing.
                collisionMap[playerId].Remove(otherPlayer);
            }
        }

        private void AddPlayerBodyToIgnoreCollision(IPlayerBody playerBody)
        {
            int playerId = playerBody.PlayerId;
            // The new body is matched against every body of each player its owner currently sees.
            if (collisionMap.ContainsKey(playerId))
            {
                List<ValdaliaPlayer> players = collisionMap[playerId];
                for (int i = 0, count = players.Count; i < count; i++)
                {
                    ValdaliaPlayer player = players[i];
                    AddBodyToIgnoreCollision(playerBody, player.PlayerBodyContainer.Bodies);
                }
            }
        }

        private void BodySpliterServerOnBodySplitted(IPlayerBody playerBody)
        {
            if (playerBody.IsNull())
            {
                GameLogger.Warning("PlayerBodiesIgnorCollisionSystem: BodySpliterServerOnBodySplitted input argument <playerBody> is null");
                return;
            }

            AddPlayerBodyToIgnoreCollision(playerBody);
        }
    }
}
