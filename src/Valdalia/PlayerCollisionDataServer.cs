/*
 * Holds the set of other players' bodies that this player's bodies are touching without having
 * eaten them, and raises an event when a body enters or leaves the set.
 */
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public class PlayerCollisionDataServer
    {
        private readonly HashSet<IPlayerBody> collidePlayer = new HashSet<IPlayerBody>();
        public HashSet<IPlayerBody> CollideBodies => collidePlayer;

        public Action<IPlayerBody> OnCollideBodyAdded = null;
        public Action<IPlayerBody> OnCollideBodyRemoved = null;

        public bool AddBody(IPlayerBody body)
        {
            // HashSet ignores duplicates, so the event and the OnBodyEaten subscription happen
            // once per recorded body. An eaten body then removes itself through Body_OnBodyEaten.
            var result = collidePlayer.Add(body);
            if (result)
            {
                body.OnBodyEaten += Body_OnBodyEaten;
                OnCollideBodyAdded?.Invoke(body);
            }

            return result;
        }

        public bool RemoveBody(IPlayerBody body)
        {
            var result = collidePlayer.Remove(body);
            if (result)
            {
                OnCollideBodyRemoved?.Invoke(body);
                body.OnBodyEaten -= Body_OnBodyEaten;
            }

            return result;
        }

        private void Body_OnBodyEaten(IPlayerBody body)
        {
            RemoveBody(body);
        }
    }
}
