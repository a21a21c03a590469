/*
 * Resizes each player's area-of-interest trigger box a few times per second. NPCs get a box sized
 * from their body bounds. Real players get a box that follows a smoothed camera zoom. Players are
 * added with AddAOI and removed on a disconnection signal. FixedUpdate walks the set every
 * UpdateInterval seconds and writes a new centre and size into each PlayerAOI collider.
 */
using UnityEngine;
using System.Collections.Generic;
using Valdalia.Utility;
using Zenject;

namespace Valdalia
{
    public class ManagerAOI : MonoBehaviour
    {
        private readonly HashSet<PlayerAOI> areas = new HashSet<PlayerAOI>();

        /// <summary>
        /// Width-to-height ratio used for NPC boxes, which have no camera of their own.
        /// </summary>
        private const float DefaultAspect = 1.33f;
        private const float OffsetNpc = 50;
        private const float OffsetRealPlayers = 20;
        private const float NpcMinVisibleSize = 100;
        /// <summary>
        /// Seconds between area updates. It is also passed to the zoom smoothing as its time step.
        /// </summary>
        private const float UpdateInterval = 0.3f;

        private float lastUpdateTime;

        private GameCameraSettings cameraSettings;

        [Inject]
        public void Constructor(GameCameraSettings gameCameraSettings)
        {
            cameraSettings = gameCameraSettings;
        }

        /// <summary>
        /// Throttles by Time.time rather than by fixed steps, so updates come about every 0.3 s
        /// whatever the physics rate is.
        /// </summary>
        private void FixedUpdate()
        {
            if (Time.time - lastUpdateTime > UpdateInterval)
            {
                UpdateAreas();
                lastUpdateTime = Time.time;
            }
        }

        /// <summary>
        /// New areas start at the camera's starting zoom, so the first smoothing step has a base
        /// value.
        /// </summary>
        public void AddAOI(PlayerAOI playerAOI)
        {
            playerAOI.TargetZoom = cameraSettings.StartZoom;
            areas.Add(playerAOI);
        }

        public void RemoveAOI(PlayerDisconnectedSignal disconnectedSignal)
        {
            areas.Remove(disconnectedSignal.Player.GetComponent<PlayerAOI>());
        }

        private void UpdateAreas()
        {
            foreach (PlayerAOI aoi in areas)
            {
                UpdateVisibleArea(aoi);
            }
        }

        /// <summary>
        /// Players with no bodies keep their current box. Real players are skipped until their
        /// camera parameters are installed.
        /// </summary>
        private void UpdateVisibleArea(PlayerAOI aoi)
        {
            if (aoi.Points.Count > 0)
            {
                BodyBounds bodyBounds = aoi.PlayerBodyBoundsCalculator.GetBounds();

                if (aoi.ValdaliaPlayer.IsNpc)
                {
                    UpdateNpcVisibleArea(aoi, bodyBounds);
                }
                else if (aoi.ValdaliaPlayer.PlayerData.IsCameraParametersInstalled)
                {
                    UpdateRealPlayerVisibleArea(aoi);
                }
            }
        }

        /// <summary>
        /// The box is square in height terms and then narrowed by the aspect. For a visible size of
        /// 130, the box is 130 by about 97.7.
        /// </summary>
        private void UpdateNpcVisibleArea(PlayerAOI aoi, BodyBounds bounds)
        {
            float visibleSize = CalculateNpcVisibleSize(bounds);
            Vector2 boxSize = new Vector2(visibleSize, visibleSize / DefaultAspect);

            aoi.UpdateArea(bounds.Center, boxSize);
        }

        /// <summary>
        /// The zoom works as a half-height. targetZoom goes in and out by ref so the smoothing
        /// carries on between updates. For example, a zoom of 10 and an aspect of 1.6 give a box of
        /// 32 by 20 around the body centre.
        /// </summary>
        private void UpdateRealPlayerVisibleArea(PlayerAOI aoi)
        {
            PlayerData playerData = aoi.ValdaliaPlayer.PlayerData;
            VisibleAreaMath.UpdateData(aoi.Points, cameraSettings.AdditiveZoom, out float minZoom);
            float currentHalfHeight = aoi.BoxCollider.size.y * 0.5f;
            float targetZoom = aoi.TargetZoom;
            // Padding adds the player's border, in world units, to the fixed margin for real
            // players.
            float paddingInUnits = playerData.BorderInUnits + OffsetRealPlayers;
            BodyBounds bodyBounds = aoi.PlayerBodyBoundsCalculator.GetBounds();

            float lerpedZoom = VisibleAreaMath.GetLerpedZoom(minZoom, currentHalfHeight, playerData.CameraAspectRatio, paddingInUnits, ref targetZoom, bodyBounds, cameraSettings, UpdateInterval);
            aoi.TargetZoom = targetZoom;

            float width = lerpedZoom * 2 * playerData.CameraAspectRatio;
            Vector2 boxSize = new Vector2(width, lerpedZoom * 2);

            aoi.UpdateArea(bodyBounds.Center, boxSize);
        }

        /// <summary>
        /// Picks the larger dimension in height terms and adds a 50-unit margin. Height 80 and
        /// width 60 give 130. Width 100 and height 40 give 100/1.33 + 50, about 125.2. Height 30
        /// and width 20 give 80, which is raised to the 100 minimum.
        /// </summary>
        private float CalculateNpcVisibleSize(BodyBounds bodyBounds)
        {
            float visibleSize;

            if (bodyBounds.Height > bodyBounds.Width)
            {
                visibleSize = bodyBounds.Height + OffsetNpc;
            }
            else
            {
                visibleSize = bodyBounds.Width / DefaultAspect + OffsetNpc;
            }

            if (visibleSize > NpcMinVisibleSize)
            {
                return visibleSize;
            }

            return NpcMinVisibleSize;
        }
    }
}
