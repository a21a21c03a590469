/*
 * First-in, first-out pool of player bodies. GetBody returns the oldest stored body, or null when
 * the pool is empty, and AddBody stores a body without any check.
 */
using System.Collections.Generic;

namespace Valdalia
{
    public class BodyPool
    {
        private const string Tag = "BodyPool";

        private readonly Queue<IPlayerBody> playerBodyPool = new Queue<IPlayerBody>();

        public int Count => playerBodyPool.Count;

        public IPlayerBody GetBody()
        {
            if (Count <= 0)
            {
                return null;
            }

            return playerBodyPool.Dequeue();
        }

        public void AddBody(IPlayerBody playerBody)
        {
            playerBodyPool.Enqueue(playerBody);
        }
    }
}
