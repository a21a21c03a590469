/*
 * Holds a player's bodies in order and reports changes. Adding a body subscribes to its eaten
 * event. When the body is eaten it is removed, OnRemoved fires, and OnEmpty fires if no bodies
 * remain.
 */
using System;
using System.Collections.Generic;

namespace Valdalia
{
    public class PlayerBodyContainer
    {
        public event Action<IPlayerBody> OnAdded;
        public event Action<IPlayerBody> OnRemoved;
        public event Action OnEmpty;

        public List<IPlayerBody> Bodies { get; } = new List<IPlayerBody>();

        public int BodyCount => Bodies.Count;

        public void AddBody(IPlayerBody playerBody)
        {
            Bodies.Add(playerBody);
            // Adding the same body twice lists it twice and subscribes twice.
            playerBody.OnBodyEaten += RemoveBody;
            OnAdded?.Invoke(playerBody);
        }
        
        private void RemoveBody(IPlayerBody playerBody)
        {
            Bodies.Remove(playerBody);
            OnRemoved?.Invoke(playerBody);

            if (Bodies.Count == 0)
            {
                OnEmpty?.Invoke();
            }
        }
    }
}
