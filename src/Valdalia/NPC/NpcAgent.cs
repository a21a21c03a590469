/*
 * Holds an NPC's player, settings and priority levels, and answers which of its bodies is largest
 * by radius. That answer is cached and recomputed only after LargestBodyUpdateTickRate seconds, or
 * when the body container reports an added or removed body. Setup must run before any other call,
 * because every method reads the player or the settings it stores.
 */
using System.Collections.Generic;
using Valdalia.NPC.Core;
using Valdalia.Settings;
using UnityEngine;

namespace Valdalia.NPC
{
    public class NpcAgent : MonoBehaviour
    {
        private ValdaliaPlayer valdaliaPlayer;
        private NPCSettings npcSettings;
        private NpcPriorityLevelsSettings npcPriorityLevelsSettings;

        private IPlayerBody largestBody;
        private float nextUpdateLargestBodyTime;
        /// <summary>
        /// Set by the container's add and remove events so the next query recomputes at once
        /// instead of waiting for the timer.
        /// </summary>
        private bool isNeedForceUpdateForLargestBody;

        public ValdaliaPlayer ValdaliaPlayer => valdaliaPlayer;
        public NpcPriorityLevelsSettings NpcPriorityLevelsSettings => npcPriorityLevelsSettings;

        public NPCSettings NpcSettings => npcSettings;

        public void Setup(ValdaliaPlayer valdaliaPlayer, NPCSettings npcSettings, NpcPriorityLevelsSettings npcPriorityLevelsSettings)
        {
            this.valdaliaPlayer = valdaliaPlayer;
            this.npcSettings = npcSettings;
            this.npcPriorityLevelsSettings = npcPriorityLevelsSettings;

            SubscribeForBodiesContainerChanging();
        }

        public IPlayerBody GetLargestBody()
        {
            PlayerBodyContainer playerBodiesContainer = valdaliaPlayer.PlayerBodyContainer;

            // With no bodies the result is null, and the cache is left as it was.
            if (playerBodiesContainer.BodyCount == 0)
            {
                return null;
            }

            if (IsTimeForUpdateLargestBody())
            {
                ChooseLargestBody(playerBodiesContainer);
                ResetTimeAndForceFlag();
            }

            return largestBody;
        }

        public void SetInputDirection(Vector2 direction)
        {
            valdaliaPlayer.SetLastInput(direction);
        }

        private void SubscribeForBodiesContainerChanging()
        {
            valdaliaPlayer.PlayerBodyContainer.OnAdded += (IPlayerBody body) => isNeedForceUpdateForLargestBody = true;
            valdaliaPlayer.PlayerBodyContainer.OnRemoved += (IPlayerBody body) => isNeedForceUpdateForLargestBody = true;
        }

        private bool IsTimeForUpdateLargestBody()
        {
            return Time.time > nextUpdateLargestBodyTime || isNeedForceUpdateForLargestBody;
        }

        private void ChooseLargestBody(PlayerBodyContainer playerBodiesContainer)
        {
            // Strict comparison keeps the first body on ties: radii 2, 5, 5 select index 1. The
            // list needs at least one body, which GetLargestBody checks first.
            int largestBodyIndex = 0;
            List<IPlayerBody> bodies = playerBodiesContainer.Bodies;
            float largestRadius = bodies[0].Radius;
            int bodyCount = bodies.Count;
            for (int i = 1; i < bodyCount; i++)
            {
                float bodyRadius = bodies[i].Radius;
                if (bodyRadius > largestRadius)
                {
                    largestRadius = bodyRadius;
                    largestBodyIndex = i;
                }
            }

            largestBody = bodies[largestBodyIndex];
        }

        private void ResetTimeAndForceFlag()
        {
            // Example: a tick rate of 0.5 at time 10 keeps the cached body until time 10.5, unless
            // a body is added or removed.
            nextUpdateLargestBodyTime = Time.time + npcSettings.LargestBodyUpdateTickRate;
            isNeedForceUpdateForLargestBody = false;
        }
    }
}
