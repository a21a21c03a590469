/*
 * Decides and performs eats between player bodies on the server. Eat separates contacts between a
 * player's own bodies, which may merge if both allow self-eating, from contacts with other
 * players' bodies. For another player's body, the eater must be larger and intersecting, and the
 * target must not be protected by immortality or resistance. IBodyDestroyer removes the eaten body
 * and the eater gains its MassValue. EatEvenly instead spreads an eaten body's mass across all
 * bodies of a player.
 */
using UnityEngine;

namespace Valdalia
{
    public class PlayerEater
    {
        private readonly PlayersContainer playersContainer;
        private readonly IBodyDestroyer bodyDestroyer;

        public PlayerEater(PlayersContainer playersContainer, IBodyDestroyer bodyDestroyer)
        {
            this.playersContainer = playersContainer;
            this.bodyDestroyer = bodyDestroyer;
        }

        public bool Eat(IPlayerBody bodyEater, IPlayerBody eatableBody)
        {
            var bodyWasEaten = false;

            // Own-body contacts return true whether or not the merge happened, so
            // PlayerCollisionHandlerServer never records a player's own bodies as touching.
            if (IsOwnBody(bodyEater, eatableBody))
            {
                TryEatOwnBody(bodyEater, eatableBody);
                bodyWasEaten = true;
            }
            else if (IsPossibleEat(bodyEater, eatableBody))
            {
                EatEnemyBody(bodyEater, eatableBody);
                bodyWasEaten = true;
            }

            return bodyWasEaten;
        }

        public void EatEvenly(EatPlayerBodyEvenlySignal signal)
        {
            var playerId = signal.EaterPlayerId;
            var eatableBody = signal.EdibleBody;
            EatEvenly(playerId, eatableBody);
        }

        public void EatEvenly(int playerId, IPlayerBody eatableBody)
        {
            var player = playersContainer.GetPlayer(playerId);
            EatBodyEvenly(player, eatableBody);
        }

        private void EatBodyEvenly(ValdaliaPlayer player, IPlayerBody eatableBody)
        {
            var bodyContainer = player.PlayerBodyContainer;
            // Example: a body of mass 12 eaten by a player with 3 bodies gives each of them 4. The
            // eaten body is destroyed only when the player has at least one body.
            var massToAdd = eatableBody.MassValue / bodyContainer.BodyCount;
            if (bodyContainer.BodyCount > 0)
            {
                foreach (var body in bodyContainer.Bodies)
                {
                    body.ChangeSizeArea(massToAdd);
                }

                bodyDestroyer.DestroyEnemyBody(eatableBody, player);
            }
        }

        private void TryEatOwnBody(IPlayerBody bodyEater, IPlayerBody eatableBody)
        {
            if (eatableBody.IsSelfEatable && bodyEater.IsSelfEatable)
            {
                // The eater must be at least as large. Radii closer than float.Epsilon count as
                // equal, so two same-sized bodies can merge.
                if (bodyEater.Radius > eatableBody.Radius || Mathf.Abs(bodyEater.Radius - eatableBody.Radius) < float.Epsilon)
                {
                    var isSmboIntersectOwner = BodyIntersection.IsFirstBodyIntersectSecond(bodyEater, eatableBody);
                    if (isSmboIntersectOwner)
                    {
                        EatOwnerBody(bodyEater, eatableBody);
                    }
                }
            }
        }

        private static bool IsOwnBody(IPlayerBody bodyEater, IPlayerBody eatableBody)
        {
            return bodyEater.PlayerId == eatableBody.PlayerId;
        }

        /// <summary>
        /// When the target's player is unknown, only size and intersection decide. Immortality
        /// always blocks. With resistance, a contact that would be an eat is refused while the
        /// target's CollisionTime is below ResistanceTime, and each refusal passes one fixed time
        /// step to CollisionTick.
        /// </summary>
        private bool IsPossibleEat(IBody bodyEater, IPlayerBody eatableBody)
        {
            var valdaliaPlayer = playersContainer.GetPlayer(eatableBody.PlayerId);
            if (valdaliaPlayer != null)
            {
                var playerEffects = valdaliaPlayer.PlayerEffects;
                if (playerEffects.IsImmortal)
                {
                    return false;
                }

                var isFirstIntersectSecondAndLarger = BodyIntersection.IsFirstBodyLargerAndIntersectSecond(bodyEater, eatableBody);
                if (isFirstIntersectSecondAndLarger && playerEffects.IsResist)
                {
                    var physicalBody = eatableBody.PhysicalBody;
                    if (physicalBody.CollisionTime < playerEffects.ResistanceTime)
                    {
                        physicalBody.CollisionTick(Time.fixedDeltaTime);
                        return false;
                    }
                }

                return isFirstIntersectSecondAndLarger;
            }

            return BodyIntersection.IsFirstBodyLargerAndIntersectSecond(bodyEater, eatableBody);
        }

        private void EatOwnerBody(IPlayerBody bodyEater, IPlayerBody eatableBody)
        {
            bodyDestroyer.DestroyOwnBody(eatableBody);
            bodyEater.ChangeSizeArea(eatableBody.MassValue);
        }

        private void EatEnemyBody(IPlayerBody bodyEater, IPlayerBody eatableBody)
        {
            bodyDestroyer.DestroyEnemyBody(eatableBody, bodyEater);
            bodyEater.ChangeSizeArea(eatableBody.MassValue);
        }
    }
}
