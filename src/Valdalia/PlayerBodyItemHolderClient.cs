/*
 * Each frame, as a Zenject tickable, reports through OnUpdateBody the position and radius of the
 * body that FirstItem returns from the registered list. Nothing is raised while the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class PlayerBodyItemHolderClient : ITickable
    {
        public event Action<Vector2, float> OnUpdateBody;
        private readonly List<IPlayerBody> bodies = new List<IPlayerBody>();

        public void Tick()
        {
            if (bodies.Count > 0)
            {
                var playerBody = bodies.FirstItem();
                if (!playerBody.IsNull())
                {
                    OnUpdateBody?.Invoke(playerBody.Position, playerBody.Radius);
                }
            }
        }

        /// <summary>
        /// Duplicates are kept, and RemoveBody takes out one occurrence.
        /// </summary>
        public void AddBody(IPlayerBody playerBody)
        {
            bodies.Add(playerBody);
        }

        public void RemoveBody(IPlayerBody playerBody)
        {
            bodies.Remove(playerBody);
        }
    }
}
