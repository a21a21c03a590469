/*
 * Fires a bullet for a player on the server. It picks the player's body that lies furthest along
 * the fire direction and can afford the shot, spawns the bullet just outside that body through
 * BulletFactory, shrinks the body by a share of the bullet's area and launches the bullet. Shoot
 * hands the player's current bodies to NewShot, which runs the whole sequence. If no body
 * qualifies or the factory returns null, nothing is fired and no body changes size.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    public class BodyGunServer
    {
        private const string Tag = "BodyGun";
        
        private readonly BulletFactory bulletFactory;
        
        private readonly PlayerSettings playerSettings;
        
        public BodyGunServer(PlayerSettings playerSettings, BulletFactory bulletFactory)
        {
            this.playerSettings = playerSettings;
            this.bulletFactory = bulletFactory;
        }
        
        public void Shoot(ValdaliaPlayer player, Vector2 fireDirection, BulletEffectData bulletData)
        {
            var playerBodies = player.PlayerBodyContainer.Bodies;
            NewShot(player, fireDirection, playerBodies, bulletData);
        }
        
        private void NewShot(ValdaliaPlayer player, Vector2 fireDirection, IList<IPlayerBody> playerBodies, BulletEffectData bulletData)
        {
            // A body must carry at least this mass to fire: the bullet mass times the subtraction
            // ratio plus the default body mass. For example, bullet mass 10, ratio 0.5 and default
            // mass 2 give 7, and lighter bodies are skipped.
            var minShootableMass = bulletData.Mass * bulletData.MassSubtractionRatio + playerSettings.body.DefaultMass; 
            
            if (IsExistSuitableBody(player, playerBodies, fireDirection, minShootableMass, out var originBody)
                && originBody.MassValue >= minShootableMass)
            {
                var bulletStartPosition = GetBulletStartPosition(originBody, bulletData.Mass, fireDirection);

                var newBullet = bulletFactory.CreateBulletBody(player, bulletStartPosition, bulletData);
                if (newBullet == null)
                {
                    GameLogger.Error($"{Tag}: Shot NullReferenceException");
                    return;
                }
                
                // A zero ratio leaves the shooter's size untouched. Otherwise the removed area is
                // the bullet's area scaled by the ratio, read after the factory has sized the
                // bullet.
                if (!Mathf.Approximately(bulletData.MassSubtractionRatio, 0))
                {
                    var areaToDisable = newBullet.Area * bulletData.MassSubtractionRatio;
                    originBody.ChangeSizeArea(-areaToDisable);
                }
                
                // The bullet starts with the shooter's current velocity plus a fixed shot force
                // along the normalized direction, so its speed does not depend on the length of
                // the direction vector.
                var origin = originBody.PhysicalBody.Velocity;
                var force = fireDirection.normalized * playerSettings.actions.ShotForce;
                
                newBullet.Move(origin, force);
                originBody.SendAudioEvent(SoundType.SFX.AllShots);
            }
        }
        
        /// <summary>
        /// Among bodies heavy enough to fire, ranks each by the dot product of its offset from the
        /// bounds centre with the fire direction and keeps the largest, which is the body furthest
        /// forward. Ties keep the first body met. Returns false with a null body when no body
        /// reaches the mass.
        /// </summary>
        private bool IsExistSuitableBody(ValdaliaPlayer player, IList<IPlayerBody> playerBodies,
            Vector2 fireDirection, float shootableMass, out IPlayerBody playerBody)
        {
            var playerBounds = player.PlayerBodyBoundsCalculator.GetBounds();

            var maxDotProduct = Mathf.NegativeInfinity;
            
            playerBody = null;
            
            foreach (var body in playerBodies)
            {
                if (body.MassValue >= shootableMass)
                {
                    var dotProduct = Vector3.Dot(body.Position - playerBounds.Center, fireDirection);

                    if (dotProduct > maxDotProduct)
                    {
                        maxDotProduct = dotProduct;
                        playerBody = body;
                    }
                }
            }
            
            return !ObjectExtension.IsNull(playerBody);
        }

        /// <summary>
        /// Places the bullet centre one parent radius, one bullet radius and a 0.5 gap away along
        /// the fire direction, treating the bullet mass as its area. For example, parent radius 1
        /// and bullet radius 0.5 put it 2 units from the parent centre.
        /// </summary>
        private Vector2 GetBulletStartPosition(IPlayerBody parentBody, float bulletMass, Vector2 fireDirection)
        {
            var bulletRadius = MathfGeometry.CircleRadiusFromArea(bulletMass);
            var distance = parentBody.Radius + bulletRadius + 0.5f;
            var offset = fireDirection.normalized * distance;
            
            return parentBody.Position + offset;
        }
    }
}
