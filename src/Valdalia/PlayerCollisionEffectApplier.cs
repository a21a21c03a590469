/*
 * Links the player's current contacts with their collidable effects in both directions. A new
 * contact calls InCollisionAction on every collidable effect, and a lost contact calls
 * OutCollisionAction. An effect added later gets InCollisionAction for each body already in
 * contact, and a removed effect gets OutCollisionAction for each. The constructor subscribes to
 * the four events and Dispose removes those subscriptions.
 */
using JetBrains.Annotations;

namespace Valdalia
{
    [UsedImplicitly]
    public class PlayerCollisionEffectApplier
    {
        private readonly PlayerCollisionDataServer playerCollisionData;
        private readonly PlayerEffectsDataContainerServer playerEffectsData;

        public PlayerCollisionEffectApplier(PlayerCollisionDataServer playerCollisionData,
            PlayerEffectsDataContainerServer playerEffectsData)
        {
            this.playerCollisionData = playerCollisionData;
            this.playerEffectsData = playerEffectsData;

            playerCollisionData.OnCollideBodyAdded += PlayerCollisionData_OnCollideBodyAdded;
            playerCollisionData.OnCollideBodyRemoved += PlayerCollisionData_OnCollideBodyRemoved;

            playerEffectsData.OnCollidableEffectAdded += PlayerEffectsData_OnCollidableEffectAdded;
            playerEffectsData.OnCollidableEffectRemoved += PlayerEffectsData_OnCollidableEffectRemoved;
        }

        public void Dispose()
        {
            playerCollisionData.OnCollideBodyAdded -= PlayerCollisionData_OnCollideBodyAdded;
            playerCollisionData.OnCollideBodyRemoved -= PlayerCollisionData_OnCollideBodyRemoved;

            playerEffectsData.OnCollidableEffectAdded -= PlayerEffectsData_OnCollidableEffectAdded;
            playerEffectsData.OnCollidableEffectRemoved -= PlayerEffectsData_OnCollidableEffectRemoved;
        }

        private void PlayerCollisionData_OnCollideBodyAdded(IPlayerBody body)
        {
            // A copy: an effect may end on contact (invisibility) and leave the list.
            foreach (ICollidebleEffect effect in playerEffectsData.CollideOtherBodyEffects.ToArray())
            {
                effect.InCollisionAction(body);
            }
        }

        private void PlayerCollisionData_OnCollideBodyRemoved(IPlayerBody body)
        {
            // This handler walks CollideOtherBodyEffects directly, with no copy as the add handler
            // makes.
            foreach (ICollidebleEffect effect in playerEffectsData.CollideOtherBodyEffects)
            {
                effect.OutCollisionAction(body);
            }
        }

        private void PlayerEffectsData_OnCollidableEffectAdded(ICollidebleEffect collidableEffect)
        {
            // Covers effects that start mid-contact. For example, an InvisibleEffect added while
            // touching a body completes at once, and a langolier effect starts on bodies it
            // already touches.
            foreach (IPlayerBody body in playerCollisionData.CollideBodies)
            {
                collidableEffect.InCollisionAction(body);
            }
        }

        private void PlayerEffectsData_OnCollidableEffectRemoved(ICollidebleEffect collidableEffect)
        {
            // Each removed effect gets a stop for every body still touching, matching the starts
            // it received.
            foreach (IPlayerBody body in playerCollisionData.CollideBodies)
            {
                collidableEffect.OutCollisionAction(body);
            }
        }
    }
}
