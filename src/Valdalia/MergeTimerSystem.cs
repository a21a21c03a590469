/*
 * Tracks players whose bodies have split and publishes their merge countdown. A split adds the
 * body's player to the list once and subscribes to that player's body-removal event. While
 * started, each Tick sets merge time from the lowest positive body lifetime. A player down to one
 * body gets merge time 0 and a reset lifetime on that body, and is then dropped and unsubscribed.
 * When a tracked player loses a body, the body with the smallest lifetime is reset if that
 * lifetime is still positive. Start must be called before Tick does anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class MergeTimerSystem : IMergeTimerSystem, ITickable
    {
        private readonly PlayersContainer playersContainer;
        
        private readonly List<ValdaliaPlayer> playersNeedToMergeList = new List<ValdaliaPlayer>();
        
        private bool isStarted;

        public MergeTimerSystem(BodySplitterServer bodySplitterServer, PlayersContainer playersContainer)
        {
            this.playersContainer = playersContainer;
            bodySplitterServer.OnBodySplitted += BodySplitterServer_OnBodySplitted;
        }

        public void Tick()
        {
            if(!isStarted) return;
            
            // Walks backward because RemovePlayer shrinks the list inside this loop.
            for (int i = playersNeedToMergeList.Count - 1; i >= 0; i--)
            {
                ValdaliaPlayer player = playersNeedToMergeList[i];
                PlayerBodyContainer playerBodyContainer = player.PlayerBodyContainer;
                
                if (playerBodyContainer.BodyCount == 1)
                {
                    player.IfNotNull()?.SetMergeTime(0);
                    playerBodyContainer.Bodies.FirstItem().ResetLifeTime();
                    RemovePlayer(player);
                    continue;
                }

                player.IfNotNull()?.SetMergeTime(GetPlayerBodiesLowestLifeTime(playerBodyContainer.Bodies));
            }
        }

        public void Start()
        {
            isStarted = true;
        }

        public void Stop()
        {
            isStarted = false;
        }

        /// <summary>
        /// Positive lifetimes win over non-positive ones, and the smallest positive one is kept.
        /// Example: [0, 3.2, 1.5] becomes 3.2, then 1.5, which rounds up to 2. If all are
        /// non-positive, the smallest is kept, so [0, -1] gives -1. An empty list gives 0.
        /// </summary>
        private static int GetPlayerBodiesLowestLifeTime(List<IPlayerBody> playerBodies)
        {
            if (playerBodies.Count > 0)
            {
                float minLifeTime = playerBodies.FirstItem().LifeTime;
                for (int i = 1, iLength = playerBodies.Count; i < iLength; i++)
                {
                    float lifeTime = playerBodies[i].LifeTime;
                    if ((minLifeTime <= 0 && (lifeTime > 0 || lifeTime < minLifeTime)) || (lifeTime > 0 && lifeTime < minLifeTime))
                    {
                        minLifeTime = lifeTime;
                    }
                }

                return Mathf.CeilToInt(minLifeTime);
            }

            return 0;
        }

        private void AddBody(IPlayerBody playerBody)
        {
            int playerId = playerBody.PlayerId;
            ValdaliaPlayer player = playersContainer.GetPlayer(playerId);
            
            // The Contains check keeps each player in the list once and subscribed once, however
            // many splits occur.
            if (player != null && !playersNeedToMergeList.Contains(player))
            {
                playersNeedToMergeList.Add(player);
                player.PlayerBodyContainer.OnRemoved += PlayerBodyContainer_OnRemoved;
            }
        }

        /// <summary>
        /// Unlike GetPlayerBodiesLowestLifeTime, non-positive lifetimes compete here. Only the
        /// overall minimum is reset, and only when positive. Example: [2, 0.5, 4] resets the 0.5
        /// body, while [2, 0] resets nothing.
        /// </summary>
        private void ResetBodyLifeTimeIfNeeded(IList<IPlayerBody> playerBodies)
        {
            int bodiesCount = playerBodies.Count;
            if (bodiesCount > 0)
            {
                IPlayerBody lowestLifeTimeBody = playerBodies.FirstItem();
                float lowestLifeTime = lowestLifeTimeBody.LifeTime;
                for (int i = 1, iLength = bodiesCount; i < iLength; i++)
                {
                    IPlayerBody body = playerBodies[i];
                    float bodyLifeTime = body.LifeTime;
                    
                    if (lowestLifeTime > bodyLifeTime)
                    {
                        lowestLifeTime = bodyLifeTime;
                        lowestLifeTimeBody = body;
                    }
                }

                if (lowestLifeTime > 0)
                {
                    lowestLifeTimeBody.ResetLifeTime();
                }
            }
        }

        private void RemovePlayer(ValdaliaPlayer player)
        {
            playersNeedToMergeList.Remove(player);
            player.PlayerBodyContainer.OnRemoved -= PlayerBodyContainer_OnRemoved;
        }

        private void BodySplitterServer_OnBodySplitted(IPlayerBody playerBody)
        {
            AddBody(playerBody);
        }
        
        private void PlayerBodyContainer_OnRemoved(IPlayerBody playerBody)
        {
            int playerId = playerBody.PlayerId;
            ValdaliaPlayer player = playersContainer.GetPlayer(playerId);
            
            // Removals from players not waiting to merge are ignored.
            if (player != null && playersNeedToMergeList.Contains(player))
            {
                ResetBodyLifeTimeIfNeeded(player.PlayerBodyContainer.Bodies);
            }
        }
    }

}
