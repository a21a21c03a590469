/*
 * Builds traps from a trap signal. It plays the planting sound on the player's first body and
 * spawns one trap per vector from a circle around the player's centre of mass. Each trap gets the
 * owner's id and an outward impulse, then the success callback runs. Null trap data is logged and
 * returns with no callback.
 */
using System.Linq;
using UnityEngine;

namespace Valdalia
{
    public class PlayerTrapBuilder : IPlayerTrapBuilder
    {
        private const string Tag = nameof(PlayerTrapBuilder);

        public void CreateTrap(TrapSignal trapSignal)
        {
            TrapItemData trapItem = trapSignal.TrapItemData;
            if (trapItem == null)
            {
                GameLogger.Error("PlayerTrapBuilder: CreateTrap NullReferenceException");
                return;
            }

            ValdaliaPlayer player = trapSignal.Player;
            int playerId = player.UserData.Id;
            IPlayerBody playerBody = player.PlayerBodyContainer.Bodies.FirstOrDefault();
            // With no bodies, no sound plays, but traps still spawn.
            if (playerBody != null)
            {
                playerBody.SendAudioEvent(SoundType.SFX.TrapsPlant);
            }

            SpawnableTrapData trapData = new SpawnableTrapData(trapItem, playerId);
            Vector2 position = PlayerBodyUtility.GetCentreMass(player.PlayerBodyContainer.Bodies);
            // The radius from PlayerData.Mass is added to FlyDistance, so the impulse circle grows
            // with player size.
            float radius = MathfGeometry.CircleRadiusFromArea(player.PlayerData.Mass);
            DropTrap(trapData, position, radius);
            // This line is only reached with valid trap data, so the callback marks a completed
            // plant.
            trapSignal.SuccessCallback?.Invoke();
        }

        private static void DropTrap(ISpawnableObjectData spawnableObjectData, Vector2 position, float playerRadius)
        {
            if (spawnableObjectData is SpawnableTrapData trapData)
            {
                TrapItemData trapItemData = trapData.TrapItemData;
                int spawnCount = trapItemData.NumberOfTrapsToSpawn;
                Vector2[] randomVectors = MathfGeometry.GetRandomEqualsVectorsOnCircle(trapItemData.FlyDistance + playerRadius, spawnCount);
                
                // The loop runs over the returned vectors rather than spawnCount, and each vector
                // is used directly as one trap's impulse.
                for (int i = 0; i < randomVectors.Length; i++)
                {
                    ITrapBody trapBody =
                        LevelObjectSpawner.SpawnObject(spawnableObjectData, position).GetComponent<ITrapBody>();
                    // A spawned object without ITrapBody gets no owner and no impulse.
                    if (!trapBody.IsNull())
                    {
                        trapBody.SetOwnerId(trapData.OwnerId);
                        trapBody.PhysicalBody.AddForceImpulse(randomVectors[i]);
                    }
                }
            }
        }
    }
}
