/*
 * Keeps an orthographic camera centred on a player's bodies and sized to fit them. Until Setup
 * supplies a body container and a bounds calculator, Update does nothing. After that, each frame
 * refreshes VisibleAreaMath with the bodies, moves the camera to the bounds centre and eases the
 * orthographic size toward a target zoom, which targetZoom keeps between frames. StartCamera runs
 * on Start and from Reset and restores the start zoom and position.
 */
using UnityEngine;
using Zenject;
using Valdalia.Utility;

namespace Valdalia
{
    public partial class MultiTargetPlayerCamera : MonoBehaviour, IPlayerCamera
    {
        private const float zOffset = -10f;

        public float BorderInUnits { get; private set; }
        public float CameraAspect { get; private set; }
        private float targetZoom;
        private Camera cachedMainCamera;
        private Transform cachedTransform;
        private PlayerBodyContainer bodyContainer;
        private PlayerBodyBoundsCalculator playerBodyBoundsCalculator;
        private GameCameraSettings cameraSettings;

        [Inject]
        public void Constructor(GameCameraSettings cameraSettings)
        {
            this.cameraSettings = cameraSettings;
            // Border is a percentage of screen height: Border 5 on a 1080-pixel screen gives 54
            // pixels, which are then converted to world units.
            var borderInPixels =  Screen.height * cameraSettings.Border * 0.01f;

            BorderInUnits = CameraHelper.ConvertPixelsToUnits(borderInPixels);
        }

        private void Awake()
        {
            // The start position is cached so StartCamera can return to it. Start also relies on
            // the camera cached here.
            cachedStartPosition = transform.position;
            cachedTransform = transform;
            cachedMainCamera = Camera.main;
        }

        private void Start()
        {
            StartCamera();
        }

        private void Update()
        {
            // A null container or an empty body list skips the frame and leaves the camera where
            // it was.
            if (bodyContainer == null || bodyContainer.Bodies.Count < 1)
            {
                return;
            }
            
            VisibleAreaMath.UpdateData(bodyContainer.Bodies, cameraSettings.AdditiveZoom, out float currentBoundsZoom);

            Move();
            SetCameraSize(currentBoundsZoom);
        }

        public void Setup(PlayerBodyContainer bodyContainer, PlayerBodyBoundsCalculator playerBodyBoundsCalculator)
        {
            this.bodyContainer = bodyContainer;
            this.playerBodyBoundsCalculator = playerBodyBoundsCalculator;
        }

        public void Reset()
        {
            StartCamera();
        }

        private void StartCamera()
        {
            targetZoom = cameraSettings.StartZoom;
            cachedMainCamera.orthographicSize = cameraSettings.StartZoom;
            cachedTransform.position = cachedStartPosition;
            // Aspect is sampled only here, so it is refreshed only on Start and Reset.
            CameraAspect = cachedMainCamera.aspect;
        }

        private void Move()
        {
            var bodyBounds = playerBodyBoundsCalculator.GetBounds();
            // z is always set to zOffset, whatever z the bodies have.
            cachedTransform.position = new Vector3(bodyBounds.Center.x, bodyBounds.Center.y, zOffset);
        }

        private void SetCameraSize(float currentBoundsZoom)
        {
            var cameraZoom = cachedMainCamera.orthographicSize;
            var bodyBounds = playerBodyBoundsCalculator.GetBounds();
            // targetZoom is passed by ref so GetLerpedZoom can carry it across frames; it receives
            // the frame's deltaTime.
            cachedMainCamera.orthographicSize = VisibleAreaMath.GetLerpedZoom(
                                                                                currentBoundsZoom, 
                                                                                cameraZoom, 
                                                                                CameraAspect,
                                                                                BorderInUnits, 
                                                                                ref targetZoom, 
                                                                                bodyBounds, 
                                                                                cameraSettings, 
                                                                                Time.deltaTime);
        }
    }
}
