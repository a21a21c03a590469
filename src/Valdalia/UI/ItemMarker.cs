/*
 * Places an off-screen pointer on an ellipse fitted to its parent rect, aimed from the main camera
 * toward a zone position. ItemMarkerInitialize must supply the zone, spawn time and radius before
 * the first Start or Update computes a position. Every frame the marker recomputes its angle and
 * position and hides the listed objects while the camera is inside the zone. DecreaseSpawnTime
 * counts the timer down and shows whole seconds, and DestroySelf removes the marker.
 */
using System;

using Valdalia.UI.Settings;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Valdalia.UI
{
    public partial class ItemMarker : MonoBehaviour
    {
        [SerializeField]
        [Header("Texts")]
        private Text timerText;
        [SerializeField]
        private Text timerStaticTextLabel;
        [SerializeField]
        [Header("Other components")]
        private GameObject[] disableObject;
        [SerializeField]
        [Header("Settings")]
        private float xAxisRadius;
        [SerializeField]
        private float yAxisRadius;

        private ItemMarkerSettings itemMarkerSettings;
        private float positionX;
        private float positionY;
        private float zoneRadius;
        private float sqrZoneRadius;
        private Transform cachedCameraTransform;

        public float SpawnTime { get; private set; }

        [Inject]
        public void Construct(ItemMarkerSettings itemMarkerSettings)
        {
            this.itemMarkerSettings = itemMarkerSettings;
        }

        private void Awake()
        {
            // Camera.main is looked up once; the marker keeps following that camera's transform.
            cachedCameraTransform = Camera.main.transform;
        }

        private void Start()
        {
            var parentRect = (RectTransform)gameObject.transform.parent.transform;
            // The serialized radii are overwritten with half the parent's width and height, so the
            // marker runs along an ellipse inscribed in the parent.
            xAxisRadius = parentRect.rect.width * 0.5f;
            yAxisRadius = parentRect.rect.height * 0.5f;

            timerStaticTextLabel.text = itemMarkerSettings.SecStaticText;

            CalculatePositionAndRotation();
        }

        private void Update()
        {
            CalculatePositionAndRotation();
        }

        public void ItemMarkerInitialize(Vector3 position, float spawnTime, float zoneRadius)
        {
            zonePosition = position;
            SpawnTime = spawnTime;
            // Only the square is stored; IsInDropZone compares it with sqrMagnitude and so needs
            // no square root.
            sqrZoneRadius = zoneRadius * zoneRadius;
        }

        public void DecreaseSpawnTime(float deltaTime)
        {
            SpawnTime -= deltaTime;
            // Ceiling rounds up, so 2.3 seconds remaining shows "3".
            timerText.text = Math.Ceiling(SpawnTime).ToString();
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        private void CalculatePositionAndRotation()
        {
            // Called for its side effect of toggling disableObject; the returned value is not
            // used.
            IsInDropZone();

            var directionToPoint = zonePosition - cachedCameraTransform.position;
            // Angle of the camera-to-zone vector in the XY plane; direction (1,1) gives 45°, and
            // with an 800×400 parent the radii 400 and 200 put the marker at about (283, 141).
            var angle = Mathf.Atan2(directionToPoint.y, directionToPoint.x);
            // Rotation is left unchanged at zero distance, while Atan2(0,0) gives 0 and moves the
            // marker to (xAxisRadius, 0).
            if (directionToPoint != Vector3.zero)
            {
                transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);
            }

            positionX = xAxisRadius * Mathf.Cos(angle);
            positionY = yAxisRadius * Mathf.Sin(angle);

            transform.localPosition = new Vector2(positionX, positionY);
        }

        private bool IsInDropZone()
        {
            // The Vector2 cast drops Z, so only XY distance counts; inside the zone the objects
            // are hidden, outside they are shown.
            var isInDropZone = ((Vector2)(cachedCameraTransform.position - zonePosition)).sqrMagnitude < sqrZoneRadius;
            DisableObjects(disableObject, !isInDropZone);

            return isInDropZone;
        }

        private void DisableObjects(GameObject[] disableObject, bool isActive)
        {
            foreach (var t in disableObject)
            {
                t.SetActive(isActive);
            }
        }
    }
}
