/*
 * Draws a two-point navigation line from the main camera to a centre point announced by
 * BRZoneManagerClient. The draw event stores the centre and the squared radius and turns the line
 * on. Each LateUpdate then hides the line while the camera is within that radius; otherwise it
 * shows the line with its start following the camera. The stop event turns the line off until the
 * next draw event.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [RequireComponent(typeof(LineRenderer))]
    public partial class BRCameraLineDrawer : MonoBehaviour
    {
        private const int DisabledLineRendererNumberOfPoints = 0;
        private const int EnabledLineRendererNumberOfPoints = 2;
        private const int EndPositionIndex = 1;
        private const int StartPositionIndex = 0;

        private BRZoneManagerClient brZoneManager;
        private LineRenderer lineRenderer;
        private Transform mainCameraTransform;

        /// <summary>
        /// Kept squared so LateUpdate can compare it with sqrMagnitude without a square root.
        /// </summary>
        private float distanceAfterDrawLineSqr;
        private bool isLineRendererActive;

        private LineRenderer LineRenderer
        {
            get
            {
                if(lineRenderer == null)
                {
                    lineRenderer = GetComponent<LineRenderer>();
                }

                return lineRenderer;
            }
        }

        [Inject]
        public void Construct(BRZoneManagerClient brZoneManager)
        {
            this.brZoneManager = brZoneManager;
        }

        private void Awake()
        {
            mainCameraTransform = Camera.main.transform;
        }

        /// <summary>
        /// brZoneManager must already be set through Construct here, since both events are
        /// subscribed on enable and removed on disable.
        /// </summary>
        private void OnEnable()
        {
            brZoneManager.OnDrawNavigationLine += BRZoneManager_OnDrawNavigationLine;
            brZoneManager.OnStopDrawingNavigationLine += BRZoneManager_OnStopDrawingNavigationLine;
        }

        private void OnDisable()
        {
            brZoneManager.OnDrawNavigationLine -= BRZoneManager_OnDrawNavigationLine;
            brZoneManager.OnStopDrawingNavigationLine -= BRZoneManager_OnStopDrawingNavigationLine;
        }

        private void LateUpdate()
        {
            if(isLineRendererActive)
            {
                // Example: radius 5 gives a threshold of 25. A camera 4 units from the centre (16)
                // hides the line; one 6 units away (36) shows it.
                var shouldBeActive = (mainCameraTransform.position - endPosition).sqrMagnitude > distanceAfterDrawLineSqr;
                EnableLineRenderer(shouldBeActive);

                if (shouldBeActive)
                {
                    SetLineRendererStartPosition(mainCameraTransform.position);
                }
            }
        }

        private void EnableLineRenderer(bool isEnabled)
        {
            // Acts only on a change of state, so calling it every frame does not reset the point
            // count.
            if(LineRenderer.enabled != isEnabled)
            {
                LineRenderer.enabled = isEnabled;

                var numberOfPositions = isEnabled ? EnabledLineRendererNumberOfPoints : DisabledLineRendererNumberOfPoints;
                LineRenderer.positionCount = numberOfPositions;

                // The end point is written again after the count goes from 0 to 2, because the
                // points were dropped while the line was off.
                if(isEnabled)
                {
                    SetLineRendererEndPosition(endPosition);
                }
            }
        }

        private void SetLineRendererEndPosition(Vector3 endPoint)
        {
            LineRenderer.SetPosition(EndPositionIndex, endPoint);
        }

        private void SetLineRendererStartPosition(Vector3 startPosition)
        {
            // The start point is moved one unit along z before it is set.
            startPosition.z++;
            LineRenderer.SetPosition(StartPositionIndex, startPosition);
        }

        private void BRZoneManager_OnDrawNavigationLine(Vector3 center, float radius)
        {
            distanceAfterDrawLineSqr = radius * radius;
            endPosition = center;

            isLineRendererActive = true;

            // Enabling first gives the renderer two points, so the index 1 write below has a slot.
            // If the camera is already inside the radius, the next LateUpdate hides the line
            // again.
            EnableLineRenderer(isLineRendererActive);
            SetLineRendererStartPosition(mainCameraTransform.position);
            SetLineRendererEndPosition(endPosition);
        }

        private void BRZoneManager_OnStopDrawingNavigationLine()
        {
            isLineRendererActive = false;
            EnableLineRenderer(isLineRendererActive);
        }
    }
}
