/*
 * Spawns a player body as a Bolt entity whose attach token carries the owner's user id, names its
 * GameObject after the owner, and sets its size, ServerBody physic type and configured drag. It
 * then parents a danger-zone checker, adds a priority provider bound to owner and body, gives
 * control to the owner's connection if there is one, raises OnBodyCreated and adds the body to the
 * owner's container. The overload without a size uses the configured default size.
 */
using System;
using Valdalia.NPC.Core;
using UnityEngine;

namespace Valdalia
{
    public class BodyFactory
    {
        public delegate IBody SetupBody(IBody body);

        public Action<IPlayerBody> OnBodyCreated;

        /// <summary>
        /// Hold only the most recent spawn and are overwritten on each CreateNewBody call.
        /// </summary>
        private BoltEntity newEntity;
        private IPlayerBody newPlayerBody;

        private readonly PlayerSettings playerSettings;
        private readonly PhysicsSettings physicsSettings;

        public BodyFactory(PlayerSettings playerSettings, PhysicsSettings physicsSettings)
        {
            this.playerSettings = playerSettings;
            this.physicsSettings = physicsSettings;
        }

        public IPlayerBody CreateBody(ValdaliaPlayer owner, Vector2 position)
        {
            return CreateBody(owner, position, playerSettings.body.DefaultSize);
        }

        public IPlayerBody CreateBody(ValdaliaPlayer owner, Vector2 position, float size)
        {
            return CreateNewBody(owner, position, size);
        }

        public void AssignControlToClient(BoltConnection boltConnection, IPlayerBody playerBody)
        {
            // A null connection leaves the entity with no control assigned.
            if (boltConnection != null)
            {
                playerBody.Entity.AssignControl(boltConnection);
            }
        }

        private IPlayerBody CreateNewBody(ValdaliaPlayer owner, Vector2 position, float size,
            SetupBody setupBody = null)
        {
            // PlayerBody.Attached casts this token back and reads UserId as its PlayerId on every
            // peer.
            var playerBodyToken = new PlayerBodyToken(owner.UserData.Id);
            newEntity = BoltNetwork.Instantiate(BoltPrefabs.ValdaliaPlayerBody, playerBodyToken, position,
                Quaternion.identity);

            newEntity.gameObject.name = owner.UserData.Name;

            newEntity.AddPOI();

            newPlayerBody = newEntity.GetComponent<IPlayerBody>();
            newPlayerBody.SetSize(size);
            // ServerBody creates the solid collider but keeps it disabled for SplitColliderDelay
            // seconds; see PlayerPhysicalBody.SetPhysicType.
            newPlayerBody.PhysicalBody.SetPhysicType(PlayerBodyPhysicType.ServerBody);
            newPlayerBody.PhysicalBody.SetDrag(playerSettings.move.Drag);

            AddDangerZoneCheckerTrigger(newEntity.transform);
            newEntity.gameObject.AddComponent<PlayerBodyPriorityProvider>().Setup(owner, newPlayerBody);

            AssignControlToClient(owner.Connection, newPlayerBody);

            // Listeners run before the body is in the owner's container, so they cannot find it
            // there yet.
            OnBodyCreated?.Invoke(newPlayerBody);
            owner.PlayerBodyContainer.AddBody(newPlayerBody);
            return newPlayerBody;
        }
        
        private void AddDangerZoneCheckerTrigger(Transform parent)
        {
            // With worldPositionStays false, the prefab's local offset is kept relative to the
            // body, so the checker follows the body.
            UnityEngine.Object.Instantiate(physicsSettings.DangerCheckerPrefab, parent, worldPositionStays:false);
        }
    }
}
